/*
 * Keeps one row per country the player is not at peace with. UpdateWarList first removes rows for
 * countries that no longer exist or are now at peace, and refreshes the peace button on the rest.
 * It then adds a row for each remaining non-peace country that lacks one, so no country gets two
 * rows.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GuiBsStatePlayPanelManagerWar : MonoBehaviour {

	public GameObject Content;

	readonly List<GuiBsStatePlayPanelManagerWarCountry> _warCountries = new List<GuiBsStatePlayPanelManagerWarCountry>();

	public void UpdateWarList() {
		ResetWarCountries();
		FillOutOfMissingWarCountries();
	}

	void ResetWarCountries() {
		// The index moves on only when a row is kept, because Remove shifts the later rows down
		// into slot i.
		for (int i = 0; i < _warCountries.Count;) {
			GuiBsStatePlayPanelManagerWarCountry country = _warCountries[i];
			if (Game.World.IsCountry(country.DefenderLandId) == false) {
				Tool.Builder.DetachAndDestroyGo(country.CachedGameObject);
				_warCountries.Remove(country);
				continue;
			}
			if (Game.World.Player.Policy.IsRelationPeace(country.DefenderLandId) == true) {
				Tool.Builder.DetachAndDestroyGo(country.CachedGameObject);
				_warCountries.Remove(country);
			} else {
				country.UpdateActivityBtn();
				i++;
			}
		}
	}

	void FillOutOfMissingWarCountries() {
		// The player's own country is skipped, as are countries at peace and countries that
		// already have a row.
		foreach (LandscapeCountryCtrl country in Game.World.CountryCtrls) {
			if (country.LandId == Game.World.Player.LandId) {
				continue;
			}

			if (Game.World.Player.Policy.IsRelationPeace(country.LandId) == true) {
				continue;
			}
			if (IsEmpty(country.LandId) == false) {
				continue;
			}

			// The prefab is loaded once for each new row, inside the loop.
			GameObject prefab = Resources.Load<GameObject>("Prefabs/GuiManagerWarCountry");

			GameObject go = Tool.Builder.CreateChild(Content.transform, prefab);
			GuiBsStatePlayPanelManagerWarCountry warCountry = go.GetComponent<GuiBsStatePlayPanelManagerWarCountry>();
			warCountry.Init(country);
			_warCountries.Add(warCountry);
		}
	}

	/// <summary>
	/// Returns true when no row yet exists for landId.
	/// </summary>
	bool IsEmpty(int landId) {
		for (int i = 0; i < _warCountries.Count; i++) {
			GuiBsStatePlayPanelManagerWarCountry country = _warCountries[i];
			if (country.DefenderLandId == landId) {
				return false;
			}
		}
		return true;
	}
}
