/*
 * Bindable company details. Every property except Id goes through SetProperty, which stores the
 * value and raises PropertyChanged only when it differs from the current one. Address notifies
 * only when the whole object is replaced; this class does not report edits made inside it.
 */
using System;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class CompanyProfile : Prism.Mvvm.BindableBase
    {
        private string _companyName;
        private string _vatNumber;
        private string _email;
        private string _phoneNumber;
        private Address _address;

        public Guid Id { get; set; }

        public string CompanyName
        {
            get => _companyName;
            set => SetProperty(ref _companyName, value);
        }

        public string VatNumber
        {
            get => _vatNumber;
            set => SetProperty(ref _vatNumber, value);
        }

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        public string PhoneNumber
        {
            get => _phoneNumber;
            set => SetProperty(ref _phoneNumber, value);
        }

        public Address Address
        {
            get => _address;
            set => SetProperty(ref _address, value);
        }
    }
}
