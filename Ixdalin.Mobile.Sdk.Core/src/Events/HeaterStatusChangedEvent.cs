/*
 * Prism publish-subscribe event that carries heater status change payloads to subscribers.
 */
using Prism.Events;

namespace Ixdalin.Mobile.Sdk.Core.Events
{
    public class HeaterStatusChangedEvent : PubSubEvent<HeaterStatusChangedEventPayload> { }
}
