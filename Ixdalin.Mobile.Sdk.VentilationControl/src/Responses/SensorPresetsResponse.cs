using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
    /// <summary>
    /// Class SensorPresetsResponse.
    /// </summary>
    public class SensorPresetsResponse
    {
        /// <summary>
        /// Gets or sets the type of the sensor.
        /// </summary>
        /// <value>The type of the sensor.</value>
        [JsonProperty(PropertyName = "sensor_type")]
        public string SensorType { get; set; }

        /// <summary>
        /// Gets or sets the sensitivity.
        /// </summary>
        /// <value>The sensitivity.</value>
        [JsonProperty(PropertyName = "sensitivity")]
        public int Sensitivity { get; set; }
    }
}
