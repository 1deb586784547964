/*
 * Works like CallbackHelperAction, but for callbacks that take one argument of type T.
 */
using System;

public class CallbackHelperActionOne<T> : CallbackHelper
{
    private Action<T> _callbacks;

    public CallbackHelperActionOne(UnityEngine.GameObject debugGameObject) : base(debugGameObject)
    {
    }

    public override void Add(Delegate callback)
    {
        base.Add(callback);
        _callbacks += (Action<T>)callback;
    }

    public override void Remove(Delegate callback)
    {
        base.Remove(callback);
        _callbacks -= (Action<T>)callback;
    }


    public override void CheckEmpty()
    {
        base.CheckEmpty();

        if (_callbacks != null)
        {
            throw new System.Exception(GetDebugName() + " callback isn't null");
        }
    }

    public override void Invoke(params object[] objs)
    {
        base.Invoke(objs);

        // With no callbacks registered this throws unless CanBeZeroCallbacks allows it.
        if (!CanBeZeroCallbacks && _callbacks == null)
        {
            throw new System.Exception(GetDebugName() + " zero callbacks");
        }

        if (_callbacks != null)
        {
            // Only the first argument is used, cast to T; a value of the wrong type throws
            // InvalidCastException.
            _callbacks((T)objs[0]);
        }
    }
}
