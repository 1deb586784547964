/*
 * Scores five AI decisions: declaring war, attacking a fort, attacking, turning farmers into
 * soldiers, and building or upgrading a fort. Each nested provider reads fields of an
 * AiPointsProviderStats snapshot and turns them into a point value, mostly scaled so a neutral
 * situation lands near zero and a favorable one is positive. The constructor builds one provider
 * array per decision and stores it in members inherited from AiActions. No provider holds fields,
 * so the same stats object can be scored by any of them in any order, but two of them draw from
 * UnityEngine.Random and can differ between calls.
 */
using UnityEngine;

public class AiActionsGoogle : AiActions
{

	 /// <summary>
	 /// Constant baseline entry, like the other Script classes: 1 point with Multiplier 1, whatever
	 /// the stats hold.
	 /// </summary>
	 private class DwScript : AiProvider
	{
		public DwScript ()
		{
		}

		public override float Multiplier {
			get {
				return 1.0f;
			}
		}

		public override float GetPoints(AiPointsProviderStats pps)
		{
			return 1.0f;
		}
		
	}	

	private class DwAvailableMilitaryPower : AiProvider
	{
		public DwAvailableMilitaryPower ()
		{
		}
		
		/// <summary>
		/// The only provider in this class whose Multiplier is not 1.
		/// </summary>
		public override float Multiplier {
			get {
				return 2.0f;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			// Maps the share of the soldier cap in use onto -100..100: at the cap this gives 100,
			// at half of it 0, and with no soldiers -100.
			return 100.0f * (2.0f * pps.cs_soldiers/pps.cs_soldiers_max - 1.0f);
		}
	}	
	
	private class DwEnemyInWars : AiProvider
	{
		public DwEnemyInWars ()
		{
		}
		
		public override float Multiplier {
			get {
				return 1.0f;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			// Each war the enemy is in adds 20, so three enemy wars give 60.
			return pps.enemy_cs_war_count * 20.0f;
		}
	}	
	
	private class DwWeInWars : AiProvider
	{
		public DwWeInWars ()
		{
		}	
		
		public override float Multiplier {
			get {
				return 1.0f;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			// Mirror of the enemy rule: each of our own wars subtracts 20.
			return -1.0f * pps.cs_war_count * 20.0f;
		}	
	}	
	
	private class DwMilitaryPowerDiff : AiProvider
	{
		public DwMilitaryPowerDiff ()
		{
		}		

		public override float Multiplier {
			get {
				return 1.0f;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			// Relative gap between the two soldier caps, within -100..100 when both are
			// non-negative; 30 against 10 gives 100 * 20 / 40 = 50.
			return 100.0f * (pps.cs_soldiers_max - pps.enemy_cs_soldiers_max ) / (pps.cs_soldiers_max + pps.enemy_cs_soldiers_max );
		}
	}	
	
	private class DwWeHaveFoodStored : AiProvider
	{
		public DwWeHaveFoodStored ()
		{
		}
		
		public override float Multiplier {
			get {
				return 1;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			// Storage fill as a percentage shifted down by 50: empty gives -50, half full 0, full
			// 50.
			return 100.0f * pps.cs_food_storage / pps.cs_food_storage_max - 50.0f;
		}
	}		
	
	private class DwWeProduceEnoughFood : AiProvider
	{
		public DwWeProduceEnoughFood ()
		{
		}		
		
		public override float Multiplier {
			get {
				return 1;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			// Food surplus as a percentage of consumption: producing 12 while consuming 10 gives
			// 20, and a deficit turns negative.
			return 100.0f * (pps.cs_food_produce - pps.cs_food_consume ) / pps.cs_food_consume;
		}
	}	

/*AF*/
	private class AFScript : AiProvider
	{
		public AFScript ()
		{
		}		
		
		public override float Multiplier {
			get {
				return 1.0f;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			return 1.0f;
		}
	}		
	
	private class AFRandomShouldAttack : AiProvider
	{
		public AFRandomShouldAttack ()
		{
		}		
		
		public override float Multiplier {
			get {
				return 1.0f;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			// Random.Range with int bounds excludes the upper one, so it draws 0..n, and the
			// integer division equals 1 only when the draw is n. With 3 enemy forts that is 1
			// chance in 4 of 0 points; otherwise -1000 points.
			if(Random.Range( 0, (int)pps.enemy_forts_count + 1) / (int)pps.enemy_forts_count == 1)
				return 0f;
			else
				return -1000f;
		}
	}		
	
	private class AFRandomShouldAttack2 : AiProvider
	{
		public AFRandomShouldAttack2 ()
		{
		}
		
		public override float Multiplier {
			get {
				return 1.0f;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			// Scores 0 when available soldiers are exactly 1.1 times the target fort's power, for
			// example 22 against 20, and turns positive only above that ratio.
			return 100.0f * (pps.cs_soldiers_available / pps.target_fort_soldiers) - 110.0f;
		}
	}		
	
/*Att*/	
	private class AttScript : AiProvider
	{
		public AttScript ()
		{
		}
		
		public override float Multiplier {
			get {
				return 1.0f;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			return 1.0f;
		}
	}
	
	private class AttAvailableMilitaryPower2 : AiProvider
	{
		public AttAvailableMilitaryPower2 ()
		{
		}		
		
		public override float Multiplier {
			get {
				return 1.0f;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			// Share of our soldiers free to attack as a percentage; 15 free of 20 gives 75. A
			// country with no soldiers scores 0 instead of dividing.
			return pps.cs_soldiers == 0? 0f : 100.0f * (pps.cs_soldiers_available / pps.cs_soldiers);
		}
	}
	
