/*
 * Fluent test builder for Address that starts from the TestData street and house number and from
 * fresh CityBuilder and CountryBuilder results, so a default address has Exampleton and Belgium.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Testing.Builders
{
    public class AddressBuilder
    {
        private readonly Address _entity;

        public AddressBuilder()
        {
            _entity = new Address
            {
                Street = TestData.Address.Street,
                HouseNumber = TestData.Address.HouseNumber,
                City = new CityBuilder().Build(),
                Country = new CountryBuilder().Build()
            };
        }

        public AddressBuilder WithAddress(string street, string houseNumber)
        {
            _entity.Street = street;
            _entity.HouseNumber = houseNumber;

            return this;
        }

        public AddressBuilder WithCity(City city)
        {
            _entity.City = city;
            return this;
        }
        public AddressBuilder WithCountry(Country country)
        {
            _entity.Country = country;
            return this;
        }
        /// <summary>
        /// Returns the same Address on each call, so later With calls also change an address
        /// already returned.
        /// </summary>
        public Address Build()
        {
            return _entity;
        }
    }
}
