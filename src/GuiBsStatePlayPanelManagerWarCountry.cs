/*
 * Shows one war row: a country name and a declare-peace button. Init must run first. It caches the
 * defender, its land id and the component references, resets the scale and hooks the button. The
 * war panel calls UpdateActivityBtn again on every refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiBsStatePlayPanelManagerWarCountry : MonoBehaviour {

	private LandscapeCountryCtrl _defender;

	public GameObject CachedGameObject { get; private set; }
	public Transform CachedTransform { get; private set; }
	public RectTransform CachedRectTransform { get; private set; }
	public int DefenderLandId { get; private set; }

	public Text CountryName;

	public Button BtnDeclarePeace;

	public void Init(LandscapeCountryCtrl country) {
		_defender = country;
		DefenderLandId = _defender.LandId;

		CachedGameObject = gameObject;

		CachedTransform = transform;
		CachedRectTransform = (RectTransform)CachedTransform;

		// Scale is reset to 1 after the row has been created under the list content.
		CachedRectTransform.localScale = new Vector3(1, 1, 1);

		InitListeners();
		UpdateInfo();
		UpdateActivityBtn();
	}

	public void UpdateActivityBtn() {
		// The button can be clicked only when peace has not yet been declared to this country and
		// CanDeclarePeace allows it.
		BtnDeclarePeace.interactable = Game.World.Player.Policy.IsDeclarePeace(DefenderLandId) == false && Game.World.Player.Policy.CanDeclarePeace(DefenderLandId);
	}

	public void UpdateInfo() {
		CountryName.text = string.Empty + _defender.LandName;
	}

	private void InitListeners() {
		BtnDeclarePeace.onClick.AddListener(() => {
			// The condition is checked again at click time, since it may have changed after the
			// last UpdateActivityBtn.
			if (!Game.World.Player.Policy.CanDeclarePeace(DefenderLandId)) {
				return;
			}

			// For a neighbour, the player's border cell toward the defender is used. Otherwise the
			// position is a random border cell of the defender itself. ShowDeclarePeaceWindow
			// receives this position.
			var pos = Game.World.Player.IsNeighbour(DefenderLandId)
				? Game.World.Player.GetRandomBorderCellPosition(DefenderLandId)
				: _defender.GetRandomBorderCellPosition();
			var state = (GuiBsStatePlay)Game.Gui.StateHandler;
			state.ShowDeclarePeaceWindow(DefenderLandId, pos);
		});
	}
}
