/*
 * Parameterless Prism event; on it, CodeListManager empties its cached countries and fetches them
 * again.
 */
using Prism.Events;

namespace Ixdalin.Mobile.Sense.Logic.Events;

public class LanguageChangedEvent : PubSubEvent
{
}
