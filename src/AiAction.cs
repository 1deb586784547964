/// <summary>
/// Base for AI actions; Providers stays null unless a subclass overrides it.
/// </summary>
public abstract class AiAction
{
	protected AiAction()
	{
	}

	public virtual AiProvider[] Providers { get { return null; } }
}
