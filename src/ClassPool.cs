/*
 * Keeps per-type pools of reusable objects. Each Manager<T> stores idle instances in an array used
 * as a stack: Pop takes from the top and grows the array by ExtensionStep when it is empty, and
 * Push calls the item's PushToPool and puts it back. ClassPool maps each type to its manager,
 * creates managers on first request, and sets up the LineV2S pool on construction and on Reset. In
 * DEBUG builds every manager also tracks whether each item is in or out of the pool. A snapshot
 * from GetDebugStatus can later be compared by CheckAndClearDebugStatus.
 */
using System;
using System.Collections.Generic;
using System.Text;


public class ClassPool
{
    public delegate object Instantiator();

    /// <summary>
    /// Per-item tracking record. Entries normally point at the shared InfoInPool or InfoOutPool
    /// instances; a fresh Info carrying a stack trace is made only when STACK_TRACE_ENABLED is set.
    /// </summary>
    public class Info
    {
        public bool InPool;
        public string StackTrace;
    }

    public static readonly bool STACK_TRACE_ENABLED = false;

    /// <summary>
    /// Keyed by the generic type argument, and each value is a Manager&lt;T&gt; for that same key,
    /// which is what lets the casts in Push and GetManagerSafely succeed.
    /// </summary>
    private Dictionary<Type, Manager> _managersByType = new Dictionary<Type, Manager>();

    public static Info InfoOutPool = new Info();

    public static Info InfoInPool = new Info
    {
        InPool = true
    };

    public ClassPool()
    {
        Set();
    }

    public void Reset()
    {
        // Reported before the managers are discarded, so items still out of the old pools show up
        // in the log.
        DebugPrintStatus();
        // Old managers and their pooled items are dropped, then Set registers and warms up the
        // LineV2S pool again.
        _managersByType = new Dictionary<Type, Manager>();
        Set();
    }

    public void SetExtensionStep<T>(int value) where T : IClassPool => GetManagerSafely<T>().SetExtensionStep(value);

    public void Warmup<T>(int value) where T : IClassPool => GetManagerSafely<T>().Warmup(value);

    public void PrintCapacity<T>(string msg = null) where T : IClassPool => LogUtils.LogWarning(msg + GetManagerSafely<T>().Capacity);

    public T Pop<T>() where T : IClassPool => GetManagerSafely<T>().Pop();

    public void Push<T>(T item) where T : IClassPool
    {
        Tool.DataIntegrity.CheckArgumentNullException(item);
        // Unlike Pop, pushing never creates a manager, so a type that was never popped or warmed
        // up is reported instead. The lookup uses typeof(T), so the static type argument picks the
        // pool, not the item's runtime type.
        if (_managersByType.TryGetValue(typeof(T), out Manager manager))
        {
            ((Manager<T>)manager).Push(item);
        }
        else
        {
            LogUtils.Wtf("unknown List<" + typeof(T) + ">");
        }
    }

    /// <summary>
    /// Works like Push(T) but also sets the caller's variable to default after pooling, so for
    /// reference types the caller is left holding null.
    /// </summary>
    public void Push<T>(ref T item) where T : IClassPool
    {
        Tool.DataIntegrity.CheckArgumentNullException(item);
        if (_managersByType.TryGetValue(typeof(T), out Manager manager))
        {
            ((Manager<T>)manager).Push(ref item);
        }
        else
        {
            LogUtils.Wtf("unknown List<" + typeof(T) + ">");
        }
    }

    /// <summary>
    /// Copies every manager's item-to-Info map. Pass the copy later to CheckAndClearDebugStatus to
    /// find items taken out in between and not returned. Returns null outside DEBUG.
    /// </summary>
    public Dictionary<Type, Dictionary<object, Info>> GetDebugStatus()
    {
        if (!Constants.DEBUG)
        {
            return null;
        }
        Dictionary<Type, Dictionary<object, Info>> dict = new Dictionary<Type, Dictionary<object, Info>>(_managersByType.Count);
        foreach (KeyValuePair<Type, Manager> pair in _managersByType)
        {
            dict.Add(pair.Key, pair.Value.GetStatus());
        }
        return dict;
    }

