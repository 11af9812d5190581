/*
 * Decides whether two user profiles hold the same user-facing data. Two nulls count as equal and a
 * single null as unequal, and only then are the fields compared.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Ui.Extensions
{
    public static  class UserProfileExtensions
    {
        public static bool ValuesEqual(this UserProfile userProfile, UserProfile newUserProfile)
        {
            // CompareNull classifies the pair: BOTH_NULL returns true and SINGLE_NULL returns
            // false. Any other result leaves the switch for the field-by-field check. There the
            // address uses its own ValuesEqual and the other fields use ==, and the && chain stops
            // at the first mismatch.
            switch (userProfile.CompareNull(newUserProfile))
            {
                case ObjectExtensions.NullComparisonStateEnum.BOTH_NULL:
                    return true;
                case ObjectExtensions.NullComparisonStateEnum.SINGLE_NULL:
                    return false;
            }

            // we purposely ignore certain values here.
            // which values are updated server-side and are of no interest to us
            return userProfile.Address.ValuesEqual(newUserProfile.Address) &&
                   userProfile.EmailAddress == newUserProfile.EmailAddress &&
                   userProfile.FirstName == newUserProfile.FirstName &&
                   userProfile.LastName == newUserProfile.LastName &&
                   userProfile.FullName == newUserProfile.FullName &&
                   userProfile.Id == newUserProfile.Id &&
                   userProfile.Initials == newUserProfile.Initials &&
                   userProfile.PhoneNumber == newUserProfile.PhoneNumber &&
                   userProfile.Title == newUserProfile.Title;
        }
    }
}
