/*
 * Holds a country's saved state for protobuf-net: its id, soldier, farmer and food counts,
 * relationships, AI multiplier offsets and forts. The ProtoMember numbers identify fields in saved
 * data, so they must not be changed or reused.
 */
using ProtoBuf;

[ProtoContract]
public class LandscapeCountryData : LandscapeLandData
{
    [ProtoMember(1)]
    public byte CountryId;

    // Солдаты
    [ProtoMember(2)]
    public short SoldierCount;

    // Фермеры
    [ProtoMember(3)]
    public short FarmerFreeCount;

    // Фермеры в фонде
    [ProtoMember(4)]
    public short FarmerReservedCount;

    // Запас еды
    [ProtoMember(5)]
    public int Food;
    
    // Данные отношений с другими странами
    [ProtoMember(10)]
    public CountryRelationshipData[] RelationshipArray;
    
    /// <summary>
    /// One array of offsets per AI action scored in LandscapeCountryCtrl: attack, declare war,
    /// farmers to soldiers, fort attack, fort building.
    /// </summary>
    [ProtoMember(15)]
    public float[] MultiplierOffsetForAttack;
    [ProtoMember(16)]
    public float[] MultiplierOffsetForDeclareWar;
    [ProtoMember(17)]
    public float[] MultiplierOffsetForF2S;
    [ProtoMember(18)]
    public float[] MultiplierOffsetForAttackFort;
    [ProtoMember(19)]
    public float[] MultiplierOffsetForBuildUpgradeFort;
    [ProtoMember(20)]
    public LandscapeFortData[] FortDataArray;
}
