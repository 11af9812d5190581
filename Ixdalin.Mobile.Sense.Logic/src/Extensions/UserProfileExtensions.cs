/*
 * Compares two UserProfile instances member by member. CompareNull settles the null cases before
 * any member is read: two nulls count as equal and a single null as unequal. Addresses are
 * compared through their own ValuesEqual extension.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.Logic.Extensions;

public static class UserProfileExtensions
{
    public static bool ValuesEqual(this UserProfile userProfile, UserProfile newUserProfile)
    {
        switch (userProfile.CompareNull(newUserProfile))
        {
            case ObjectExtensions.NullComparisonStateEnum.BOTH_NULL:
                return true;
            case ObjectExtensions.NullComparisonStateEnum.SINGLE_NULL:
                return false;
            case ObjectExtensions.NullComparisonStateEnum.BOTH_NOT_NULL:
                break;
        }

        // Only the members listed here take part, and && stops at the first one that differs; a
        // member later added to UserProfile is not compared until it is added to this chain.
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
