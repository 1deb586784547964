/*
 * Maps each condition model type to a function that builds its controller, filled once in the
 * static constructor. Create builds the controller for a model's exact runtime type, binds the
 * model with SetModel and returns it.
 */
using System;
using System.Collections.Generic;

public static class TriggerConditionCtrlFactory
{
    private static readonly Dictionary<Type, Creator> CreatorByType;
    private delegate TriggerConditionCtrl Creator();

    /// <summary>
    /// A duplicate type in Add throws, which makes the whole type fail to initialize.
    /// </summary>
    static TriggerConditionCtrlFactory()
    {
        var creators = new Dictionary<Type, Creator>();
        creators.Add(typeof(TCTurnNumberModel), () => new TCTurnNumberCtrl());
        creators.Add(typeof(TCEmptyModel), () => new TCEmptyCtrl());
        creators.Add(typeof(TCIsInWarModel), () => new TCIsInWarCtrl());
        creators.Add(typeof(TCTargetsDoesNotExistModel), () => new TCTargetsDoesNotExistCtrl());
        creators.Add(typeof(TCTargetsExistModel), () => new TCTargetsExistCtrl());
        creators.Add(typeof(TCIsInWarAndNeighbourModel), () => new TCIsInWarAndNeighbourCtrl());
        creators.Add(typeof(TCIsNotNeighbourModel), () => new TCIsNotNeighbourCtrl());
        creators.Add(typeof(TCFortPowerModel), () => new TCFortPowerCtrl());
        CreatorByType = creators;
    }

    public static TriggerConditionCtrl Create(TriggerConditionModel model)
    {
        // An unregistered model type throws KeyNotFoundException. A null model throws before the
        // lookup.
        var triggerConditionCtrl = CreatorByType[model.GetType()]();
        triggerConditionCtrl.SetModel(model);
        return triggerConditionCtrl;
    }
}
