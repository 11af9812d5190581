/*
 * Fixes the generic status payload to Screen and ScreenStatus for screen events.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.Core.Events
{
    public class ScreenStatusChangedEventPayload : BaseStatusChangedEventPayload<Screen, ScreenStatus>
    {
    }
}
