/*
 * Pools HashSet<T> instances per element type so callers can reuse sets instead of allocating new
 * ones. Each element type gets a Manager<T>, created on first pop. The manager keeps returned sets
 * in a growable array of lists, bucketed by how many items a set held when it was pushed. Pop
 * searches the requested bucket, then larger buckets, then smaller ones, and allocates only when
 * all buckets are empty. In debug builds each handed-out set is tracked against an Info marker, so
 * GetDebugStatus can snapshot the pool and CheckAndClearDebugStatus can later report sets taken
 * since then and not returned.
 */
using System;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using System.Text;

public class HashsetPool
{
    /// <summary>
    /// When true, each debug-build Pop stores a fresh Info holding the current stack trace instead
    /// of the shared OutPool marker, so a set that stays out can be traced to where it was taken.
    /// </summary>
    public static readonly bool STACK_TRACE_ENABLED = false;
    /// <summary>
    /// An empty pushed set always lands in bucket 0 because the bucket comes from Count before
    /// clearing, so a set cleared by the caller loses its size information; this flag enables a
    /// warning for that.
    /// </summary>
    public static readonly bool PUSH_EMPTY_HASHSET_WARNING = false;

    /// <summary>
    /// Shared markers stored as values in the debug dictionaries: OutPool, with InPool false, for
    /// sets handed out, and InPool for sets sitting in the pool. The code reads their InPool field
    /// rather than comparing references.
    /// </summary>
    public static Info OutPool = new Info();
    public static Info InPool = new Info() { InPool = true };

    /// <summary>
    /// Keyed by element type, with a Manager&lt;T&gt; for that same T as the value; the casts in
    /// Push and GetManagerSafely rely on this.
    /// </summary>
    private Dictionary<Type, Manager> _managersByType = new Dictionary<Type, Manager>();

    /// <summary>
    /// Logs sets still out, then drops every manager together with its pooled sets. Sets that were
    /// out at this point are not in the new managers' records, so pushing one back logs an error in
    /// debug builds. If no set of that type has been popped since, the push is refused.
    /// </summary>
    public void Reset()
    {
		DebugPrintStatus();
        _managersByType = new Dictionary<Type, Manager>();
    }

    /// <summary>
    /// -1 means no size preference: the manager takes a set from the largest non-empty bucket
    /// first.
    /// </summary>
    public HashSet<T> Pop<T>()
    {
        return Pop<T>(-1);
    }

    public HashSet<T> Pop<T>(int capacity)
    {
        // The manager requires a non-zero capacity, so 0 is logged and treated as -1, no size
        // preference.
        if (capacity == 0)
        {
            LogUtils.LogWarning("trying to pop with capacity==0");
            return Pop<T>();
        }

        Manager<T> mgr = GetManagerSafely<T>();
        return mgr.Pop(capacity);
    }

    /// <summary>
    /// An empty collection adds nothing, so it becomes a plain pop. Otherwise the collection's
    /// Count picks the bucket, and its items are copied into the returned set.
    /// </summary>
    public HashSet<T> Pop<T>(ICollection<T> collection)
    {
        if (collection.Count == 0)
        {
            LogUtils.LogWarning("trying to pop with empty collection");
            return Pop<T>();
        }

        Manager<T> mgr = GetManagerSafely<T>();
        return mgr.Pop(collection.Count, collection);
    }

    /// <summary>
    /// Returns a set to the pool and, on success, nulls the caller's variable so the caller can't
    /// keep using a pooled set. Push never creates a manager, so for a type never popped it logs
    /// the set and leaves it with the caller.
    /// </summary>
    public void Push<T>(ref HashSet<T> hs)
    {
        if (hs.Count == 0 && PUSH_EMPTY_HASHSET_WARNING)
        {
            LogUtils.LogWarning("don't clear hashset before pushing to pool");
        }

        Manager mgr;
        if (_managersByType.TryGetValue(typeof(T), out mgr))
        {
            ((Manager<T>)mgr).Push(ref hs);
        }
        else
        {
            LogUtils.Wtf("unknown HashSet<" + typeof(T) + ">");
        }
    }

