/// <summary>
/// Base for the code that applies a bonus. It is bound to its data once, Execute applies the effect
/// and reports whether anything happened, and ShowMessage shows localized text keyed by the data's
/// type name and filled from the data.
/// </summary>
public abstract class BonusCtrl
{
    public Bonus Data { get; private set; }

    public void SetData(Bonus data)
    {
        Tool.DataIntegrity.CheckArgumentNullException(data);
        Tool.DataIntegrity.CheckNull(Data);
        Data = data;
    }

    public void ShowMessage(MyDelegate callback)
    {
        IntroData dataIntro = new IntroData();
        dataIntro.Message = Tool.Convert.DecodeRichText(LocalizationManager.Get(Data.GetType().Name), Data);
        dataIntro.Delay = 0;
        dataIntro.DoneCallback = callback;
        dataIntro.BackgroundType = IntroType.WindowFrameBackground;

        IntroWindow.Show(dataIntro);
    }

    public abstract bool Execute();
}
