/*
 * Picks and runs random bonus events, weighted by each bonus's Chance, and tracks when the chosen
 * event has finished. The static constructor loads and expands the bonus list once, and all
 * instances share it. Tick runs one event, and Done becomes true either at once or when the
 * event's message is closed.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonusSystem
{
    private static readonly List<BonusCtrl> _list;

    public bool Done { get; private set; }

    static BonusSystem()
    {
        var bonuses = Tool.Serializer.DeserializeFromResources<Bonus[]>("Bonus");
        Tool.DataIntegrity.CheckNotNull(bonuses, () => "bonus file was not found");
        Tool.DataIntegrity.CheckGreaterThanZero(bonuses.Length, () => "bonus file is empty");

        var ctrls = new BonusCtrl[bonuses.Length];
        int chanceAmount = 0;
        for (int i = 0; i < bonuses.Length; ++i)
        {
            ctrls[i] = bonuses[i].CreateCtrl();
            chanceAmount += ctrls[i].Data.Chance;
        }

        _list = new List<BonusCtrl>(chanceAmount);
        for(int i = 0; i < ctrls.Length; ++i)
        {
            // Each controller is added Chance times, which weights a uniform pick: chances 3 and 1
            // give four entries and a 75% / 25% split, and Chance 0 is never picked.
            for (int j = 0; j < ctrls[i].Data.Chance; ++j)
            {
                _list.Add(ctrls[i]);
            }
        }

        Tool.Collection.Shuffle<BonusCtrl>(_list);
        Tool.Collection.Shuffle<BonusCtrl>(_list);
        Tool.Collection.Shuffle<BonusCtrl>(_list);
    }

    public void Tick()
    {
        Tool.Collection.Shuffle<BonusCtrl>(_list);
        var ctrl = _list[Random.Range(0, _list.Count)];
        if (ctrl.Execute())
        {
            // Done stays false until the message window calls back.
            Done = false;
            ctrl.ShowMessage(DoneCallback);
        }
        else
        {
            DoneCallback();
        }
    }

    private void DoneCallback()
    {
        Done = true;
    }
}
