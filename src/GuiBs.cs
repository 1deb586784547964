/*
 * The singleton root of the GUI: it owns one GuiState handler per GuiStates value and switches
 * between them. Awake sets the canvas reference resolution. In debug builds it also checks that
 * the handlers cover every state exactly once. It then makes the Off handler current and enters it
 * through ChangeState. ChangeState exits the current handler and moves it off screen, then enters
 * the new handler and puts it at the origin.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GuiBs : MonoBehaviour
{
	public static GuiBs Instance { get; private set; }

	public CanvasScaler		CanvasScaler;
	public GuiState[]		StateHandlers;

	public GuiState			StateHandler		{ get; private set; }

	public GuiStates State
	{
		get { return StateHandler.State; }
	}

	private void Awake()
	{
		// A second instance is only logged and then takes over Instance.
		if (Instance != null)
		{
			LogUtils.Wtf(null);
		}
		Instance = this;
		CanvasScaler.referenceResolution = Constants.Canvas.REFERENCE_RESOLUTION;

		if (Constants.DEBUG)
		{
			if (StateHandlers.Length != Tool.Enum.GetValues<GuiStates>().Length)
			{
				LogUtils.Wtf("You have lost some GuiStateHandler");
			}

			var stateList = new List<GuiStates>(StateHandlers.Length);
			for (int i = 0; i < StateHandlers.Length; i++)
			{
				if (stateList.Contains(StateHandlers[i].State))
				{
					LogUtils.Wtf("Double state " + StateHandlers[i].State);
				}
				else
				{
					stateList.Add(StateHandlers[i].State);
				}
			}
		}
		
		// A handler must be current before ChangeState can call Exit on it, so an Off handler must
		// exist. Because of this, Off is exited and entered again at startup.
		for (int i = 0; i < StateHandlers.Length; i++)
		{
			if (StateHandlers[i].State == GuiStates.Off)
			{
				StateHandler = StateHandlers[i];
				break;
			}
		}
		ChangeState(GuiStates.Off);
	}

	public void ChangeState(GuiStates state)
	{
		StateHandler.Exit();
		// Moves the outgoing handler twice the screen height below; with a 1920 px screen its y
		// becomes -3840.
		StateHandler.CachedTransform.localPosition = new Vector3(0f, -(Screen.height << 1), 0f);
		StateHandler = GetStateHandler(state);
		StateHandler.Enter();
		StateHandler.CachedTransform.localPosition = Vector3.zero;
	}

	private GuiState GetStateHandler(GuiStates state)
	{
		for (int i = 0; i < StateHandlers.Length; i++)
		{
			if (StateHandlers[i].State == state)
			{
				return StateHandlers[i];
			}
		}
		// Reached when no handler was assigned for the requested state.
		throw new Exception("wtf");
	}
}
