/*
 * Bindable sign-up form state: first and last name, email, password and its repeat, plus the terms
 * and privacy checkboxes, each raising change notifications through SetProperty.
 * AreRequiredFieldsComplete reports whether the five text fields are filled in.
 */
using Prism.Mvvm;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class UserRegistration : BindableBase
    {
        private bool _privacyChecked;
        private string _lastName;
        private string _firstName;
        private string _emailAddress;
        private string _password;
        private string _repeatPassword;
        private bool _termsChecked;

        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }

        public string LastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value);
        }

        public string EmailAddress
        {
            get => _emailAddress;
            set => SetProperty(ref _emailAddress, value);
        }

        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        public string RepeatPassword
        {
            get => _repeatPassword;
            set => SetProperty(ref _repeatPassword, value);
        }

        public bool TermsChecked
        {
            get => _termsChecked;
            set => SetProperty(ref _termsChecked, value);
        }

        public bool PrivacyChecked
        {
            get => _privacyChecked;
            set => SetProperty(ref _privacyChecked, value);
        }

        public bool AreRequiredFieldsComplete()
        {
            // True only when all five text fields contain at least one non-whitespace character.
            // It does not compare Password with RepeatPassword or look at the checkboxes, so
            // FirstName "  " gives false while mismatched passwords still give true.
            return !(string.IsNullOrWhiteSpace(FirstName) ||
                     string.IsNullOrWhiteSpace(LastName) ||
                     string.IsNullOrWhiteSpace(EmailAddress) ||
                     string.IsNullOrWhiteSpace(Password) ||
                     string.IsNullOrWhiteSpace(RepeatPassword));
        }
    }
}
