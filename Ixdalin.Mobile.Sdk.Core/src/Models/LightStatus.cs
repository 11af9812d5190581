/*
 * Light status report: hue, intensity and state, turned into Light properties by
 * ComponentStatusExtensions.
 */
namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class LightStatus : IComponentStatus
    {
        public string ComponentId { get; set; }
        public uint Hue { get; set; }
        public uint Intensity { get; set; }
        public LightState State { get; set; }
        public bool? IsManualOverrideEnabled { get; set; }
    }
}
