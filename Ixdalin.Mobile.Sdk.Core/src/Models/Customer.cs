/*
 * Customer name and id read from JSON, with the id kept as a string.
 */
using Newtonsoft.Json;
using System;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class Customer
    {
        [JsonProperty("name")]
        public String Name { get; set; }
        [JsonProperty("id")]
        public String Id { get; set; }
    }
}
