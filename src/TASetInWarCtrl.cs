/// <summary>
/// Trigger action that makes the first named country declare war on the second. ActionHandler
/// resolves both by LandName and does nothing if either is missing, they are already at war, or
/// they do not share a border. Otherwise it queues a declaration at a random border cell of country
/// 2 facing country 1, processes it at once and redraws the attack lines.
/// </summary>
public class TASetInWarCtrl : TriggerActionCtrl
{
    private TASetInWarModel _model;

    public TASetInWarCtrl()
    {
    }

    public override void ActionHandler()
    {
        base.ActionHandler();
        var landCtrl1 = default(LandscapeCountryCtrl);
        var landCtrl2 = default(LandscapeCountryCtrl);
        // If both names are equal, only landCtrl1 is found, so the action returns at the null
        // check.
        for (var i = 0; i < Game.World.CountryCtrls.Length; i++)
            if (Game.World.CountryCtrls[i].LandName == _model.CountryName1)
                landCtrl1 = Game.World.CountryCtrls[i];
            else if (Game.World.CountryCtrls[i].LandName == _model.CountryName2)
                landCtrl2 = Game.World.CountryCtrls[i];

        if (landCtrl1 == null || landCtrl2 == null) return;
        if (landCtrl1.Policy.IsRelationWar(landCtrl2.LandId)) return;
        if (!landCtrl1.IsNeighbour(landCtrl2.LandId)) return;
        landCtrl1.Policy.AddDeclareWar(landCtrl2.LandId, landCtrl2.GetRandomBorderCellPosition(landCtrl1.LandId), true);
        landCtrl1.Policy.ProcessDeclareWar();
        Game.MapDrawer.Border.RefreshDottedLineOfAttack();
    }

    public override void Check()
    {
        base.Check();
        if (Constants.GetCountryId(_model.CountryName1) == -1)
            LogUtils.Wtf(_model.CountryName1 + " is the incorrect name of the country");
        if (Constants.GetCountryId(_model.CountryName2) == -1)
            LogUtils.Wtf(_model.CountryName2 + " is the incorrect name of the country");
    }

    public override void SetModel(TriggerActionModel model)
    {
        base.SetModel(model);
        _model = (TASetInWarModel)Model;
    }
}
