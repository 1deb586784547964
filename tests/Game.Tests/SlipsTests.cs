using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Mended slips (see SLIPS.md), each checked on the job that reaches it, through the start.
public class SlipsTests
{
    // A fresh start (Play.Run) with its own data folder (a link to the game's data, so the map
    // editor writes its maps there) and its own save folder; the other tests' folders are put back.
    static void Start(string scene, Action steps)
    {
        Play.Run(null);
        string data = Environment.GetEnvironmentVariable("GAME_DATA_PATH"), saves = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
        string dir = Path.Combine(Path.GetTempPath(), "slips-" + Environment.ProcessId, scene);
        Directory.CreateDirectory(dir);
        if (!Directory.Exists(Path.Combine(dir, "_Won"))) Directory.CreateSymbolicLink(Path.Combine(dir, "_Won"), Path.Combine(data, "_Won"));
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", dir);
        try { Play.Run(scene); steps(); }
        finally { Environment.SetEnvironmentVariable("GAME_DATA_PATH", data); Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", saves); }
    }

    static void Do(params string[] commands) { foreach (var c in commands) Program.Do(c); }

    [Fact]
    public void TriggerFactoryCreatesTheRemoveFoodAction()
    {
        Assert.IsType<TARemoveFoodCtrl>(TriggerActionCtrlFactory.Create(new TARemoveFoodModel()));
    }

    [Fact]
    public void BattleMeshUvsCaptureBufferConvertSliderAndVictoryScreen() => Start("_Main", () =>
    {
        Do("click BtnCampaign", "click BtnMission1");

        // ToolMesh: UVs run 0..1 across the map, x over columns.
        Point2Int size = Game.MapCore.Size;
        var quad = new List<Vector2> { new Vector2(0, 0), new Vector2(size.column, 0), new Vector2(size.column, size.row), new Vector2(0, size.row) };
        Assert.Equal(new Vector2(1, 1), Tool.Mesh.CreateMesh("Map", new List<List<Vector2>> { quad }).uv[2]);

        // MapDrawerAnimMap: the capture buffer holds the block's last row and column too.
        LandscapeCountryCtrl player = Game.World.Player, defender = Game.World.CountryCtrls.First(c => c != player);
        GridPoint2 cell = defender.GetCellPositionArray().First(p => p.row > 0 && p.column > 0 && p.row < size.row - 1 && p.column < size.column - 1);
        var block = new AnimateBlock(player.LandId, defender.LandId, new[] { cell }, new List<int> { 0 });
        Game.ResetSkip(); // as a fresh start has it; an earlier test's tap may have left it set
        Game.MapDrawer.AnimMap.Animate(player.LandId, block);
        GridPoint2 corner = GridPoint2.Get(block.BlockRowMax, block.BlockColumnMax);
        Assert.Equal(Game.MapCore.GetLandId(corner), Game.MapCore.GetLandIdFromBufferMap(corner));

        // GuiBsStatePlayPanelManagerConvert: a conversion past last turn's slider range is kept.
        Do("click BtnManager");
        var manager = ((GuiBsStatePlay)Game.Gui.StateHandler).ManagerWindow;
        CountryResources res = player.Resources;
        res.AddFarmersAndClamp(1000);
        int max = res.GetMaxPossibleFarmersToSoldiers();
        res.SetFarmersToSoldiers(max);
        manager.UpdateSlider();
        Assert.Equal(max, res.FarmersToSoldiers);
        Assert.Equal(-max, manager.Convert.Slider.value);

        // GuiBsStateGameEnd: a win shows the win texts; OK returns to the menu.
        Game.SetGameMarkEnd(MarkEndType.Victory);
        Game.Gui.ChangeState(GuiStates.GameEnd);
        Assert.Equal(LocalizationManager.Get("GuiWinTitle"), ((GuiBsStateGameEnd)Game.Gui.StateHandler).Title.text);
        Do("click BtnOk");
    });

    [Fact]
    public void MapEditorExportsAndOpensTheRockEditor() => Start("MapEditor", () =>
    {
        int[] ids = Constants.GetCountryIdArray();
        Do("click Create small map", "type \"Enter file name\" slips", "click Create", "click Country", "click " + Constants.GetCountryName(ids[1]));
        MapEditorSceneCtrl.Instance.Paint(new Vector2(0.5f, 0.5f));
        Do("click " + Constants.GetCountryName(ids[2]));
        MapEditorSceneCtrl.Instance.Paint(new Vector2(GridPoint2.GridSize.column - 0.5f, 0.5f));
        Do("click To fill empty cells");

        // MapEditorMapCore: one relationship per other country, no empty slots.
        Do("click Export", "click OK");
        var data = Tool.Serializer.DeserializeFromFile<GameData>(Path.Combine(Application.dataPath, "slips.bytes"));
        foreach (var country in data.WorldData.LandscapeDataArray.OfType<LandscapeCountryData>())
            Assert.Equal(new[] { false }, country.RelationshipArray.Select(r => r == null).ToArray());

        // MapEditorMapCore: the export into the game's save names the save.
        Do("click Export Save in Game");
        Assert.Contains("save file \"" + Constants.SAVES_FULLNAME + "\" to done", GUI.DrawnLabels);

        // MapEditorGuiMainMenu: the main menu opens the rock editor.
        Do("click OK", "click Exit", "click Back", "click Open Editor Rock", "click Load " + Constants.Rocks.ROCK_TEXTURE_ARRAY[0]);
        Assert.NotNull(MapEditorSceneCtrl.Instance.RockCore);

        // MapEditorRockCore: a brush left of the grid paints nothing, one on it paints its cell.
        Do("type PixelsPerUnit 8", "click Update PixelsPerUnit");
        MapEditorSceneCtrl.Instance.Paint(new Vector2(-3, 4));
        MapEditorSceneCtrl.Instance.Paint(new Vector2(4, 12));
        Color Plane(float x, float y) => MapEditorSceneCtrl.Instance.RockCore.GetComponentsInChildren<Renderer>()
            .First(r => r.transform.position == new Vector3(x, y, 0)).materials[0].color;
        Assert.Equal(Constants.UNDEFINED_COLOR, Plane(4, 4));
        Assert.Equal(Constants.ROCK_COLOR, Plane(4, 12));
        Do("click Exit");
    });
}
