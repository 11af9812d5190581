namespace Ixdalin.Mobile.Sdk.VentilationControl.Requests
{
    using Newtonsoft.Json;

    /// <summary>
    /// Sensitivity preset of one sensor, e.g. "rh".
    /// </summary>
    public class SensorPresetsRequest
    {
        [JsonProperty("sensor_type")]
        public string SensorType { get; set; }

        [JsonProperty("sensitivity")]
        public int Sensitivity { get; set; }
    }
}
