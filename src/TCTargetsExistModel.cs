/*
 * Fort ids that must all be present for the condition to hold.
 */
using ProtoBuf;

[ProtoContract]
public class TCTargetsExistModel : TriggerConditionModel
{
    [ProtoMember(1)] public readonly string[] FortIdArray;
}
