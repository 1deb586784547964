/// <summary>
/// Manages one fort-placement preview. SetPointer starts moving it; accepting builds the fort at
/// its pivot with its config, and cancelling or hiding the panel destroys it.
/// </summary>
public class GuiBsStatePlayPanelCreation : GuiPanel
{
	CreationFort _fort;

	public void SetPointer(CreationFort fort)
	{
		if(_fort != null)
			LogUtils.Wtf(null);

		_fort = fort;
		_fort.EnableMove();
	}

	public void AcceptCallback()
	{
		_fort.DestroyCtrl();

		Game.World.Player.CreateFort(_fort.Pivot, _fort.Config.ConfigId);

		_fort = null;
		((GuiBsStatePlay)Game.Gui.StateHandler).ShowGameWindow();
	}

	public void CancelCallback()
	{
		_fort.DestroyCtrl();
		_fort = null;
		((GuiBsStatePlay)Game.Gui.StateHandler).ShowGameWindow();
	}

	public override void HidePanel()
	{
		base.HidePanel();

		// Accept and Cancel clear _fort before ShowGameWindow hides this panel, so the preview is
		// not destroyed twice.
		if( _fort == null )
			return;

		_fort.DestroyCtrl();
		_fort = null;
	}
}
