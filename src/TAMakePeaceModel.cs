/*
 * Protobuf contract holding the names of the two countries to reconcile.
 */
using ProtoBuf;

[ProtoContract]
public class TAMakePeaceModel : TriggerActionModel {
    [ProtoMember(1)]
    public readonly string CountryName1;
    [ProtoMember(2)]
    public readonly string CountryName2;
}
