/*
 * Encodes a territory id (tid) as one byte: the top three bits hold a territory code and the low
 * five bits hold a country id from 0 to 31. Helpers build tids for land and rock and read them
 * back. Their checks log through LogUtils.Wtf and still return the masked result.
 */
using UnityEngine;

public class ToolMap
{
    /// <summary>
    /// Bits 5–7 hold the territory code.
    /// </summary>
    private const int TC_MASK = 0xE0;
    /// <summary>
    /// Bits 0–4 hold the country id, so at most 32 ids can be told apart.
    /// </summary>
    private const int ID_MASK = 0x1F;
    
    
    private const int TC_UNDIFINED  = 0 << 5;   // * Не определённая территория (в массиве tidArray это 00000000).
    private const int TC_LAND       = 1 << 5;   // * Суша (в массиве tidArray начинается с 00100000).
    private const int TC_ROCK       = 2 << 5;   // * Скалы (в массиве tidArray начинается с 01000000).
    private const int TC_WATER      = 4 << 5;   // * Вода (в массиве tidArray начинается с 10000000).

    public ToolMap()
        : base()
    {
    }

    /// <summary>
    /// Only undefined and country tids (land or rock) have colours. Water or any other code reaches
    /// the throw.
    /// </summary>
    public Color GetTerritoryColor(int tid)
    {
        if (IsUndefinedByTerritoryId(tid))
        {
            return Constants.UNDEFINED_COLOR;
        }

        if (IsCountryByTerritoryId(tid))
        {
            int cid = GetCountryIdFromTerritoryId(tid);
            return Constants.GetCountryColor(cid);
        }

        throw new System.Exception("unknown tid=" + tid);
    }

    #region // Code
    /// <summary>
    /// 0 — undefined
    /// </summary>
    public int GetUndefinedTerritoryCode()
    {
        return TC_UNDIFINED;
    }

    public int GetLandTerritoryCode()
    {
        return TC_LAND;
    }

    public int GetRockTerritoryCode()
    {
        return TC_ROCK;
    }
    #endregion


    #region // Id
    /// <summary>
    /// Получить ID государства с территоиии tid
    /// <param name="tid">Идентификатор территории.</param>
    /// </summary>
    public int GetCountryIdFromTerritoryId(int tid)
    {
        if (!IsCountryByTerritoryId(tid))
        {
            LogUtils.Wtf("unknown tid=" + tid);
        }

        return tid & ID_MASK;
    }

    /// <summary>
    /// For example, cid 5 gives 5 | 32 = 37.
    /// </summary>
    public int GetCountryOnLandTid(int cid)
    {
        // A cid above 31 has bits outside the id mask, for example 40 & 31 = 8, so it is logged
        // and the OR below would corrupt the code bits.
        if (cid != (cid & ID_MASK))
        {
            LogUtils.Wtf();
        }

        return cid | TC_LAND;
    }

    /// <summary>
    /// For example, cid 5 gives 5 | 64 = 69, and GetCountryIdFromTerritoryId(69) gives 69 &amp; 31
    /// = 5 again.
    /// </summary>
    public int GetCountryOnRockTid(int cid)
    {
        if (cid != (cid & ID_MASK))
        {
            LogUtils.Wtf();
        }

        return cid | TC_ROCK;
    }
    #endregion

    #region // TerritoryCode
    /// <summary>
    /// Drops the id bits, so 37 gives 32, the land code.
    /// </summary>
    public int GetTerritoryCode(int tid)
    {
        return tid & TC_MASK;
    }

    public bool IsUndefinedByTerritoryId(int tid)
    {
        return IsUndefinedByTerritoryCode(GetTerritoryCode(tid));
    }

    public bool IsUndefinedByTerritoryCode(int tc)
    {
        return tc == GetUndefinedTerritoryCode();
    }

    public bool IsLandByTerritoryId(int tid)
    {
        return IsLandByTerritoryCode(GetTerritoryCode(tid));
    }

    public bool IsLandByTerritoryCode(int tc)
    {
        return tc == GetLandTerritoryCode();
    }

    public bool IsRockByTerritoryId(int tid)
    {
        return IsRockByTerritoryCode(GetTerritoryCode(tid));
    }

    public bool IsRockByTerritoryCode(int tc)
    {
        return tc == GetRockTerritoryCode();
    }

    public bool IsCountryByTerritoryId(int tid)
    {
        return IsCountryByTerritoryCode(GetTerritoryCode(tid));
    }

    /// <summary>
    /// Land and rock both count as country territory. Water and undefined do not.
    /// </summary>
    public bool IsCountryByTerritoryCode(int tc)
    {
        return IsLandByTerritoryCode(tc) || IsRockByTerritoryCode(tc);
    }

    public bool IsCountryOnLandByTerritoryId(int tid)
    {
        return IsCountryOnLandByTerritoryCode(GetTerritoryCode(tid));
    }

    public bool IsCountryOnLandByTerritoryCode(int tc)
    {
        return IsLandByTerritoryCode(tc);
    }

    public bool IsCountryOnRockByTerritoryId(int tid)
    {
        return IsCountryOnRockByTerritoryCode(GetTerritoryCode(tid));
    }

    public bool IsCountryOnRockByTerritoryCode(int tc)
    {
        return IsRockByTerritoryCode(tc);
    }
    #endregion
}
