using System;
using System.Collections;
using Object = System.Object;

/// <summary>
/// Coroutine methods return IEnumerator, not their results.
/// So wrapper for results is necessary
/// </summary>
public class Wrapper
{
    /// <summary>
    /// The coroutine fills this when it finishes; callers read it afterwards.
    /// </summary>
    public object[] Values;
}
