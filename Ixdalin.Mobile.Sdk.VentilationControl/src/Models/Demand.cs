/*
 * Groups the per-sensor demand blocks that the unit's JSON carries under one object.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Demand control settings per sensor.
    /// </summary>
    public class Demand
    {
        /// <summary>
        /// Ignore leaves a null block out of the written JSON, so only the sensors that are set get
        /// sent; the keys are written exactly as given, mixed case included.
        /// </summary>
        [JsonProperty("CO2", NullValueHandling = NullValueHandling.Ignore)]
        public Co2 Co2 { get; set; }

        [JsonProperty("relative_humidity", NullValueHandling = NullValueHandling.Ignore)]
        public RelativeHumidity RelativeHumidity { get; set; }

        [JsonProperty("VOC", NullValueHandling = NullValueHandling.Ignore)]
        public Voc Voc { get; set; }
    }
}
