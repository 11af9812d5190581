/*
 * Country as JSON; its name travels under "countryName", and its id is a non-nullable Guid.
 */
using Newtonsoft.Json;
using System;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class Country
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("countryName")]
        public string Name { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }
    }
}
