/*
 * Two country names, plus a flag deciding the result when either is absent.
 */
using ProtoBuf;

[ProtoContract]
public class TCIsNotNeighbourModel : TriggerConditionModel
{
    [ProtoMember(1)] public readonly string CountryName1;
    [ProtoMember(2)] public readonly string CountryName2;
    [ProtoMember(3)] public readonly bool CountriesExist;
}
