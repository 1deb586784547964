/*
 * Per-finger touch record that turns Unity touch updates into its own phase, integer positions and
 * per-frame deltas. For a moving or stationary touch, the phase comes from movement: it becomes
 * Moved when the position changed and Stationary otherwise. UpdatedFlag must alternate:
 * ResetUpdateFlag clears it once per frame, and an update or Reset sets it again. Each of these
 * throws when called out of that order.
 */
using System;
using UnityEngine;

public class InputTouchData
{
    public readonly int FingerId;

    public InputTouchData(int fingerId)
    {
        FingerId = fingerId;
        Reset();
    }

	#region getter and setter

    public TouchPhase Phase { get; private set; }
    public int X { get; private set; }
    public int Y { get; private set; }
    public int Xprev { get; private set; }
    public int Yprev { get; private set; }
    public int Xstart { get; private set; }
    public int Ystart { get; private set; }
    public int DeltaX { get; private set; }
    public int DeltaY { get; private set; }
    public bool UpdatedFlag { get; private set; }

	#endregion

    /// <summary>
    /// Marks the finger as not down; new records start here, so Phase Canceled means idle.
    /// </summary>
    public void Reset()
    {
        if (UpdatedFlag)
        {
            throw new Exception();
        }
        UpdatedFlag = true;
        Phase = TouchPhase.Canceled;
    }

    public void ResetUpdateFlag()
    {
        if (!UpdatedFlag)
        {
            throw new Exception();
        }
        UpdatedFlag = false;
    }

    public bool UpdateTouch(Touch touch)
    {
        if (FingerId != touch.fingerId)
        {
            throw new Exception();
        }
        return UpdatePosition(touch.phase, (int)touch.position.x, (int)touch.position.y);
    }

    private bool UpdatePosition(TouchPhase phase, int x, int y)
    {
        bool isDirty = true;

        // Active means a Began was seen and no Ended or Canceled has come since.
        bool isBegan = Phase != TouchPhase.Ended && Phase != TouchPhase.Canceled;
        if (phase == TouchPhase.Began)
        {
            if (isBegan)
            {
                throw new Exception();
            }
            Phase = phase;
            // Start and current both take the press point, so the UpdatePosition call leaves
            // previous equal to current and both deltas at 0.
            Xstart = X = x;
            Ystart = Y = y;
            UpdatePosition(x, y);
        }
        else if (phase == TouchPhase.Canceled || phase == TouchPhase.Ended)
        {
            // An end reported while already Ended moves to Canceled without reporting a change, so
            // each end raises one change.
            if (Phase == TouchPhase.Ended)
            {
                Phase = TouchPhase.Canceled;
                isDirty = false;
            }
            else
            {
                Phase = TouchPhase.Ended;
            }
        }
        else
        {
            if (isBegan)
            {
                UpdatePosition(x, y);
                // Previous (100, 200) and now (103, 200) give DeltaX 3, so Moved. A second still
                // frame in a row reports no change.
                if (DeltaX != 0 || DeltaY != 0)
                {
                    Phase = TouchPhase.Moved;
                }
                else
                {
                    if (Phase == TouchPhase.Stationary)
                    {
                        isDirty = false;
                    }
                    else
                    {
                        Phase = TouchPhase.Stationary;
                    }
                }
            }
            else
            {
                // Moves for a finger that was never seen beginning are ignored.
                isDirty = false;
            }
        }

        UpdatedFlag = true;

        return isDirty;
    }

    private void UpdatePosition(int x, int y)
    {
        Xprev = X;
        Yprev = Y;
        X = x;
        Y = y;
        DeltaX = X - Xprev;
        DeltaY = Y - Yprev;
    }
}
