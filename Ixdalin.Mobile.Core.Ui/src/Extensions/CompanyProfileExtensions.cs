/*
 * Compares two company profiles by value: two nulls are equal and one null is unequal. Otherwise
 * the nested address goes through AddressExtensions.ValuesEqual and the remaining fields are
 * compared directly.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Ui.Extensions;

public static class CompanyProfileExtensions
{
    public static bool ValuesEqual(this CompanyProfile companyProfile, CompanyProfile newCompanyProfile)
    {
        switch (companyProfile.CompareNull(newCompanyProfile))
        {
            case ObjectExtensions.NullComparisonStateEnum.BOTH_NULL:
                return true;
            case ObjectExtensions.NullComparisonStateEnum.SINGLE_NULL:
                return false;
        }
        
        // The address comparison handles nulls itself, so two profiles whose addresses are both
        // null still compare equal.
        return companyProfile.Address.ValuesEqual(newCompanyProfile.Address) &&
               companyProfile.CompanyName == newCompanyProfile.CompanyName && 
               companyProfile.Email == newCompanyProfile.Email &&
               companyProfile.Id == newCompanyProfile.Id && 
               companyProfile.PhoneNumber == newCompanyProfile.PhoneNumber && 
               companyProfile.VatNumber == newCompanyProfile.VatNumber;
    }
}
