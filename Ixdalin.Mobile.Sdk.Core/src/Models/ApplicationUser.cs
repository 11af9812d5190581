/*
 * Bindable user record. FullName, EmailAddress and Initials raise change notifications through
 * Prism's SetProperty only when the value actually changes, while Id is a plain property that
 * notifies nothing.
 */
using System;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class ApplicationUser : Prism.Mvvm.BindableBase
    {
        private string _initials;
        private string _fullName;
        private string _emailAddress;

        public Guid Id { get; set; }

        public string FullName
        {
            get => _fullName;
            set
            {
                SetProperty(ref _fullName, value);
            }
        }

        public string EmailAddress
        {
            get => _emailAddress;
            set
            {
                SetProperty(ref _emailAddress, value);
            }
        }

        public string Initials
        {
            get => _initials;
            set => SetProperty(ref _initials, value);
        }
    }
}
