/*
 * Newtonsoft.Json writes each property under the key in its JsonProperty attribute, and Address
 * becomes a nested object whose keys its own class sets.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    /// <summary>
    /// Company block of an installer's registration request.
    /// </summary>
    internal class UserRegistrationCompany
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("vatNumber")]
        public string VatNumber { get; set; }

        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }

        [JsonProperty("telephone")]
        public string Telephone { get; set; }

        /// <summary>
        /// No NullValueHandling is set here, so a null Address is still written as a key with a
        /// null value.
        /// </summary>
        [JsonProperty("address")]
        public Address Address { get; set; }
    }
}
