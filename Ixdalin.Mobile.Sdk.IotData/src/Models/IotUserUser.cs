/*
 * Describes a user: names, email, Address, UserCard, role flags, registration state, culture,
 * title, phone number and company memberships, each with a UserCompany holding just a name. The
 * flags are plain bools, so any flag missing from the JSON reads as false.
 */
using System;
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class UserCompany
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class UserDto
    {
        /// <summary>
        /// Id has no JsonProperty, so it binds to an Id key, matched case-insensitively when
        /// reading; a missing value leaves Guid.Empty.
        /// </summary>
        public Guid Id { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("fullName")]
        public string FullName { get; set; }

        /// <summary>
        /// The JSON emailAddress field becomes Email.
        /// </summary>
        [JsonProperty("emailAddress")]
        public string Email { get; set; }

        [JsonProperty("address")]
        public Address Address { get; set; }

        [JsonProperty("card")]
        public UserCard Card { get; set; }

        [JsonProperty("isSuperUser")]
        public bool IsSuperUser { get; set; }

        [JsonProperty("isCompanyAdmin")]
        public bool IsCompanyAdmin { get; set; }

        [JsonProperty("isTrustedOwner")]
        public bool IsTrustedOwner { get; set; }

        [JsonProperty("hasActiveRegistrationRequest")]
        public bool HasActiveRegistrationRequest { get; set; }

        /// <summary>
        /// Kept as a string, unlike Id, which is a Guid.
        /// </summary>
        [JsonProperty("adminCompanyUserId")]
        public string AdminCompanyUserId { get; set; }

        [JsonProperty("culture")]
        public string Culture { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// The JSON telephone field becomes PhoneNumber.
        /// </summary>
        [JsonProperty("telephone")]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Array of companies, each read as a UserCompany with only its name.
        /// </summary>
        [JsonProperty("companies")]
        public UserCompany[] Companies { get; set; }
    }
}
