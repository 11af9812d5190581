namespace Ixdalin.Mobile.Sdk.VentilationControl.Models.RedundantModel
{
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.Core.Models;

    /// <summary>
    /// A preferred sensor of the comfort index with its weight, 1 meaning used and 0 ignored.
    /// </summary>
    public class SensorWeight
    {
        [JsonProperty("sensor")]
        public SensorType Sensor { get; set; }

        [JsonProperty("weight")]
        public double Weight { get; set; }
    }
}
