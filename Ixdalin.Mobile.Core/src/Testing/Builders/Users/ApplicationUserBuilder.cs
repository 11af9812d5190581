/*
 * Fluent test builder for ApplicationUser whose constructor routes its defaults through the With
 * methods.
 */
namespace Ixdalin.Mobile.Core.Testing.Builders.Users
{
    using System;
    using Ixdalin.Mobile.Sdk.Core.Models;

    public class ApplicationUserBuilder
    {
        private readonly ApplicationUser _entity;

        /// <summary>
        /// Only the Id varies between builders; the full name "First Last", the email address and
        /// the initials "FL" are fixed, so tests needing distinct users must override them.
        /// </summary>
        public ApplicationUserBuilder()
        {
            _entity = new ApplicationUser();

            WithId(Guid.NewGuid());
            WithFullName("First Last");
            WithEmailAddress("first.last@mail.example");
            WithInitials("FL");
        }

        public ApplicationUserBuilder WithId(Guid id)
        {
            _entity.Id = id;
            return this;
        }

        public ApplicationUserBuilder WithFullName(string fullName)
        {
            _entity.FullName = fullName;
            return this;
        }

        public ApplicationUserBuilder WithEmailAddress(string emailAddress)
        {
            _entity.EmailAddress = emailAddress;
            return this;
        }

        public ApplicationUserBuilder WithInitials(string initials)
        {
            _entity.Initials = initials;
            return this;
        }

        /// <summary>
        /// Returns the same instance on each call.
        /// </summary>
        public ApplicationUser Build()
        {
            return _entity;
        }
    }
}
