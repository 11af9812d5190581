/*
 * Holds the room that sits under JSON key "0" once deserialized.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
    /// <summary>
    /// Class RoomZeroConstellationResponse.
    /// </summary>
    public class RoomZeroConstellationResponse
    {
        /// <summary>
        /// The attribute lets Json.NET fill this non-public property.
        /// </summary>
        [JsonProperty(PropertyName = "0")]
        internal ConstellationRoom Room { get; set; }
    }
}
