/*
 * Protobuf contract naming the country and the food amount to remove.
 */
using ProtoBuf;

[ProtoContract]
public class TARemoveFoodModel : TriggerActionModel {

    [ProtoMember(1)]
    public readonly string CountryName;
    [ProtoMember(2)]
    public readonly int Value;

}
