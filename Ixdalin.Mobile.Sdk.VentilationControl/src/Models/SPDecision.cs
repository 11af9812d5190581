/*
 * Holds one UnitValue read from the JSON key "trigger", exposed as Decision.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    public class SPDecision
    {
        [JsonProperty("trigger")]
        public UnitValue Decision { get; set; }
    }
}
