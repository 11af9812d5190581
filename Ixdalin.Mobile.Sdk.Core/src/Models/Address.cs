/*
 * Postal address model read from and written to JSON by Newtonsoft.Json. The attributes fix the
 * camel-case wire names, and country and city travel as nested objects rather than as ids.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class Address
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("street")]
        public string Street { get; set; }

        [JsonProperty("houseNumber")]
        public string HouseNumber { get; set; }

        [JsonProperty("poBox")]
        public string PoBox { get; set; }

        [JsonProperty("country")]
        public Country Country { get; set; }

        [JsonProperty("city")]
        public City City { get; set; }
    }
}
