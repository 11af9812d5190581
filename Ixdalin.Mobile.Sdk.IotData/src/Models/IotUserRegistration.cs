/*
 * Request and response shapes for user registration and password reset. InvitedUser and
 * SaveRegistrationRequestForDevice invite users to one device by string id,
 * SaveRegistrationRequestForHardwareUnit assigns users roles on hardware units, and the internal
 * UserRegistrationRequest nests a company, a company user with an account, and a list of hardware
 * unit entries. Several properties are read from JSON keys with other names, so renaming a
 * property does not change the wire format but changing a JsonProperty string does.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class InvitedUser
    {
        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        /// <summary>
        /// The JSON emailAddress field becomes Email.
        /// </summary>
        [JsonProperty("emailAddress")]
        public string Email { get; set; }
    }

    public class SaveRegistrationRequestForDevice
    {
        [JsonProperty("origin")]
        public string Origin { get; set; }

        [JsonProperty("users")]
        public IEnumerable<InvitedUser> Users { get; set; }

        [JsonProperty("deviceId")]
        public string DeviceId { get; set; }
    }

    /// <summary>
    /// No JsonProperty attributes here, so the property names themselves are the JSON keys.
    /// </summary>
    public class SaveRegistrationRequestForHardwareUnit
    {
        public string Origin { get; set; }

        public IEnumerable<UserDto> Users { get; set; }

        /// <summary>
        /// Each entry pairs a hardware unit GUID with a role string and serializes as an object
        /// with Key and Value fields.
        /// </summary>
        public IList<KeyValuePair<Guid, string>> HardwareUnitRoles { get; set; }
    }

    /// <summary>
    /// Internal body for a forgotten-password request.
    /// </summary>
    internal class UserForgotPassword
    {
        [JsonProperty("emailAddress")]
        public string Email { get; set; }

        /// <summary>
        /// The JSON forUserPortal flag becomes LinkToUserPortal and reads as false when absent.
        /// </summary>
        [JsonProperty("forUserPortal")]
        public bool LinkToUserPortal { get; set; }
    }

    internal class UserRegistrationCompanyUser
    {
        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }

        [JsonProperty("telephone")]
        public string Telephone { get; set; }

        /// <summary>
        /// Nests the password pair in a registrationUserAccount object rather than on the user
        /// itself.
        /// </summary>
        [JsonProperty("registrationUserAccount")]
        public UserRegistrationUserAccount RegistrationUserAccount { get; set; }

        [JsonProperty("fullName")]
        public string FullName { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }
    }

    /// <summary>
    /// One hardware unit entry of a registration request, with its own id, the unit id and a role
    /// string.
    /// </summary>
    internal class UserRegistrationComponent
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// The JSON hardwareUnitId field is exposed as ComponentId.
        /// </summary>
        [JsonProperty("hardwareUnitId")]
        public string ComponentId { get; set; }

        [JsonProperty("role")]
        public string Role { get; set; }
    }

    internal class UserRegistrationRequest
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("origin")]
        public string Origin { get; set; }

        [JsonProperty("existingUserId")]
        public string ExistingUserId { get; set; }

        [JsonProperty("registrationRequestCompany")]
        public UserRegistrationCompany RegistrationRequestCompany { get; set; }

        [JsonProperty("registrationRequestCompanyUser")]
        public UserRegistrationCompanyUser RegistrationRequestCompanyUser { get; set; }

        /// <summary>
        /// The JSON registrationRequestHardwareUnits array is exposed as
        /// RegistrationRequestComponents.
        /// </summary>
        [JsonProperty("registrationRequestHardwareUnits")]
        public UserRegistrationComponent[] RegistrationRequestComponents { get; set; }
    }

    /// <summary>
    /// Holds a password and its repeat as two separate strings; nothing in this class compares
    /// them.
    /// </summary>
    internal class UserRegistrationUserAccount
    {
        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("passwordRepeat")]
        public string PasswordRepeat { get; set; }
    }
}
