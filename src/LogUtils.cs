using System;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// The project's logging. Wtf reports a state that should be impossible; it logs and never throws.
/// </summary>
public static class LogUtils
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }

    public static void Wtf()
    {
        Debug.LogError("WTF: impossible state");
    }

    public static void Wtf(object message)
    {
        Debug.LogError("WTF: impossible state: " + message);
    }

    /// <summary>
    /// Rethrows with the original stack trace, so the frame's handler (TimeSystemView) reports it
    /// and pauses game time.
    /// </summary>
    public static void ThrowException(Exception e)
    {
        ExceptionDispatchInfo.Capture(e).Throw();
    }
}
