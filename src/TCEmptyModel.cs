/*
 * Fixed boolean the empty condition reports as its result.
 */
using ProtoBuf;

[ProtoContract]
public class TCEmptyModel : TriggerConditionModel
{
    [ProtoMember(1)] public readonly bool Flag;
}