    public void CheckAndClearDebugStatus(ref Dictionary<Type, Dictionary<object, Info>> status)
    {
        if (!Constants.DEBUG)
        {
            // Outside DEBUG, GetDebugStatus returns null, so a non-null snapshot passed in here is
            // flagged.
            Tool.DataIntegrity.CheckNull(status);
            return;
        }
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<Type, Manager> pair in _managersByType)
        {
            if (status.TryGetValue(pair.Key, out Dictionary<object, Info> infoByObj))
            {
                pair.Value.CompareStatus(infoByObj, sb);
            }
            else
            {
                // A type with no entry in the snapshot had no manager when it was taken, so any
                // item of that type now out of the pool was popped after the snapshot.
                if (pair.Value.DebugOutOfPoolCnt > 0)
                {
                    sb.AppendLine("new type " + pair.Key + " has " + pair.Value.DebugOutOfPoolCnt + " items out of pool");
                }
            }
        }
        // Clears the caller's reference so the snapshot and the objects it holds can be collected.
        status = null; // dereference
        if (sb.Length > 0)
        {
            LogUtils.LogWarning(sb);
        }
    }

    public void DebugPrintStatus()
    {
        if (Constants.DEBUG)
        {
            foreach (KeyValuePair<Type, Manager> pair in _managersByType)
            {
                // Warns when the out counter is non-zero or when fewer items sit in the stack than
                // the array can hold.
                if (pair.Value.DebugOutOfPoolCnt != 0 || pair.Value.Capacity != pair.Value.InPoolCnt)
                {
                    LogUtils.LogWarning(pair.Value.DebugOutOfPoolCnt + " class <" + pair.Key + "> out of Pool");
                }
            }
        }
    }

    /// <summary>
    /// On first use this creates an empty Manager&lt;T&gt; with ExtensionStep 1 and no
    /// instantiator, so Pop on an unconfigured type grows one item at a time through
    /// Activator.CreateInstance.
    /// </summary>
    public Manager<T> GetManagerSafely<T>() where T : IClassPool
    {
        if (!_managersByType.TryGetValue(typeof(T), out Manager manager))
        {
            manager = new Manager<T>();
            _managersByType.Add(typeof(T), manager);
        }
        return (Manager<T>)manager;
    }

    private void Set()
    {
        Manager<LineV2S> managerLineV2S = GetManagerSafely<LineV2S>();
        managerLineV2S.SetInstantianor(() =>
        {
            return new LineV2S();
        });
        managerLineV2S.SetExtensionStep(100);
        // Creates 50000 LineV2S objects up front. After that, each time the stack runs empty it
        // grows by 100.
        managerLineV2S.Warmup(50000);

    }

    public class Manager<T> : Manager where T : IClassPool
    {
        /// <summary>
        /// The array serves as the stack: its length is the capacity, and the slots at _itemIndex
        /// and above hold default.
        /// </summary>
        private T[] _itemArray = new T[0];
        /// <summary>
        /// Number of idle items, which is also the index where the next Push writes.
        /// </summary>
        private int _itemIndex;
        /// <summary>
        /// Only allocated in debug builds; null means tracking is off.
        /// </summary>
        private readonly Dictionary<T, Info> _infoByItem;

        public Manager()
        {
            if (Constants.DEBUG)
            {
                _infoByItem = new Dictionary<T, Info>();
            }
        }

        public override int Capacity { get { return _itemArray.Length; } }

        public override int InPoolCnt { get { return _itemIndex; } }

        public void Push(ref T item)
        {
            Push(item);
            item = default(T);
        }

        public void Push(T item)
        {
            // Debug bookkeeping: the item must be known to this manager and currently out of the
            // pool, and its entry is switched to the shared InfoInPool.
            if (_infoByItem != null)
            {
                if (_infoByItem.TryGetValue(item, out Info info))
                {
                    if (info.InPool)
                    {
                        LogUtils.Wtf("already in pool");
                    }
                    _infoByItem[item] = InfoInPool;
                }
                else
                {
                    LogUtils.Wtf("unknown list (not from pool) " + item.GetHashCode());
                }
                // Dropping below zero means there have been more pushes than pops.
                DebugOutOfPoolCnt--;
                if (DebugOutOfPoolCnt < 0)
                    LogUtils.Wtf(null);
            }

            // PushToPool runs before the item is stored, in every build.
            item.PushToPool();
            _itemArray[_itemIndex++] = item;
        }

        public T Pop()
        {
            if (_itemIndex == 0)
            {
                // Example: with capacity 50000, step 100 and every item out, DoWarmup(50100)
                // resizes the array, creates 100 items at indices 0 to 99 and sets _itemIndex to
                // 100, so the pop below returns index 99.
                DoWarmup(Capacity + ExtensionStep);
            }
            _itemIndex--;
            T result = _itemArray[_itemIndex];
            // Clears the slot so the stack keeps no reference to an item that is out.
            _itemArray[_itemIndex] = default(T);
            if (_infoByItem != null)
            {
                _infoByItem[result] = STACK_TRACE_ENABLED ? new Info
                {
                    StackTrace = Environment.StackTrace
                } : InfoOutPool;
                DebugOutOfPoolCnt++;
            }
            return result;
        }

        public override Dictionary<object, Info> GetStatus()
        {
            // Relies on _infoByItem being non-null, so it only works in debug builds.
            Dictionary<object, Info> dict = new Dictionary<object, Info>(_infoByItem.Count);
            foreach (KeyValuePair<T, Info> pair in _infoByItem)
            {
                dict.Add(pair.Key, pair.Value);
            }
            return dict;
        }

        public override void CompareStatus(Dictionary<object, Info> infoByObj, StringBuilder sb)
        {
            // The snapshot keys are copied once, and each current item is matched against them by
            // reference, so the check costs the item count times the snapshot size.
            object[] keys = new object[infoByObj.Count];
            infoByObj.Keys.CopyTo(keys, 0);
            foreach (KeyValuePair<T, Info> pair in _infoByItem)
            {
                bool contains = false;
                for (int i = 0; i < keys.Length; i++)
                {
                    if ((object)pair.Key == keys[i])
                    {
                        if (pair.Value.InPool != infoByObj[keys[i]].InPool)
                        {
                            sb.AppendLine("mismatch InPool flag " + typeof(T));
                        }
                        contains = true;
                        break;
                    }
                }
                // Only items that are missing from the snapshot and currently out are reported.
                // Snapshot entries with no current item are not checked.
                if (!contains && !pair.Value.InPool)
                {
                    sb.AppendLine("new class " + typeof(T) + " is out of pool");
                }
            }
        }

        protected override void DoWarmup(int value)
        {
            // The difference must be positive. Warmup calls this only when Capacity is below
            // value, and Pop asks for Capacity plus an ExtensionStep of at least 1.
            int difference = value - Capacity;
            Tool.DataIntegrity.CheckGreaterThanZero(difference);
            // Array.Resize keeps the existing slots, so idle items stay below _itemIndex and new
            // items are added from that index upward.
            Array.Resize(ref _itemArray, value);
            for (int i = 0; i < difference; i++)
            {
                // Falls back to Activator.CreateInstance when no instantiator was set, which
                // requires a public parameterless constructor.
                T item = (T)(_instantiator != null ? _instantiator() : Activator.CreateInstance(typeof(T)));
                if (_infoByItem != null)
                {
                    // Dictionary keys use T's Equals and GetHashCode, so a new item equal to an
                    // existing one is reported, and the Add below then throws.
                    if (_infoByItem.ContainsKey(item))
                    {
                        LogUtils.Wtf("oops list with this hashcode exist already");
                    }
                    _infoByItem.Add(item, InfoInPool);
                }
                _itemArray[_itemIndex++] = item;
            }
        }
    }

    public abstract class Manager
    {
        /// <summary>
        /// Factory set through SetInstantianor. While it is null, DoWarmup uses the parameterless
        /// constructor.
        /// </summary>
        protected Instantiator _instantiator = null;

        public int DebugOutOfPoolCnt { get; protected set; }

        public int ExtensionStep { get; private set; }

        public abstract int Capacity { get; }

        public abstract int InPoolCnt { get; }

        protected abstract void DoWarmup(int value);

        public abstract Dictionary<object, Info> GetStatus();

        public abstract void CompareStatus(Dictionary<object, Info> statusOld, StringBuilder sb);

        protected Manager()
        {
            // Growth is one item at a time until SetExtensionStep changes it.
            ExtensionStep = 1;
        }

        public void Warmup(int value)
        {
            Tool.DataIntegrity.CheckGreaterOrEqualThan(value, 1);
            // Warmup only grows the pool; a value less than or equal to Capacity leaves it
            // unchanged.
            if (Capacity < value)
            {
                DoWarmup(value);
            }
        }

        public void SetExtensionStep(int value)
        {
            Tool.DataIntegrity.CheckGreaterOrEqualThan(value, 1);
            ExtensionStep = value;
        }

        public void SetInstantianor(Instantiator handler)
        {
            _instantiator = handler;
        }
    }
}
