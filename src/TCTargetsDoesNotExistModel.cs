/*
 * Fort ids and country names that must all be gone; either array may be empty.
 */
using ProtoBuf;

[ProtoContract]
public class TCTargetsDoesNotExistModel : TriggerConditionModel
{
    [ProtoMember(1)]
    [GoogleSpreadsheet(CanBeEmptyString = true)]
    public readonly string[] FortIdArray;

    [ProtoMember(2)]
    [GoogleSpreadsheet(CanBeEmptyString = true)]
    public readonly string[] CountryNameArray;
}
