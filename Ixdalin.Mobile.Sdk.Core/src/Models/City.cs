/*
 * City entry as JSON with a nullable id, so a city can be sent or received without one.
 */
using Newtonsoft.Json;
using System;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class City
    {
        [JsonProperty("id")]
        public Guid? Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("postalCode")]
        public string PostalCode { get; set; }
    }
}
