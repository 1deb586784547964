/// <summary>
/// Trigger action that writes the model's F2SScript value into one slot of a named country's
/// MultiplierOffsetForF2S array. ActionHandler first finds the country by LandName and returns if
/// none matches. It then picks the slot by comparing the runtime type names of a fresh
/// AiActionsGoogle's FarmersToSoldiers entries with the model's field names. SetModel must run
/// before Check or ActionHandler, since both read _model.
/// </summary>
public class TASetAIMultiplierF2SCtrl : TriggerActionCtrl
{
    private TASetAIMultiplierF2SModel _model;

    public TASetAIMultiplierF2SCtrl()
    {
    }

    public override void ActionHandler()
    {
        base.ActionHandler();
        var landCtrl = default(LandscapeCountryCtrl);
        for (var i = 0; i < Game.World.CountryCtrls.Length; i++)
        {
            if (Game.World.CountryCtrls[i].LandName != _model.CountryName) continue;
            landCtrl = Game.World.CountryCtrls[i];
            break;
        }

        if (landCtrl == null) return;

        var index = -1;
        var fieldList = Tool.Assembly.GetAllPublicReadonlyFieldList(_model.GetType());
        var actions = new AiActionsGoogle();
        // The first FarmersToSoldiers entry whose type name equals any model field name wins, and
        // both loops stop there. For example, if only entry 2 matches, index becomes 2 and slot 2
        // is overwritten.
        for (var i = 0; i < actions.FarmersToSoldiers.Length; i++)
        {
            for (var j = 0; j < fieldList.Count; j++)
            {
                if (actions.FarmersToSoldiers[i].GetType().Name != fieldList[j].Name) continue;
                index = i;
                break;
            }

            if (index != -1) break;
        }

        if (index == -1) return;

        landCtrl.Resources.MultiplierOffsetForF2S[index] = _model.F2SScript;
    }

    public override void Check()
    {
        base.Check();
        if (Constants.GetCountryId(_model.CountryName) == -1)
            LogUtils.Wtf(_model.CountryName + " is the incorrect name of the country");
    }

    public override void SetModel(TriggerActionModel model)
    {
        base.SetModel(model);
        _model = (TASetAIMultiplierF2SModel)Model;
    }
}
