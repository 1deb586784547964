/*
 * Saved state of one fort, with protobuf tags 10 to 17 on top of the base map lines. SystemId is
 * not a proto member, so it is not saved; each new instance takes the next generator value.
 */
using ProtoBuf;

[ProtoContract]
public class LandscapeFortData : LandscapeData, ISystemId {
    [ProtoMember(10)]
    public Point2Int Pivot;
    [ProtoMember(11)]
    public int Power;
    [ProtoMember(12)]
    public string ConfigId;
    [ProtoMember(13)]
    public byte TurnToBuildPassed = 0;
    [ProtoMember(14)]
    public bool Building;
    [ProtoMember(15)]
    public string Id;
    [ProtoMember(16)]
    public byte Level;

    [ProtoMember(17)]
    public bool Mission;

    private long _systemId = SystemIdGenerator.Next;
    public long SystemId {
        get {
            return _systemId;
        }
    }
}
