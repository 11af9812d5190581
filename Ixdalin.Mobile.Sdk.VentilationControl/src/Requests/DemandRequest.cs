namespace Ixdalin.Mobile.Sdk.VentilationControl.Requests
{
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.VentilationControl.Models;

    /// <summary>
    /// Demand control settings to write; a sensor block left null is not sent.
    /// </summary>
    public class DemandRequest
    {
        [JsonProperty("CO2", NullValueHandling = NullValueHandling.Ignore)]
        public Co2 Co2 { get; set; }

        [JsonProperty("relative_humidity", NullValueHandling = NullValueHandling.Ignore)]
        public RelativeHumidity RelativeHumidity { get; set; }

        [JsonProperty("VOC", NullValueHandling = NullValueHandling.Ignore)]
        public Voc Voc { get; set; }
    }
}
