/*
 * Holds one UnitValue read from the JSON key "temperature".
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    public class SpTemperature
    {
        [JsonProperty("temperature")]
        public UnitValue Temperature { get; set; }
    }
}
