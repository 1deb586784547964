/*
 * Trigger action that overwrites one entry of the named country's MultiplierOffsetForAttack with
 * AttScript. It picks the slot by matching the runtime type names of a new AiActionsGoogle's
 * Attack entries against the names of the model type's public readonly fields; Check logs an
 * unknown country and SetModel caches the typed model.
 */
using System.Reflection;

public class TASetAIMultiplierAttCtrl : TriggerActionCtrl {

    private TASetAIMultiplierAttModel _model;

    public override void ActionHandler() {
        base.ActionHandler();

        LandscapeCountryCtrl countryCtrl = null;
        for (var i = 0; i < Game.World.CountryCtrls.Length; i++) {
            if (Game.World.CountryCtrls[i].LandName != _model.CountryName) continue;
            countryCtrl = Game.World.CountryCtrls[i];
            break;
        }

        if (countryCtrl == null)
            return;

        var index = -1;
        var fieldList = Tool.Assembly.GetAllPublicReadonlyFieldList(_model.GetType());
        var ai = new AiActionsGoogle();

        // Поиск скрипта
        for (var i = 0; i < ai.Attack.Length; i++) {
            for (var j = 0; j < fieldList.Count; j++) {
                // The first Attack index whose type name equals any field name wins; if no name
                // matches, index stays -1 and nothing is written.
                if (ai.Attack[i].GetType().Name != fieldList[j].Name)
                    continue;
                index = i;
                break;
            }
            if (index != -1)
                break;
        }

        if (index == -1) {
            return;
        }

        countryCtrl.Resources.MultiplierOffsetForAttack[index] = _model.AttScript;
    }

    public override void Check() {
        base.Check();
        if (Constants.GetCountryId(_model.CountryName) == -1) {
            LogUtils.Wtf(_model.CountryName + " is the incorrect name of the country");
        }
    }

    public override void SetModel(TriggerActionModel model) {
        base.SetModel(model);
        _model = (TASetAIMultiplierAttModel)Model;
    }

}
