using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes a rock's picture: a UI image for the background canvas's rock layer (the caller adds it
/// there), placed as the map editor places it. Rock pictures go with that canvas, so there is
/// nothing to tear down here.
/// </summary>
public class MapDrawerRock
{
    #region Methods

    private MapDrawerRock()
    {
    }

    public static MapDrawerRock CreateInstance()
    {
        return new MapDrawerRock();
    }

    public void DestroySystem()
    {
    }

    /// <summary>
    /// pivot is the pivot cell in map units (x column, y row), rotate in degrees about the view
    /// axis, imageName the texture under Resources/Textures and size the picture in map units.
    /// </summary>
    public Transform CreateRock(Vector2 pivot, int rotate, string imageName, Vector2 size)
    {
        Image image = Tool.Builder.CreateGameObject<Image>(imageName);
        image.sprite = Tool.Resources.LoadDirectly<Sprite>("Textures/" + imageName);

        RectTransform rectTransform = (RectTransform)image.transform;
        rectTransform.sizeDelta = size;
        rectTransform.position = new Vector3(pivot.x, pivot.y, ROCK_Z);
        rectTransform.rotation = Quaternion.Euler(0, 0, rotate);
        return rectTransform;
    }

    #endregion Methods

    #region Fields

    /// <summary>
    /// The map editor's depth for rocks, in front of the background map (20).
    /// </summary>
    private const float ROCK_Z = 15f;

    #endregion Fields
}
