using Prism.Events;

namespace Ixdalin.Mobile.Sense.Logic.Events;

/// <summary>
/// User logged out event used when pc device should be disconnected.
/// </summary>
public class UserLoggedOut : PubSubEvent
{
}
