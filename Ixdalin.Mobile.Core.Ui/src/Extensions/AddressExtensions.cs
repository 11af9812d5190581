/*
 * Compares two addresses by value so callers can tell whether anything changed, not merely whether
 * the reference did. Two nulls count as equal and one null as unequal; otherwise the city, country
 * and address fields are compared one by one.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Ui.Extensions;

public static class AddressExtensions
{
    public static bool ValuesEqual(this Address address, Address newAddress)
    {
        switch (address.CompareNull(newAddress))
        {
            case ObjectExtensions.NullComparisonStateEnum.BOTH_NULL:
                return true;
            case ObjectExtensions.NullComparisonStateEnum.SINGLE_NULL:
                return false;
        }

        // Null-conditional access means a null City, or a null Country, on both sides compares as
        // equal here.
        return address.City?.Id == newAddress.City?.Id &&
               address.City?.Name == newAddress.City?.Name &&
               address.City?.PostalCode == newAddress.City?.PostalCode &&
               address.Country?.Id == newAddress.Country?.Id &&
               address.Country?.Code == newAddress.Country?.Code &&
               address.Country?.Name == newAddress.Country?.Name &&
               address.Id == newAddress.Id &&
               address.Street == newAddress.Street &&
               address.HouseNumber == newAddress.HouseNumber &&
               address.PoBox == newAddress.PoBox;
    }
}
