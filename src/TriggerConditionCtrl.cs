/// <summary>
/// TriggerSystemCtrl calls ConditionHandler and then reads IsDone. The base handler does nothing,
/// so IsDone stays false.
/// </summary>
public abstract class TriggerConditionCtrl : TriggerActionConditionBase
{
    protected TriggerConditionCtrl()
	{
	}

	public bool IsDone { get; protected set; }

	public virtual void ConditionHandler()
	{
	}

    public virtual void SetModel(TriggerConditionModel model)
	{
		Model = model;
	}

	protected TriggerConditionModel Model { get; private set; }
}
