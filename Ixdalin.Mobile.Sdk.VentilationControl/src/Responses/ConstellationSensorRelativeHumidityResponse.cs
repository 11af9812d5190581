using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
    /// <summary>
    /// Class ConstellationSensorRelativeHumidityResponse.
    /// </summary>
    public class ConstellationSensorRelativeHumidityResponse : BaseSensorResponse
    {
        /// <summary>
        /// Gets or sets the parameter.
        /// </summary>
        /// <value>
        /// The parameter.
        /// </value>
        [JsonProperty(PropertyName = "parameter", NullValueHandling = NullValueHandling.Ignore)]
        public SpRelativeHumidity Parameter { get; set; }
    }
}
