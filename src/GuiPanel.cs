/*
 * Base for menu panels that shows and hides them by moving the transform instead of deactivating
 * it, with Ready standing for visibility. The click helpers run a handler only while the panel is
 * Ready. The blocking helper then clears Ready, so later clicks are ignored until the panel is
 * shown again.
 */
using UnityEngine;

public class GuiPanel : MonoBehaviour
{
    public bool Ready { get; protected set; }
    public bool IsVisible { get { return Ready; } }
    private GameObject _cachedGameObject;
    private Transform _cachedTransform;

    public GameObject CachedGameObject { get { return _cachedGameObject != null ? _cachedGameObject : _cachedGameObject = gameObject; } }
    public Transform CachedTransform { get { return _cachedTransform != null ? _cachedTransform : _cachedTransform = transform; } }

    protected virtual void Awake()
    {
        HideTransform();
    }

    protected virtual void Update()
    {

    }

    public virtual void ShowPanel()
    {
        if(IsVisible) LogUtils.Wtf("visible already");
        ShowTransform();
    }

    public virtual void HidePanel()
    {
        if (!IsVisible) LogUtils.Wtf("hidden already");
        HideTransform();
    }

    protected void ClickWithBlockCallback(MyDelegate dlg)
    {
        if (Ready == false)
            LogUtils.LogWarning("double click?");
        ClickWithoutBlockCallback(dlg);
        // Cleared after the handler runs, so a HidePanel call or a GuiMs switch inside the handler
        // still sees the panel as visible.
        Ready = false;
    }

    protected void ClickWithoutBlockCallback(MyDelegate dlg)
    {
        if (Ready)
            dlg();
        else
            LogUtils.LogWarning("not ready");
    }


    private void HideTransform()
    {
        // Hidden siblings sit at distinct offsets below the screen; a height of 1080 and child
        // index 2 give y = -2160 × 3 = -6480.
        CachedTransform.localPosition = new Vector3(0.0f, (-Screen.height << 1) * (Tool.Builder.GetChildrenIndex(_cachedTransform) + 1), 0.0f);
        Ready = false;
    }

    private void ShowTransform()
    {
        CachedTransform.localPosition = Vector3.zero;
        Ready = true;
    }
}
