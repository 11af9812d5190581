/*
 * Prism event without a payload, published by the authenticated handler on every 401 response.
 */
using Prism.Events;

namespace Ixdalin.Mobile.Sdk.Core.Events
{
    public class UserUnauthorizedEvent : PubSubEvent { }
}
