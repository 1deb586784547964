/*
 * Fort id, power threshold, comparison direction and optional config id.
 */
using ProtoBuf;

[ProtoContract]
public class TCFortPowerModel : TriggerConditionModel
{
    [ProtoMember(1)] public readonly string FortId;
    [ProtoMember(2)] public readonly int Power;
    [ProtoMember(3)] public readonly bool IsAbove;
    /// <summary>
    /// An empty ConfigId lets a fort of any config match.
    /// </summary>
    [GoogleSpreadsheet(CanBeEmptyString = true)]
    [ProtoMember(4)] public readonly string ConfigId;
}
