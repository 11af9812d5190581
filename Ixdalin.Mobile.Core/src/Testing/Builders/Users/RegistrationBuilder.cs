/*
 * Test builders for registration and profile models. RegistrationBuilder fills a new T through a
 * virtual Initialize called from its constructor, so a subclass can add defaults after the base
 * ones. Each builder gets a unique key, so names, email addresses and passwords differ between
 * builders. UserProfileBuilder keeps FullName in step with the first and last names whenever
 * either changes.
 */
namespace Ixdalin.Mobile.Core.Testing.Builders.Users
{
    using System;
    using Ixdalin.Mobile.Sdk.Core.Models;

    public class RegistrationBuilder<T>
        where T : UserRegistration, new()
    {
        /// <summary>
        /// Protected so that subclasses such as InstallerRegistrationBuilder can set fields that
        /// the base With methods do not cover.
        /// </summary>
        protected readonly T _entity;

        public RegistrationBuilder()
        {
            _entity = new T();
            // This virtual call comes from the constructor, so an override runs before the
            // subclass constructor body and cannot rely on fields that constructor sets.
            Initialize();
        }

        protected virtual void Initialize()
        {
            var key = Guid.NewGuid().ToString();
            var password = $"@{key}!";

            WithFirstName(key);
            WithLastName("SDK");
            WithEmailAddress($"{key}-sdktest@mail.example");
            WithPassword(password, password);
            WithTermsChecked(true);
            WithPrivacyChecked(true);
        }

        /// <summary>
        /// The With methods return RegistrationBuilder&lt;T&gt; rather than the subclass, so a
        /// chain loses subclass methods such as WithCompanyInfo; call those first.
        /// </summary>
        public virtual RegistrationBuilder<T> WithFirstName(string firstName)
        {
            _entity.FirstName = firstName;
            return this;
        }

        public RegistrationBuilder<T> WithLastName(string lastName)
        {
            _entity.LastName = lastName;
            return this;
        }

        public RegistrationBuilder<T> WithEmailAddress(string emailAddress)
        {
            _entity.EmailAddress = emailAddress;
            return this;
        }

        public RegistrationBuilder<T> WithPassword(string password, string repeatPassword)
        {
            _entity.Password = password;
            _entity.RepeatPassword = repeatPassword;

            return this;
        }

        public RegistrationBuilder<T> WithTermsChecked(bool isChecked)
        {
            _entity.TermsChecked = isChecked;
            return this;
        }

        public RegistrationBuilder<T> WithPrivacyChecked(bool isChecked)
        {
            _entity.PrivacyChecked = isChecked;
            return this;
        }

        public T Build()
        {
            return _entity;
        }
    }
}
namespace Ixdalin.Mobile.Core.Testing.Builders.Users
{
    using System;
    using Ixdalin.Mobile.Sdk.Core.Models;

    public class UserProfileBuilder
    {
        private readonly UserProfile _entity;

        public UserProfileBuilder()
        {
            _entity = new UserProfile();
            WithId(Guid.NewGuid());
            WithFirstName("First");
            WithLastName("Last");
            WithEmailAddress("first.last@mail.example");
        }

        public UserProfileBuilder WithId(Guid id)
        {
            _entity.Id = id;
            return this;
        }

        public UserProfileBuilder WithFirstName(string firstName)
        {
            _entity.FirstName = firstName;
            // Recomputes FullName from both parts. With LastName still null, "First" gives "First
            // " because concatenation treats null as empty, and WithLastName("Last") then gives
            // "First Last".
            _entity.FullName = _entity.FirstName + " " + _entity.LastName;
            return this;
        }

        public UserProfileBuilder WithLastName(string lastName)
        {
            _entity.LastName = lastName;
            _entity.FullName = _entity.FirstName + " " + _entity.LastName;
            return this;
        }

        public UserProfileBuilder WithFullName(string fullName)
        {
            // Sets FullName directly; a later WithFirstName or WithLastName recomputes and
            // replaces it.
            _entity.FullName = fullName;
            return this;
        }

        public UserProfileBuilder WithEmailAddress(string emailAddress)
        {
            _entity.EmailAddress = emailAddress;
            return this;
        }

        public UserProfileBuilder WithPhoneNumber(string phoneNumber)
        {
            _entity.PhoneNumber = phoneNumber;
            return this;
        }

        public UserProfileBuilder WithAddress(Address address)
        {
            _entity.Address = address;
            return this;
        }

        public UserProfileBuilder WithInitials(string initials)
        {
            _entity.Initials = initials;
            return this;
        }

        public UserProfile Build()
        {
            return _entity;
        }
    }
}
