/*
 * Base for trigger actions and conditions that lets Check run once per instance; a second call
 * throws.
 */
using System;

public abstract class TriggerActionConditionBase
{
    protected TriggerActionConditionBase()
    {
    }

    public bool IsChecked { get; private set; }

    public virtual void Check()
    {
        if (IsChecked) throw new Exception("wtf");
        IsChecked = true;
    }
}
