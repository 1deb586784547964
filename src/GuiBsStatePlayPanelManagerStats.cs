/*
 * Fills the stats tab from the player's resources. Territory is a single number; population,
 * soldiers and food show "current / max". Farmers use the same free, reserved and max format as
 * the economy tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiBsStatePlayPanelManagerStats : MonoBehaviour {

	public Text Territory;
	public Text Population;
	public Text Soldiers;
	public Text Farmers;
	public Text FoodStored;

	public void UpdateInfo() {
		LandscapeCountryCtrl player = Game.World.Player;
		CountryResources resources = player.Resources;

		Territory.text = string.Empty + resources.Get_Cs_Land();
		Population.text = string.Empty + resources.Get_Cs_Population() + " / " + resources.Get_Cs_Population_Max();
		Soldiers.text = string.Empty + resources.Cs_Soldiers + " / " + resources.Get_Cs_Soldiers_Max();
		Farmers.text = resources.Get_Cs_Farmers_Reserved() > 0
			? string.Empty + resources.Get_Cs_Farmers_Free() + " (" + resources.Get_Cs_Farmers_Reserved() + ") / " + resources.Get_Cs_Farmers_Max()
			: string.Empty + resources.Get_Cs_Farmers_Free() + " / " + resources.Get_Cs_Farmers_Max();
		FoodStored.text = string.Empty + resources.Cs_Foodstorage + " / " + resources.Get_Cs_Foodstorage_Max();
	}
}
