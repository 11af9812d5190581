/*
 * JSON model of a sensor type with low and high float bounds. All three are JsonRequired, so
 * deserialization throws if any key is missing or null.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Requests
{
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.Core.Models;

    public class ManualSensorResponse
    {
        [JsonProperty("sensor"), JsonRequired]
        public SensorType Sensor { get; set; }

        [JsonProperty("low"), JsonRequired]
        public float Low { get; set; }

        [JsonProperty("high")]
        [JsonRequired]
        public float High { get; set; }
    }
}
