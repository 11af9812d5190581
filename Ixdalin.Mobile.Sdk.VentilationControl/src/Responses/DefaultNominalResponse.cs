using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
    /// <summary>
    /// Class DefaultNominalResponse.
    /// </summary>
    public class DefaultNominalResponse
    {
        /// <summary>
        /// Gets or sets the room.
        /// </summary>
        /// <value>The room.</value>
        [JsonProperty(PropertyName = "room")]
        public string Room { get; set; }

        /// <summary>
        /// Gets or sets the nominal.
        /// </summary>
        /// <value>The flow rate.</value>
        [JsonProperty(PropertyName = "nominal")]
        public int Nominal { get; set; }
    }
}
