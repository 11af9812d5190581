using Prism.Events;

namespace Ixdalin.Mobile.Sense.Logic.Events;

/// <summary>
/// Device configuration changed during life cycle of app and needs to be saved locally.
/// </summary>
public class DeviceConfigurationChanged : PubSubEvent
{
}
