/*
 * Runtime assertions: each check tests one condition and, on failure, reports a message through
 * LogError to LogUtils.Wtf. None of the checks throws by itself. The optional delegate adds caller
 * context to the message and is called only when a check fails.
 */
using UnityEngine;
using System;

public class ToolDataIntegrity
{
    public void CheckArgumentNullException(object arg, DataIntegrityDelegate dlg = null)
    {
        if (arg == null)
        {
            LogError("ArgumentNullException", dlg);
        }
    }

    /// <summary>
    /// Fails when arg is not null, which is the reverse of CheckNotNull.
    /// </summary>
    public void CheckNull(object arg, DataIntegrityDelegate dlg = null)
    {
        if (arg != null)
        {
            LogError(arg + " is not null", dlg);
        }
    }

    public void CheckNotNull(object arg, DataIntegrityDelegate dlg = null)
    {
        if (arg == null)
        {
            LogError("NRE", dlg);
        }
    }

    public void CheckStringNotNullAndNotEmpty(string value, DataIntegrityDelegate dlg = null)
    {
        if (string.IsNullOrEmpty(value))
        {
            LogError("Must be not null and not empty", dlg);
        }
    }

    public void CheckStringIsNullOrEmpty(string value, DataIntegrityDelegate dlg = null)
    {
        if (!string.IsNullOrEmpty(value))
        {
            LogError("Must be null or empty (" + value + ")", dlg);
        }
    }

    public void CheckFalse(bool value, DataIntegrityDelegate dlg = null)
    {
        if (value)
        {
            LogError("Must be false", dlg);
        }
    }

    public void CheckTrue(bool value, DataIntegrityDelegate dlg = null)
    {
        if (!value)
        {
            LogError("Must be true", dlg);
        }
    }

    /// <summary>
    /// Compares exactly. The float and Vector3 overloads below use tolerance helpers from Tool.Math
    /// instead.
    /// </summary>
    public void CheckZeroInt(int value, DataIntegrityDelegate dlg = null)
    {
        if (value != 0)
        {
            LogError(value + " must be zero", dlg);
        }
    }

    public void CheckZero(float value, DataIntegrityDelegate dlg = null)
    {
        if (!Tool.Math.IsFloatZero(value))
        {
            LogError(value + " must be zero", dlg);
        }
    }

    public void CheckZero(Vector3 value, DataIntegrityDelegate dlg = null)
    {
        if (!Tool.Math.IsVectorZero(value))
        {
            LogError(value + " must be zero", dlg);
        }
    }

    public void CheckNonZero(int value, DataIntegrityDelegate dlg = null)
    {
        if (value == 0)
        {
            LogError(value + " must be nonzero", dlg);
        }
    }

    public void CheckSameValues(int a, int b, DataIntegrityDelegate dlg = null)
    {
        if (a != b)
        {
            LogError(a + " " + b + " must be same", dlg);
        }
    }

    /// <summary>
    /// Compares object references with `!=`, so two distinct but equal objects fail this check.
    /// </summary>
    public void CheckSameLink(object a, object b, DataIntegrityDelegate dlg = null)
    {
        if (a != b)
        {
            LogError(a + " " + b + " must be same link", dlg);
        }
    }

    public void CheckDifferentValues(int a, int b, DataIntegrityDelegate dlg = null)
    {
        if (a == b)
        {
            LogError(a + " " + b + " must be different", dlg);
        }
    }

    /// <summary>
    /// Zero passes, because only values below zero fail. Use CheckGreaterThanZero to reject zero as
    /// well.
    /// </summary>
    public void CheckPositive(int value, DataIntegrityDelegate dlg = null)
    {
        if (value < 0)
        {
            LogError(value + " must be positive", dlg);
        }
    }

    public void CheckGreaterThanZero(int value, DataIntegrityDelegate dlg = null)
    {
        if (value <= 0)
        {
            LogError(value + " must be greater than zero", dlg);
        }
    }

    public void CheckGreaterThan(int value, int pivot, DataIntegrityDelegate dlg = null)
    {
        if (value <= pivot)
        {
            LogError(value + " must be greater than " + pivot, dlg);
        }
    }

    public void CheckGreaterOrEqualThan(int value, int pivot, DataIntegrityDelegate dlg = null)
    {
        if (value < pivot)
        {
            LogError(value + " must be greater or equal than " + pivot, dlg);
        }
    }

    /// <summary>
    /// Zero passes, because only values above zero fail. Use CheckLessThanZero to reject zero as
    /// well.
    /// </summary>
    public void CheckNegative(int value, DataIntegrityDelegate dlg = null)
    {
        if (value > 0)
        {
            LogError(value + " must be negative", dlg);
        }
    }

    public void CheckLessThanZero(int value, DataIntegrityDelegate dlg = null)
    {
        if (value >=0 )
        {
            LogError(value + " must be less than zero", dlg);
        }
    }

    public void CheckLessThan(int value, int pivot, DataIntegrityDelegate dlg = null)
    {
        if (value >= pivot)
        {
            LogError(value + " must be less than " + pivot, dlg);
        }
    }

    public void CheckLessOrEqualThan(int value, int pivot, DataIntegrityDelegate dlg = null)
    {
        if (value > pivot)
        {
            LogError(value + " must be less or equal than " + pivot, dlg);
        }
    }

    /// <summary>
    /// The delegate is called only here, after a check has failed, so building context text costs
    /// nothing when a check passes.
    /// </summary>
    private void LogError(string msg, DataIntegrityDelegate dlg = null)
    {
        if (dlg == null)
        {
            LogUtils.Wtf(msg);
        }
        else
        {
            LogUtils.Wtf(msg + ". " + dlg());
        }
    }
}
