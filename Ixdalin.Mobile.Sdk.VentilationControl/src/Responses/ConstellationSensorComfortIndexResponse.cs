using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
    /// <summary>
    /// Class ConstellationSensorComfortIndexResponse.
    /// </summary>
    public class ConstellationSensorComfortIndexResponse : BaseSensorResponse
    {
        /// <summary>
        /// Gets or sets the Parameter.
        /// </summary>
        /// <value>The parameter.</value>
        [JsonProperty(PropertyName = "parameter", NullValueHandling = NullValueHandling.Ignore)]
        public SpComfortIndex Parameter { get; set; }
    }
}
