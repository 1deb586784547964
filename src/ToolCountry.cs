/*
 * Generates a world map as a Unity coroutine that yields between stages so the loading screen can
 * update. The steps run in order: random territories grow across the grid, the land is checked for
 * connectivity, country records are built, water territories are merged and one rock is placed.
 * Each stage appends to worldData.LandscapeDataArray. If the land check fails, the whole pass
 * restarts from scratch. GetMapLineDataArray and GetGridPoint2List convert between cell lists and
 * row-segment line data. The remaining methods search 8- or 4-neighbourhoods on the live map in
 * Game.MapCore.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class ToolCountry
{
    public ToolCountry()
        : base()
    {
    }

    /// <summary>
    /// Fills worldData in place, and the caller must run it as a coroutine. lsRange holds the
    /// loading-screen start value in row and the end value in column. For example, a range of (20,
    /// 60) shows 40 after setup and 60 once the territories are finished.
    /// </summary>
    public IEnumerator GenerateWorldData(WorldData worldData, Point2Int mapSize, int countryCount, Point2Int lsRange)
    {
        // These checks log through DataIntegrity and do not return early, so generation still
        // continues after a failed check.
        Tool.DataIntegrity.CheckGreaterThanZero(mapSize.row);
        Tool.DataIntegrity.CheckGreaterThanZero(mapSize.column);
        Tool.DataIntegrity.CheckGreaterThanZero(countryCount);

        // Yields once before any work, so the frame that started the coroutine can finish first.
        yield return null;

        worldData.MapSize = mapSize;
        worldData.PlayerLandId = 55;
        // Starts from an empty array, because every landscape entry below is appended with
        // Tool.Collection.Add(ref ...).
        worldData.LandscapeDataArray = new LandscapeData[0];

        int lsMainLength = lsRange.column - lsRange.row;
        GuiLoadingScreen.SetInfo(typeof(Game), lsRange.row + (int)(lsMainLength * 0.5f));
        yield return null;

        // This loop is a retry loop: the connectivity check can `continue` it and regenerate
        // everything, and a successful pass leaves through the `break` at its end.
        for (; ; )
        {
            #region // country polygons
            // Reset on every attempt, so a retried pass hands out the same sequence of land Ids:
            // countries first, then water.
            byte nextLandId = 56;

            HashSet<GridPoint2> freeCellHashset = GridPoint2.CreateCellHashset();

            // When the flag is set, no water territories are made; otherwise there are a quarter
            // of the countries, rounded down, for example 10 >> 2 = 2.
            int waterSourceCount = Constants.UPDATE_VERSION_1_0 ? 0 : countryCount >> 2;

            int territoryCount = countryCount + waterSourceCount;

            // Territories 0..countryCount-1 are countries and the rest are water sources, and this
            // index alignment is relied on all the way down.
            List<GridPoint2>[] territoryArrayOfFreeBorderCellList = new List<GridPoint2>[territoryCount];
            List<GridPoint2>[] territoryArrayOfCellList = new List<GridPoint2>[territoryCount];

            for (int t = 0; t < territoryCount; t++)
            {
                territoryArrayOfCellList[t] = new List<GridPoint2>();
                territoryArrayOfFreeBorderCellList[t] = new List<GridPoint2>();
                // Keeps drawing random cells until it finds one that is still free, so no two
                // territories share a seed cell.
                for (; ; )
                {
                    GridPoint2 cell = GridPoint2.GetRandom();
                    if (freeCellHashset.Remove(cell))
                    {
                        territoryArrayOfCellList[t].Add(cell);
                        
                        GridPoint2.Fill4NeighbourPoint(cell, freeCellHashset, territoryArrayOfFreeBorderCellList[t]);

                        break;
                    }
                }
            }

            // Grows the territories round-robin: in each pass every territory claims at most one
            // cell, which keeps their sizes roughly even. Border entries already taken by another
            // territory are dropped when they fail to leave the free set.
            while (freeCellHashset.Count > 0)
            {
                for (int t = 0; t < territoryArrayOfFreeBorderCellList.Length; t++)
                {
                    List<GridPoint2> territoryFreeBorderList = territoryArrayOfFreeBorderCellList[t];
                    while (territoryFreeBorderList.Count > 0)
                    {
                        // Picking a random border cell, instead of the oldest, gives the
                        // territories ragged, irregular outlines.
                        int index = UnityEngine.Random.Range(0, territoryFreeBorderList.Count);
                        GridPoint2 cell = territoryFreeBorderList[index];
                        territoryFreeBorderList.RemoveAt(index);

                        if (freeCellHashset.Remove(cell))
                        {
                            territoryArrayOfCellList[t].Add(cell);

                            GridPoint2.Fill4NeighbourPoint(cell, freeCellHashset, territoryFreeBorderList);
                            
                            break;
                        }
                    }
                }
            }

            #region // CheckOceansAndRestart

            // Flood-fills over the country cells only, starting from a random one. Any country
            // cell left unreached means the water territories have cut the land into separate
            // pieces.
            if (waterSourceCount > 0)
            {
                HashSet<GridPoint2> unreachedCellHashset = new HashSet<GridPoint2>();
                for (int t = 0; t < countryCount; t++)
                {
                    unreachedCellHashset.UnionWith(territoryArrayOfCellList[t]);
                }
                List<GridPoint2> borderCellList = new List<GridPoint2>(unreachedCellHashset.Count * 4);
                for (; ; )
                {
                    GridPoint2 cell = GridPoint2.GetRandom();
                    if (unreachedCellHashset.Remove(cell))
                    {
                        GridPoint2.Fill4NeighbourPoint(cell, unreachedCellHashset, borderCellList);
                        break;
                    }
                }
                // A partial Fisher–Yates walk: each step swaps a random unvisited entry into
                // position leftIndex and visits it. The list grows while the walk runs, so every
                // queued cell is visited exactly once, in random order.
                int leftIndex = 0;
                while (leftIndex < borderCellList.Count)
                {
                    int index = UnityEngine.Random.Range(leftIndex, borderCellList.Count);

                    GridPoint2 cell = borderCellList[index];
                    borderCellList[index] = borderCellList[leftIndex];

                    borderCellList[leftIndex] = cell;
                    leftIndex++;

                    if (unreachedCellHashset.Remove(cell))
                    {
                        GridPoint2.Fill4NeighbourPoint(cell, unreachedCellHashset, borderCellList);
                    }
                }

                // A split landmass throws away this whole attempt, and the outer loop generates
                // new territories.
                if (unreachedCellHashset.Count > 0)
                {
                    continue;
                }
            }
            #endregion


            LandscapeCountryData[] countryDataArray = new LandscapeCountryData[countryCount];
            List<int> cidList = Constants.GetCountryIdList();
            for (int i = 0; i < countryDataArray.Length; i++)
            {
                // Each country gets a random country Id not yet used (the picked Id is removed
                // from the pool) and the next sequential land Id.
                countryDataArray[i] = new LandscapeCountryData { CountryId = (byte)cidList[UnityEngine.Random.Range(0, cidList.Count)], Id = nextLandId++ };
                cidList.Remove(countryDataArray[i].CountryId);
            }

            GuiLoadingScreen.SetInfo(typeof(Game), lsRange.row + lsMainLength);
            yield return null;

            // The map-wide population coefficient is computed once and shared by every country's
            // population cap below.
            float mapPopCoef = BalanceCalculator.Board.Get_Coef_Land_To_Pop(mapSize.row, mapSize.column);
            for (int i = 0; i < countryDataArray.Length; i++)
            {
                LandscapeCountryData countryData = countryDataArray[i];
                List<GridPoint2> countryCellList = territoryArrayOfCellList[i];

                int landSize = countryCellList.Count;

                int cs_population_max = BalanceCalculator.Country.Get_Cs_Population_Max(landSize, mapPopCoef);
                // A country whose population cap is zero is deleted. Its cells are then handed one
                // at a time to neighbouring surviving countries.
                if (cs_population_max == 0)
                {
                    // Both arrays drop the same index, so country i still matches territory i. The
                    // water territories shift down by one and still follow the countries.
                    Tool.Collection.RemoveAt(ref countryDataArray, i);
                    Tool.Collection.RemoveAt(ref territoryArrayOfCellList, i);

                    List<int> neighbourIndexList = new List<int>(4);
                    List<GridPoint2> neighbourCellList = new List<GridPoint2>(4);

                    for (; ; )
                    {
                        // countryCellList still refers to the removed country's cells, and the
                        // loop ends once all of them have been given away.
                        if (countryCellList.Count == 0)
                        {
                            break;
                        }

                        neighbourIndexList.Clear();
                        neighbourCellList.Clear();

                        int index = UnityEngine.Random.Range(0, countryCellList.Count);

                        GridPoint2 pivot = countryCellList[index];

                        GridPoint2.Fill4NeighbourPoint(pivot, neighbourCellList);
                        for (int k = 0; k < neighbourCellList.Count; k++)
                        {
                            GridPoint2 neighbourCell = neighbourCellList[k];

                            // Only the surviving countries (j < countryDataArray.Length) are
                            // searched, so the removed cells go to land and never to water.
                            for (int j = 0; j < countryDataArray.Length; j++)
                            {
                                if (territoryArrayOfCellList[j].Contains(neighbourCell))
                                {
                                    neighbourIndexList.Add(j);
                                    break;
                                }
                            }
                        }

                        // A cell with no country next to it stays in the list, and another random
                        // cell is tried. Cells given away earlier can open up new adjacency for
                        // the ones left.
                        if (neighbourIndexList.Count > 0)
                        {
                            int neighbourIndex = neighbourIndexList[UnityEngine.Random.Range(0, neighbourIndexList.Count)];

                            territoryArrayOfCellList[neighbourIndex].Add(pivot);
                            countryCellList.RemoveAt(index);
                        }
                    }

                    // Restarts the scan at index 0 after the loop's i++. Countries already
                    // processed may have gained cells, so their data and line arrays must be
                    // rebuilt.
                    i = -1;
                    continue;
                }

                countryData.SoldierCount = BalanceCalculator.Country.GetStartSoldiers();
                countryData.FarmerFreeCount = BalanceCalculator.Country.GetStartFarmers(cs_population_max);
                countryData.Food = BalanceCalculator.Country.GetStartFood();

                // Uses the territory list as it stands now, after any redistribution from removed
                // countries.
                countryData.MapLineDataArray = GetMapLineDataArray(territoryArrayOfCellList[i]);
            }

            // MultiplierOffsetForAttack, MultiplierOffsetForDeclareWar, MultiplierOffsetForF2S, MultiplierOffsetForAttackFort, MultiplierOffsetForBuildUpgradeFort
            for (int i = 0; i < countryDataArray.Length; i++)
            {
                // The five multiplier arrays are read as consecutive slices of one coefficient
                // array, in the order Attack, DeclareWar, F2S, AttackFort, BuildUpgradeFort. For
                // example, with counts of 3 and 2, Attack gets entries 0–2 and DeclareWar gets
                // 3–4.
                int multiplierIndex = 0;
                float[] multiplierArr = Constants.GetCountryCoefArray(countryDataArray[i].CountryId);

                int count = Game.Static.AiActionManager.GetActionCount(AiActionType.Attack);
                countryDataArray[i].MultiplierOffsetForAttack = Tool.Collection.Create1DArray<float>(count);
                Array.Copy(multiplierArr, multiplierIndex, countryDataArray[i].MultiplierOffsetForAttack, 0, count);
                multiplierIndex += count;

                count = Game.Static.AiActionManager.GetActionCount(AiActionType.DeclareWar);
                countryDataArray[i].MultiplierOffsetForDeclareWar = Tool.Collection.Create1DArray<float>(count);
                Array.Copy(multiplierArr, multiplierIndex, countryDataArray[i].MultiplierOffsetForDeclareWar, 0, count);
                multiplierIndex += count;

                count = Game.Static.AiActionManager.GetActionCount(AiActionType.FarmersToSoldiers);
                countryDataArray[i].MultiplierOffsetForF2S = Tool.Collection.Create1DArray<float>(count);
                Array.Copy(multiplierArr, multiplierIndex, countryDataArray[i].MultiplierOffsetForF2S, 0, count);
                multiplierIndex += count;

                count = Game.Static.AiActionManager.GetActionCount(AiActionType.AttackFort);
                countryDataArray[i].MultiplierOffsetForAttackFort = Tool.Collection.Create1DArray<float>(count);
                Array.Copy(multiplierArr, multiplierIndex, countryDataArray[i].MultiplierOffsetForAttackFort, 0, count);
                multiplierIndex += count;

                count = Game.Static.AiActionManager.GetActionCount(AiActionType.BuildUpgradeFort);
                countryDataArray[i].MultiplierOffsetForBuildUpgradeFort = Tool.Collection.Create1DArray<float>(count);
                Array.Copy(multiplierArr, multiplierIndex, countryDataArray[i].MultiplierOffsetForBuildUpgradeFort, 0, count);
            }

            // relationship
            for (int i = 0; i < countryDataArray.Length; i++)
            {
                // Each country gets one entry for every other country, in array order with itself
                // skipped, and every entry starts at peace.
                CountryRelationshipData[] relationshipArray = new CountryRelationshipData[countryDataArray.Length - 1]; // minus our country
                countryDataArray[i].RelationshipArray = relationshipArray;
                int arrayIndex = 0;
                for (int ci = 0; ci < countryDataArray.Length; ci++)
                {
                    if (i == ci)
                    {
                        continue;
                    }

                    relationshipArray[arrayIndex] = new CountryRelationshipData { LandId = countryDataArray[ci].Id, Peace = true };
                    arrayIndex++;
                }
            }

            // Определяем id-шник страны игрока.
            worldData.PlayerLandId = countryDataArray[UnityEngine.Random.Range(0, countryDataArray.Length)].Id;
            
            // Surviving countries are appended first, in array order, before the water and rock
            // entries.
            for (int t = 0; t < countryDataArray.Length; t++) 
            {
                Tool.Collection.Add(ref worldData.LandscapeDataArray, countryDataArray[t]);
            }

            List<GridPoint2> waterCellList = new List<GridPoint2>();
            // All water territories are merged into one landscape entry. They follow the surviving
            // countries, whose count drops with each dropped country.
            for (int t = countryDataArray.Length; t < territoryArrayOfCellList.Length; t++)
            {
                // Every cell from every water territory goes into a single list, which becomes one
                // LandscapeWaterData.
                waterCellList.AddRange(territoryArrayOfCellList[t]);
            }
            LandscapeWaterData landscapeCellWaterData = new LandscapeWaterData
            {
                Id = nextLandId++,
                MapLineDataArray = GetMapLineDataArray(waterCellList)
            };
            Tool.Collection.Add(ref worldData.LandscapeDataArray, landscapeCellWaterData);

            //terrain
            int rockSizeColumn = 40;
            // The rock spans 40 columns. Its pivot is kept at least half that width (20 cells)
            // away from the map edges, for both rows and columns.
            int rockSizeColumnHalf = rockSizeColumn / 2;
            {
                GridPoint2 pivot = GridPoint2.Get(
                    UnityEngine.Random.Range(rockSizeColumnHalf,  GridPoint2.LastRowIndex - rockSizeColumnHalf),
                    UnityEngine.Random.Range(rockSizeColumnHalf, GridPoint2.LastColumnIndex - rockSizeColumnHalf));

                // Rock placement is skipped when there are no rock configs.
                string[] rockConfigKeys = Game.Static.ConfigDb.GetConfigKeyArray<ConfigRock>();
                if (rockConfigKeys.Length > 0)
                {
                    int randomIndex = UnityEngine.Random.Range(0, rockConfigKeys.Length);
                    ConfigRock configRock = Game.Static.ConfigDb.GetConfig<ConfigRock>(rockConfigKeys[randomIndex]);
                    // Scales the config image to 40 columns. For example, a config 80 columns wide
                    // gives a scale of 0.5, which halves its pixels per unit.
                    float scale = (float)rockSizeColumn / configRock.RockSize.column;
                    float pixelsPerUnitByView = configRock.PixelsPerUnit * scale;

                    Vector2 pivotV2 = Tool.Convert.GetVector2(pivot);
                    List<GridPoint2> resultCellList = new List<GridPoint2>();
                    foreach (Point2Int cell in configRock.Cells)
                    {
                        // Each config cell offset is scaled and moved to the pivot, and the grid
                        // cells under that cursor position are collected.
                        Vector2 pos = pivotV2 + Tool.Convert.GetVector2(cell) * pixelsPerUnitByView;
                        resultCellList.AddRange(LandscapeRockEditorCtrl.GetRockCellsWithCursor(pos, pixelsPerUnitByView));
                    }

                    // Neighbouring cursor footprints overlap, so duplicate cells are removed
                    // before the line data is built.
                    LandscapeRockEditorCtrl.RemoveDuplicates(ref resultCellList);                    

                    LandscapeRockData landscapeCellRockData = new LandscapeRockData
                    {
                        ConfigId = configRock.ConfigId,
                        Pivot = new Point2Int(pivot.row, pivot.column),
                        ImageScale = scale,
                        MapLineDataArray = GetMapLineDataArray(resultCellList)
                    };

                    Tool.Collection.Add(ref worldData.LandscapeDataArray, landscapeCellRockData);
                }
            }
            #endregion

            // Reached only after a pass that was not restarted, and it ends the retry loop.
            break;
        }
    }

    /// <summary>
    /// The inverse of GetMapLineDataArray: it expands each row segment into its cells, with
    /// ColumnEnd included. Cells are looked up by linear index row * gridColumns + column.
    /// </summary>
    public List<GridPoint2> GetGridPoint2List(MapLineData[] lineArray)
    {
        List<GridPoint2> resultCellList = new List<GridPoint2>();

        for (int li = 0; li < lineArray.Length; li++) 
        {
            MapLineData line = lineArray[li];
            // For example, row 2 on a 10-column grid with segment 3..5 gives the indices 23, 24
            // and 25.
            int lineRow = line.Row * GridPoint2.GridSize.column;

            for (int si = 0; si < line.SegmentArray.Length; si++) 
            { 
                MapSegmentData segment = line.SegmentArray[si];
                for (int i = lineRow + segment.ColumnStart; i <= lineRow + segment.ColumnEnd; i++)
                {
                    resultCellList.Add(GridPoint2.Get(i));
                }
            }
        }
        return resultCellList;
    }

    /// <summary>
    /// Packs cells into run-length rows: one MapLineData per row, holding one segment for each run
    /// of consecutive columns. For example, (3,4), (3,5), (3,6), (3,9), (4,0) becomes row 3 with
    /// segments [4..6] and [9..9], then row 4 with [0..0].
    /// </summary>
    public MapLineData[] GetMapLineDataArray(List<GridPoint2> cellList)
    {
        // The input list is copied, so sorting does not reorder the caller's list.
        Tool.DataIntegrity.CheckGreaterThanZero(cellList.Count);
        List<GridPoint2> list = new List<GridPoint2>(cellList);
        // The run-building loop below depends on row-major ascending order: rows together, and
        // columns increasing within each row.
        Tool.Collection.Sort(list, true);

        if (Constants.DEBUG)
        {
            for (int i = 1; i < list.Count; i++)
            {
                // Adjacent entries are compared by reference, and a match is reported through
                // LogUtils.Wtf.
                if ((object)list[i] == (object)list[i - 1])
                {
                    LogUtils.Wtf();
                }
            }
        }

        MapLineData[] lineArray = new MapLineData[0];
        int preRow = -1;
        // i is not advanced by the loop header. It jumps to k, the first cell after the current
        // run.
        for (int i = 0; i < list.Count; )
        {
            if (preRow != list[i].row)
            {
                preRow = list[i].row;
                Tool.Collection.Add(ref lineArray,
                    new MapLineData
                    {
                        Row = (short)preRow,
                        SegmentArray = new MapSegmentData[0]
                    });
            }

            int columnStart = list[i].column;
            int columnEnd = list[i].column;

            // The run extends while the next cell is in the same row and exactly one column
            // further along. A gap or a row change closes the segment.
            int k = i + 1;
            for (; k < list.Count; k++)
            {
                if (list[k].row == preRow &&
                    list[k].column - 1 == columnEnd)
                {
                    columnEnd++;
                }
                else
                {
                    break;
                }
            }
            i = k;

            // The segment is appended to the last line, which is always the line for the current
            // row.
            Tool.Collection.Add(ref lineArray[lineArray.Length - 1].SegmentArray,
                new MapSegmentData
                {
                    ColumnStart = (short)columnStart,
                    ColumnEnd = (short)columnEnd
                });
        }
        return lineArray;
    }

    // ищем рубеж в пределах distance уровней соседей
    public GridPoint2 GetBorderPosFromPivot_eightMove(GridPoint2 pivot, int distance)
    {
        // Does a breadth-first search outward from pivot over 8-neighbours, ring by ring. It
        // returns the first cell whose land Id differs from pivot's, or pivot itself if none is
        // found in range.
        int currentLandId = Game.MapCore.GetLandId(pivot);
        GridPoint2 resultPos = pivot;

        // The working list comes from the shared pool and is pushed back before returning.
        List<GridPoint2> list = Game.Static.ListPool.Pop<GridPoint2>();
        list.Add(pivot);
        // searchLowerIndex marks the last cell of the ring being expanded. When i reaches it, one
        // more ring has been queued. With distance 0, only the pivot's direct neighbours are
        // checked before the search stops.
        int searchLowerIndex = 0;
        int level = 0;
        for (int i = 0; i < list.Count; i++)
        {
            
            // Cells already in the search list are excluded here, so earlier cells are not queued
            // again.
            List<GridPoint2> neighbourList = Get8NeighbourListFromMap(list, Game.MapCore.Size, list[i]);
            for (int j = 0; j < neighbourList.Count; j++)
            {
                if (currentLandId == Game.MapCore.GetLandId(neighbourList[j])) 
                {
                    continue;
                }

                resultPos = neighbourList[j];
                break;
            }

            // Any change from pivot means a different land was found.
            if (!resultPos.Equals(pivot))
            {
                break;
            }
            
            list.AddRange(neighbourList);

            if (searchLowerIndex == i)
            {
                level++;
                searchLowerIndex = list.Count - 1;
            }

            if (level > distance)
            {
                break;
            }
        }

        

        Game.Static.ListPool.Push(ref list);

        return resultPos;

    }

    /// <summary>
    /// Returns the in-bounds 8-neighbours of pivot that are not already in lst. The order is the
    /// next-column cells, then the same-column cells, then the previous-column cells. The bounds
    /// are 0..size-1 in each axis.
    /// </summary>
    public List<GridPoint2> Get8NeighbourListFromMap(List<GridPoint2> lst, Point2Int size, GridPoint2 pivot)
    {
        List<GridPoint2> gridPointList = new List<GridPoint2>(8);
        if (pivot.column < size.column - 1 && pivot.row > 0)
        {
            GridPoint2 tmp = GridPoint2.Get(pivot, GridPoint2.NEXT_COLUMN, GridPoint2.PREV_ROW);
            if (!lst.Contains(tmp))
            {
                gridPointList.Add(tmp);
            }
        }
        if (pivot.column < size.column - 1)
        {
            GridPoint2 tmp = GridPoint2.Get(pivot, GridPoint2.NEXT_COLUMN);
            if (!lst.Contains(tmp))
            {
                gridPointList.Add(tmp);
            }
        }
        if (pivot.column < size.column - 1 && pivot.row < size.row - 1)
        {
            GridPoint2 tmp = GridPoint2.Get(pivot, GridPoint2.NEXT_COLUMN, GridPoint2.NEXT_ROW);
            if (!lst.Contains(tmp))
            {
                gridPointList.Add(tmp);
            }
        }

        if (pivot.row > 0)
        {
            GridPoint2 tmp = GridPoint2.Get(pivot, GridPoint2.PREV_ROW);
            if (!lst.Contains(tmp))
            {
                gridPointList.Add(tmp);
            }
        }
        if (pivot.row < size.row - 1)
        {
            GridPoint2 tmp = GridPoint2.Get(pivot, GridPoint2.NEXT_ROW);
            if (!lst.Contains(tmp))
            {
                gridPointList.Add(tmp);
            }
        }

        if (pivot.column > 0 && pivot.row > 0)
        {
            GridPoint2 tmp = GridPoint2.Get(pivot, GridPoint2.PREV_COLUMN, GridPoint2.PREV_ROW);
            if (!lst.Contains(tmp))
            {
                gridPointList.Add(tmp);
            }
        }
        if (pivot.column > 0)
        {
            GridPoint2 tmp = GridPoint2.Get(pivot, GridPoint2.PREV_COLUMN);
            if (!lst.Contains(tmp))
            {
                gridPointList.Add(tmp);
            }
        }
        if (pivot.column > 0 && pivot.row < size.row - 1)
        {
            GridPoint2 tmp = GridPoint2.Get(pivot, GridPoint2.PREV_COLUMN, GridPoint2.NEXT_ROW);
            if (!lst.Contains(tmp))
            {
                gridPointList.Add(tmp);
            }
        }

        return gridPointList;
    }

    /// <summary>
    /// Same as the 8-neighbour version but without the diagonals: next column, previous row, next
    /// row, previous column.
    /// </summary>
    public List<GridPoint2> Get4NeighbourListFromMap(List<GridPoint2> lst, Point2Int size, GridPoint2 pivot)
    {
        List<GridPoint2> gridPointList = new List<GridPoint2>(8);

        if (pivot.column < size.column - 1)
        {
            GridPoint2 tmp = GridPoint2.Get(pivot, GridPoint2.NEXT_COLUMN);
            if (!lst.Contains(tmp))
            {
                gridPointList.Add(tmp);
            }
        }

        if (pivot.row > 0)
        {
            GridPoint2 tmp = GridPoint2.Get(pivot, GridPoint2.PREV_ROW);
            if (!lst.Contains(tmp))
            {
                gridPointList.Add(tmp);
            }
        }
        if (pivot.row < size.row - 1)
        {
            GridPoint2 tmp = GridPoint2.Get(pivot, GridPoint2.NEXT_ROW);
            if (!lst.Contains(tmp))
            {
                gridPointList.Add(tmp);
            }
        }

        if (pivot.column > 0)
        {
            GridPoint2 tmp = GridPoint2.Get(pivot, GridPoint2.PREV_COLUMN);
            if (!lst.Contains(tmp))
            {
                gridPointList.Add(tmp);
            }
        }

        return gridPointList;
    }
}
