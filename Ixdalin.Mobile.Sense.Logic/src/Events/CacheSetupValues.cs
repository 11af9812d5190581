using Prism.Events;

namespace Ixdalin.Mobile.Sense.Logic.Events;

/// <summary>
/// Cache setup values when started
/// </summary>
public class CacheSetupValues : PubSubEvent
{
}