    /// <summary>
    /// Outside debug builds returns null. Otherwise returns, per type, a copy of each tracked set
    /// with its current Info, to be passed later to CheckAndClearDebugStatus. The copies hold the
    /// Info objects, so later pops and pushes that store new markers don't change the snapshot.
    /// </summary>
    public Dictionary<Type, Dictionary<object, Info>> GetDebugStatus()
    {
        if (!Constants.DEBUG)
        {
            return null;
        }

        Dictionary<Type, Dictionary<object, Info>> status = new Dictionary<Type, Dictionary<object, Info>>(_managersByType.Count);
        foreach (KeyValuePair<Type, Manager> kvp in _managersByType)
        {
            status.Add(kvp.Key, kvp.Value.GetDebugStatus());
        }
        return status;
    }

    /// <summary>
    /// Compares against a GetDebugStatus snapshot and logs sets taken out of the pool since then,
    /// plus sets created since then that are still out. The snapshot is consumed and nulled. Outside
    /// debug builds it must already be null.
    /// </summary>
    public void CheckAndClearDebugStatus(ref Dictionary<Type, Dictionary<object, Info>> status)
    {
        if (!Constants.DEBUG)
        {
            Tool.DataIntegrity.CheckNull(status);
            return;
        }

        StringBuilder log = new StringBuilder();
        // Types present in the snapshot are compared set by set; a type first used after the
        // snapshot can only report its out-of-pool count.
        foreach (KeyValuePair<Type, Manager> kvp in _managersByType)
        {
            Dictionary<object, Info> infoByObject;
            if (status.TryGetValue(kvp.Key, out infoByObject))
            {
                kvp.Value.CheckDebugStatus(infoByObject, log);
            }
            else
            {
                if (kvp.Value.DebugOutOfPool > 0)
                {
                    log.AppendLine("new type List<" + kvp.Key + "> has " + kvp.Value.DebugOutOfPool + " list out of pool");
                }
            }
        }
        status = null;
        if (log.Length != 0)
        {
            LogUtils.LogWarning(log);
        }
    }

	/// <summary>
	/// In debug builds only, warns once for each element type that still has sets out of the pool.
	/// </summary>
	public void DebugPrintStatus()
	{
		if (Constants.DEBUG)
		{
			foreach(KeyValuePair<Type, Manager> it in _managersByType)
			{
				if(0 != it.Value.DebugOutOfPool)
				{
					LogUtils.LogWarning(it.Value.DebugOutOfPool + " HashSet<" + it.Key + "> out of HashSetPool");
				}
			}
		}
	}
	
    /// <summary>
    /// Creates the manager on first use of T; Pop goes through here, Push does not.
    /// </summary>
    private Manager<T> GetManagerSafely<T>()
    {
        Manager mgr;
        if (!_managersByType.TryGetValue(typeof(T), out mgr))
        {
            mgr = new Manager<T>();
            _managersByType.Add(typeof(T), mgr);
        }
        return ((Manager<T>)mgr);
    }

    /// <summary>
    /// Non-generic base so managers for different element types fit in one dictionary.
    /// DebugOutOfPool counts pops minus pushes and changes only in debug builds.
    /// </summary>
    public abstract class Manager
    {
        protected Manager() { }

		public int DebugOutOfPool{ get; protected set; }
        public abstract Dictionary<object, Info> GetDebugStatus();
        public abstract void CheckDebugStatus(Dictionary<object, Info> status, StringBuilder sb);
    }

    public class Manager<T> : Manager
    {
        /// <summary>
        /// Bucket i holds cleared sets whose Count at push time maps to group index i through
        /// GetGroupIndex. It starts with only bucket 0 and only grows.
        /// </summary>
        private List<HashSet<T>>[] _arrayOfHashSetByGroupIndex = new List<HashSet<T>>[] { new List<HashSet<T>>() };

        /// <summary>
        /// Null outside debug builds. Push and Pop test it, and GetDebugStatus and CheckDebugStatus
        /// are reached only after the outer class checks Constants.DEBUG. It maps each set this
        /// manager created to InPool, OutPool or a stack-trace Info.
        /// </summary>
        private readonly Dictionary<HashSet<T>, Info> _debugInfoByHashSet;

        public Manager()
        {
            if (Constants.DEBUG)
            {
                _debugInfoByHashSet = new Dictionary<HashSet<T>, Info>();
            }
        }

