using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Xunit;

// The map editor (job 20) and the rock editor (job 21), started by name and driven through their
// IMGUI buttons as a map maker would.
public class JobsEditorTests
{
    static readonly string Temp = Path.Combine(Path.GetTempPath(), "jobs-editor-" + Environment.ProcessId);

    // Runs the steps on a copy of the game's data (the editors write maps and Configs.bytes into
    // it) with no save; the other tests' data folder, configs and folder come back afterwards.
    static void InCopy(Action steps)
    {
        RuntimeHelpers.RunClassConstructor(typeof(Play).TypeHandle);
        string data = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
        string cwd = Directory.GetCurrentDirectory(), resources = Path.Combine(data, "_Won", "Resources");
        foreach (var file in Directory.GetFiles(resources, "*", SearchOption.AllDirectories))
        {
            var copy = Path.Combine(Temp, "data", "_Won", "Resources", Path.GetRelativePath(resources, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Temp, "data"));
        File.Delete(Constants.SAVES_FULLNAME);
        try { steps(); }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
            File.Delete(Constants.SAVES_FULLNAME);
            Game.Static.ConfigDb.UpdateConfigs();
            Directory.Delete(Temp, true);
        }
    }

    static string Map(string name) { return Path.Combine(Temp, "data", name + Constants.SAVE_FILE_EXTENSION); }

    static string Country(int i) { return Constants.GetCountryName(Constants.GetCountryIdArray()[i]); }

    [Fact]
    public void MapEditorPaintsAMapThatTheGameLoads() => InCopy(() =>
    {
        var output = Play.Run("MapEditor", "show", "click Create small map", "type \"Enter file name\" duo", "click Create",
            "type 1.00 9", "type 1.00 9", "click Country", "drag 5 20 47 20", "click " + Country(1), "drag 49 20 90 20",
            "click Water", "drag 80 44 90 44", "click To fill empty cells", "click Refresh names",
            "click Export Save in Game", "show", "click OK", "click Exit");
        Assert.Contains("gui: Create small map", output);
        Assert.Contains("text " + Country(1) + ": " + Country(1), output);
        Assert.Contains("[MessageBox] Export: save file \"" + Constants.SAVES_FULLNAME + "\" to done", output);

        var map = Play.Run("_Main", "click BtnLoadLastGame", "map");
        Assert.Equal(new[] { Country(0), Country(1) }, Game.World.CountryCtrls.Select(c => c.LandName));
        Assert.Contains("20 " + new string('A', 45) + new string('B', 51), map);
        Assert.Contains("~", map);

        // A map without water plays too, and leaving it goes back to the menu.
        Play.Run("MapEditor", "click Create small map", "type \"Enter file name\" dry", "click Create", "click Country", "tap 10 10",
            "click " + Country(1), "tap 80 40", "click To fill empty cells", "click Export Save in Game", "click OK", "click Exit");
        Assert.Contains("scene: _Main", Play.Run("_Main", "click BtnLoadLastGame", "click BtnOk", "click BtnOptions", "click BtnExitGame", "show"));
    });

    [Fact]
    public void ExportWarnsOfEachProblemAndKeepsTheSave() => InCopy(() =>
    {
        var output = Play.Run("MapEditor", "click Create big map", "click Back", "click Create big map",
            "type \"Enter file name\" w", "click Create", "click Export Save in Game", "click OK");
        Assert.Equal(Constants.BattleMap.MAP_LARGE, new Point2Int(GridPoint2.GridSize.row, GridPoint2.GridSize.column));
        Assert.Contains("Warning 2:\n- There are undefined cells\n- No countries\n\nsave file \"" + Map("w") + "\"", output);
        Assert.False(File.Exists(Constants.SAVES_FULLNAME));

        // An empty map fills with water; one country, then two apart in the water.
        output = Play.Run(null, "click Water", "click To fill empty cells", "click Export", "click OK",
            "click Country", "tap 10 10", "click Export", "click OK",
            "click " + Country(1), "tap 80 40", "click Export", "click OK", "click Exit");
        Assert.Contains("Warning 1:\n- No countries\n\n", output);
        Assert.Contains("Warning 1:\n- Сountries must be greater than 1\n\n", output);
        Assert.Contains("Warning 1:\n- Isolated island\n\n", output);
        Assert.True(File.Exists(Map("w")));
    });

    // A map file with an island (exported with its warning) plays as the save.
    [Fact]
    public void AnIslandOfAMapPlaysAndDiesOut() => InCopy(() =>
    {
        Play.Run("MapEditor", "click Create small map", "type \"Enter file name\" isle", "click Create", "click Water", "click To fill empty cells",
            "type 1.00 9", "type 1.00 9", "click Country", "drag 5 20 47 20", "click " + Country(1), "drag 49 20 90 20",
            "click " + Country(2), "tap 80 40", "click Export", "click OK", "click Exit");
        File.Copy(Map("isle"), Constants.SAVES_FULLNAME);
        Play.Run("_Main", "click BtnLoadLastGame", "click BtnOk");
        var island = Game.World.CountryCtrls.Single(c => c.LandName == Country(2));
        int land = Game.World.CountryCtrls.Sum(c => c.LandSize);
        // Played from the island, the runaway event finds no neighbour's soldiers to take.
        Game.World.ForceResetPlayer();
        Game.World.ForceSetPlayer(island.LandId);
        Assert.False(new BonusRunaway().CreateCtrl().Execute());
        // Its people gone, it dies out at the turn's end: its land goes to another country, and
        // the game is lost.
        island.Resources.RemoveFarmersAndClamp(island.Resources.Get_Cs_Farmers());
        string output = null;
        Assert.True(System.Threading.Tasks.Task.Run(() => output = Play.Run(null, "click BtnEndTurn", "show")).Wait(TimeSpan.FromMinutes(1)));
        Assert.Contains("text Title: Defeat", output);
        Assert.Equal((2, land), (Game.World.CountryCtrls.Length, Game.World.CountryCtrls.Sum(c => c.LandSize)));
    });

