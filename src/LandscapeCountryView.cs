/*
 * Draws a country on the map: the object is named after the country, and the mesh gets its own
 * copy of the country material tinted with the country colour. A second player material can be
 * layered on and removed again.
 */
using UnityEngine;

public class LandscapeCountryView : LandscapeLandView
{
    public DebugGizmos DebugGizmos { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        // Every country view gets a DebugGizmos component when it wakes.
        DebugGizmos = CachedGameObject.AddComponent<DebugGizmos>();
    }

    public override Color Color
    {
        get
        {
            return ((LandscapeCountryCtrl)Owner).Color;
        }
    }

    public override void Init(LandscapeLandCtrl ownerLandCtrl)
    {
        base.Init(ownerLandCtrl);
        LandscapeCountryCtrl countryCtrl = (LandscapeCountryCtrl)ownerLandCtrl; 
        name = countryCtrl.LandName + " [cid:" + countryCtrl.CountryId + "]";
        // A new Material instance is created, so tinting it leaves the shared resource material
        // unchanged.
        Material = new Material(Tool.Resources.LoadDirectly<Material>("Materials/LandscapeCountryView"))
        {
            color = Color
        };
        UpdateMaterial(Material);
    }

    public void DrawPlayerMaterial()
    {
        const string path = "Materials/LandscapeCountryViewPlayer";
        var playerMaterial = new Material(Tool.Resources.LoadDirectly<Material>(path));
        // The player material is drawn on top of the country material; ClearPlayerMaterial
        // restores the single material.
        CachedMeshRenderer.materials = new Material[] {Material, playerMaterial};
    }

    public void ClearPlayerMaterial()
    {
        CachedMeshRenderer.materials = new Material[] { Material };
    }

    public virtual void UpdateMaterial()
    {
        CachedMeshRenderer.material = Material;
    }

    public virtual void UpdateMaterial(Material material)
    {
        // Stores the material first, so the renderer and later calls such as DrawPlayerMaterial
        // use it.
        Material = material;
        UpdateMaterial();
    }

    protected override string NamePrefabPathInRes
    {
        get
        {
            return "Prefabs/LandscapeCountryName";
        }
    }
}
