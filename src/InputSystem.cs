/*
 * Owns an InputLogicView created under Game.ViewTransform and exposes its per-frame input state.
 * It passes the view's change notification to a multicast list of listeners. Listeners should be
 * removed before DestroySystem, which logs any that remain.
 */
using System;
using UnityEngine;

public class InputSystem
{
    private ChangeEvent _changeEventListeners;

    private InputLogicView _view;

    private InputSystem()
    {
        CreateView();
    }

    public static InputSystem CreateInstance()
    {
        return new InputSystem();
    }

    public InputDeviceType DeviceType { get { return _view.DeviceType; } }
    public InputTouchData[] Touches { get { return _view.Touches; } }
    public float MouseScrollWheel { get { return _view.MouseScrollWheel; } }

    public void DestroySystem()
    {
        // Detached first because Unity destroys objects only at the end of the frame; detaching
        // removes the view from the hierarchy at once.
        _view.transform.parent = null;
        UnityEngine.Object.Destroy(_view.gameObject);
        _view = null;

        if (_changeEventListeners != null)
        {
            LogUtils.Wtf("not destroy event: " + _changeEventListeners.Target);
        }
    }

    public void AddListener(ChangeEvent callback)
    {
        if (callback == null)
        {
            throw new ArgumentNullException("callback");
        }
        _changeEventListeners += callback;
    }

    public void RemoveListener(ChangeEvent callback)
    {
        if (callback == null)
        {
            throw new ArgumentNullException("callback");
        }
        _changeEventListeners -= callback;
    }

    /// <summary>
    /// Called by the view after a frame in which touches or the wheel changed.
    /// </summary>
    public void RaiseEvent()
    {
        if (_changeEventListeners != null)
        {
            _changeEventListeners();
        }
    }

    private void CreateView()
    {
        if (_view != null)
        {
            throw new Exception(GetType() + ": touchLogicView already exist");
        }
        _view = Tool.Builder.CreateChild<InputLogicView>(Game.ViewTransform);
        _view.SetOwner(this);
    }
}
