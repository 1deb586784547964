/// <summary>
/// Shows each tutorial dialog until its key is stored in the saver. _workingKey blocks a second
/// dialog while one is open. The OK callback stores the key as 1, saves to disk and clears
/// _workingKey. Reset deletes both keys so the tutorials show again.
/// </summary>
public class TutorialSystem
{
    private string _workingKey;

    public TutorialSystem()
    {
    }

    public void ShowGame()
    {
        if (_workingKey != null || Game.Static.Saver.HasKey("tut_game"))
            return;
        Show("tut_game", "TutorialGame");
    }

    public void ShowFort()
    {
        if (_workingKey != null || Game.Static.Saver.HasKey("tut_fort"))
            return;
        Show("tut_fort", "TutorialFort");
    }

    public void Reset()
    {
        Game.Static.Saver.DeleteKeysAndSaveToDisk("tut_game", "tut_fort");
    }

    private void Show(string playerPrefKey, string localizationKey)
    {
        // The check expects that no dialog is open, and the public callers return early in that
        // case.
        Tool.DataIntegrity.CheckNull(_workingKey);
        _workingKey = playerPrefKey;
        DialogWindow.Show(new DialogData()
        {
            Title = LocalizationManager.Get("TutorialTitle"),
            Message = LocalizationManager.Get(localizationKey),
            BtnYesOkClickCallback = BtnOkCallback
        });
    }

    private void BtnOkCallback()
    {
        Tool.DataIntegrity.CheckNotNull(_workingKey);
        Game.Static.Saver.SetInt(_workingKey, 1);
        Game.Static.Saver.SaveToDisk();
        _workingKey = null;
    }
}
