/*
 * Base for war dialogs that remembers which country and map point they concern and shows that
 * country's land name.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiDialog : GuiPanel
{
    public Text Country;
    protected int DefenderCsid;
    protected GridPoint2 IconPivot;

    protected override void Awake()
    {
        base.Awake();
        Tool.DataIntegrity.CheckNotNull(Country);
    }

    public void UpdateInfo(int defenderCsid, GridPoint2 iconPivot = null)
    {
        DefenderCsid = defenderCsid;
        // A null pivot, which is the default, becomes GridPoint2.ZERO, so IconPivot is never null.
        IconPivot = iconPivot ?? GridPoint2.ZERO;
        Country.text = Game.World.GetCountry(DefenderCsid).LandName;
    }
}
