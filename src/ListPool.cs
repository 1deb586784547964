using System;
using System.Collections.Generic;

/// <summary>
/// Reuses lists, one manager per item type, as HashsetPool does for sets. A popped list is empty;
/// Push clears it and nulls the caller's reference.
/// </summary>
public class ListPool
{
    private readonly Dictionary<Type, Manager> _managersByType = new Dictionary<Type, Manager>();

    public List<T> Pop<T>()
    {
        return GetManagerSafely<T>().Pop(-1);
    }

    /// <summary>
    /// The list can hold at least capacity items without growing.
    /// </summary>
    public List<T> Pop<T>(int capacity)
    {
        return GetManagerSafely<T>().Pop(capacity);
    }

    /// <summary>
    /// A pooled list holding a copy of the collection.
    /// </summary>
    public List<T> Pop<T>(IEnumerable<T> collection)
    {
        List<T> lst = GetManagerSafely<T>().Pop(-1);
        lst.AddRange(collection);
        return lst;
    }

    /// <summary>
    /// For a type never popped, the list is not stored and the reference is left as it was.
    /// </summary>
    public void Push<T>(ref List<T> lst)
    {
        Manager mgr;
        if (_managersByType.TryGetValue(typeof(T), out mgr))
        {
            ((Manager<T>)mgr).Push(lst);
            lst = null;
        }
        else
        {
            LogUtils.Wtf("unknown List<" + typeof(T) + ">");
        }
    }

    public Manager<T> GetManagerSafely<T>()
    {
        Manager mgr;
        if (!_managersByType.TryGetValue(typeof(T), out mgr))
        {
            mgr = new Manager<T>();
            _managersByType.Add(typeof(T), mgr);
        }
        return (Manager<T>)mgr;
    }

    public abstract class Manager
    {
    }

    public class Manager<T> : Manager
    {
        private readonly List<List<T>> _pool = new List<List<T>>();

        /// <summary>
        /// Takes the most recently pushed list; -1 (or 0) means any size.
        /// </summary>
        public List<T> Pop(int capacity)
        {
            if (_pool.Count == 0)
            {
                return capacity > 0 ? new List<T>(capacity) : new List<T>();
            }
            List<T> lst = _pool[_pool.Count - 1];
            _pool.RemoveAt(_pool.Count - 1);
            if (lst.Capacity < capacity)
            {
                lst.Capacity = capacity;
            }
            return lst;
        }

        public void Push(List<T> lst)
        {
            if (Constants.DEBUG && _pool.Contains(lst))
            {
                LogUtils.Wtf("already in pool");
                return;
            }
            lst.Clear();
            _pool.Add(lst);
        }
    }
}
