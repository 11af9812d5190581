/*
 * Parameterless Prism event that ConnectionListener publishes after a connectivity refresh has
 * completed.
 */
using Prism.Events;

namespace Ixdalin.Mobile.Sense.Logic.Events;

public class DeviceServicesUpdated : PubSubEvent
{
}
