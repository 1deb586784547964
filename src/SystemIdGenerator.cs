/*
 * Hands out strictly increasing ids based on UTC clock ticks, tracking the last id in a static
 * field shared across the process.
 */
using System;

public static class SystemIdGenerator
{
    private static long _prevId;
    public static long Next
    {
        get
        {
            long id = DateTime.UtcNow.Ticks;

            // If the clock has not passed the last id, for example when two calls fall in one
            // tick, the new id becomes the last id + 1.
            while (id <= _prevId)
            {
                id = _prevId + 1;
            }

            if (id <= _prevId)
            {
                LogUtils.Wtf(null);
            }

            _prevId = id;
            return id;
        }
    }
}
