/*
 * Two flags for a rain sensor: whether it is available and whether it is enabled.
 */
namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class RainSensorStatus
    {
        public bool IsAvailable { get; set; }
        public bool RainSensorEnabled { get; set; }
    }
}
