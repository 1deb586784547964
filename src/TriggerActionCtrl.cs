/// <summary>
/// Base for trigger actions: it stores the model from SetModel, which subclasses cast after calling
/// base, and a Work flag that is raised while an action runs.
/// </summary>
public abstract class TriggerActionCtrl : TriggerActionConditionBase
{
    protected TriggerActionCtrl()
    {
    }

    public bool Work { get; protected set; }

    protected TriggerActionModel Model { get; private set; }

    public virtual void ActionHandler()
    {
    }

    public virtual void SetModel(TriggerActionModel model)
    {
        Model = model;
    }
}
