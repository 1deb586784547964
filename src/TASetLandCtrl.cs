/*
 * Trigger action that hands the sender country's land to the receiver country and redraws the map.
 * ActionHandler sets Work to true, resolves both countries by LandName and starts the Process
 * coroutine on Game.View. Work is cleared at once when a country is missing, or otherwise at the
 * end of Process, so it stays true across every frame the coroutine spans.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TASetLandCtrl : TriggerActionCtrl
{
    private TASetLandModel _model;

    public TASetLandCtrl()
    {
    }

    public override void ActionHandler()
    {
        base.ActionHandler();
        Work = true;
        var senderCtrl = default(LandscapeCountryCtrl);
        var receiverCtrl = default(LandscapeCountryCtrl);
        for (var i = 0; i < Game.World.CountryCtrls.Length; i++)
            if (Game.World.CountryCtrls[i].LandName == _model.SenderName)
                senderCtrl = Game.World.CountryCtrls[i];
            else if (Game.World.CountryCtrls[i].LandName == _model.ReceiverName)
                receiverCtrl = Game.World.CountryCtrls[i];

        if (senderCtrl == null || receiverCtrl == null)
        {
            Work = false;
            return;
        }

        Game.View.StartCoroutine(Process(senderCtrl, receiverCtrl));
    }

    public override void Check()
    {
        base.Check();
        if (Constants.GetCountryId(_model.SenderName) == -1)
            LogUtils.Wtf(_model.SenderName + " is the incorrect name of the country");
        if (Constants.GetCountryId(_model.ReceiverName) == -1)
            LogUtils.Wtf(_model.ReceiverName + " is the incorrect name of the country");
    }

    public override void SetModel(TriggerActionModel model)
    {
        base.SetModel(model);
        _model = (TASetLandModel)Model;
    }

    private IEnumerator Process(LandscapeLandCtrl sender, LandscapeLandCtrl receiver)
    {
        // The animation block is built from every cell the sender holds, and its DefenderCellArray
        // is what gets reassigned to the receiver's id.
        var animBlock = new AnimateBlock(receiver.LandId, sender.LandId, sender.GetCellPositionArray(), new List<int>());
        Game.MapCore.SetLandId(receiver.LandId, animBlock.DefenderCellArray);
        Game.MapDrawer.MainMap.RefreshPartOfMap(animBlock);
        Game.MapDrawer.Border.RefreshBorderCountry(receiver.LandId);
        Game.MapDrawer.Border.RefreshBorderCountry(sender.LandId);
        Game.MapDrawer.Border.RefreshDottedLineOfAttack();
        // Empty countries are removed, and save data and neighbours rebuilt, only after the name
        // refresh coroutine has completed.
        yield return Game.View.StartCoroutine(Game.MapDrawer.CountryName.RefreshNames(receiver, sender));
        yield return Game.View.StartCoroutine(Game.World.ProcessRemovingEmptyCountries(new Wrapper()));
        Game.World.RefreshSaveDataAndNeighbour();
        Work = false;
    }
}
