/*
 * Maps each concrete trigger action model type to a function that builds the matching controller,
 * and fills the map once in the static constructor. Create looks up the model's runtime type,
 * builds a new controller, binds the model to it with SetModel and returns it. Because the key is
 * the exact runtime type, a subclass of a registered model type finds no creator.
 */
using System;
using System.Collections.Generic;

public static class TriggerActionCtrlFactory
{
    /// <summary>
    /// Keyed by exact runtime type, so each model class needs its own entry even if it derives from
    /// a registered one.
    /// </summary>
    private static readonly Dictionary<Type, Creator> CreatorByType;
    private delegate TriggerActionCtrl Creator();

    /// <summary>
    /// Runs once, before the first use of the class. Dictionary.Add throws on a duplicate key, so
    /// registering one model type twice makes the type fail to initialize and makes every call to
    /// Create fail.
    /// </summary>
    static TriggerActionCtrlFactory()
    {
        var creators = new Dictionary<Type, Creator>();
        creators.Add(typeof(TASetPlayerCountryModel), () => new TASetPlayerCountryCtrl());
        creators.Add(typeof(TAPlaceFortModel), () => new TAPlaceFortCtrl());
        creators.Add(typeof(TAShowDialogModel), () => new TAShowDialogCtrl());
        creators.Add(typeof(TARebelModel), () => new TARebelCtrl());
        creators.Add(typeof(TAMakePeaceModel), () => new TAMakePeaceCtrl());
        creators.Add(typeof(TASetInWarModel), () => new TASetInWarCtrl());
        creators.Add(typeof(TASetAttackModel), () => new TASetAttackCtrl());
        creators.Add(typeof(TAMarkEndModel), () => new TAMarkEndCtrl());
        creators.Add(typeof(TAEndTurnModel), () => new TAEndTurnCtrl());
        creators.Add(typeof(TAShowIntroModel), () => new TAShowIntroCtrl());
        creators.Add(typeof(TASetLandModel), () => new TASetLandCtrl());
        creators.Add(typeof(TAAddSoldiersModel), () => new TAAddSoldiersCtrl());
        creators.Add(typeof(TARemoveSoldiersModel), () => new TARemoveSoldiersCtrl());
        creators.Add(typeof(TAAddFarmersModel), () => new TAAddFarmersCtrl());
        creators.Add(typeof(TARemoveFarmersModel), () => new TARemoveFarmersCtrl());
        creators.Add(typeof(TAAddFoodModel), () => new TAAddFoodCtrl());
        creators.Add(typeof(TARemoveFoodModel), () => new TARemoveFoodCtrl());
        creators.Add(typeof(TASetAIMultiplierDwModel), () => new TASetAIMultiplierDwCtrl());
        creators.Add(typeof(TASetAIMultiplierF2SModel), () => new TASetAIMultiplierF2SCtrl());
        creators.Add(typeof(TASetAIMultiplierAFModel), () => new TASetAIMultiplierAFCtrl());
        creators.Add(typeof(TASetAIMultiplierAttModel), () => new TASetAIMultiplierAttCtrl());
        creators.Add(typeof(TASetAIMultiplierBUFModel), () => new TASetAIMultiplierBUFCtrl());
        creators.Add(typeof(TALevelCompletedModel), () => new TALevelCompletedCtrl());
        CreatorByType = creators;
    }

    public static TriggerActionCtrl Create(TriggerActionModel model)
    {
        // Throws KeyNotFoundException for a model type with no creator. A null model throws before
        // the lookup.
        var triggerActionCtrl = CreatorByType[model.GetType()]();
        // The model is bound before the controller is returned, so callers never see an unbound
        // controller.
        triggerActionCtrl.SetModel(model);
        return triggerActionCtrl;
    }
}
