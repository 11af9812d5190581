/*
 * Display card for a user or a company as JSON: name, initials, description, a colour value and a
 * company flag.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class UserCard
    {
        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("isCompany")]
        public bool IsCompany { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("initials")]
        public string Initials { get; set; }

        [JsonProperty("color")]
        public string Color { get; set; }
    }
}
