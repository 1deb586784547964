/*
 * Serves as the abstract base for trigger action models serialized with protobuf-net. Each
 * ProtoInclude attribute tags one concrete subtype with its own field number, so a stored action
 * comes back as its concrete type and TriggerActionCtrlFactory can find its controller.
 */
using ProtoBuf;

/// <summary>
/// The numbers 10 to 32 are part of the stored format. Renumbering or reusing one breaks reading
/// older data. A new action model needs an unused number here and a creator in
/// TriggerActionCtrlFactory.
/// </summary>
[ProtoContract, ProtoInclude(10, typeof (TASetPlayerCountryModel)), ProtoInclude(11, typeof (TASetAIMultiplierDwModel)), ProtoInclude(12, typeof (TAPlaceFortModel)), ProtoInclude(13, typeof (TAShowDialogModel)), ProtoInclude(14, typeof (TARebelModel)), ProtoInclude(15, typeof (TAMakePeaceModel)), ProtoInclude(16, typeof (TASetInWarModel)), ProtoInclude(17, typeof (TASetAttackModel)), ProtoInclude(18, typeof (TAMarkEndModel)), ProtoInclude(19, typeof (TAEndTurnModel)), ProtoInclude(20, typeof (TAShowIntroModel)), ProtoInclude(21, typeof (TASetLandModel)), ProtoInclude(22, typeof (TAAddSoldiersModel)), ProtoInclude(23, typeof (TARemoveSoldiersModel)), ProtoInclude(24, typeof (TAAddFarmersModel)), ProtoInclude(25, typeof (TARemoveFarmersModel)), ProtoInclude(26, typeof (TAAddFoodModel)), ProtoInclude(27, typeof (TARemoveFoodModel)), ProtoInclude(28, typeof (TASetAIMultiplierF2SModel)), ProtoInclude(29, typeof (TASetAIMultiplierAFModel)), ProtoInclude(30, typeof (TASetAIMultiplierAttModel)), ProtoInclude(31, typeof (TASetAIMultiplierBUFModel)), ProtoInclude(32, typeof (TALevelCompletedModel))]
public abstract class TriggerActionModel
{
	protected TriggerActionModel()
	{
	}
}
