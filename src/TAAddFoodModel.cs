/*
 * Protobuf contract naming the country and the food amount to add.
 */
using ProtoBuf;

[ProtoContract]
public class TAAddFoodModel : TriggerActionModel {

    [ProtoMember(1)]
    public readonly string CountryName;
    [ProtoMember(2)]
    public readonly int Value;

}
