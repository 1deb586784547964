/// <summary>
/// Trigger action that forces peace between two named countries. ActionHandler finds both, stops
/// unless they are neighbours not already at peace and with no attack between them, then registers
/// a peace declaration on each side and processes it through the first country's policy only. Check
/// logs either name unknown to Constants; SetModel caches the typed model.
/// </summary>
public class TAMakePeaceCtrl : TriggerActionCtrl {
    private TAMakePeaceModel _model;

    public override void ActionHandler() {
        base.ActionHandler();

        LandscapeCountryCtrl country1 = null, country2 = null;
        // The array is scanned with no break, so a later match replaces an earlier one; because of
        // the else-if, two equal names fill only country1 and the action returns.
        for (var i = 0; i < Game.World.CountryCtrls.Length; i++) {
            if (Game.World.CountryCtrls[i].LandName == _model.CountryName1) {
                country1 = Game.World.CountryCtrls[i];
            }
            else if (Game.World.CountryCtrls[i].LandName == _model.CountryName2) {
                country2 = Game.World.CountryCtrls[i];
            }
        }

        if (country1 == null || country2 == null)
            return;

        if (country1.Policy.IsRelationPeace(country2.LandId))
            return;

        if (country1.Policy.AttackExists(country2.LandId))
            return;

        if (!country1.IsNeighbour(country2.LandId))
            return;

        country1.Policy.AddDeclarePeace(country2.LandId, country2.GetRandomBorderCellPosition(country1.LandId), true);
        country2.Policy.AddDeclarePeace(country1.LandId, country1.GetRandomBorderCellPosition(country2.LandId), true);

        country1.Policy.ProcessDeclarePeace();
    }

    public override void Check() {
        base.Check();
        if (Constants.GetCountryId(_model.CountryName1) == -1) {
            LogUtils.Wtf(_model.CountryName1 + " is the incorrect name of the country");
        }
        if (Constants.GetCountryId(_model.CountryName2) == -1) {
            LogUtils.Wtf(_model.CountryName2 + " is the incorrect name of the country");
        }
    }

    public override void SetModel(TriggerActionModel model) {
        base.SetModel(model);
        _model = (TAMakePeaceModel)Model;
    }
}
