/*
 * Fluent test builder for City, defaulting to the TestData city id, the name Exampleton and postal
 * code 1000.
 */
namespace Ixdalin.Mobile.Core.Testing.Builders
{
    using System;
    using Ixdalin.Mobile.Sdk.Core.Models;

    public class CityBuilder
    {
        private readonly City _entity;

        public CityBuilder()
        {
            _entity = new City
            {
                Id = TestData.Address.CityId,
                Name = TestData.Address.CityName,
                PostalCode = TestData.Address.PostalCode
            };
        }
        /// <summary>
        /// The id is nullable, so WithId(null) builds a City without an id.
        /// </summary>
        public CityBuilder WithId(Guid? id)
        {
            _entity.Id = id;
            return this;
        }

        public CityBuilder WithName(string name)
        {
            _entity.Name = name;
            return this;
        }

        public CityBuilder WithPostalCode(string postalCode)
        {
            _entity.PostalCode = postalCode;
            return this;
        }
        /// <summary>
        /// Returns the same City on each call; later changes show on it.
        /// </summary>
        public City Build()
        {
            return _entity;
        }
    }
}
