using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A slider for the number of soldiers to send, with text labels for the bounds and the current
/// value. The maximum is the free soldiers plus the current allocation, since that allocation can
/// be reassigned: 20 free and 5 assigned give 0 to 25. SliderValue must be set before the labels
/// and the slider are updated, because both read it.
/// </summary>
public class GuiBsStatePlayPanelAttackConvert : MonoBehaviour
{
	public Text		SendSoldiersValue;
	public Text		SoldiersMinValue;
	public Text		SoldiersMaxValue;

	public Slider	Slider;

	public int SliderValue { get; private set; }

	private void Awake()
	{
		Slider.wholeNumbers = true;
		Slider.onValueChanged.AddListener(SetSoldiersToAttack);
	}

	public void UpdateInfo(int soldiersToAttack)
	{
		SliderValue = soldiersToAttack;
		UpdateConvert();
		UpdateConvertSlider();
		UpdateSendSoldiers();
	}

	private void UpdateConvert()
	{
		int minValue = 0;
		int maxValue = Game.World.Player.Resources.GetFreeSoldiersToAttack() + SliderValue;

		SoldiersMinValue.text = "(" + minValue + ")";
		SoldiersMaxValue.text = "(" + maxValue + ")";
	}
	
	private void UpdateConvertSlider()
	{
		int currentSoldiersToAttack = SliderValue;
		
		Slider.minValue = 0;
		Slider.maxValue = Game.World.Player.Resources.GetFreeSoldiersToAttack() + currentSoldiersToAttack;
		Slider.value = currentSoldiersToAttack;

		// With nothing assigned yet, the slider starts at the maximum. The explicit call keeps
		// SliderValue in step even when the assignment raises no change event, for example when
		// the maximum is 0.
		if( currentSoldiersToAttack == 0 )
		{
			float value = Slider.maxValue;
			Slider.value = value;
			SetSoldiersToAttack(value);
		}
	}

	private void UpdateSendSoldiers()
	{
		SendSoldiersValue.text = "(" + SliderValue + ")";
	}
	
	private void SetSoldiersToAttack(float value)
	{
		// Whole-number mode keeps the value integral, so the cast loses nothing.
		SliderValue = (int)value;
		UpdateSendSoldiers();
	}
}
