/*
 * Contract for AI scoring rules: a Multiplier and GetPoints over stats.
 */
using UnityEngine;

public abstract class AiProvider
{
	public abstract float Multiplier {
		get;
	}

	public abstract float GetPoints (AiPointsProviderStats  pps);
}
