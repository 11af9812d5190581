using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
    /// <summary>
    /// Class EnableResponse.
    /// </summary>
    public class EnableResponse
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="EnableResponse" /> is enable.
        /// </summary>
        /// <value><c>true</c> if enable; otherwise, <c>false</c>.</value>
        [JsonProperty(PropertyName = "enable")]
        public bool Enable { get; set; }
    }
}
