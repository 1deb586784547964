/// <summary>
/// Состояние игры, по сути мини-сборник событий
/// </summary>
public abstract class GameState
{
	/// <summary>
	/// States keep no shared data; subclasses override only the hooks they need.
	/// </summary>
	protected GameState()
	{
	}

	/// <summary>
	/// Enter this instance.
	/// </summary>
	public virtual void Enter() { }

	/// <summary>
	/// Exit this instance.
	/// </summary>
	public virtual void Exit() { }

	/// <summary>
	/// Tick this instance.
	/// </summary>
	public virtual void Tick() { }
}
