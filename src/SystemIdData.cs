/// <summary>
/// Holds an id taken from SystemIdGenerator at construction, which ForceSetSystemId can replace.
/// </summary>
public class SystemIdData : ISystemId
{
    private long _systemId = SystemIdGenerator.Next;

    public long SystemId
    {
        get { return _systemId; }
    }

    public void ForceSetSystemId(long id)
    {
        _systemId = id;
    }
}
