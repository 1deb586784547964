/*
 * Sends analytics error and warning events through the GA API and logs design events locally. The
 * constructor instantiates the system tracker prefab from Resources. A static flag marks that an
 * instance has been built.
 */
using System;
using UnityEngine;

public class GameAnalyticsFramework
{
	/// <summary>
	/// Set by the first construction and never cleared, so every later construction reports through
	/// LogUtils.Wtf.
	/// </summary>
	private static bool _debugInstsanceExist;

	public GameAnalyticsFramework()
	{
		if (_debugInstsanceExist)
			LogUtils.Wtf(null);

		_debugInstsanceExist = true;
		// The prefab is loaded by its Resources path, and a new copy is placed in the scene.
		var trackerPrefab = Resources.Load("Prefabs/GA_SystemTracker");
		UnityEngine.Object.Instantiate(trackerPrefab);
	}

	public void EventMapGen(string size)
	{
		SendDesignNewEvent("Map:Gen:" + size);
	}

	public void EventException(string exceptionMsg)
	{
		// The message is prefixed with the application version and a space, like warnings.
		GA.API.Error.NewEvent(GA_Error.SeverityType.critical, Constants.APPLICATION_VERSION + " " + exceptionMsg); // ERROR with severity: critical
	}

	public void EventWarning(string warningMsg)
	{
		GA.API.Error.NewEvent(GA_Error.SeverityType.warning, Constants.APPLICATION_VERSION + " " + warningMsg);
	}

	private void SendDesignNewEvent(string eventName, float? eventValue = null)
	{
		// A value of 3 appends " val=3", and a null value appends nothing.
		LogUtils.Log(eventName + (eventValue != null ? " val=" + eventValue.Value : String.Empty));
		if (Application.isEditor)
			return;
	}
}
