using System;
using UnityEngine;
using UnityEngine.UI;
using static Build;

// The prefabs the code loads through Resources, each with the component its caller looks for.
static class Prefabs
{
    // The map editor's plane (a scene reference, not loaded by the code).
    public const string Plane = "Prefabs/EditorPlane";

    public static void Register()
    {
        Prefab("GuiDialogWindow", Comp<DialogWindow>);
        Prefab("GuiIntroWindow", Comp<IntroWindow>);
        Prefab("GuiLoadingScreen", LoadingScreen);
        Prefab("GA_SystemTracker", () => Go("GA_SystemTracker"));
        Prefab("GuiManagerWarCountry", Comp<GuiBsStatePlayPanelManagerWarCountry>);
        Prefab("MapCtrl", Comp<MapClickDrag>);
        Prefab("CanvasWorldBackground", Background);
        Prefab("CanvasWorldForeground", Foreground);
        Prefab("LandscapeCountryView", Mesh<LandscapeCountryView>);
        Prefab("LandscapeWaterView", Mesh<LandscapeWaterView>);
        Prefab("LandscapeCountryName", Comp<Text>);
        Prefab("LandscapeWaterName", Comp<Text>);
        foreach (var spline in new[] { "BorderFort", "BorderSplineCountry", "BorderSplineWater", "BorderWaterGlow" })
            Prefab(spline, Spline);
        Prefab("BorderDottedLine", Comp<Image>);
        Prefab("RockEditor", RockEditor);
        Prefab("EditorPlane", Mesh<MeshRenderer>);
        Prefab("IconAttack", Comp<IconAttack>);
        Prefab("IconDefense", Comp<IconDefense>);
        Prefab("IconRebel", Comp<IconRebel>);
        foreach (var icon in new[] { "IconDeclareWar", "IconDeclarePeace", "IconPlayer", "IconStar", "IconAnimBattle" })
            Prefab(icon, Comp<Image>);
        Prefab("LandscapeFortView", Fort);
        Prefab("CreationView", Creation);
    }

    static void Prefab(string name, Func<GameObject> build)
    {
        EngineHost.RegisterPrefab("Prefabs/" + name, build);
    }

    static GameObject Comp<T>() where T : Component
    {
        return Add<T>(typeof(T).Name).gameObject;
    }

    static GameObject Mesh<T>() where T : Component
    {
        var go = Go(typeof(T).Name);
        go.AddComponent<MeshFilter>();
        if (typeof(T) != typeof(MeshRenderer)) go.AddComponent<MeshRenderer>();
        go.AddComponent<T>();
        return go;
    }

    static GameObject Spline()
    {
        var go = Go("BorderSpline");
        go.AddComponent<RageSpline>();
        go.AddComponent<BorderSpline>();
        return go;
    }

    // An overlay with its own camera (the screen reads its `camera`) and canvas.
    static GameObject LoadingScreen()
    {
        var go = Go("GuiLoadingScreen");
        go.AddComponent<Camera>().orthographic = true;
        go.AddComponent<Canvas>();
        go.AddComponent<GuiLoadingScreen>();
        return go;
    }

    // The fort's model shows a sprite from the start (its refresh compares the sprite's name).
    static GameObject Fort()
    {
        var view = Add<LandscapeFortView>("LandscapeFortView");
        view.Model = Add<Image>("Model", view.transform);
        view.Model.sprite = Resources.Load<Sprite>("Textures/fort");
        return view.gameObject;
    }

    // The editor's rock image takes the pointer's rays, so a press on it selects and drags it.
    static GameObject RockEditor()
    {
        var image = Add<Image>("Image");
        image.raycastTarget = true;
        return image.gameObject;
    }

    // Accept and Cancel sit in the Btns group that move mode shows and hides.
    static GameObject Creation()
    {
        var view = Add<CreationView>("CreationView");
        view.Btns = Go("Btns", view.transform);
        view.BtnAccept = Add<Button>("BtnAccept", view.Btns.transform);
        view.BtnCancel = Add<Button>("BtnCancel", view.Btns.transform);
        return view.gameObject;
    }

    static GameObject Background()
    {
        var go = Go("CanvasWorldBackground");
        go.AddComponent<Canvas>();
        var view = go.AddComponent<CanvasWorldBackgroundView>();
        view.RockView = Add<RectView>("RockView", go.transform);
        view.MapFrame = Add<MapFrame>("MapFrame", go.transform);
        return go;
    }

    // Every RectView layer of the foreground is a child named after its field.
    static GameObject Foreground()
    {
        var go = Go("CanvasWorldForeground");
        go.AddComponent<Canvas>();
        var view = go.AddComponent<CanvasWorldForegroundView>();
        foreach (var field in typeof(CanvasWorldForegroundView).GetFields())
            if (field.FieldType == typeof(RectView))
                field.SetValue(view, Add<RectView>(field.Name, go.transform));
        return go;
    }
}
