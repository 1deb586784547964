/// <summary>
/// Holds one intro message with its fade timings, its wait time and a completion callback;
/// IntroWindow moves State from WaitingToProcess to Processing when the message starts playing,
/// then to Done just before calling DoneCallback.
/// </summary>
public class IntroData
{
    //[파라미터]-------------------------------------------------------------------
    public string Message;
    public MyDelegate DoneCallback;
    /// <summary>
    /// A Delay of zero or less makes IntroWindow wait for a tap with no time limit; a positive
    /// value waits that many seconds unless a tap ends the wait sooner.
    /// </summary>
    public float Delay;
    public IntroType BackgroundType;

    public float AnimBackgroundStart = 0.5f;
    public float AnimBackgroundEnd = 0.5f;

    public float AnimMessageStart = 0.2f;
    public float AnimMessageEnd = 0.2f;
    //------------------------------------------------------------------------------


    //[내부관리자]-----------------------------------------------------------------
    public IntroData()
    {
        State = DialogState.WaitingToProcess;
    }

    public DialogState State { get; private set; }
    public void SetState(DialogState state)
    {
        State = state;
    }
    //------------------------------------------------------------------------------
}
