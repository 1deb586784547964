using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Small helpers the scene and prefab builders use to create objects, as a scene file would hold them.
static class Build
{
    public static GameObject Go(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Go(name, parent).AddComponent<T>();
    }

    // A radio (or tab) is a button object with an image, found by name.
    public static T Radio<T>(string name, Transform parent) where T : UiRadio, new()
    {
        var go = Go(name, parent);
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        return new T { Radio = go };
    }

    public static UiRadio[] Radios(string prefix, Transform parent, params string[] names)
    {
        return names.Select(n => Radio<UiRadio>(prefix + n, parent)).ToArray();
    }

    public static UiTab Tab<TPanel>(string name, Transform parent) where TPanel : Component
    {
        var tab = Radio<UiTab>("Tab" + name, parent);
        tab.Panel = Add<TPanel>(name, parent).gameObject;
        return tab;
    }

    // A UI root: a canvas with its scaler on one object (dialogs look up the Canvas beside the scaler).
    public static CanvasScaler Canvas(string name)
    {
        var go = Go(name);
        go.AddComponent<Canvas>();
        return go.AddComponent<CanvasScaler>();
    }

    // The scene's main camera, orthographic, looking at the map from z = -100.
    public static Camera MainCamera()
    {
        var go = Go("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -100);
        var cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        return cam;
    }

    public static void EventSystem()
    {
        Add<UnityEngine.EventSystems.EventSystem>("EventSystem");
    }

    public static string[] SizeNames()
    {
        return Enum.GetNames(typeof(Size));
    }
}
