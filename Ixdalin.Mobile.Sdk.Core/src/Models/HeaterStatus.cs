/*
 * Heater status report for one component id: enabled flag, intensity and an optional
 * manual-override flag.
 */
namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class HeaterStatus : IComponentStatus
    {
        public string ComponentId { get; set; }
        public bool Enabled { get; set; }
        public int Intensity { get; set; }
        public bool? IsManualOverrideEnabled { get; set; }
    }
}
