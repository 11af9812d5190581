/*
 * Adds title, first name, last name, phone number and address to ApplicationUser, each notifying
 * through SetProperty. The inherited FullName and Initials are separate properties and are not
 * derived here from FirstName and LastName.
 */
namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class UserProfile : ApplicationUser
    {
        private Address _address;
        private string _firstName;
        private string _lastName;
        private string _phoneNumber;
        private string _title;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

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
