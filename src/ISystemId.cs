/// <summary>
/// Implementers expose a read-only 64-bit SystemId, settable only inside them.
/// </summary>
public interface ISystemId
{
    long SystemId { get; }
}