        public override Dictionary<object, Info> GetDebugStatus()
        {
            Dictionary<object, Info> status = new Dictionary<object, Info>(_debugInfoByHashSet.Count);
            foreach (KeyValuePair<HashSet<T>, Info> kvp in _debugInfoByHashSet)
            {
                status.Add(kvp.Key, kvp.Value);
            }
            return status;
        }

        public override void CheckDebugStatus(Dictionary<object, Info> status, StringBuilder sb)
        {
            // Snapshot keys are copied to an array and matched by reference, since they are typed
            // object.
            object[] objects = new object[status.Count];
            status.Keys.CopyTo(objects, 0);

            foreach (KeyValuePair<HashSet<T>, Info> kvp in _debugInfoByHashSet)
            {
                bool found = false;
                for (int i = 0; i < objects.Length; i++)
                {
                    if ((object)kvp.Key == objects[i])
                    {
						// Reported only when the set was in the pool at snapshot time and is out
						// now; a set that was already out at the snapshot is not reported again.
						if (!kvp.Value.InPool && status[objects[i]].InPool)
						{
							sb.AppendLine("old Hashset<" + typeof(T) + ">(" + kvp.Key.Count + ") is out of pool");
						}
                        found = true;
                        break;
                    }
                }
                // A set missing from the snapshot was created after it, and is reported if it is
                // still out.
                if (!found && !kvp.Value.InPool)
                {
                    sb.AppendLine("new Hashset<" + typeof(T) + ">(" + kvp.Key.Count + ") is out of pool");
                }
            }
        }

        /// <summary>
        /// In debug builds, marks the set as back in the pool and decrements the out count. It logs
        /// a double push, a set this manager never created, or a count below zero, but pools the
        /// set in every case.
        /// </summary>
        public void Push(ref HashSet<T> hs)
        {
            if (_debugInfoByHashSet != null)
            {
                Info info;
                if (_debugInfoByHashSet.TryGetValue(hs, out info))
                {
                    if (info.InPool)
                    {
                        LogUtils.Wtf("already in pool");
                    }
                    _debugInfoByHashSet[hs] = InPool;
                }
                else
                {
                    LogUtils.Wtf("unknown list");
                }
                --DebugOutOfPool;
                if (DebugOutOfPool < 0)
                {
                    LogUtils.Wtf();
                }
            }

            // The bucket comes from Count before clearing: a set holding 100 items goes to bucket
            // 100 >> 6 = 1. An empty set goes straight to bucket 0, so GetGroupIndex, which checks
            // for a positive value, is not called with 0.
            int groupIndex = hs.Count > 0 ? GetGroupIndex(hs.Count) : 0;
            ResizeArraySafely(groupIndex);
            // Cleared only after the bucket is chosen; PopLast expects pooled sets to be empty.
            hs.Clear();
            _arrayOfHashSetByGroupIndex[groupIndex].Add(hs);
            // Nulls the caller's reference now that the pool owns the set.
            hs = null;
        }

        /// <summary>
        /// capacity -1 means no preference; any other value must be positive, as GetGroupIndex
        /// checks. A given collection is copied into the set whether it was reused or newly
        /// allocated.
        /// </summary>
        public HashSet<T> Pop(int capacity, IEnumerable<T> collection = null)
        {
			Tool.DataIntegrity.CheckNonZero(capacity);

            HashSet<T> hs;
            if (capacity == -1)
            {
                // full scan backward from the largest group index
                hs = Pop(_arrayOfHashSetByGroupIndex.Length - 1, 0);
            }
            else
            {
                // Grows the array so groupIndex is a valid start for the forward scan; capacity
                // 1024 gives group 18, so the array grows to 19 buckets even if all are empty.
                int groupIndex = GetGroupIndex(capacity);
                ResizeArraySafely(groupIndex);

                // full scan forward from groupIndex until the largest group index
                hs = Pop(groupIndex, _arrayOfHashSetByGroupIndex.Length - 1);

                // if not found from (groupIndex - 1) to (0 index)
                if (hs == null && groupIndex > 0)
                {
                    // full scan backward from (groupIndex - 1)
                    hs = Pop(groupIndex - 1, 0);
                }
            }

            if (hs == null)
            {
                // Nothing is pooled in any bucket, so a set is allocated. It is registered as
                // InPool first so that the assignment below, shared with the reused path, turns it
                // into an out-of-pool entry.
                hs = collection != null ? new HashSet<T>(collection) : new HashSet<T>();
                if (_debugInfoByHashSet != null)
                {
                    if (_debugInfoByHashSet.ContainsKey(hs))
                    {
                        LogUtils.Wtf("oops hashset with this hashcode exist already");
                    }
                    _debugInfoByHashSet.Add(hs, InPool);
                }
            }
            else if (collection != null)
            {
                hs.UnionWith(collection);
            }

            if (_debugInfoByHashSet != null)
            {
                // Each handed-out set, reused or new, is recorded as out and counted. With
                // STACK_TRACE_ENABLED each gets its own Info so the trace can be stored.
                _debugInfoByHashSet[hs] = (STACK_TRACE_ENABLED ? new Info()
                {
                    StackTrace = Environment.StackTrace
                } : OutPool);
                ++DebugOutOfPool;
            }

            return hs;
        }

