/*
 * Names of the declaring country and the country it attacks.
 */
using ProtoBuf;

[ProtoContract]
public class TASetInWarModel : TriggerActionModel
{
    [ProtoMember(1)] public readonly string CountryName1;
    [ProtoMember(2)] public readonly string CountryName2;
}
