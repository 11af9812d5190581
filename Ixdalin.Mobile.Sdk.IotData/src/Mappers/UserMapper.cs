/*
 * Converts between user and company DTOs and the SDK's profile models, and builds registration
 * request payloads. Profiles and companies map both ways, but the reverse user mapping leaves Card
 * unset, so Initials does not travel back. Installer registration reuses the plain user
 * registration and then adds a company section.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;
using System;

namespace Ixdalin.Mobile.Sdk.IotData.Mappers
{
    internal static class UserMapper
    {
        /// <summary>
        /// Reads Card.Initials directly, so a DTO whose Card is null throws NullReferenceException.
        /// </summary>
        public static ApplicationUser ToModel(this UserDto source)
        {
            return new ApplicationUser
            {
                Id           = source.Id,
                FullName     = source.FullName,
                EmailAddress = source.Email,
                Initials     = source.Card.Initials
            };
        }

        /// <summary>
        /// Uses the same Card dereference as ToModel, and copies the full contact set that
        /// ToUserDto writes back.
        /// </summary>
        public static UserProfile ToUserProfile(this UserDto source)
        {
            return new UserProfile()
            {
                Id = source.Id,
                Title = source.Title,
                FirstName = source.FirstName,
                LastName = source.LastName,
                FullName = source.FullName,
                EmailAddress = source.Email,
                Initials = source.Card.Initials,
                PhoneNumber = source.PhoneNumber,
                Address = source.Address
            };
        }

        /// <summary>
        /// new Guid(string) throws FormatException on text not in a Guid format and
        /// ArgumentNullException on null. ToCompanyDto writes the Id back in hyphenated form, so
        /// braced or unhyphenated input comes back as different text.
        /// </summary>
        public static CompanyProfile ToCompanyProfile(this CompanyDto source)
        {
            return new CompanyProfile
            {
                CompanyName = source.CompanyName,
                Email       = source.Email,
                Address     = source.Address,
                Id          = new Guid(source.Id),
                PhoneNumber = source.PhoneNumber,
                VatNumber   = source.VatNumber,
            };
        }

        public static CompanyDto ToCompanyDto(this CompanyProfile companyProfile)
        {
            return new CompanyDto()
            {
                Address     = companyProfile.Address,
                CompanyName = companyProfile.CompanyName,
                Email       = companyProfile.Email,
                Id          = companyProfile.Id.ToString(),
                PhoneNumber = companyProfile.PhoneNumber,
                VatNumber   = companyProfile.VatNumber
            };
        }

        /// <summary>
        /// Card is left unset, so the DTO built here carries no Initials.
        /// </summary>
        public static UserDto ToUserDto(this UserProfile userProfile)
        {
            return new UserDto()
            {
                Id          = userProfile.Id,
                Title       = userProfile.Title,
                FirstName   = userProfile.FirstName,
                LastName    = userProfile.LastName,
                FullName    = userProfile.FullName,
                Email       = userProfile.EmailAddress,
                PhoneNumber = userProfile.PhoneNumber,
                Address     = userProfile.Address
            };
        }

        /// <summary>
        /// Origin is sent as the enum's description text. Password and RepeatPassword are copied as
        /// given, and no comparison happens here.
        /// </summary>
        public static Models.UserRegistrationRequest ToRegistrationRequest(this UserRegistration userRegistration, Models.UserRegistrationOrigin origin)
        {

            return new Models.UserRegistrationRequest()
            {
                RegistrationRequestCompanyUser = new Models.UserRegistrationCompanyUser(){
                    FirstName = userRegistration.FirstName,
                    LastName = userRegistration.LastName,
                    EmailAddress = userRegistration.EmailAddress,
                    RegistrationUserAccount = new Models.UserRegistrationUserAccount(){
                        Password = userRegistration.Password,
                        PasswordRepeat = userRegistration.RepeatPassword
                    }
                },
                Origin = origin.GetDescription()
            };
        }

        public static Models.UserRegistrationRequest ToRegistrationRequest(this InstallerRegistration installerRegistration, Models.UserRegistrationOrigin origin)
        {
            // The cast selects the UserRegistration overload, so this method does not call itself.
            // The result is then extended with company fields.
            var userRegistrationReq = ((UserRegistration) installerRegistration).ToRegistrationRequest(origin);

            userRegistrationReq.RegistrationRequestCompany = new Models.UserRegistrationCompany()
            {
                Name = installerRegistration.CompanyName,
                VatNumber = installerRegistration.Vat,
                EmailAddress = installerRegistration.CompanyEmailAddress,
                Telephone = installerRegistration.Phone,
                Address = installerRegistration.Address
            };

            return userRegistrationReq;
        }
    }
}
