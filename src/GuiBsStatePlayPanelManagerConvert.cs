/*
 * Moves population between farmers and soldiers with a slider. UpdateConvertSlider scales the
 * slider so that both directions cover the same range. SetSoldiersToFarmers turns the slider
 * position back into a count for SetFarmersToSoldiers and then refreshes the whole manager window.
 * Negative slider values mean farmers becoming soldiers. Example: 10 possible soldiers and 40
 * possible farmers give a range of -40..40 and a soldier interval of 4, so a slider at -20 stores
 * 5.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class GuiBsStatePlayPanelManagerConvert : MonoBehaviour {

	public Text SoldiersValue;
	public Text FarmersValue;

	public Slider Slider;

	private int _soldiersMax;
	private int _farmersMax;
	private int _maxValue;
	private float _soldiersInterval;
	private float _farmersInterval;

	void Awake() {
		// Integer steps keep the interval scaling exact. Setting Slider.value in
		// UpdateConvertSlider also raises this listener, and the equality check there skips the
		// write when the round trip gives the same count.
		Slider.wholeNumbers = true;
		Slider.onValueChanged.AddListener(SetSoldiersToFarmers);
	}

	public void UpdateInfo() {
		UpdateManagerConvert();
	}

	public void UpdateSlider() {
		UpdateConvertSlider();
	}

	void UpdateManagerConvert() {
		CountryResources resources = Game.World.Player.Resources;

		SoldiersValue.text = "(" + resources.FarmersToSoldiers + ")";
		// The farmers side shows the same count negated, since every soldier gained is a farmer
		// lost.
		FarmersValue.text = "(" + -resources.FarmersToSoldiers + ")";
	}

	void UpdateConvertSlider() {
		CountryResources resources = Game.World.Player.Resources;

		_soldiersMax = resources.GetMaxPossibleFarmersToSoldiers();
		_farmersMax = resources.GetMaxPossibleSoldiersToFarmers();
		_maxValue = Math.Max(_soldiersMax, _farmersMax);
		// A direction with no possible conversions gets interval 0, which SetSoldiersToFarmers
		// turns into a delta of 0.
		_soldiersInterval = _soldiersMax == 0 ? 0 : (float)_maxValue / _soldiersMax;
		_farmersInterval = _farmersMax == 0 ? 0 : (float)_maxValue / _farmersMax;
		// The range is set before the value, so the value is clamped against the new range rather
		// than the old one.
		Slider.minValue = -_maxValue;
		Slider.maxValue = _maxValue;
		Slider.value = resources.FarmersToSoldiers > 0 ? _soldiersInterval * -resources.FarmersToSoldiers : _farmersInterval * -resources.FarmersToSoldiers;
	}

	void SetSoldiersToFarmers(float value) {

		int delta = 0;
		if (value > 0) {
			delta = Tool.Math.IsFloatZero(_farmersInterval) == true ? 0 : Mathf.RoundToInt(value / _farmersInterval);
		} else if (value < 0) {
			delta = Tool.Math.IsFloatZero(_soldiersInterval) == true ? 0 : Mathf.RoundToInt(value / _soldiersInterval);
		}
		delta = -delta;

		// Writing and refreshing only on a real change keeps the manager refresh from repeating
		// for the same count.
		if (Game.World.Player.Resources.FarmersToSoldiers != delta) {
			Game.World.Player.Resources.SetFarmersToSoldiers(delta);
			var state = (GuiBsStatePlay)Game.Gui.StateHandler;
			var manager = state.ManagerWindow;
			manager.UpdateInfo();
		}
	}
}
