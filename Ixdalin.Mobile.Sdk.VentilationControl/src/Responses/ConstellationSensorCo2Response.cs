using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
    /// <summary>
    /// Class ConstellationSensorCo2Response.
    /// </summary>
    public class ConstellationSensorCo2Response : BaseSensorResponse
    {
        /// <summary>
        /// Gets or sets the Parameter.
        /// </summary>
        /// <value>The parameter.</value>
        [JsonProperty(PropertyName = "parameter", NullValueHandling = NullValueHandling.Ignore)]
        public SpCo2 Parameter { get; set; }
    }
}
