/*
 * Prism publish-subscribe event that carries light status change payloads to subscribers.
 */
using Prism.Events;

namespace Ixdalin.Mobile.Sdk.Core.Events
{
    public class LightStatusChangedEvent : PubSubEvent<LightStatusChangedEventPayload> { }
}
