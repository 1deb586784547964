/*
 * Keeps game time, the turn count and a time scale. A hidden TimeSystemView child drives it: its
 * Unity Update calls UnityUpdateCallback, which adds unscaled frame time to the saved data,
 * computes the scaled DeltaTime and ticks Game.Fsm. Game.ViewTransform must exist before
 * CreateInstance. Init must supply TimeSystemData before the view is enabled or before Turn,
 * PlayingTime or NextTurn are used. SetTimeScale notifies the listeners registered through the
 * callback helper.
 */
using System;
using ProtoBuf;
using UnityEngine;

public class TimeSystem
{
    private bool _enabled;
    private TimeSystemView _view;
    private readonly CallbackHelper _callbackHelper;
    private TimeSystemData _data;

    private TimeSystem()
    {
        Scale = 1;
        // CreateView must run before the helper is built, since the helper is given the view's
        // game object.
        CreateView();
        _callbackHelper = new CallbackHelperAction(_view.gameObject);
        _callbackHelper.SetCanBeZeroCallbacks(true);
    }

    public bool Enabled
    {
        get { return _view.enabled; }
    }

    public float PlayingTime
    {
        get { return _data.PlayingTime; }
    }

    public float Scale { get; private set; }

    public float DeltaTime { get; private set; }

    public int Turn
    {
        get { return _data.Turn; }
    }

    public static TimeSystem CreateInstance()
    {
        return new TimeSystem();
    }

    public void NextTurn()
    {
        _data.Turn++;
        if(Constants.DEBUG_LOG_AI) LogUtils.Log(" === TURN " + Turn + " ===");
    }

    public void Init(TimeSystemData data)
    {
        // init only one time
        Tool.DataIntegrity.CheckNull(_data);
        _data = data;
    }

    public void SetEnabled(bool value)
    {
        _view.enabled = value;
    }

    /// <summary>
    /// A scale of zero pauses the game. If a listener throws, the scale falls back to zero and
    /// listeners run once more; a throw at zero is only logged.
    /// </summary>
    public void SetTimeScale(float scale)
    {
        // A negative scale throws before Scale changes. Scale is set before the listeners run, so
        // they read the new value.
        if (scale < 0) throw new Exception(Tool.String.FormatPositive("scale", scale));
        Scale = scale;
        try
        {
            _callbackHelper.Invoke(true);
        }
        catch (Exception e)
        {
            Debug.LogWarning("EXCEPTION: msg=" + e.Message + "\nstackTrace=" + e.StackTrace);
            if (scale != 0) SetTimeScale(0);
        }
    }

    public void DestroySystem()
    {
        _callbackHelper.CheckEmpty();
        _view.transform.parent = null;
        UnityEngine.Object.Destroy(_view.gameObject);
        _view = null;
    }

    public void AddListener(Action callback)
    {
        _callbackHelper.Add(callback);
    }

    public void RemoveListener(Action callback)
    {
        _callbackHelper.Remove(callback);
    }

    #region Unity

    public void UnityUpdateCallback()
    {
        // PlayingTime uses unscaled time, so it keeps growing while Scale is 0. DeltaTime is
        // scaled: for example, 0.02 s at Scale 0.5 gives 0.01.
        _data.PlayingTime += Time.deltaTime;
        DeltaTime = Time.deltaTime * Scale;
        Game.Fsm.Tick();
    }

    public void UnityLateUpdateCallback()
    {
    }

    public void UnityFixedUpdateCallback()
    {
    }
    #endregion

    #region Private
    private void CreateView()
    {
        if (Game.ViewTransform == null)
        {
            throw new Exception(GetType() + ": before using this Game's view must be inited.");
        }

        if (_view != null)
        {
            throw new Exception(GetType() + ": view already exist");
        }

        _view = Tool.Builder.CreateChild<TimeSystemView>(Game.ViewTransform);
        _view.SetOwner(this);
        // The view starts disabled, so Unity skips its Update until SetEnabled(true) is called.
        SetEnabled(false);
    }
    #endregion
}

[ProtoContract]
public class TimeSystemData
{
    /// <summary>
    /// ProtoMember numbers identify the fields in saved data and must stay stable.
    /// </summary>
    [ProtoMember(1)]
    public float PlayingTime;

    [ProtoMember(2)]
    public int Turn;
}
