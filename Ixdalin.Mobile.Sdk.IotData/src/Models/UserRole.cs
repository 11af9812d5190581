/*
 * A user's role entry with a user id and name parts, read from camelCase JSON.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class UserRole
    {
        [JsonProperty("role")]
        public string Role { get; set; }

        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("userFirstName")]
        public string UserFirstName { get; set; }

        /// <summary>
        /// The userLastName key maps to UserLastname, spelled with a lower-case n.
        /// </summary>
        [JsonProperty("userLastName")]
        public string UserLastname { get; set; }

        [JsonProperty("userFullName")]
        public string UserFullName { get; set; }

        public UserRole() 
        { 
        }
    }
}
