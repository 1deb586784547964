/// <summary>
/// Abstract base implementing IClassPool, leaving PushToPool and PopFromPool, which takes an object
/// array, for each subclass to define.
/// </summary>
public abstract class ClassForPool : IClassPool
{
    public abstract void PushToPool();
    public abstract void PopFromPool(object[] objArr);
}
