/*
 * Rates how worthwhile an AI action is for a country, as a value from -1 to 1. A static table maps
 * each AiActionType to its provider array. GetPoints builds stats for the action and sums each
 * provider's randomized, weighted score using the country's per-action multiplier offsets. It then
 * applies the mode stored in the offset array's first slot and clamps the result. A shared static
 * StringBuilder gathers per-provider debug lines when AI logging is on.
 */
using System.Linq;
using System.Text;
using UnityEngine;
using Random = UnityEngine.Random;

public class AiActionManager
{
	/// <summary>
	/// Indexed by the integer value of AiActionType and filled once in the static constructor.
	/// </summary>
	static readonly AiProvider[][] ProvidersByActionType;
	static StringBuilder _debugSb;

	static AiActionManager()
	{
		AiActions actionAiProviders = new AiActionsGoogle();

		int count = Tool.Enum.GetNames<AiActionType>().Length;
		// The table is sized by the count of enum names, so enum values must run from 0 without
		// gaps; the debug loop reports any that don't.
		ProvidersByActionType = new AiProvider[count][];
		ProvidersByActionType[(int)AiActionType.Attack] = actionAiProviders.Attack;
		ProvidersByActionType[(int)AiActionType.AttackFort] = actionAiProviders.AttackFort;
		ProvidersByActionType[(int)AiActionType.BuildUpgradeFort] = actionAiProviders.BuildUpgradeFort;
		ProvidersByActionType[(int)AiActionType.DeclareWar] = actionAiProviders.DeclareWar;
		ProvidersByActionType[(int)AiActionType.FarmersToSoldiers] = actionAiProviders.FarmersToSoldiers;

		if (Constants.DEBUG)
		{
			for (int i = 0; i < count; i++)
			{
				if (!Tool.Enum.IdDefined<AiActionType>(i)) LogUtils.Wtf("not defined " + i);
				if (ProvidersByActionType[i] == null) LogUtils.Wtf("nre");
				else if (ProvidersByActionType[i].Length == 0)	LogUtils.Wtf("empty");
			}
		}
	}

	public float GetPoints(AiActionType actionType, LandscapeCountryCtrl country, LandscapeCountryCtrl enemyCountry = null, object addInfo = null)
	{
		if (Constants.DEBUG_LOG_AI)
		{
			if (_debugSb == null) _debugSb = new StringBuilder();
			_debugSb.Clear();
		}
		else _debugSb = null;

		AiPointsProviderStats pps = GetPps(actionType, country, enemyCountry, addInfo);
		float[] multiplierOffsetArray = GetMultiplierOffsetArray(actionType, country);
		AiProvider[] providerArray = ProvidersByActionType[(int)actionType];

		int points = GetPoints(pps, providerArray, multiplierOffsetArray);

		if (_debugSb != null)
		{
			_debugSb.Insert(0, country.LandName + " " + actionType + " " + (enemyCountry != null ? enemyCountry.LandName : string.Empty) + " " + points);
			LogUtils.Log(_debugSb);
			_debugSb.Clear();
		}

		// Points already lie within -100..100, so scaling by 0.01 gives -1..1; for example, 75
		// becomes 0.75.
		return Mathf.Clamp(points * 0.01f, -1, 1);
	}

	public int GetActionCount(AiActionType actionType)
	{
		// Counts the whole array, including slot 0, which scoring skips.
		return ProvidersByActionType[(int)actionType].Length;
	}

	static AiPointsProviderStats GetPps(AiActionType actionType, LandscapeCountryCtrl country, LandscapeCountryCtrl enemyCountry, object addInfo)
	{
		AiPointsProviderStats pps = new AiPointsProviderStats(country);

		switch (actionType)
		{
			case AiActionType.Attack:
			case AiActionType.DeclareWar:
				pps.FillEnemyStats(enemyCountry);
				break;
			case AiActionType.AttackFort:
				pps.FillEnemyStats(enemyCountry);

				// Here addInfo must be a LandscapeFortCtrl, and for BuildUpgradeFort an int; any
				// other type makes the cast throw.
				LandscapeFortCtrl fortCtrl = (LandscapeFortCtrl)addInfo;
				pps.FillEnemyFortStats(fortCtrl);
				break;
			case AiActionType.BuildUpgradeFort:
				pps.SetFortNeededFarmers((int)addInfo);
				break;
			case AiActionType.FarmersToSoldiers:
				break;
			default:
				LogUtils.Wtf("undefined actionType=" + actionType);
				break;
		}

		return pps;
	}

	static float[] GetMultiplierOffsetArray(AiActionType actionType, LandscapeCountryCtrl country)
	{
		switch (actionType)
		{
			case AiActionType.Attack:
				return country.Resources.MultiplierOffsetForAttack;
			case AiActionType.AttackFort:
				return country.Resources.MultiplierOffsetForAttackFort;
			case AiActionType.BuildUpgradeFort:
				return country.Resources.MultiplierOffsetForBuildUpgradeFort;
			case AiActionType.DeclareWar:
				return country.Resources.MultiplierOffsetForDeclareWar;
			case AiActionType.FarmersToSoldiers:
				return country.Resources.MultiplierOffsetForF2S;
			default:
				LogUtils.Wtf("unknown actionType=" + actionType);
				return null;
		}
	}

	static int GetPoints(AiPointsProviderStats pps, AiProvider[] providerArray, float[] multiplierOffsetArray)
	{
		int points = 0;
		// Starts at 1 because slot 0 of both arrays is not a weighted provider;
		// multiplierOffsetArray must be at least as long as providerArray.
		for (int i = 1; i < providerArray.Length; i++)
		{
			float clamped = providerArray[i].GetPoints(pps);
			float subMultiplier = providerArray[i].Multiplier + multiplierOffsetArray[i];
			// Each score is clamped to ±100, scaled, then jittered by 0.8 to 1.2; for example, a
			// score of 50 with multiplier 1, offset 0.5 and jitter 1.0 gives 75.
			int rndPoints = (int) (Mathf.Clamp(clamped, -100, 100) * subMultiplier * (0.8f + Random.Range(0f, 0.4f)));
			points += rndPoints;

			if (_debugSb != null)
			{
				_debugSb.Append("\n[" + providerArray[i].GetType().Name + ": pClr" + clamped + " mult=" + subMultiplier + " pRnd=" + rndPoints + "]");
			}
		}

		// Slot 0 of the offsets acts as a mode: -1 keeps only non-positive totals, 1 keeps only
		// non-negative ones, 2 forces zero, and any other value leaves the sum unchanged.
		int mulOffZero = (int) multiplierOffsetArray[0];
		if (mulOffZero == -1)
		{
			if (points > 0) points = 0;
		}
		else if (mulOffZero == 1)
		{
			if (points < 0) points = 0;
		}
		else if (mulOffZero == 2)
		{
			points = 0;
		}

		return Mathf.Clamp(points, -100, 100);
	}
}

/// <summary>
/// Holds one provider array per action type; the static constructor reads them from an
/// AiActionsGoogle instance.
/// </summary>
public abstract class AiActions
{
	protected AiActions(){}

	public AiProvider[] Attack;
	public AiProvider[] AttackFort;
	public AiProvider[] BuildUpgradeFort;
	public AiProvider[] DeclareWar;
	public AiProvider[] FarmersToSoldiers;
}
