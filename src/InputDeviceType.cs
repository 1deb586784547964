/// <summary>
/// No device, touch, or keyboard with mouse; None is the default.
/// </summary>
public enum InputDeviceType
{
    None,
    Touch,
    KeyAndMouse
}
