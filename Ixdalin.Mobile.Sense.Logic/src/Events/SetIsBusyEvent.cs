/*
 * Prism event with a bool payload; ConnectionListener publishes true before its refresh and false
 * after it.
 */
using Prism.Events;

namespace Ixdalin.Mobile.Sense.Logic.Events;

public class SetIsBusyEvent : PubSubEvent<bool>
{
}
