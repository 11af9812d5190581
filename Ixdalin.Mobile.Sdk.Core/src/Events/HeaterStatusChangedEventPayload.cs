/*
 * Fixes the generic status payload to Heater and HeaterStatus for heater events.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.Core.Events
{
    public class HeaterStatusChangedEventPayload : BaseStatusChangedEventPayload<Heater, HeaterStatus>
    {
    }
}
