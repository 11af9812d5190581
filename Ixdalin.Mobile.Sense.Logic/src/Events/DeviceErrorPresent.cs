using Prism.Events;

namespace Ixdalin.Mobile.Sense.Logic.Events;

/// <summary>
/// Device error occured, event likes errors present check for after calibration.
/// </summary>
public class DeviceErrorPresent : PubSubEvent
{
}
