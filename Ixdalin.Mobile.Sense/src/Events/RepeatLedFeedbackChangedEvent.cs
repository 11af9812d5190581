using Prism.Events;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sense.Events;

/// <summary>
/// Should be used to send information about the repeat display time.
/// </summary>
public class RepeatLedFeedbackChangedEvent : PubSubEvent<DisplayTime>
{
    /// <summary>
    /// Subscribers receive the DisplayTime value that was chosen for repeating the LED feedback.
    /// </summary>
    public RepeatLedFeedbackChangedEvent()
    {
    }
}
