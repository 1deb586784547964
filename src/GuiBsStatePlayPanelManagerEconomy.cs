/*
 * Fills the economy tab with farmers, food storage, production and consumption from the player's
 * resources. Farmers show "free / max", or "free (reserved) / max" when any are reserved, e.g. "30
 * (5) / 50".
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiBsStatePlayPanelManagerEconomy : MonoBehaviour {

	public Text Farmers;
	public Text FoodStored;
	public Text FoodProduction;
	public Text FoodConsump;

	public void UpdateInfo() {
		CountryResources resources = Game.World.Player.Resources;

		Farmers.text = resources.Get_Cs_Farmers_Reserved() > 0
			? string.Empty + resources.Get_Cs_Farmers_Free() + " (" + resources.Get_Cs_Farmers_Reserved() + ") / " + resources.Get_Cs_Farmers_Max()
			: string.Empty + resources.Get_Cs_Farmers_Free() + " / " + resources.Get_Cs_Farmers_Max();
		FoodStored.text = string.Empty + resources.Cs_Foodstorage + " / " + resources.Get_Cs_Foodstorage_Max();
		FoodProduction.text = string.Empty + resources.Get_Farm_Food();
		// The shown consumption is the sum of Get_Pop_Consume_Food and Get_Pop_Gen_Food.
		FoodConsump.text = string.Empty + (resources.Get_Pop_Consume_Food() + resources.Get_Pop_Gen_Food());
	}
}
