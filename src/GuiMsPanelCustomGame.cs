/*
 * Custom map setup with two radio groups that choose map size and country count. Each choice is
 * written into MainGameSettings as a Size taken from the button's index. Generate sends the choice
 * to analytics, clears the level file name and loads the CountrySelect scene. Showing the panel
 * resets both choices to Size.Small.
 */
using System.Collections.Generic;
using UnityEngine.UI;

public class GuiMsPanelCustomGame : GuiPanel
{
    public Button BtnBack, BtnGenerate;
    public UiRadio[] MapSizeButtons, CountriesButtons;

    protected override void Awake()
    {
        base.Awake();
        BtnBack.onClick.AddListener(
            () => ClickWithBlockCallback(delegate
            {
                GuiMs.Instance.ShowPanel(GuiMs.Instance.PanelMainMenu);
            }));

        BtnGenerate.onClick.AddListener(
            () => ClickWithBlockCallback(delegate
            {
                Game.Static.Analytics.EventMapGen(MainGameSettings.Instance.MapSizeStr + MainGameSettings.Instance.CountryCountStr);
                MainGameSettings.Instance.Fullname = string.Empty;
                SceneLoader.Load("CountrySelect");
            }));


        for (var i = 0; i < MapSizeButtons.Length; i++)
        {
            var radio = MapSizeButtons[i];
            radio.Init();
            // A per-iteration copy is needed because the C# for variable is shared by all
            // closures; capturing i would give every button its final value,
            // MapSizeButtons.Length.
            var sizeIndex = i;
            radio.Button.onClick.AddListener(
                () =>
                {
                    // The button index becomes the enum value, so the second button sets (Size)1.
                    MainGameSettings.Instance.SetMapSize((Size)sizeIndex);
                    SelectRadio(radio, MapSizeButtons);
                });
        }

        for (var i = 0; i < CountriesButtons.Length; i++)
        {
            var radio = CountriesButtons[i];
            radio.Init();
            var sizeIndex = i;
            radio.Button.onClick.AddListener(
                () =>
                {
                    MainGameSettings.Instance.SetCountiesCount((Size)sizeIndex);
                    SelectRadio(radio, CountriesButtons);
                });
        }
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        MainGameSettings.Instance.SetMapSize(Size.Small);
        MainGameSettings.Instance.SetCountiesCount(Size.Small);
        // Marks the first button of each group as selected, to match the Small values set just
        // above.
        SelectRadio(MapSizeButtons[0], MapSizeButtons);
        SelectRadio(CountriesButtons[0], CountriesButtons);
    }

    /// <summary>
    /// Enables every button, then disables the chosen one, so the disabled button marks the current
    /// choice.
    /// </summary>
    private void SelectRadio(UiRadio radio, IList<UiRadio> buttons)
    {
        for(var i = 0; i < buttons.Count; i++)
            buttons[i].Button.interactable = true;
        radio.Button.interactable = false;
    }
}
