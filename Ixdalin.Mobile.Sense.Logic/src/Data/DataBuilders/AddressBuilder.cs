/*
 * Supplies one fixed sample Address with a preset city, country, street, house number and PO box.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.Logic.Data.DataBuilders;

internal class AddressBuilder
{
    private readonly Address _builderObject = new()
    {
        City = new City
        {
            Id = new Guid("fd9747be-242c-4e3e-b287-6d4736c690ca"),
            Name = "Exampleville",
            PostalCode = "9999"
        },
        Country = new Country
        {
            Id = new Guid("f2b9fb2e-ecc5-4c92-a304-5751a74b629e"),
            Code = "BE",
            Name = "Belgium"
        },
        HouseNumber = "99",
        PoBox = "A1",
        Street = "DefaultStreet"
    };

    public Address Build()
    {
        // Returns the same instance on every call, so a change made by one caller is seen by every
        // later caller of this builder.
        return _builderObject;
    }
}
