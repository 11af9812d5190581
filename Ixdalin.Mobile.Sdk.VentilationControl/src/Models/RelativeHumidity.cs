namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Demand control settings of the relative humidity sensor.
    /// </summary>
    public class RelativeHumidity
    {
        [JsonProperty("static", NullValueHandling = NullValueHandling.Ignore)]
        public Static Static { get; set; }
    }
}
