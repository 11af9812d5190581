using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
    /// <summary>
    /// Class ConstellationSensorHeapInfoResponse.
    /// </summary>
    public class ConstellationSensorHeapInfoResponse : BaseSensorResponse
    {
        /// <summary>
        /// Gets or sets the Parameter.
        /// </summary>
        /// <value>The parameter.</value>
        [JsonProperty(PropertyName = "parameter")]
        public SpHeapInfo Parameter { get; set; }
    }
}
