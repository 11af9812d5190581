/*
 * Validation failure body with optional arrays of errors and warnings, each item a code and
 * message; either array stays null when the JSON omits it.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.Core.Api
{
    public class ValidationErrorResponse
    {
        [JsonProperty("errors")]
        public ValidationItem[]? Errors { get; set; }
        
        [JsonProperty("warnings")]
        public ValidationItem[]? Warnings { get; set; }
        
        public class ValidationItem
        {
            [JsonProperty("code")]
            public string? Code { get; set; }
            
            [JsonProperty("message")]
            public string? Message { get; set; }
        }
    }
}
