/*
 * Settings panel with Back and a two-button music radio. The first button plays music and the
 * second pauses it. After each click or show, the button matching the current state is disabled.
 */
using System.Collections.Generic;
using UnityEngine.UI;

public class GuiMsPanelSettings : GuiPanel
{
    public Button BtnBack;
    public UiRadio[] Music;

    protected override void Awake()
    {
        base.Awake();
        BtnBack.onClick.AddListener(
            () => ClickWithBlockCallback(delegate
            {
                GuiMs.Instance.ShowPanel(GuiMs.Instance.PanelMainMenu);
            }));

        // Exactly two entries are expected and a different count is reported; fewer than two makes
        // the indexing below throw.
        if (Music.Length != 2)
            LogUtils.Wtf(Music.Length);

        Music[0].Init();
        Music[0].Button.onClick.AddListener(() => ClickWithoutBlockCallback(
            delegate
            {
                Game.Static.Audio.Play();
                RefreshRadioMusic(Music);
            }));
        
        Music[1].Init();
        Music[1].Button.onClick.AddListener(() => ClickWithoutBlockCallback(
            delegate
            {
                Game.Static.Audio.Pause();
                RefreshRadioMusic(Music);
            }));
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        RefreshRadioMusic(Music);
    }

    void RefreshRadioMusic(IList<UiRadio> buttons)
    {
        // For example, while music plays, Play is disabled and Pause is enabled.
        buttons[0].Button.interactable = Game.Static.Audio.IsPlaying == false;
        buttons[1].Button.interactable = Game.Static.Audio.IsPlaying;
    }
}
