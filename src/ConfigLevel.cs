/*
 * Protobuf level config holding lists of repeat flags, trigger conditions, trigger actions and
 * game-state phases.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class ConfigLevel : Config
{
    [ProtoMember(1)]
    public List<bool> RepeatList;
    [ProtoMember(2)]
    public List<TriggerConditionModel> ConditionModelList;
    [ProtoMember(3)]
    public List<TriggerActionModel> ActionModelList;
    [ProtoMember(4)]
    public List<GameStates> PhaseList;
}
