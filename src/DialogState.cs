/// <summary>
/// Three dialog stages, declared in order; WaitingToProcess is the default value.
/// </summary>
public enum DialogState
{
    WaitingToProcess,
    Processing,
    Done
}
