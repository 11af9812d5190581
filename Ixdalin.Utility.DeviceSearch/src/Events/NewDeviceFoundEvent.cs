/*
 * Prism event carrying each device accepted during a notify-mode search.
 */
using Prism.Events;
using Ixdalin.Utility.DeviceSearch.Models;

namespace Ixdalin.Utility.DeviceSearch.Events
{
    public class NewDeviceFoundEvent : PubSubEvent<IxdalinDevice>
    {
    }
}
