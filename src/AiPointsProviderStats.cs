/// <summary>
/// Gathers the numbers the AI providers score from. The constructor takes a snapshot of the acting
/// country's resources, wars and fort count. FillEnemyStats adds the figures for one opposing
/// country, while FillEnemyFortStats and SetFortNeededFarmers each set a single value. The enemy,
/// target-fort and needed-farmer fields stay at zero until their method runs, so a caller fills
/// them before scoring with providers that read them.
/// </summary>
public class AiPointsProviderStats
{
	public float cs_land = 0f;
	public float cs_population = 0f;
	public float cs_population_max = 0f;
	public float cs_soldiers = 0f;
	public float cs_soldiers_max = 0f;
	/// <summary>
	/// Soldiers free to attack, kept apart from the total in cs_soldiers so providers can take the
	/// ratio of the two.
	/// </summary>
	public float cs_soldiers_available = 0f;
	/// <summary>
	/// Holds free farmers rather than all farmers, and is compared against fort_needed_farmers.
	/// </summary>
	public float cs_farmers = 0f;
	public float cs_farmers_max = 0f;
	public float cs_war_count = 0f;
	public float cs_food_storage = 0f;
	public float cs_food_storage_max = 0f;
	public float cs_food_produce = 0f;
	public float cs_food_consume = 0f;
	public float cs_fort_count = 0f;
	public float fort_needed_farmers = 0f;
	public float target_fort_soldiers = 0f;

	public float enemy_cs_farmers_max = 0f;
	public float enemy_cs_land = 0f;
	public float enemy_cs_soldiers_max = 0f;
	public float enemy_cs_war_count = 0f;
	public float enemy_forts_count = 0f;


	public AiPointsProviderStats (LandscapeCountryCtrl country)
	{
		cs_land = country.Resources.Get_Cs_Land ();
		cs_population = country.Resources.Get_Cs_Population ();
		cs_population_max = country.Resources.Get_Cs_Population_Max ();
		cs_soldiers = country.Resources.Cs_Soldiers;
		cs_soldiers_max = country.Resources.Get_Cs_Soldiers_Max ();
		cs_soldiers_available = country.Resources.GetFreeSoldiersToAttack ();
		cs_farmers = country.Resources.GetFreeFarmersWithoutF2S ();
		cs_farmers_max = country.Resources.Get_Cs_Farmers_Max ();
		cs_war_count = country.Policy.GetInWarAndDeclareCount ();
		cs_food_storage = country.Resources.Cs_Foodstorage;
		cs_food_storage_max = country.Resources.Get_Cs_Foodstorage_Max ();
		cs_food_produce = country.Resources.Get_Farm_Food ();
		cs_food_consume = country.Resources.Get_Pop_Consume_Food ();
		// Collection count converted to float like every other field.
		cs_fort_count = country.FortCtrls.Count;
	}

	public void FillEnemyStats (LandscapeCountryCtrl country)
	{
		enemy_cs_farmers_max = country.Resources.Get_Cs_Farmers_Max ();
		enemy_cs_land = country.Resources.Get_Cs_Land ();
		enemy_cs_soldiers_max = country.Resources.Get_Cs_Soldiers_Max ();
		enemy_cs_war_count = country.Policy.GetInWarAndDeclareCount ();
		enemy_forts_count = country.FortCtrls.Count;
	}

	public void FillEnemyFortStats (LandscapeFortCtrl enemyFort)
	{
		target_fort_soldiers = enemyFort.Power;
	}

	public void SetFortNeededFarmers (int value)
	{
		// The int argument is widened to float on assignment.
		fort_needed_farmers = value;
	}
}
