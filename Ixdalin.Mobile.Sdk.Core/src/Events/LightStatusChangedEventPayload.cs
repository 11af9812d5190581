/*
 * Fixes the generic status payload to Light and LightStatus for light events.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.Core.Events
{
    public class LightStatusChangedEventPayload : BaseStatusChangedEventPayload<Light, LightStatus>
    {
    }
}
