using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
    /// <summary>
    /// Class BoostResponse.
    /// </summary>
    public class BoostResponse
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="BoostResponse" /> is enable.
        /// </summary>
        /// <value><c>true</c> if enable; otherwise, <c>false</c>.</value>
        [JsonProperty(PropertyName = "enable")]
        public bool Enable { get; set; }

        /// <summary>
        /// Gets or sets the level.
        /// </summary>
        /// <value>The level.</value>
        [JsonProperty(PropertyName = "level")]
        public float Level { get; set; }

        /// <summary>
        /// Gets or sets the timeout.
        /// </summary>
        /// <value>The timeout.</value>
        [JsonProperty(PropertyName = "timeout")]
        public int Timeout { get; set; }

        /// <summary>
        /// Gets or sets the remaining.
        /// </summary>
        /// <value>The remaining.</value>
        [JsonProperty(PropertyName = "remaining")]
        public int Remaining { get; set; }

        /// <summary>
        /// Gets or sets the default level.
        /// </summary>
        /// <value>The default level.</value>
        [JsonProperty(PropertyName = "default_level")]
        public float DefaultLevel { get; set; }

        /// <summary>
        /// Gets or sets the default timeout.
        /// </summary>
        /// <value>The default timeout.</value>
        [JsonProperty(PropertyName = "default_timeout")]
        public int DefaultTimeout { get; set; }
    }
}
