/*
 * Base for battle-screen GUI states. Init caches the object and transform, clears Ready and parks
 * the state offscreen. It runs either from Awake or lazily from the cached-reference getters,
 * whichever comes first. Enter and Exit toggle Ready, and ClickCallback runs at most one handler
 * per Enter.
 */
using UnityEngine;

public abstract class GuiState : MonoBehaviour
{
    public bool Ready { get; private set; }
    private GameObject _cachedGameObject;
    private Transform _cachedTransform;
    public abstract GuiStates State { get; }

    protected virtual void Awake()
    {
        if (_cachedGameObject == null) Init();
    }

    public GameObject CachedGameObject
    {
        get
        {
            if (_cachedGameObject == null) Init();
            return _cachedGameObject;
        }
    }

    public Transform CachedTransform
    {
        get
        {
            if (_cachedGameObject == null) Init();
            return _cachedTransform;
        }
    }

    public virtual void Enter()
    {
        Ready = true;
    }

    public virtual void Exit()
    {
        Ready = false;
    }

    protected void ClickCallback(MyDelegate dlg)
    {
        if(Ready)
        {
            // Cleared before the handler runs, so a click made while the handler is running is
            // ignored.
            Ready = false;
            dlg();
        }
    }

    private void Init()
    {
        _cachedGameObject = gameObject;
        _cachedTransform = transform;
        Ready = false;
        // Each state gets its own column; a state value of 2 with a width of 1920 gives x = -3840,
        // and y is minus twice the screen height.
        _cachedTransform.localPosition = new Vector3((int) State * -Screen.width, -Screen.height << 1, 0.0f);
    }
}
