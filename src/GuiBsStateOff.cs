/*
 * Adds nothing to GuiState except reporting GuiStates.Off as its state.
 */
using UnityEngine;

public class GuiBsStateOff : GuiState
{
	public override GuiStates State
	{
		get { return GuiStates.Off; }
	}
}
