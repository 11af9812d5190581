using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
    /// <summary>
    /// Class ConstellationSensorAvocResponse.
    /// </summary>
    public class ConstellationSensorAvocResponse : BaseSensorResponse
    {
        /// <summary>
        /// Gets or sets the Parameter.
        /// </summary>
        /// <value>The parameter.</value>
        [JsonProperty(PropertyName = "parameter", NullValueHandling = NullValueHandling.Ignore)]
        public SpAvoc Parameter { get; set; }
    }
}
