/*
 * Company details exchanged with camelCase JSON keys: name fills CompanyName, emailAddress fills
 * Email and telephone fills PhoneNumber.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class CompanyDto
    {
        [JsonProperty("name")]
        public string CompanyName { get; set; }

        [JsonProperty("vatNumber")]
        public string VatNumber { get; set; }

        [JsonProperty("emailAddress")]
        public string Email { get; set; }

        [JsonProperty("telephone")]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Nested Address object, which stays null when the address key is missing.
        /// </summary>
        [JsonProperty("address")]
        public Address Address { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        public CompanyDto() 
        { 
        }
    }
}
