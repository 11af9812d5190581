/*
 * Generic payload for component status events, carrying the component, its status and a retry
 * action stored as an untyped object.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.Core.Events
{
    public class BaseStatusChangedEventPayload<TComponent, TStatus>
        where TComponent : Component
        where TStatus : IComponentStatus
    {
        public TStatus State { get; set; }

        public TComponent Component { get; set; }

        public object RetryAction { get; set; }
    }
}
