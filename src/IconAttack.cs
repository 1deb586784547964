/*
 * Attack marker on the map for one war group. A click in the play state opens the attack window
 * for the group's defender land and pivot. A drag moves the group's attack pivot to a cell chosen
 * from the map cell under the pointer. Click and drag recognition come from TouchClickDrag, whose
 * flags are read after calling the base handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class IconAttack : TouchClickDrag
{
    public Transform ArrowIcon;
    public Text Count;
    public Image RockIcon;
    public Image FortIcon;

    private WarGroup _warGroup;

    public Transform CachedTransform { get; private set; }

	void Awake()
	{
		CachedTransform = transform;
	}

    /// <summary>
    /// Both badge icons start hidden. A null group makes clicks and drags do nothing.
    /// </summary>
    public void Init(WarGroup warGroup)
    {
        _warGroup = warGroup;

        SetRockIconActive(false);
        SetFortIconActive(false);
    }

    public void SetRockIconActive(bool isActive)
    {
        SetIconActive(RockIcon, isActive);
    }

    public void SetFortIconActive(bool isActive)
    {
        SetIconActive(FortIcon, isActive);
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        // The base sets IsClicked only for a single primary-pointer press that did not turn into a
        // drag.
        if (!IsClicked)
        {
            return;
        }

        if (Game.Gui.State == GuiStates.Play)
        {
            GuiBsStatePlay handler = (GuiBsStatePlay)Game.Gui.StateHandler;
            if (handler != null && _warGroup != null)
            {
                handler.ShowAttackWindow(_warGroup.DefenderLandId, _warGroup.AttackPivot);
            }
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        if (!IsDrag)
        {
            return;
        }

        if (Game.Gui.State != GuiStates.Play)
        {
            return;
        }

        if (_warGroup == null)
        {
            return;
        }

        // Converts the pointer's screen position to world space; world y becomes the row and x the
        // column, truncated to ints.
        Vector3 worldPoint = CameraCtrl.Instance.CachedCamera.ScreenToWorldPoint(EndPosition);
        Point2Int cell = new Point2Int((int)worldPoint.y, (int)worldPoint.x);
        if (!GridPoint2.InRange(cell.row, cell.column))
        {
            return;
        }
        GridPoint2 pivot = GridPoint2.Get(cell.row, cell.column);
        int landId = Game.MapCore.GetMapCell(pivot).LandId;
        // Over the defender land, the pivot becomes a cell found from this point and the attacker
        // land. Over the player's land, a search with both land ids and a limit of 5 is used, and
        // ignored when it finds nothing. Any other land leaves the pivot unchanged.
        if (landId == _warGroup.DefenderLandId)
        {
            GridPoint2 newPivot = Game.MapCore.GetNearInvaderCellPosition(pivot, _warGroup.AttackerLandId);
            if (newPivot == null)
            {
                LogUtils.Wtf("IconAttack - [" + _warGroup.Attacker.CountryId + "] " + _warGroup.Attacker.LandName + " and [" + _warGroup.Defender.CountryId + "] " + _warGroup.Defender.LandName + " are not neighbours");
            }
            _warGroup.SetAttackPivot(newPivot);
        }
        else if (landId == Game.World.Player.LandId)
        {
            GridPoint2 newPivot = Game.MapCore.GetNearInvaderCellPosition(pivot, _warGroup.DefenderLandId, _warGroup.AttackerLandId, 5);
            if (newPivot == null)
            {
                return;
            }
            _warGroup.SetAttackPivot(newPivot);
        }
    }

    /// <summary>
    /// Hides the icon by setting alpha to 0 rather than disabling the Image.
    /// </summary>
    private void SetIconActive(Image icon, bool isActive)
    {
        icon.color = isActive ? new Color(1f, 1f, 1f, 1f) : new Color(1f, 1f, 1f, 0f);
    }
}
