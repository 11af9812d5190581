namespace Ixdalin.Mobile.Sdk.VentilationControl.Requests
{
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.Core.Models;

    /// <summary>
    /// A manual decision limit: below Low and above High the sensor drives the ventilation.
    /// </summary>
    public class ManualSensorRequest
    {
        [JsonProperty("sensor")]
        public SensorType Sensor { get; set; }

        [JsonProperty("low")]
        public float Low { get; set; }

        [JsonProperty("high")]
        public float High { get; set; }
    }
}
