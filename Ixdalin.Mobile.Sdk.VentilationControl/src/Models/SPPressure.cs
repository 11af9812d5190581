/*
 * Holds one UnitValue read from the JSON key "pressure".
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    public class SpPressure
    {
        [JsonProperty("pressure")]
        public UnitValue Pressure { get; set; }
    }
}
