/*
 * Holds every landscape controller on the map, split into countries, a single water controller and
 * rocks, and tracks which country is the player's. The constructor creates the WorldView and
 * derives balance coefficients from the map size; Init must then fill the arrays and pick the
 * player. Removing empty countries runs as a coroutine. First, empty countries are split and the
 * affected land ids are collected. Next, those lands are redrawn. Finally, dead countries are
 * dropped and the player-failed flag is returned through a Wrapper. Lookups are linear scans over
 * the arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldCtrl
{
    /// <summary>
    /// Every controller passed to Init, including those of unknown type. RemoveCountry keeps it in
    /// step with CountryCtrls.
    /// </summary>
    private LandscapeCtrl[] _landscapeCtrlArray;

    public WorldCtrl()
    {
        CreateView();

        // Conquer_Land_By_Soldier is computed from Coef_Land_To_Pop, so these two lines must run
        // in this order.
        Coef_Land_To_Pop = BalanceCalculator.Board.Get_Coef_Land_To_Pop(Game.MapCore.Size);
        Conquer_Land_By_Soldier = BalanceCalculator.Board.Get_Conquer_Land_By_Soldier(Coef_Land_To_Pop);
    }

    #region Properties

    public LandscapeCountryCtrl Player { get; private set; }
    public float Coef_Land_To_Pop { get; private set; }
    public float Conquer_Land_By_Soldier { get; private set; }
    public LandscapeCountryCtrl[] CountryCtrls { get; private set; }
    public LandscapeWaterCtrl LandscapeWaterCtrl { get; private set; }
    public LandscapeRockCtrl[] RockCtrls { get; private set; }
    public WorldView View { get; private set; }
    public Transform ViewTransform { get { return View.CachedTransform; } }

    #endregion

    #region Methods

    #region Public

    /// <summary>
    /// For the water id this returns the water's own neighbour list. For a country it returns the
    /// country's neighbours with the water id removed, e.g. [3, water, 5] becomes [3, 5].
    /// </summary>
    public int[] GetNeighbourCountryLandIdArray(int landId)
    {
        if (IsWaterLandId(landId))
        {
            return LandscapeWaterCtrl.GetNeighbourLandIdArray();
        }

        var country = GetCountry(landId);
        var neighbourids = country.GetNeighbourLandIdArray();

        for (int i = 0; i < neighbourids.Length; )
        {
            if (IsWaterLandId(neighbourids[i]))
            {
                Tool.Collection.RemoveAt(ref neighbourids, i);
            }
            else
            {
                // i only advances when nothing was removed, because RemoveAt moves the next id
                // into slot i.
                ++i;
            }
        }

        return neighbourids;
    }

    public bool Contains<T>() where T : LandscapeCtrl
    {
        // Returns true if any controller is a T or derives from it, and false on an empty array.
        for (int i = 0; i < _landscapeCtrlArray.Length; ++i)
        {
            var lctrl = _landscapeCtrlArray[i] as T;
            if (lctrl != null)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsWaterLandId(int landId)
    {
        // When the map has no water controller, this is false for every id.
        return LandscapeWaterCtrl != null && LandscapeWaterCtrl.LandId == landId;
    }

    public void ForceResetPlayer()
    {
        Player = null;
    }

    public void ForceSetPlayer(int csid)
    {
        Player = GetCountry(csid);
    }

    public void ResetPlayerToAi()
    {
        if (Player == null)
        {
            LogUtils.Wtf();
        }

        Player = null;

        // A target frame rate of -1 switches to the platform default rate, and GameWithGui is
        // turned off for the AI test run.
        Application.targetFrameRate = -1;
        Constants.GameWithGui = false;

        AiTest.Init(CountryCtrls.Length);
        Game.Fsm.ChangeState(GameStates.AiTest);

        for (int i = 0; i < CountryCtrls.Length; i++)
        {
            CountryCtrls[i].DestroyView();
        }

        Object.Destroy(GuiBs.Instance.gameObject);
    }

    public void Init(LandscapeCtrl[] landscapeCtrlArray, int playerLandId)
    {
        var countries = new List<LandscapeCountryCtrl>();
        LandscapeWaterCtrl water = null;
        var rocks = new List<LandscapeRockCtrl>();

        for (int i = 0; i < landscapeCtrlArray.Length; ++i)
        {
            // Each controller is initialised before it is sorted by type.
            landscapeCtrlArray[i].Init();

            var country = landscapeCtrlArray[i] as LandscapeCountryCtrl;
            if (country != null)
            {
                countries.Add(country);
                continue;
            }

            var watr = landscapeCtrlArray[i] as LandscapeWaterCtrl;
            if (watr != null)
            {
                if (water != null)
                {
                    // A second water controller is logged, and the later one replaces the earlier.
                    LogUtils.Wtf();
                }

                water = watr;
                continue;
            }

            var rock = landscapeCtrlArray[i] as LandscapeRockCtrl;
            if (rock != null)
            {
                rocks.Add(rock);
                continue;
            }

            // A controller of any other type is logged. It stays in _landscapeCtrlArray but in
            // none of the typed arrays.
            LogUtils.Wtf(landscapeCtrlArray[i]);
        }

        _landscapeCtrlArray = landscapeCtrlArray;
        CountryCtrls = countries.ToArray();
        LandscapeWaterCtrl = water;
        RockCtrls = rocks.ToArray();

        #region Dev

        // Debug-only checks: a duplicate CountryId, or a country with zero land, is logged.
        if (Constants.DEBUG)
        {
            var prevcsids = new List<int>(CountryCtrls.Length);

            for (int i = 0; i < CountryCtrls.Length; ++i)
            {
                var country = CountryCtrls[i];

                if (prevcsids.Contains(country.CountryId))
                {
                    LogUtils.Wtf("double country system id '" + country.CountryId + "'");
                }

                prevcsids.Add(country.CountryId);

                if (country.Resources.Get_Cs_Land() == 0)
                {
                    LogUtils.Wtf();
                }
            }
        }

        #endregion

        // This runs last because it searches the CountryCtrls array filled above.
        InitPlayerCountry(playerLandId);
    }

    public HashSet<int> CoreRemoveEmptyCountriesStep1()
    {
        // The set comes from HashSetPool, so the caller must push it back;
        // ProcessRemovingEmptyCountries does this after step 2.
        var totalHash = Game.Static.HashSetPool.Pop<int>();

        for (int i = 0; i < CountryCtrls.Length; ++i)
        {
            // A country counts as empty when its soldier maximum is zero, or when it has neither
            // farmers nor soldiers. For example, max 10, farmers 0, soldiers 0 is split.
            if (CountryCtrls[i].Resources.Get_Cs_Soldiers_Max() != 0 &&
                        (CountryCtrls[i].Resources.Get_Cs_Farmers() != 0 || CountryCtrls[i].Resources.Cs_Soldiers != 0))
            {
                continue;
            }

            HashSet<int> hash;
            Game.MapCore.SplitCountryAndGetCountryLandIdToRefresh(CountryCtrls[i].LandId, out hash);
            totalHash.UnionWith(hash);
        }

        return totalHash;
    }

    public IEnumerator CoreRemoveEmptyCountriesStep2_Gui(HashSet<int> csidHashset)
    {
        // For each id, this redraws the map and keys, waits for the name refresh coroutine, then
        // redraws the borders.
        foreach (var csid in csidHashset)
        {
            Game.MapDrawer.MainMap.RefreshCountriesAndKeys(csid, true);
            yield return Game.View.StartCoroutine(Game.MapDrawer.CountryName
                .RefreshNames(new LandscapeLandCtrl[] { GetCountry(csid) }));
            Game.MapDrawer.Border.RefreshBorderCountry(csid);
        }

        // The dotted attack lines are refreshed once, and only if some land changed.
        if (csidHashset.Count != 0)
        {
            Game.MapDrawer.Border.RefreshDottedLineOfAttack();
        }
    }

    public void CoreRemoveEmptyCountriesStep3(ref bool playerFailed)
    {
        // i is not advanced on a removal because RemoveCountry shifts the later countries down.
        // Only surviving countries refresh their neighbours. playerFailed is only ever OR-ed, so a
        // true value passed in stays true.
        for (int i = 0; i < CountryCtrls.Length; )
        {
            var country = CountryCtrls[i];

            if (country.IsDead())
            {
                playerFailed |= country == Player;
                RemoveCountry(country.LandId);
            }
            else
            {
                CountryCtrls[i].RefreshNeighbours();
                ++i;
            }
        }
    }

    public void DestroySystem()
    {
        // The water controller and the country controllers are torn down before the view;
        // DestroyView logs if the view still has children.
        LandscapeWaterCtrl?.DestroyCtrl();

        for (int i = 0; i < CountryCtrls.Length; ++i)
        {
            CountryCtrls[i].DestroyCtrl();
        }

        DestroyView();
    }

    public bool IsCountry(int csid)
    {
        // csid is compared against LandId.
        for (int i = 0; i < CountryCtrls.Length; ++i)
        {
            if (CountryCtrls[i].LandId == csid)
            {
                return true;
            }
        }

        return false;
    }

    ///<exception cref="System.Exception"/>
    public LandscapeLandCtrl GetLandCtrl(int landId, bool throwEx = true)
    {
        // Only LandscapeLandCtrl entries are matched. On a miss, the method throws with the id and
        // a listing of all controllers, or returns null when throwEx is false.
        for (int i = 0; i < _landscapeCtrlArray.Length; ++i)
        {
            var land = _landscapeCtrlArray[i] as LandscapeLandCtrl;

            if (land != null && land.LandId == landId)
            {
                return land;
            }
        }

        if (throwEx)
        {
            throw new System.Exception(landId + " " + Tool.String.GetStringInBrackets(_landscapeCtrlArray, string.Empty));
        }

        return null;
    }

    //country in data
    ///<exception cref="System.Exception"/>
    public LandscapeCountryCtrl GetCountry(int landId, bool throwEx = true)
    {
        // Searches only CountryCtrls and fails on a miss the same way as GetLandCtrl.
        for (int i = 0; i < CountryCtrls.Length; ++i)
        {
            if (CountryCtrls[i].LandId == landId)
            {
                return CountryCtrls[i];
            }
        }

        if (throwEx)
        {
            throw new System.Exception(landId + " " + Tool.String.GetStringInBrackets(_landscapeCtrlArray, string.Empty));
        }

        return null;
    }

    public void RemoveCountry(int lid)
    {
        // The array is rebuilt one shorter. Entries before the match are copied, the match is
        // destroyed, and the later entries shift down, with the old slots nulled. For example, [A,
        // B, C] with B removed becomes [A, C].
        var updatedArr = new LandscapeCountryCtrl[CountryCtrls.Length - 1];
        LandscapeCtrl removed = null;

        for (int i = 0; i < CountryCtrls.Length; ++i)
        {
            if (CountryCtrls[i].LandId == lid)
            {
                removed = CountryCtrls[i];
                CountryCtrls[i].DestroyCtrl();

                for (int j = i; j < CountryCtrls.Length - 1; ++j)
                {
                    updatedArr[j] = CountryCtrls[j + 1];
                    CountryCtrls[j + 1] = null;
                }

                CountryCtrls = updatedArr;

                break;
            }
            else
            {
                updatedArr[i] = CountryCtrls[i];
                CountryCtrls[i] = null;
            }
        }

        // The remaining countries drop any relationship with the removed id.
        for (int i = 0; i < CountryCtrls.Length; ++i)
        {
            CountryCtrls[i].RemoveRelationship(lid);
        }

        // The removed controller is filtered out of the full list by reference.
        var updated = new List<LandscapeCtrl>(_landscapeCtrlArray.Length - 1);
        for (int i = 0; i < _landscapeCtrlArray.Length; i++)
        {
            LandscapeCtrl lc = _landscapeCtrlArray[i];
            if (lc != removed)
                updated.Add(lc);
        }

        _landscapeCtrlArray = updated.ToArray();
    }

    #endregion

    #region Private

    private void CreateView()
    {
        if (View != null)
        {
            // Creating a second view is logged.
            LogUtils.Wtf();
        }

        View = Tool.Builder.CreateChild<WorldView>(Game.ViewTransform);
    }

    private void DestroyView()
    {
        if (View == null)
        {
            LogUtils.Wtf();
        }
        else if (View.CachedTransform.childCount > 0)
        {
            LogUtils.Wtf(View.CachedTransform.childCount);
        }

        // The view is detached first so it leaves the hierarchy at once, because Object.Destroy
        // only takes effect at the end of the frame.
        View.CachedTransform.parent = null;
        Object.Destroy(View.CachedGameObject);
    }

    #endregion

    public void InitPlayerCountry(int landId)
    {
        // Player is expected to be unset. If no country has landId, this is logged and Player
        // stays null.
        if (Player != null)
        {
            LogUtils.Wtf();
        }

        for (int i = 0; i < CountryCtrls.Length; i++)
        {
            if (CountryCtrls[i].LandId == landId)
            {
                Player = CountryCtrls[i];
            }
        }

        if (Player == null)
        {
            LogUtils.Wtf();
        }
    }

    public IEnumerator ProcessRemovingEmptyCountries(Wrapper result)
    {
        bool playerFailed = false;
        HashSet<int> csidHashset = CoreRemoveEmptyCountriesStep1();
        // Step 2 must finish before the pooled set is returned, since it still iterates over that
        // set.
        yield return Game.View.StartCoroutine(CoreRemoveEmptyCountriesStep2_Gui(csidHashset));
        Game.Static.HashSetPool.Push(ref csidHashset);

        for (int i = 0; i < CountryCtrls.Length;)
        {
            var country = CountryCtrls[i];
            // i advances only for live countries; dead ones are handed to Game.RemoveDeadCountry.
            if (country.IsDead())
            {
                playerFailed |= country == Player;
                Game.RemoveDeadCountry(country.LandId);
            }
            else
            {
                ++i;
            }
        }

        // The caller reads the boxed bool from Values[0].
        result.Values = new object[] { playerFailed };
    }

    public void RefreshSaveDataAndNeighbour()
    {
        // Save data and neighbours are refreshed for each country in turn.
        for (int i = 0; i < CountryCtrls.Length; ++i)
        {
            CountryCtrls[i].RefreshSaveData();
            CountryCtrls[i].RefreshNeighbours();
        }
    }

    #endregion
}
