/*
 * Registration builder for InstallerRegistration that adds a fixed company name, email, VAT number
 * and a default AddressBuilder address to the base defaults.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Testing.Builders.Users
{
    public class InstallerRegistrationBuilder : RegistrationBuilder<InstallerRegistration>
    {
        protected override void Initialize()
        {
            // Base defaults are applied first, then the company info; this runs from the base
            // constructor.
            base.Initialize();

            WithCompanyInfo();
        }

        public InstallerRegistrationBuilder WithCompanyInfo()
        {
            _entity.CompanyEmailAddress = "company@email.address";
            _entity.CompanyName = "Ixdalin";
            _entity.Address =new AddressBuilder().Build();
            _entity.Vat = "BE0123456789";

            return this;
        }
    }
}
