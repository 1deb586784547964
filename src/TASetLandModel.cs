/*
 * Names of the country giving up land and the one receiving it.
 */
using ProtoBuf;

[ProtoContract]
public class TASetLandModel : TriggerActionModel
{
    [ProtoMember(1)] public readonly string SenderName;
    [ProtoMember(2)] public readonly string ReceiverName;
}
