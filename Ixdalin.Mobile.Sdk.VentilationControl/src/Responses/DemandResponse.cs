using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
    /// <summary>
    /// Class DemandResponse.
    /// </summary>
    public class DemandResponse
    {
        /// <summary>
        /// Gets or sets the co2.
        /// </summary>
        /// <value>The co2.</value>
        [JsonProperty(PropertyName = "CO2", NullValueHandling = NullValueHandling.Ignore)]
        public Co2 Co2 { get; set; }

        /// <summary>
        /// Gets or sets the relative humidity.
        /// </summary>
        /// <value>The relative humidity.</value>
        [JsonProperty(PropertyName = "relative_humidity", NullValueHandling = NullValueHandling.Ignore)]
        public RelativeHumidity RelativeHumidity { get; set; }

        /// <summary>
        /// Gets or sets the voc.
        /// </summary>
        /// <value>The voc.</value>
        [JsonProperty(PropertyName = "VOC", NullValueHandling = NullValueHandling.Ignore)]
        public Voc Voc { get; set; }
    }
}
