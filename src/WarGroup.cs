/*
 * Links one attack group (an attacking land against a defending land) to its map icon and to the
 * defender's forts. The constructor builds the icon first, so the fort-marker refresh that runs
 * inside SetAttackPivot has an icon to draw on. The view pivot decides where the attacker is
 * listening: moving it unregisters the attacker from the defender-owned forts in the old cell and
 * registers it in the new one, and DestroyCtrl unregisters it. When no player exists the icon is
 * never created, and every drawing method then returns early.
 */
using UnityEngine;

public class WarGroup : BattleGroupBase
{
    private IconAttack _iconAttack;
    /// <summary>
    /// Last fort-marker state that was drawn. It starts false, so DrawFortIcon is only called when
    /// the state actually changes.
    /// </summary>
    private bool _drawFortIcon;

    public WarGroup(byte atkLandId, int defLandId, GridPoint2 pivot)
        : base(atkLandId, defLandId)
    {
        CreateView();
        SetAttackPivot(pivot);
    }

    #region Properties

    public GridPoint2 ViewPivot { get; private set; }

    #endregion

    #region Methods

    #region Public

    public sealed override void SetAttackPivot(GridPoint2 pivot)
    {
        Tool.DataIntegrity.CheckSameLink(AttackPivot, ViewPivot);

        base.SetAttackPivot(pivot);

        RefreshFortIcon();
    }

    public void SetViewPivot(GridPoint2 pivot)
    {
        // Outside the War state this is only logged; the pivot is still applied.
        if (Game.Fsm.State != GameStates.War)
        {
            LogUtils.Wtf();
        }

        SetViewPivotInner(pivot);
    }

    public void DestroyListener()
    {
        RemoveAttackerListenerInFort(ViewPivot);
    }

    public sealed override void DestroyAttackIcon()
    {
        if (_iconAttack == null) return;

        Game.Static.GameObjectPool.Push(_iconAttack.gameObject);
        _iconAttack = null;
    }

    public sealed override void SetSoldiers(int value)
    {
        // An unchanged value returns before any of the integrity checks run.
        if (TotalSoldierCount == value)
        {
            return;
        }

        #region DataIntegrity

        Tool.DataIntegrity.CheckPositive(value);
        // Before a change, the total and alive counts are expected to be equal.
        Tool.DataIntegrity.CheckSameValues(TotalSoldierCount, AliveSoldierCount);

        // The peace and declare-war checks only log; base.SetSoldiers still runs afterwards.
        if (Attacker.Policy.IsRelationPeace(DefenderLandId))
        {
            LogUtils.Wtf("peace val=" + value);
        }

        if (Attacker.Policy.IsDeclareWar(DefenderLandId))
        {
            LogUtils.Wtf("you cann't send soldiers in this turn");
        }

        #endregion

        base.SetSoldiers(value);
    }

    public override void SetAttackIcon(int value)
    {
        if (_iconAttack != null)
        {
            // Concatenating with an empty string turns the number into text, e.g. 12 becomes "12".
            _iconAttack.Count.text = string.Empty + value;
        }
    }

    public override void DestroyCtrl()
    {
        // Base teardown runs first, then the attacker is unregistered from the forts in the
        // ViewPivot cell.
        base.DestroyCtrl();
        DestroyListener();
    }
    #endregion

    #region Protected

    protected sealed override void CreateView()
    {
        var player = Game.World.Player;

        // With no player, _iconAttack stays null, which every icon method tolerates.
        if (player == null) return;

        // The icon is created at the origin and is placed later by UpdatePivotInAttackIcon in
        // SetViewPivotInner.
        var iconObj = Game.MapDrawer.Icon.CreateAttackIconForZoom(new Vector2());
        Game.CanvasWorldSpace.AddAttackIcon(iconObj);
        _iconAttack = iconObj.GetComponent<IconAttack>();
        _iconAttack.Init(this);
    }

    protected override void SetViewPivotInner(GridPoint2 pivot)
    {
        // Unregistering from the old cell first keeps the attacker from staying attached to two
        // cells. A null old pivot is skipped by the null check.
        RemoveAttackerListenerInFort(ViewPivot);
        ViewPivot = pivot;
        AddAttackerListenerInFort(ViewPivot);

        if (_iconAttack == null) return;

        Game.MapDrawer.Icon.UpdatePivotInAttackIcon(_iconAttack.CachedTransform,
            _iconAttack.ArrowIcon, AttackerLandId, ViewPivot);
    }

    protected override void DrawRockIcon(bool isActive)
    {
        if (_iconAttack == null)
        {
            return;
        }

        _iconAttack.SetRockIconActive(isActive);
    }

    protected void DrawFortIcon(bool isActive)
    {
        if (_iconAttack == null)
        {
            return;
        }

        _iconAttack.SetFortIconActive(isActive);
    }

    #endregion

    #region Private

    private void AddAttackerListenerInFort(GridPoint2 pivot)
    {
        if (pivot == null)
        {
            return;
        }

        var cell = Game.MapCore.GetMapCell(pivot);
        var forts = cell.GetLandscapeCtrlList<LandscapeFortCtrl>();

        for (int i = 0; i < forts.Count; ++i)
        {
            // Only forts owned by the defender get the attacker listener; other forts in the cell
            // are left alone.
            if (forts[i].OwnerCountry == Defender)
            {
                forts[i].AddAttackerListener(Attacker);
            }
        }
    }

    private void RemoveAttackerListenerInFort(GridPoint2 pivot)
    {
        if (pivot == null)
        {
            return;
        }

        var cell = Game.MapCore.GetMapCell(pivot);
        var forts = cell.GetLandscapeCtrlList<LandscapeFortCtrl>();

        for (int i = 0; i < forts.Count; ++i)
        {
            if (forts[i].OwnerCountry == Defender)
            {
                forts[i].RemoveAttackerListener(Attacker);
            }
        }
    }

    private void RefreshFortIcon()
    {
        bool exists = false;
        // The marker is shown when any fort in the AttackPivot cell belongs to the attacker. For
        // example, a cell holding only a defender fort gives exists = false.
        var cell = Game.MapCore.GetMapCell(AttackPivot);
        var forts = cell.GetLandscapeCtrlList<LandscapeFortCtrl>();

        for (int i = 0; i < forts.Count; ++i)
        {
            if (forts[i].OwnerCountry != Attacker)
            {
                continue;
            }

            exists = true;
            break;
        }

        if (_drawFortIcon == exists)
        {
            return;
        }

        _drawFortIcon = exists;
        DrawFortIcon(_drawFortIcon);
    }
    #endregion

    #endregion
}
