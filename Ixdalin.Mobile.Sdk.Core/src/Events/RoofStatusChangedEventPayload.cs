/*
 * Fixes the generic status payload to Roof and RoofStatus for roof events.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.Core.Events
{
    public class RoofStatusChangedEventPayload : BaseStatusChangedEventPayload<Roof, RoofStatus>
    {
    }
}
