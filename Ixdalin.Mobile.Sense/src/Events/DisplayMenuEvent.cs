/*
 * Prism pub-sub event that delivers a bool payload to its subscribers.
 */
using Prism.Events;

namespace Ixdalin.Mobile.Sense.Events;

public class DisplayMenuEvent : PubSubEvent<bool>
{
    public DisplayMenuEvent()
    {
    }
}
