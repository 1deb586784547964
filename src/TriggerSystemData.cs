/*
 * Holds a level's triggers as four protobuf-serialized parallel arrays. Index i of each array
 * gives one trigger's repeat flag, condition model, action model and game phase.
 */
using ProtoBuf;

[ProtoContract]
public class TriggerSystemData
{
    [ProtoMember(1)]
    public bool[] Repeats;

    [ProtoMember(2)]
    public TriggerConditionModel[] ConditionModels;

    [ProtoMember(3)]
    public TriggerActionModel[] ActionModels;

    [ProtoMember(4)]
    public GameStates[] Phases;

    /// <summary>
    /// Parameterless constructor that protobuf-net uses when it reads the data back.
    /// </summary>
    public TriggerSystemData()
    {
    }

    public TriggerSystemData(ConfigLevel configLevel)
    {
        // Only RepeatList is tested for null. When it is set, the condition, action and phase
        // lists are converted without a check, so they must be non-null too.
        if (configLevel.RepeatList == null)
        {
            Repeats = new bool[0];
            ConditionModels = new TriggerConditionModel[0];
            ActionModels = new TriggerActionModel[0];
            Phases = new GameStates[0];
        }
        else
        {
            Repeats = configLevel.RepeatList.ToArray();
            ConditionModels = configLevel.ConditionModelList.ToArray();
            ActionModels = configLevel.ActionModelList.ToArray();
            Phases = configLevel.PhaseList.ToArray();         
        }
    }
}
