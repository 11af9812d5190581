/*
 * Prism publish-subscribe event that carries screen status change payloads to subscribers.
 */
using Prism.Events;

namespace Ixdalin.Mobile.Sdk.Core.Events
{
    public class ScreenStatusChangedEvent : PubSubEvent<ScreenStatusChangedEventPayload> { }
}
