/*
 * Holds one row of the economy pop-up. From the turn's delta and the current and maximum totals it
 * sets the arrow icon, the three bar sizes and the starting number. The parent panel then animates
 * that number from ResultFrom toward ResultTo.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiBsStatePlayPanelEconomyStatsInfo : MonoBehaviour {
	
	public GuiBsStatePlayPanelEconomyStatsProgressBars ProgressBars;
	public Text Text;
	public Image Icon;

	public int ResultFrom { get; private set; }
	public int ResultTo { get; private set; }
	public int ResultMax { get; private set; }
	
	public void Init() {
		Tool.DataIntegrity.CheckNotNull(ProgressBars);
		Tool.DataIntegrity.CheckNotNull(Text);
		Tool.DataIntegrity.CheckNotNull(Icon);

		ProgressBars.Init();
	}

	public void UpdateInfo(int value, Sprite icon, int resValue, int resMaxValue) {
		// ResultFrom is the total before the change: resValue 20 with value 5 gives from 15 and to
		// 20.
		ResultFrom = resValue - value;
		ResultTo = resValue;
		ResultMax = resMaxValue;

		Icon.sprite = icon;
		// Sizes are fractions of ResultMax: with max 40 and value +5 (from 15, to 20), inc is
		// 20/40 = 0.5, main is 15/40 = 0.375 and dec is 0.
		ProgressBars.ScrollbarDec.size = GetSizeDec(value);
		ProgressBars.ScrollbarInc.size = GetSizeInc(value);
		ProgressBars.ScrollbarMain.size = GetSizeMain(value);
		Text.text = string.Empty + ResultFrom;
	}

	float GetSizeDec(int value) {
		return value < 0 ? ResultMax > ResultFrom ? (float)ResultFrom / ResultMax : (float)ResultFrom : 0f;
	}

	float GetSizeInc(int value) {
		return value > 0 ? (float)ResultTo / ResultMax : 0f;
	}

	float GetSizeMain(int value) {
		return value <= 0 ? ResultMax > ResultFrom ? (float)ResultTo / ResultMax : (float)ResultTo / ResultFrom : (float)ResultFrom / ResultMax;
	}
}
