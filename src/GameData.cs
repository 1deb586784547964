using ProtoBuf;

/// <summary>
/// Данные игры для сохранения или загрузки
/// </summary>
[ProtoContract]
public class GameData
{
	/// <summary>
	/// Protobuf field numbers identify the data in saved files; changing or reusing a number breaks
	/// loading older saves.
	/// </summary>
	[ProtoMember(1)]
	public TimeSystemData TimeSystemData = new TimeSystemData();

	[ProtoMember(2)]
	public WorldData WorldData = new WorldData();

	[ProtoMember(3)]
	public TriggerSystemData TriggerData = new TriggerSystemData();
}
