using System;

public class ToolTime {
    private long _lastTicks;

    private ToolTime() { }
    public static ToolTime CreateInstance() {
        return new ToolTime();
    }

    /// <summary>
    /// The current time in ticks, as a new fort's id. Two calls within one clock tick still get
    /// different ids: a repeated or earlier value is moved one past the last one given.
    /// </summary>
    public string GetNowToString() {
        long ticks = DateTime.Now.Ticks;
        if (ticks <= _lastTicks) {
            ticks = _lastTicks + 1;
        }
        _lastTicks = ticks;
        return ticks.ToString();
    }
}
