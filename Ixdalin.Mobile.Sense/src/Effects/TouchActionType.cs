namespace Ixdalin.Mobile.Sense.Effects;

/// <summary>
/// The phases of a touch that the platform reports through TouchEffect.
/// </summary>
public enum TouchActionType
{
    Pressed,
    Moved,
    Released,
    Cancelled,
}

public delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);
