/*
 * Holds one UnitValue read from the JSON key "humidity".
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    public class SpRelativeHumidity
    {
        [JsonProperty("humidity")]
        public UnitValue Humidity { get; set; }
    }
}
