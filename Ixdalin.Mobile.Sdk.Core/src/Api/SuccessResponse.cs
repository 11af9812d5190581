/*
 * Generic result body: a success flag and an optional message, both from JSON.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.Core.Api
{
    public class SuccessResponse
    {
        [JsonProperty("success")]
        public bool Success { get; set; }
        
        [JsonProperty("message")]
        public string? Message { get; set; }
    }
}
