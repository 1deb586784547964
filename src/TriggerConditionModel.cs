/*
 * Serves as the abstract protobuf-net base for condition models. Field numbers 10 to 17 tag each
 * subtype in stored data, so they must not change.
 */
using ProtoBuf;

[ProtoContract, ProtoInclude(10, typeof (TCTurnNumberModel)), ProtoInclude(11, typeof (TCEmptyModel)), ProtoInclude(12, typeof (TCIsInWarModel)), ProtoInclude(13, typeof (TCTargetsDoesNotExistModel)), ProtoInclude(14, typeof (TCTargetsExistModel)), ProtoInclude(15, typeof (TCIsInWarAndNeighbourModel)), ProtoInclude(16, typeof (TCIsNotNeighbourModel)), ProtoInclude(17, typeof (TCFortPowerModel))]
public abstract class TriggerConditionModel
{
	protected TriggerConditionModel()
	{
	}
}
