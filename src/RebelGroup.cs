using UnityEngine;

/// <summary>
/// Soldiers sent against a land the attacker is at peace with. Like WarGroup, but its icon only
/// shows the count and the rock marker: it is not clicked or dragged and has no fort listeners.
/// </summary>
public class RebelGroup : BattleGroupBase
{
    private IconRebel _iconRebel;

    public RebelGroup(byte atkLandId, int defLandId, GridPoint2 pivot)
        : base(atkLandId, defLandId)
    {
        // The view must exist before SetAttackPivot, which places it and draws its rock marker.
        CreateView();
        SetAttackPivot(pivot);
    }

    public override void SetAttackIcon(int value)
    {
        if (_iconRebel != null)
        {
            _iconRebel.Count.text = string.Empty + value;
        }
    }

    public override void DestroyAttackIcon()
    {
        if (_iconRebel == null) return;

        Game.Static.GameObjectPool.Push(_iconRebel.gameObject);
        _iconRebel = null;
    }

    protected override void CreateView()
    {
        // Without a player no icon is created, so every icon update on this group does nothing.
        if (Game.World.Player == null) return;

        var iconObj = Game.MapDrawer.Icon.CreateRebelIconForZoom(new Vector2());
        Game.CanvasWorldSpace.AddRebelIcon(iconObj);
        _iconRebel = iconObj.GetComponent<IconRebel>();
        _iconRebel.Init();
    }

    protected override void SetViewPivotInner(GridPoint2 pivot)
    {
        if (_iconRebel == null) return;

        // On the centre of the pivot cell, at the depth the icon factory gave it.
        Vector2 pos = Tool.Convert.GetVector2WithOffset(pivot);
        _iconRebel.CachedTransform.position = new Vector3(pos.x, pos.y, _iconRebel.CachedTransform.position.z);
    }

    protected override void DrawRockIcon(bool isActive)
    {
        if (_iconRebel == null) return;

        _iconRebel.SetRockIconActive(isActive);
    }
}
