/*
 * Name of the country to become the player's country.
 */
using ProtoBuf;

[ProtoContract]
public class TASetPlayerCountryModel : TriggerActionModel
{
    [ProtoMember(1)] public readonly string CountryName;
}
