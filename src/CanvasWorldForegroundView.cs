/*
 * Holds inspector-set RectView containers, one per kind of foreground overlay such as borders,
 * names and several icon groups. CanvasWorldSpace reparents the objects it receives into these
 * containers. Awake runs the RectView base setup first and then null-checks every container, so a
 * prefab with a missing link is reported as soon as the view is created.
 */
using UnityEngine;

public class CanvasWorldForegroundView : RectView
{
    public RectView BordersView;
    public RectView NamesView;
    public RectView PlayerIconsView;
    public RectView DeclareWarIconsView;
    public RectView DeclarePeaceIconsView;
    public RectView AttackIconsView;
    public RectView RebelIconsView;
    public RectView DefenseIconsView;
    public RectView AnimBattleIconsView;
    public RectView FortIconsView;
    public RectView CreationIconsView;

    protected override void Awake()
    {
        base.Awake();
        Tool.DataIntegrity.CheckNotNull(this.BordersView);
        Tool.DataIntegrity.CheckNotNull(this.NamesView);
        Tool.DataIntegrity.CheckNotNull(this.PlayerIconsView);
        Tool.DataIntegrity.CheckNotNull(this.DeclareWarIconsView);
        Tool.DataIntegrity.CheckNotNull(this.DeclarePeaceIconsView);
        Tool.DataIntegrity.CheckNotNull(this.AttackIconsView);
        Tool.DataIntegrity.CheckNotNull(this.RebelIconsView);
        Tool.DataIntegrity.CheckNotNull(this.DefenseIconsView);
        Tool.DataIntegrity.CheckNotNull(this.AnimBattleIconsView);
        Tool.DataIntegrity.CheckNotNull(this.FortIconsView);
        Tool.DataIntegrity.CheckNotNull(this.CreationIconsView);
        return;
    }
}
