using System;
using System.Drawing;
using Point = System.Drawing.Point;

namespace Ixdalin.Mobile.Sense.Effects;

/// <summary>
/// Platform code calls OnTouchAction. Subscribers get the element as the sender and the args.
/// </summary>
public class TouchEffect : RoutingEffect
{
    public event TouchActionEventHandler? TouchAction;

    public TouchEffect()
    {
    }

    /// <summary>
    /// Nothing here reads Capture; only the platform side can act on it.
    /// </summary>
    public bool Capture { get; set; }

    /// <summary>
    /// Raises TouchAction for the events that are generated on the native platform.
    /// The shared code uses the TouchActionEventArgs.
    /// </summary>
    /// <param name="element">The element that raised the touch action.</param>
    /// <param name="args">The TouchActionEventArgs.</param>
    public void OnTouchAction(Element element, TouchActionEventArgs args)
    {
        // trigger event
        TouchAction?.Invoke(element, args);
    }
}

public class TouchActionEventArgs : EventArgs
{
    /// <summary>
    /// Id is a long so that separate pointers in a multi-touch gesture can be told apart. Location
    /// uses System.Drawing.Point, which has integer coordinates.
    /// </summary>
    public TouchActionEventArgs(long id, TouchActionType type, Point location, bool isInContact)
    {
        Id = id;
        Type = type;
        Location = location;
        IsInContact = isInContact;
    }

    public long Id { get; }
    public TouchActionType Type { get; }
    public Point Location { get; }
    public bool IsInContact { get; }
}
