/*
 * MonoBehaviour that polls Unity input each frame for InputSystem. It picks the active device,
 * then updates per-finger touch records or the scroll value. It resets fingers that got no update
 * and calls the owner's RaiseEvent only when something changed. SetOwner must be called once
 * before the first Update.
 */
using System;
using UnityEngine;

public class InputLogicView : MonoBehaviour
{
    private InputSystem _owner;

    /// <summary>
    /// Indexed by fingerId and grown on demand; entries are never removed.
    /// </summary>
    public InputTouchData[] Touches { get; private set; }
    /// <summary>
    /// Keeps its last value while the wheel is idle, since it is written only when the wheel moves.
    /// </summary>
    public float MouseScrollWheel { get; private set; }
    public InputDeviceType DeviceType { get; private set; }

    void Awake()
    {
        Touches = new InputTouchData[0];
    }

    void Update()
    {
        // Order matters: each record must enter the frame with UpdatedFlag set and leave it set,
        // or InputTouchData throws. Clearing here, then updating, then running ResetTouches keeps
        // that rule.
        ResetUpdateFlag();

        bool dispatchEvent = false;
        DeviceType = GetDevice();
        if (DeviceType == InputDeviceType.Touch)
        {
            dispatchEvent |= UpdateTouch();
        }
        else if (DeviceType == InputDeviceType.KeyAndMouse)
        {
            // A mouse button alone selects this device but raises no event; only wheel movement
            // does.
            dispatchEvent |= UpdateScrollWheel();
        }

        ResetTouches();

        if (dispatchEvent)
        {
            _owner.RaiseEvent();
        }
    }

    public void SetOwner(InputSystem owner)
    {
        if (owner == null)
        {
            throw new ArgumentNullException("owner");
        }
        if (_owner != null)
        {
            throw new Exception(GetType() + " is inited already");
        }
        _owner = owner;
    }

    private InputDeviceType GetDevice()
    {
        if (Input.touchCount > 0)
        {
            return InputDeviceType.Touch;
        }
        bool isDirty = false;
        isDirty |= IsLeftMouseButton();
        isDirty |= IsScrollWheel();
        return isDirty ? InputDeviceType.KeyAndMouse : InputDeviceType.None;
    }

    private bool UpdateTouch()
    {
        bool isDirty = false;
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            // Finger ids can have gaps. With one record for finger 0, fingerId 3 grows the array
            // to 4 and fills slots 1 to 3 with fresh records.
            if (touch.fingerId >= Touches.Length)
            {
                int length = Touches.Length;
                InputTouchData[] newTouches = new InputTouchData[touch.fingerId + 1];
                Array.Copy(Touches, newTouches, Touches.Length);
                Touches = newTouches;
                for (int j = length; j < Touches.Length; j++)
                {
                    Touches[j] = new InputTouchData(j);
                }
            }
            isDirty |= Touches[touch.fingerId].UpdateTouch(touch);
        }
        return isDirty;
    }

    private bool UpdateScrollWheel()
    {
        if (!IsScrollWheel())
        {
            return false;
        }
        MouseScrollWheel = Input.GetAxis("Mouse ScrollWheel");
        return true;
    }

    private void ResetUpdateFlag()
    {
        for (int i = 0; i < Touches.Length; i++)
        {
            Touches[i].ResetUpdateFlag();
        }
    }

    private void ResetTouches()
    {
        for (int i = 0; i < Touches.Length; i++)
        {
            // Records not updated this frame, which is all of them when no touch was seen, are set
            // to Canceled.
            if (!Touches[i].UpdatedFlag)
            {
                Touches[i].Reset();
            }
        }
    }

    private bool IsLeftMouseButton()
    {
        return Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0) || Input.GetMouseButton(0);
    }

    private bool IsScrollWheel()
    {
        return Math.Abs(Input.GetAxis("Mouse ScrollWheel")) > 0f;
    }
}
