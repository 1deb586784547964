/*
 * Keeps a list of delegates and throws, with a readable dump of that list, on a duplicate Add or
 * on removing a delegate that isn't in it. Singleton instances have no list: Add and Remove throw,
 * InvocationCount reports 0, and CheckEmpty requires the list to be null. Debug messages name the
 * GameObject when one is given, otherwise the string name. Invoke does nothing here and, like Add,
 * Remove and CheckEmpty, is virtual.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

public class CallbackHelper {
    public readonly bool IsSingleton;
    public readonly string DebugName;
    public readonly UnityEngine.GameObject DebugGameObject;

    readonly List<Delegate> _callbackList;

    /// <summary>
    /// Chains to the non-singleton constructor, so this instance gets a list while DebugName stays
    /// null.
    /// </summary>
    public CallbackHelper(UnityEngine.GameObject debugGameObject) : this(null, false) {
        DebugGameObject = debugGameObject;
    }

    public CallbackHelper(string debugName) : this(debugName, false) {}

    public CallbackHelper(string debugName, bool singleton) {
        DebugName = debugName;
        IsSingleton = singleton;
        if (!IsSingleton)
            _callbackList = new List<Delegate>();
    }

    public int InvocationCount {
        // Singletons never create a list, so a null list counts as zero callbacks.
        get { return _callbackList != null ? _callbackList.Count : 0; }
    }

    public static string GetDebugInfo(string debugName, Delegate[] dlgs) {
        var sb = new StringBuilder();
        if (dlgs == null || dlgs.Length == 0)
            sb.AppendFormat("{0} (0)", debugName);
        else {
            // For two delegates named "X" this writes "X (2):" on its own line, then one bracketed
            // line per delegate.
            sb.AppendFormat("{0} ({1}):\n", debugName, dlgs.Length);
            for (int i = 0; i < dlgs.Length; i++)
                sb.AppendFormat(" [{0}]\n", GetDebugInfo(dlgs[i]));
        }
        return sb.ToString();
    }

    static string GetDebugInfo(Delegate callback) {
        MethodInfo mi = callback.Method;
        return string.Format("class={0}:{1} dec_class={2} meth={3}:{4}", callback.Target.GetType(), callback.Target.GetHashCode(), mi.DeclaringType, mi.Name, mi.GetHashCode());
    }

    public virtual void Add(Delegate callback) {
        if (IsSingleton)
            throw new Exception(GetDebugName() + " you can't add callback '" + GetDebugInfo(callback) + "' to singleton delegate");
        // Contains uses delegate equality, so the same method on the same target counts as a
        // duplicate.
        if (_callbackList.Contains(callback))
            throw new Exception(GetDebugName() + " double subscription '" + GetDebugInfo(callback) + "'\n===CallbackList===\n" + GetDebugInfo());
        _callbackList.Add(callback);
    }

    public virtual void Remove(Delegate callback) {
        if (IsSingleton)
            throw new Exception(GetDebugName() + " you can't remove callback '" + GetDebugInfo(callback) + "' from singleton delegate");
        // List.Remove returns false when the delegate is absent, and that case is turned into an
        // exception.
        if (!_callbackList.Remove(callback))
            throw new Exception(GetDebugName() + " couldn't remove callback '" + GetDebugInfo(callback) + "'\n===CallbackList===\n" + GetDebugInfo());
    }

    public virtual void CheckEmpty() {
        if (IsSingleton)
        {
            if (_callbackList != null)
                throw new Exception(GetDebugName() + " callback list isn't null");
        }
        else            
        {
            if (_callbackList.Count != 0) 
                throw new Exception(GetDebugName() + " callback hash list isn't empty\n===CallbackList===\n" + GetDebugInfo());
        }
    }

    public virtual void Invoke(params object[] objs) {}
    
    public string GetDebugInfo() {
        return GetDebugInfo(GetDebugName(), _callbackList.ToArray());
    }

    public void SetCanBeZeroCallbacks(bool value) {
        CanBeZeroCallbacks = value;
    }
    
    /// <summary>
    /// Written only through SetCanBeZeroCallbacks; derived classes can read it.
    /// </summary>
    protected bool CanBeZeroCallbacks { get; private set; }
    protected string GetDebugName() { return DebugGameObject != null ? DebugGameObject.name : DebugName; }
}
