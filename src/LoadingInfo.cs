/// <summary>
/// One sender's entry on the loading overlay: its message and its progress.
/// </summary>
public class LoadingInfo
{
    public string Info { get; private set; }
    public string Percent { get; private set; }
    public int? ProgressInPercent { get; private set; }

    public void SetInfo(int progressInPercent)
    {
        ProgressInPercent = progressInPercent;
        Percent = progressInPercent + "%";
    }

    public void SetInfo(string msg)
    {
        Info = msg;
    }

    public void SetInfo(string msg, int progressInPercent)
    {
        SetInfo(msg);
        SetInfo(progressInPercent);
    }

    /// <summary>
    /// Clears the entry when its sender leaves the overlay.
    /// </summary>
    public void Destroy()
    {
        Info = null;
        Percent = null;
        ProgressInPercent = null;
    }
}
