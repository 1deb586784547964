/*
 * Shows a loading screen that any number of senders feed with text and progress. Static SetInfo
 * calls register each sender in a shared dictionary, and the screen is created from a Resources
 * prefab when the first sender arrives. RemoveInfo drops a sender and destroys the screen once
 * none remain. Every frame, Update merges all entries into the labels and the scrollbar. The
 * screen is kept across scene loads, so loading can span them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GuiLoadingScreen : MonoBehaviour
{
    public static Transform CachedTransform { get; private set; }
    public static GameObject CachedGameObject { get; private set; }
    private static readonly System.Collections.Generic.Dictionary<object, LoadingInfo> LoadingInfoByObj = new System.Collections.Generic.Dictionary<object, LoadingInfo>();
    public CanvasScaler CanvasScaler;
    public Text Info, Percent;
    public Scrollbar Scrollbar;

    private void Awake()
    {
        CachedTransform = transform;
        CachedGameObject = gameObject;
        // An orthographic size of half the screen height makes one world unit match one pixel
        // vertically.
        camera.orthographicSize = Screen.height * 0.5f;
        CanvasScaler.referenceResolution = Constants.Canvas.REFERENCE_RESOLUTION;
    }

    private void Update()
    {
        var text = String.Empty;
        var percent = String.Empty;
        LoadingInfo loadingInfo = new LoadingInfo();
        // Info texts are joined with " - ", so "Map" and "Units" give "Map - Units"; percent
        // strings are joined with no separator.
        foreach (var pair in LoadingInfoByObj)
        {
            if (text.Length != 0)
            {
                text += " - ";
            }
            text += pair.Value.Info;
            percent += pair.Value.Percent;
            loadingInfo = pair.Value;
        }
        Info.text = text;
        Percent.text = percent;
        // The bar follows only the last entry enumerated, so a progress of 40 gives a size of 0.4.
        // A null progress gives 0, and with no entries the default LoadingInfo is used.
        Scrollbar.size = loadingInfo.ProgressInPercent == null ? 0.0f : loadingInfo.ProgressInPercent.Value / 100.0f;
    }

    public static void SetInfo(object sender, int progressInPercent)
    {
        var loadingInfo = GetGameLoadingInfoSafely(sender);
        loadingInfo.SetInfo(progressInPercent);
    }

    public static void SetInfo(object sender, string msg)
    {
        var loadingInfo = GetGameLoadingInfoSafely(sender);
        loadingInfo.SetInfo(msg);
    }

    public static void SetInfo(object sender, string msg, int progressInPercent)
    {
        var loadingInfo = GetGameLoadingInfoSafely(sender);
        loadingInfo.SetInfo(msg, progressInPercent);
    }

    public static void RemoveInfo(object sender)
    {
        // A sender that was never registered makes this indexer throw before Remove runs.
        LoadingInfoByObj[sender].Destroy();
        if (LoadingInfoByObj.Remove(sender) == false)
            Debug.LogError(sender);
        if(LoadingInfoByObj.Count == 0)
            Destroy(CachedGameObject);
    }

    private static LoadingInfo GetGameLoadingInfoSafely(object sender)
    {
        if (LoadingInfoByObj.Count == 0)
        {
            // DontDestroyOnLoad keeps the screen alive through scene loads; its Awake fills the
            // static CachedGameObject that RemoveInfo later destroys.
            DontDestroyOnLoad(Instantiate(Resources.Load<GameObject>("Prefabs/GuiLoadingScreen")));
        }
        LoadingInfo loadingInfo;
        if (LoadingInfoByObj.TryGetValue(sender, out loadingInfo) == false)
        {
            loadingInfo = new LoadingInfo();
            LoadingInfoByObj.Add(sender, loadingInfo);
        }
        return loadingInfo;
    }
}
