/*
 * Records an attacker country, a defender country and a pivot for a declaration, looking up both
 * countries through Game.World.GetCountry. It shows a war or peace icon at the pivot only for the
 * local player's own declarations, and DestroyIcon returns that icon to the object pool.
 */
using UnityEngine;

public class DeclareGroup
{
	#region Public properties
	
	public readonly LandscapeCountryCtrl Attacker;
	
	public readonly LandscapeCountryCtrl Defender;

	public int AttackerLandId
	{
		get { return Attacker.LandId; }
	}
	
	public int DefenderLandId
	{
		get { return Defender.LandId; }
	}

	public GridPoint2 Pivot { get; private set; }
	
	#endregion Public properties
	
	
	private Transform _iconTransform;
	
	public DeclareGroup(byte attackerCountryLandId, int defenderCountryLandId, GridPoint2 pivot, DeclareType type)
	{
		Attacker	= Game.World.GetCountry(attackerCountryLandId, true);
		Defender	= Game.World.GetCountry(defenderCountryLandId, true);
		Pivot		= pivot;
        
		// Together these returns let only a present player whose LandId equals the attacker's
		// reach the icon code.
		if (Game.World.Player != null && Game.World.Player.LandId != AttackerLandId)
		{
			return;
		}
        
		if (Game.World.Player == null)
		{
			return;
		}
        
		if (type == DeclareType.War)
		{
			_iconTransform = Game.MapDrawer.Icon.CreateDeclareWarIconForZoom(Tool.Convert.GetVector2(Pivot));
			Game.CanvasWorldSpace.AddDeclareWarIcon(_iconTransform.transform);
		}
		else if (type == DeclareType.Peace)
		{
			_iconTransform = Game.MapDrawer.Icon.CreateDeclarePeaceIconForZoom(Tool.Convert.GetVector2(Pivot));
			Game.CanvasWorldSpace.AddDeclarePeaceIcon(_iconTransform.transform);
		}
		else
		{
			LogUtils.Wtf();
		}
	}
	
	public void DestroyIcon()
	{
		if (_iconTransform != null)
		{
			Game.Static.GameObjectPool.Push(_iconTransform.gameObject);
			// Clearing the reference makes a second call do nothing.
			_iconTransform = null;
		}
	}
}
