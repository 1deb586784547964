/*
 * Holds the main, increase and decrease scrollbars that a stats row sizes as bars; Init passes
 * each to Tool.DataIntegrity.CheckNotNull.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiBsStatePlayPanelEconomyStatsProgressBars : MonoBehaviour {

	public Scrollbar ScrollbarDec;
	public Scrollbar ScrollbarInc;
	public Scrollbar ScrollbarMain;
	
	public void Init() {
		Tool.DataIntegrity.CheckNotNull(ScrollbarDec);
		Tool.DataIntegrity.CheckNotNull(ScrollbarInc);
		Tool.DataIntegrity.CheckNotNull(ScrollbarMain);
	}
}
