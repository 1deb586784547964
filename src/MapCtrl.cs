/*
 * Creates the map's input view by instantiating the MapCtrl prefab under Game.ViewTransform and
 * taking its MapClickDrag component, which must be present. DestroySystem detaches and destroys
 * that object.
 */
using UnityEngine;

public class MapCtrl
{
    #region Properties

    public MapClickDrag View { get; private set; }

    public static MapCtrl CreateInstance()
    {
        return new MapCtrl();
    }

    #endregion Properties

    #region Methods

    private MapCtrl()
    {
        this.CreateView();
    }


    public void DestroySystem()
    {
        // A missing view is only logged, so the lines after it still run.
        if (this.View == null) { LogUtils.Wtf(); }
        View.CachedTransform.SetParent(null);
        GameObject.Destroy(View.CachedGameObject);
    }

    private void CreateView()
    {
        if(View != null)
        {
            throw new System.Exception(this.GetType() + ": view already exist");
        }

        GameObject mapPref = Resources.Load<GameObject>("Prefabs/MapCtrl");
        GameObject map = Tool.Builder.CreateChild(Game.ViewTransform, mapPref);
        View = map.GetComponent<MapClickDrag>();

        Tool.DataIntegrity.CheckNotNull(View);
    }

    #endregion Methods

}
