// Stand-in for the GameAnalytics SDK (GA, GA_Error): error events are logged, nothing is sent.
using UnityEngine;

public static class GA
{
    public static readonly GA_Api API = new GA_Api();
}

public class GA_Api
{
    public readonly GA_Error Error = new GA_Error();
}

public class GA_Error
{
    public enum SeverityType { critical, warning }

    public void NewEvent(SeverityType severity, string message)
    {
        Debug.Log("[Analytics] error event " + severity + ": " + message);
    }
}
