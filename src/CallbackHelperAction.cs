/*
 * Keeps a multicast Action of no-argument callbacks beside the base class bookkeeping; each
 * override calls the base first and then updates or fires the chain.
 */
using System;

public class CallbackHelperAction : CallbackHelper
{
    private Action _callbacks;

    public CallbackHelperAction(UnityEngine.GameObject debugGameObject) : base(debugGameObject)
    {
    }

    public override void Add(Delegate callback)
    {
        base.Add(callback);
        // A delegate that is not an Action fails this cast with an InvalidCastException after the
        // base Add has already run.
        _callbacks += (Action)callback;
    }

    public override void Remove(Delegate callback)
    {
        base.Remove(callback);
        _callbacks -= (Action)callback;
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

        // The arguments go only to the base; these callbacks take none, and with none registered
        // nothing is called.
        if (_callbacks != null)
        {
            _callbacks();
        }
    }
}
