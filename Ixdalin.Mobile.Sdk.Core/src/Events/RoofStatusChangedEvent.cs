/*
 * Prism publish-subscribe event that carries roof status change payloads to subscribers.
 */
using Prism.Events;

namespace Ixdalin.Mobile.Sdk.Core.Events
{
    public class RoofStatusChangedEvent : PubSubEvent<RoofStatusChangedEventPayload> { }
}
