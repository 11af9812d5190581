using Prism.Events;

namespace Ixdalin.Mobile.Sense.Logic.Events;

/// <summary>
/// Device added to Iot databank and needs custom reload events.
/// </summary>
public class DevicesReloaded : PubSubEvent
{
}
