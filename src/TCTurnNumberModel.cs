/*
 * Turn number at which the condition becomes true.
 */
using ProtoBuf;

[ProtoContract]
public class TCTurnNumberModel : TriggerConditionModel
{
    [ProtoMember(1)] public readonly int Number;
}