        /// <summary>
        /// Grows only, never shrinks. New slots get empty lists so the scans can read any index
        /// without null checks.
        /// </summary>
        private void ResizeArraySafely(int indexMax)
        {
            if (indexMax >= _arrayOfHashSetByGroupIndex.Length)
            {
                int oldLength = _arrayOfHashSetByGroupIndex.Length;
                Array.Resize(ref _arrayOfHashSetByGroupIndex, indexMax + 1);
                for (int i = oldLength; i < _arrayOfHashSetByGroupIndex.Length; i++)
                {
                    _arrayOfHashSetByGroupIndex[i] = new List<HashSet<T>>();
                }
            }
        }

        /// <summary>
        /// Scans buckets from fromGroupIndex toward toGroupIndex, in whichever direction the bounds
        /// imply, and stops at the first non-empty one. The do-while always tries fromGroupIndex,
        /// so Pop(0, 0) still checks bucket 0.
        /// </summary>
        private HashSet<T> Pop(int fromGroupIndex, int toGroupIndex)
        {
            HashSet<T> hs;
            if (fromGroupIndex <= toGroupIndex)
            {
                // forward
                int i = fromGroupIndex;
                do
                {
                    hs = PopLast(_arrayOfHashSetByGroupIndex[i]);
                    ++i;
                } while (i <= toGroupIndex && hs == null);
            }
            else
            {
                // backward
                int i = fromGroupIndex;
                do
                {
                    hs = PopLast(_arrayOfHashSetByGroupIndex[i]);
                    --i;
                } while (i >= toGroupIndex && hs == null);
            }

            return hs;
        }

        /// <summary>
        /// Takes the most recently pushed set in the bucket. An empty bucket returns null, which
        /// moves the scan on to the next bucket.
        /// </summary>
        private HashSet<T> PopLast(List<HashSet<T>> lst)
        {
            if (lst.Count == 0)
            {
                return null;
            }
            else
            {
                HashSet<T> hs = lst[lst.Count - 1];
                lst.RemoveAt(lst.Count - 1);
                if (Constants.DEBUG)
                {
					Tool.DataIntegrity.CheckZeroInt(hs.Count);
                }
                return hs;
            }
        }

        /// <summary>
        /// Buckets are 64 items wide up to 1023, giving groups 0 to 15. Beyond that, each further
        /// 16 added divides by 8 again, so the groups get coarser: 1024 &gt;&gt; 6 = 16 gives 16 +
        /// (16 &gt;&gt; 3) = 18, and 2000 &gt;&gt; 6 = 31 gives 16 + 3 = 19.
        /// </summary>
        private static int GetGroupIndex(int capacity)
        {
			Tool.DataIntegrity.CheckGreaterThanZero(capacity);

            int groupIndex = capacity >> 6;
            int groupIndexResult = 0;

            for (; groupIndex >= 16; groupIndex >>= 3)
            {
                groupIndexResult += 16;
            }
            return groupIndexResult + groupIndex;
        }
    }

    /// <summary>
    /// Debug marker for one set: InPool tells whether it sits in the pool, and StackTrace holds
    /// where it was popped when traces are enabled.
    /// </summary>
    public class Info
    {
        public bool InPool;
        public string StackTrace;
    }
}
