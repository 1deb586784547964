/// <summary>
/// A class kept by ClassPool: PushToPool resets it on return, PopFromPool takes its reuse arguments.
/// </summary>
public interface IClassPool
{
    void PushToPool();
    void PopFromPool(object[] objArr);
}