	private class AttWeInWars : AiProvider
	{
		public AttWeInWars ()
		{
		}		
		
		public override float Multiplier {
			get {
				return 1.0f;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			// Offset by 20 so that peace gives 20, one war 0 and two wars -20.
			return -1.0f * pps.cs_war_count * 20.0f + 20.0f;
		}
	}
	
	private class AttEnemyInWars : AiProvider
	{
		public AttEnemyInWars ()
		{
		}
		
		public override float Multiplier {
			get {
				return 1.0f;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			// Same rule as the war-declaration list: 20 per enemy war.
			return pps.enemy_cs_war_count * 20.0f;
		}
	}	
	
/*F2S*/	
	private class F2SScript : AiProvider
	{
		public F2SScript ()
		{
		}
		
		public override float Multiplier {
			get {
				return 1.0f;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			return 1.0f;
		}
	}
	
	private class F2SWeProduceEnoughFood : AiProvider
	{
		public F2SWeProduceEnoughFood ()
		{
		}
		
		public override float Multiplier {
			get {
				return 1.0f;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			// Ten times the scale of the war-declaration food rule: a surplus of 12 over 10 gives
			// 200, so even a small deficit weighs heavily against conversion.
			return 1000.0f * (pps.cs_food_produce - pps.cs_food_consume ) / pps.cs_food_consume;
		}
	}
	
	private class F2SWeHaveFoodStored : AiProvider
	{
		public F2SWeHaveFoodStored ()
		{
		}		
		
		public override float Multiplier {
			get {
				return 1.0f;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			// Same storage scale as the war-declaration list: -50 empty, 0 half full, 50 full.
			return 100.0f * pps.cs_food_storage / pps.cs_food_storage_max - 50.0f;
		}
	}
	
	private class F2SWeInWars2 : AiProvider
	{
		public F2SWeInWars2 ()
		{
		}

		public override float Multiplier {
			get {
				return 1.0f;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			// Rises with our war count: none gives -50, one gives 0, two give 50.
			return pps.cs_war_count * 50.0f - 50.0f;
		}
	}

/*BUF*/		
	private class BUFScript : AiProvider
	{
		public BUFScript ()
		{
		}
		
		public override float Multiplier {
			get {
				return 1.0f;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			return 1.0f;
		}
	}
	
	private class BUFWeProduceEnoughFood : AiProvider
	{
		public BUFWeProduceEnoughFood ()
		{
		}		
		
		public override float Multiplier {
			get {
				return 1.0f;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			// Capped from above only: a 20% surplus would give 200 but yields 30, while a deficit
			// passes through unbounded.
			return Mathf.Min(1000.0f * (pps.cs_food_produce - pps.cs_food_consume ) / pps.cs_food_consume, 30.0f);
		}
	}	
	
	private class BUFWeHaveFoodStored : AiProvider
	{
		public BUFWeHaveFoodStored ()
		{
		}
		
		public override float Multiplier {
			get {
				return 1.0f;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			// Bounded on both sides; a full store would give 50 but is held to 30.
			return Mathf.Clamp(100.0f * pps.cs_food_storage / pps.cs_food_storage_max - 50.0f, -100f, 30f);
		}
	}	
	
	private class BUFHasEnoughFermers : AiProvider
	{
		public BUFHasEnoughFermers ()
		{
		}
		
		public override float Multiplier {
			get {
				return 1.0f;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			// Blocks the decision with -100 while free farmers fall short of the fort's need;
			// meeting it adds nothing.
			if(pps.cs_farmers < pps.fort_needed_farmers)
				return -100f;
			else
				return 0f;
		}
	}	
	
	private class BUFHasForts : AiProvider
	{
		public BUFHasForts ()
		{
		}
		
		public override float Multiplier {
			get {
				return 1.0f;
			}
		}

		public override float GetPoints (AiPointsProviderStats pps)
		{
			// The int draw 0..49 is divided by a float, so nothing truncates. With no forts the
			// result spans -50 to -1; with one fort the draw is halved, giving -50 to -25.5. Every
			// outcome is negative, approaching -50 as the fort count grows.
			return (100.0f * (Random.Range(0, 50)/((pps.cs_fort_count+1.0f) * 100))) - 50;
		}
	}	
	
	
	
	public AiActionsGoogle () : base()
	{
		// Each decision gets its own array, with its baseline Script provider placed first.
		DeclareWar = new AiProvider[]{
			new DwScript(),
			new DwAvailableMilitaryPower(),
			new DwEnemyInWars(),
			new DwWeInWars(),
			new DwMilitaryPowerDiff(),
			new DwWeHaveFoodStored(),
			new DwWeProduceEnoughFood()
		};
		
		AttackFort = new AiProvider[]{
			new AFScript(),
			new AFRandomShouldAttack(),
			new AFRandomShouldAttack2()
		};
		
		Attack = new AiProvider[]{
			new AttScript(),
			new AttAvailableMilitaryPower2(),
			new AttWeInWars(),
			new AttEnemyInWars()
		};
		
		FarmersToSoldiers = new AiProvider[]{
			new F2SScript(),
			new F2SWeProduceEnoughFood(),
			new F2SWeHaveFoodStored(),
			new F2SWeInWars2()
		};
		
		BuildUpgradeFort = new AiProvider[]{
			new BUFScript(),
			new BUFWeProduceEnoughFood(),
			new BUFWeHaveFoodStored(),
			new BUFHasEnoughFermers(),
			new BUFHasForts()
		};
	}
}
