using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
    /// <summary>
    /// Class CddResponse.
    /// </summary>
    public class CddResponse
    {
        /// <summary>
        /// Gets or sets the cdd version.
        /// </summary>
        /// <value>The cdd version.</value>
        [JsonProperty(PropertyName = "cdd_version")]
        public string CddVersion { get; set; }
    }
}