    [Fact]
    public void RocksLoadSelectMoveScaleRotateAndDelete() => InCopy(() =>
    {
        var output = Play.Run("MapEditor", "click Create medium map", "type \"Enter file name\" r", "click Create",
            "click Rocks", "click Load rock_01", "click Load rock_02", "click Export", "click OK",
            "drag 64 32 20 10", "type \"Image scale\" 0.5", "type \"Image rotate\" 90",
            "click [1] rock_02", "click Delete", "show", "click Export", "click OK");
        // Both rocks start at the centre; a press there picks the first and drags it away.
        Assert.Contains("Warning 3:\n- There are undefined cells\n- No countries\n- Rock, duplicate position\n\n", output);
        Assert.DoesNotContain("gui: [1] rock_02", output.Substring(output.LastIndexOf("> show")));
        var rock = Tool.Serializer.DeserializeFromFile<GameData>(Map("r")).WorldData.LandscapeDataArray.OfType<LandscapeRockData>().Single();
        Assert.Equal(("rock_01", new Point2Int(10, 20), 0.5f, 90), (rock.ConfigId, rock.Pivot, rock.ImageScale, rock.ImageRotate));
        Assert.NotEmpty(rock.MapLineDataArray);
        // Turned a quarter about its pivot, the square's cells lie right of it (unturned: cols 12-27).
        var cols = rock.MapLineDataArray.SelectMany(l => l.SegmentArray).SelectMany(g => new int[] { g.ColumnStart, g.ColumnEnd });
        Assert.Equal((20, 35), (cols.Min(), cols.Max()));

        // A file whose rock lies off the grid loads from the menu and warns on export.
        var data = Tool.Serializer.DeserializeFromFile<GameData>(Map("r"));
        data.WorldData.LandscapeDataArray.OfType<LandscapeRockData>().Single().Pivot = new Point2Int(100, 200);
        Tool.Serializer.SerializeToFile(data, Map("far"));
        output = Play.Run(null, "click Exit", "click Back", "click far.bytes", "click Export", "click OK", "click Exit");
        Assert.Contains("- Rock is out range grid\n", output);
    });

    [Fact]
    public void MapsLoadFromTheListTheSaveAndTheFileBrowser() => InCopy(() =>
    {
        var level = Path.Combine(Temp, "data", "_Won", "Resources", "Levels", "ORDINARY_LEVEL_1.bytes");
        Directory.CreateDirectory(Path.Combine(Temp, "browse", "in"));
        File.Copy(level, Path.Combine(Temp, "browse", "in", "picked.bytes"));
        File.Copy(level, Constants.SAVES_FULLNAME);
        Directory.SetCurrentDirectory(Path.Combine(Temp, "browse"));

        var output = Play.Run("MapEditor", "show", "click Import", "click in", "click Cancel", "show",
            "click Import", "click in", "click picked.bytes", "click picked.bytes", "show"); // picked in the browser, then in the list
        Assert.Contains("gui: no levels", output);
        Assert.True(File.Exists(Map("picked")));
        Assert.DoesNotContain("To fill empty cells", output.Substring(output.LastIndexOf("> show")));
        Assert.Single(MapEditorSceneCtrl.Instance.MapCore.GetRockCtrlArray());

        // The save opens too; the eraser empties cells, which the fill button then offers to fill.
        output = Play.Run(null, "click Exit", "click Load save", "click Eraser", "tap 10 10", "show", "click Exit");
        Assert.Contains("gui: To fill empty cells", output);
    });

    [Fact]
    public void RockEditorExportsAConfigThatConfigDbReadsBack() => InCopy(() =>
    {
        var output = Play.Run("MapEditor", "click Open Editor Rock", "click Back", "click Open Editor Rock", "click Load rock_02",
            "type DefenseCoef 0.75", "type PixelsPerUnit 8", "click Update PixelsPerUnit", "type CursorSize 2",
            "drag 4 4 30 4", "tap 20 20", "click Eraser", "tap 20 20", "click Export", "click Exit", "show");
        Assert.Contains("gui: Select rock", output.Substring(output.LastIndexOf("> show")));
        var rock = (ConfigRock)ConfigDb.Deserialize()["rock_02"];
        Assert.Equal((8, 0.75f, "rock_02"), (rock.PixelsPerUnit, rock.DefenseCoef, rock.ImageName));
        Assert.Equal(Enumerable.Range(-8, 5).Select(c => new Point2Int(-4, c)), rock.Cells);
        Assert.Equal(0.75f, Game.Static.ConfigDb.GetConfig<ConfigRock>("rock_02").DefenseCoef);
    });
}
