/*
 * Runs an evolutionary search over AI coefficient sets across repeated games and logs the results
 * to AiResult.txt in the Unity data folder. Init fills a pool of random coefficients for STARTUP
 * games. After each game, Winner copies the winning country's multiplier offsets into a winner
 * buffer. Once _coefIndex reaches the pool length, ProdiceNewCoefs keeps the winners, breeds
 * children from pairs of them with per-group crossover and rare sign flips, pads the pool with
 * random values, and shrinks the winner buffer. The search ends with IsOver set when the winner
 * buffer holds exactly one game's worth of coefficients.
 */
using System;
using System.Text;
using UnityEngine;

public static class AiTest
{
    /// <summary>
    /// Size of the first pool in games, and so the number of winner slots at first.
    /// </summary>
    private const int STARTUP = 40;

    private static float _startTime;
    private static int _gameCnt;

    /// <summary>
    /// Candidate coefficients stored as consecutive per-game blocks of _coefCountForOneGame values,
    /// each block made of per-country blocks.
    /// </summary>
    private static float[] _coefArr;
    private static int _coefIndex;

    /// <summary>
    /// Winners' coefficients, one per-country block per finished game, sized for one winner per
    /// game in the current pool.
    /// </summary>
    private static float[] _winCoefArr;
    private static int _winCoefIndex;

    private static int _countryCount, _coefCountForOneCountry, _coefCountForOneGame;

    public static void Init(int countryCount)
    {
        Application.targetFrameRate = -1;
        _countryCount = countryCount;

        // A country's block holds the attack, declare-war and farmers-to-soldiers groups in that
        // order; Winner, GetCoefsString and the crossover all depend on that order.
        _coefCountForOneCountry = Game.Static.AiActionManager.GetActionCount(AiActionType.Attack) +
            Game.Static.AiActionManager.GetActionCount(AiActionType.DeclareWar) +
            Game.Static.AiActionManager.GetActionCount(AiActionType.FarmersToSoldiers);
        _coefCountForOneGame = _coefCountForOneCountry * countryCount;
        // For example, 10 values per country and 4 countries give 40 per game and 1600 values for
        // 40 games.
        _coefArr = new float[_coefCountForOneGame * STARTUP];

        _winCoefArr = new float[_coefCountForOneCountry * STARTUP];

        for (var i = 0; i < _coefArr.Length; i++)
        {
            _coefArr[i] = GetRandom();
        }

        // Each run starts a fresh result file, and every later write appends to it.
        System.IO.File.Delete(GetFilePath());
    }

    public static void Winner(LandscapeCountryCtrl country)
    {
        var resources = country.Resources;

        // One log line holds the game number, the seconds since NextGame rounded to 0.1, and the
        // three offset arrays.
        var str = $"game={_gameCnt} time={(float)Math.Round(Time.time - _startTime, 1)} " +
            $"{Tool.String.GetStringInBrackets(resources.MultiplierOffsetForAttack)} " +
            $"{Tool.String.GetStringInBrackets(resources.MultiplierOffsetForDeclareWar)} " +
            $"{Tool.String.GetStringInBrackets(resources.MultiplierOffsetForF2S)}\n";

        Debug.LogWarning(str);
        PrintToFile(str);

        // Each call fills one per-country block; a call after every slot is filled throws
        // IndexOutOfRangeException.
        for (var i = 0; i < Game.Static.AiActionManager.GetActionCount(AiActionType.Attack); i++)
        {
            _winCoefArr[_winCoefIndex++] = resources.MultiplierOffsetForAttack[i];
        }

        for (var i = 0; i < Game.Static.AiActionManager.GetActionCount(AiActionType.DeclareWar); i++)
        {
            _winCoefArr[_winCoefIndex++] = resources.MultiplierOffsetForDeclareWar[i];
        }

        for (var i = 0; i < Game.Static.AiActionManager.GetActionCount(AiActionType.FarmersToSoldiers); i++)
        {
            _winCoefArr[_winCoefIndex++] = resources.MultiplierOffsetForF2S[i];
        }

        // Regeneration happens only when _coefIndex equals the pool length.
        if (_coefIndex == _coefArr.Length)
        {
            ProdiceNewCoefs();
        }
    }

    public static bool IsOver { get; private set; }

    public static void NextGame(LandscapeCountryData[] arr)
    {
        // Resets the timer that Winner reads and numbers the game for the log.
        _startTime = Time.time;
        _gameCnt++;
    }

    private static string GetCoefsString(float[] arr)
    {
        var strBuilder = new StringBuilder();

        // i advances inside the inner loops, so arr's length must be a multiple of
        // _coefCountForOneCountry.
        for (var i = 0; i < arr.Length;)
        {
            // The set number is the per-country block index, e.g. i=20 with 10 values per country
            // gives set=2.
            strBuilder.Append("coef set=" + i / _coefCountForOneCountry);

            strBuilder.Append(" atk=[");
            for (var j = 0; j < Game.Static.AiActionManager.GetActionCount(AiActionType.Attack); j++)
            {
                strBuilder.Append(arr[i] + " ");
                i++;
            }
            strBuilder.Append("]");

            strBuilder.Append(" dw=[");
            for (var j = 0; j < Game.Static.AiActionManager.GetActionCount(AiActionType.DeclareWar); j++)
            {
                strBuilder.Append(arr[i] + " ");
                i++;
            }
            strBuilder.Append("]");

            strBuilder.Append(" f2s=[");
            for (var j = 0; j < Game.Static.AiActionManager.GetActionCount(AiActionType.FarmersToSoldiers); j++)
            {
                strBuilder.Append(arr[i] + " ");
                i++;
            }
            strBuilder.AppendLine("]");
        }

        return strBuilder.ToString();
    }

