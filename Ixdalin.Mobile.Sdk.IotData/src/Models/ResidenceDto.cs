using Newtonsoft.Json;
using System;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    /// <summary>
    /// Residence as listed for the current user; ResidenceDetailsDto adds its units, rooms and devices.
    /// </summary>
    public class ResidenceDto
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("lastModifiedDate")]
        public string LastModifiedDate { get; set; }
    }
}
