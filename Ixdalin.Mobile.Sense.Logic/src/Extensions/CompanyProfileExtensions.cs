/*
 * Compares two CompanyProfile objects by value: the shared null check settles the null cases, then
 * the nested Address goes through AddressExtensions.ValuesEqual and the remaining contact and
 * identity fields are compared directly.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using static Ixdalin.Mobile.Sense.Logic.Extensions.ObjectExtensions;

namespace Ixdalin.Mobile.Sense.Logic.Extensions
{
    public static class CompanyProfileExtensions
    {
        #region "Public Methodes"
        public static bool ValuesEqual(this CompanyProfile companyProfile, CompanyProfile newCompanyProfile)
        {
            switch (companyProfile.CompareNull(newCompanyProfile))
            {
                case NullComparisonStateEnum.BOTH_NULL:
                    return true;
                case NullComparisonStateEnum.SINGLE_NULL:
                    return false;
            }

            // Address uses its own ValuesEqual, which also handles a null Address on either side,
            // so a profile without an address equals only another profile without one.
            return
                companyProfile.Address.ValuesEqual(newCompanyProfile.Address) &&
                companyProfile.CompanyName == newCompanyProfile.CompanyName &&
                companyProfile.Email == newCompanyProfile.Email &&
                companyProfile.Id == newCompanyProfile.Id &&
                companyProfile.PhoneNumber == newCompanyProfile.PhoneNumber &&
                companyProfile.VatNumber == newCompanyProfile.VatNumber;
        }
        #endregion
    }
}
