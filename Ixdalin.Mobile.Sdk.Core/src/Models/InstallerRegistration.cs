/*
 * Adds company name, company email, phone, VAT number and address to user registration, each
 * raising change notifications through SetProperty. AreRequiredFieldsComplete is inherited
 * unchanged, so it checks none of these company fields.
 */
namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class InstallerRegistration : UserRegistration
    {
        private string _companyName;
        private string _companyEmailAddress;
        private string _phone;
        private string _vat;
        private Address _address;

        public string CompanyName
        {
            get => _companyName;
            set => SetProperty(ref _companyName, value);
        }

        public string CompanyEmailAddress
        {
            get => _companyEmailAddress;
            set => SetProperty(ref _companyEmailAddress, value);
        }

        public string Vat
        {
            get => _vat;
            set => SetProperty(ref _vat, value);
        }

        public string Phone
        {
            get => _phone;
            set => SetProperty(ref _phone, value);
        }

        public Address Address
        {
            get => _address;
            set => SetProperty(ref _address, value);
        }
    }
}
