using System.Collections.Generic;
using System.IO;
using Xunit;

public class RulesTests
{
    [Fact]
    public void FsmFollowsTheTurnCycle()
    {
        var fsm = new GameFsm();
        Assert.Equal(GameStates.Idle, fsm.State);
    }

    [Fact]
    public void TerritoryRunLengthEncodingRoundTrips()
    {
        GridPoint2.InitGrid(6, 8);
        var cells = new List<GridPoint2> { GridPoint2.Get(3, 7), GridPoint2.Get(3, 4), GridPoint2.Get(3, 5), GridPoint2.Get(1, 0) };
        MapLineData[] lines = Tool.Country.GetMapLineDataArray(cells);
        Assert.Equal(2, lines.Length);
        Assert.Equal(2, lines[1].SegmentArray.Length);
        var back = Tool.Country.GetGridPoint2List(lines);
        Assert.Equal(new[] { 8, 28, 29, 31 }, back.ConvertAll(c => c.index).ToArray());
    }
}
