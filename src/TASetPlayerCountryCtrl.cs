/*
 * Trigger action that switches the player to a named country. ActionHandler sets Work and finds
 * the first country whose LandName matches. It ends at once if none matches or that country is
 * already the player. Otherwise the SetPlayerCountry coroutine releases the current player,
 * refreshes its names and border, assigns the new country, refreshes it the same way and clears
 * Work.
 */
using System.Collections;

public class TASetPlayerCountryCtrl : TriggerActionCtrl
{
    private TASetPlayerCountryModel _model;

    public TASetPlayerCountryCtrl()
    {
    }

    public override void ActionHandler()
    {
        base.ActionHandler();
        Work = true;
        var landCtrl = default(LandscapeCountryCtrl);
        for (var i = 0; i < Game.World.CountryCtrls.Length; i++)
        {
            if (Game.World.CountryCtrls[i].LandName != _model.CountryName) continue;
            landCtrl = Game.World.CountryCtrls[i];
            break;
        }

        if (landCtrl == null)
        {
            // An unmatched name is reported without a message here, whereas Check names the
            // country.
            LogUtils.Wtf();
            Work = false;
            return;
        }

        if (Game.World.Player == landCtrl)
        {
            Work = false;
            return;
        }

        Game.View.StartCoroutine(SetPlayerCountry(landCtrl));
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
        _model = (TASetPlayerCountryModel)Model;
    }

    private IEnumerator SetPlayerCountry(LandscapeLandCtrl countryCtrl)
    {
        if (Game.World.Player != null)
        {
            // The old id is read before ForceResetPlayer so the names and border of the replaced
            // country can still be refreshed.
            var oldLandId = Game.World.Player.LandId;
            Game.World.ForceResetPlayer();
            yield return Game.View.StartCoroutine(Game.MapDrawer.CountryName.RefreshNames(Game.World.GetCountry(oldLandId, true)));
            Game.MapDrawer.Border.RefreshBorderCountry(oldLandId);
        }

        Game.SetPlayerCountry(countryCtrl.LandId);
        yield return Game.View.StartCoroutine(Game.MapDrawer.CountryName.RefreshNames(countryCtrl));
        Game.MapDrawer.Border.RefreshBorderCountry(countryCtrl.LandId);
        Work = false;
    }
}
