/*
 * Compares two Address values field by field once ObjectExtensions.CompareNull has settled the
 * cases where one or both are null. City and Country are compared through their Id, name and code
 * or postal code rather than by reference, so two separately built addresses with matching values
 * count as equal.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using static Ixdalin.Mobile.Sense.Logic.Extensions.ObjectExtensions;

namespace Ixdalin.Mobile.Sense.Logic.Extensions
{
    public static class AddressExtensions
    {
        #region "Public Methodes"
        public static bool ValuesEqual(this Address address, Address newAddress)
        {
            switch (address.CompareNull(newAddress))
            {
                case NullComparisonStateEnum.BOTH_NULL:
                    return true;
                case NullComparisonStateEnum.SINGLE_NULL:
                    return false;
            }

            // City and Country may be null on either side; the null-conditional then yields null
            // for each field, so a missing City matches another missing City without throwing.
            bool isSameCity = address.City?.Id == newAddress.City?.Id &&
                              address.City?.Name == newAddress.City?.Name &&
                              address.City?.PostalCode == newAddress.City?.PostalCode;

            bool isSameCountry = address.Country?.Id == newAddress.Country?.Id &&
                                 address.Country?.Code == newAddress.Country?.Code &&
                                 address.Country?.Name == newAddress.Country?.Name;

            return isSameCity &&
                   isSameCountry &&
                   address.Id == newAddress.Id &&
                   address.Street == newAddress.Street &&
                   address.HouseNumber == newAddress.HouseNumber &&
                   address.PoBox == newAddress.PoBox;
        }
        #endregion
    }
}