    private static void ProdiceNewCoefs()
    {
        _gameCnt = 0;

        _winCoefIndex = 0;
        _coefIndex = 0;

        // A winner buffer of exactly one game's size means one winner per country is left, which
        // ends the search.
        if (_winCoefArr.Length == _coefCountForOneGame)
        {
            IsOver = true;

            PrintToFile("\n\nWINNER\n\n");
            PrintToFile(GetCoefsString(_winCoefArr));

            return;
        }

        // The new pool is 1.5 times the winner length, at least countryCount games, and rounded up
        // to whole games. With 10 per country and 4 countries: 400 gives 600; 150 gives 225,
        // rounded up to 240; 60 gives 90, raised to 160.
        var newLen = _winCoefArr.Length + (_winCoefArr.Length >> 1);
        if (newLen < _coefCountForOneGame * _countryCount)
        {
            newLen = _coefCountForOneGame * _countryCount;
        }
        else if (newLen % _coefCountForOneGame != 0)
        {
            newLen = ((newLen / _coefCountForOneGame) + 1) * _coefCountForOneGame;
        }

        _coefArr = new float[newLen];

        // Winners carry over unchanged at the front of the new pool.
        Array.Copy(_winCoefArr, _coefArr, _winCoefArr.Length);

        var cnt = _winCoefArr.Length; var winnerCount = _winCoefArr.Length / _coefCountForOneCountry;
        // Adjacent winners are paired (0 with 1, 2 with 3), and an odd last winner has no partner;
        // for example, 15 winners give 7 pairs and 70 child values.
        for (var j = 0; j < winnerCount - 1; j += 2)
        {
            // k walks parent j's block and k2 walks parent j+1's block in step, so each child slot
            // takes the value at the same offset from one of the two parents.
            int k = j * _coefCountForOneCountry, k2 = k + _coefCountForOneCountry;

            // Integer Random.Range excludes its max, so the cut falls in 1..count-2 and each
            // parent gives at least one value to the group.
            var between = UnityEngine.Random.Range(1, Game.Static.AiActionManager.GetActionCount(AiActionType.Attack) - 1);
            for (var i = 0; i < between; i++)
            {
                // Each copied value flips sign with a probability of about 1%.
                _coefArr[cnt] = UnityEngine.Random.value <= 0.01f ? -_winCoefArr[k] : _winCoefArr[k];
                k++; k2++;
                cnt++;
            }
            for (var i = between; i < Game.Static.AiActionManager.GetActionCount(AiActionType.Attack); i++)
            {
                _coefArr[cnt] = UnityEngine.Random.value <= 0.01f ? -_winCoefArr[k2] : _winCoefArr[k2];
                k++; k2++;
                cnt++;
            }

            between = UnityEngine.Random.Range(1, Game.Static.AiActionManager.GetActionCount(AiActionType.DeclareWar) - 1);
            for (var i = 0; i < between; i++)
            {
                _coefArr[cnt] = UnityEngine.Random.value <= 0.01f ? -_winCoefArr[k] : _winCoefArr[k];
                k++; k2++;
                cnt++;
            }
            for (var i = between; i < Game.Static.AiActionManager.GetActionCount(AiActionType.DeclareWar); i++)
            {
                _coefArr[cnt] = UnityEngine.Random.value <= 0.01f ? -_winCoefArr[k2] : _winCoefArr[k2];
                k++; k2++;
                cnt++;
            }

            between = UnityEngine.Random.Range(1, Game.Static.AiActionManager.GetActionCount(AiActionType.FarmersToSoldiers) - 1);
            for (var i = 0; i < between; i++)
            {
                _coefArr[cnt] = UnityEngine.Random.value <= 0.01f ? -_winCoefArr[k] : _winCoefArr[k];
                k++; k2++;
                cnt++;
            }
            for (var i = between; i < Game.Static.AiActionManager.GetActionCount(AiActionType.FarmersToSoldiers); i++)
            {
                _coefArr[cnt] = UnityEngine.Random.value <= 0.01f ? -_winCoefArr[k2] : _winCoefArr[k2];
                k++; k2++;
                cnt++;
            }
        }

        // Slots left after the children get fresh random values; for example, 220 of 240 filled
        // leaves 20.
        for (; cnt < _coefArr.Length; cnt++)
        {
            _coefArr[cnt] = GetRandom();
        }

        // One winner block per game in the new pool, e.g. 240/40*10 = 60 values for 6 games.
        _winCoefArr = new float[_coefArr.Length / _coefCountForOneGame * _coefCountForOneCountry];

        PrintToFile("\nNew coef set\n");
        PrintToFile(GetCoefsString(_coefArr));
    }

    private static void PrintToFile(string text)
    {
        System.IO.File.AppendAllText(GetFilePath(), text);
    }
    private static float GetRandom()
    {
        // Uniform between -0.7 and 0.7, rounded to two decimals.
        return (float)Math.Round(UnityEngine.Random.value * 1.4f - 0.7f, 2);
    }
    private static string GetFilePath()
    {
        return System.IO.Path.Combine(Application.dataPath, "AiResult.txt");
    }
}
