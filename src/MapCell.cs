using System.Collections.Generic;

/// <summary>
/// One map cell: the landscape controllers standing on it. LandCtr is its land (country or water),
/// which any other controller (fort, rock) shares the cell with.
/// </summary>
public class MapCell
{
    private readonly int _index;
    private readonly List<LandscapeCtrl> _ctrlList = new List<LandscapeCtrl>(2);

    public MapCell(int index)
    {
        _index = index;
    }

    public LandscapeLandCtrl LandCtr { get; private set; }

    public int LandId
    {
        get { return LandCtr.LandId; }
    }

    /// <summary>
    /// Defense coefficient of the first rock on the cell; 0 without a rock.
    /// </summary>
    public float RockDefenseCoef
    {
        get
        {
            LandscapeRockCtrl rock;
            return TryGetFirstLandscapeCtrl(out rock) ? rock.DefenseCoef : 0f;
        }
    }

    /// <summary>
    /// Hands the cell to another land, in the old land's place in the list.
    /// </summary>
    public void ChangeLandCtrl(LandscapeLandCtrl newLandCtrl)
    {
        _ctrlList[_ctrlList.IndexOf(LandCtr)] = newLandCtrl;
        LandCtr = newLandCtrl;
    }

    public void AddLandscapeCtrl(LandscapeCtrl ctrl)
    {
        if (_ctrlList.Contains(ctrl))
        {
            LogUtils.Wtf("cell " + _index + " has " + ctrl + " already");
            return;
        }
        LandscapeLandCtrl land = ctrl as LandscapeLandCtrl;
        if (land != null)
        {
            if (LandCtr != null)
            {
                LogUtils.Wtf("cell " + _index + " has land " + LandCtr + " already");
            }
            LandCtr = land;
        }
        _ctrlList.Add(ctrl);
    }

    public void RemoveLandscapeCtrl(LandscapeCtrl ctrl)
    {
        if (!_ctrlList.Remove(ctrl))
        {
            LogUtils.Wtf("cell " + _index + " doesn't contain " + ctrl);
            return;
        }
        if (ctrl == LandCtr)
        {
            LandCtr = null;
        }
    }

    public bool TryGetFirstLandscapeCtrl<T>(out T result) where T : LandscapeCtrl
    {
        for (int i = 0; i < _ctrlList.Count; i++)
        {
            result = _ctrlList[i] as T;
            if (result != null)
            {
                return true;
            }
        }
        result = null;
        return false;
    }

    /// <summary>
    /// A new list of the controllers of type T on the cell, in the order they were added.
    /// </summary>
    public List<T> GetLandscapeCtrlList<T>() where T : LandscapeCtrl
    {
        List<T> result = new List<T>();
        for (int i = 0; i < _ctrlList.Count; i++)
        {
            T ctrl = _ctrlList[i] as T;
            if (ctrl != null)
            {
                result.Add(ctrl);
            }
        }
        return result;
    }
}
