/*
 * Fluent test builder for Country, defaulting to the TestData Belgium id, name and code BE;
 * AsAfghanistan swaps in the Afghanistan set.
 */
namespace Ixdalin.Mobile.Core.Testing.Builders
{
    using System;
    using Sdk.Core.Models;

    public class CountryBuilder
    {
        private readonly Country _entity;

        public CountryBuilder()
        {
            _entity = new Country
            {
                Id = TestData.Countries.Belgium.CountryId,
                Name = TestData.Countries.Belgium.CountryName,
                Code = TestData.Countries.Belgium.CountryCode
            };
        }

        public CountryBuilder WithId(Guid id)
        {
            _entity.Id = id;
            return this;
        }

        public CountryBuilder WithName(string name)
        {
            _entity.Name = name;
            return this;
        }

        public CountryBuilder WithCode(string code)
        {
            _entity.Code = code;
            return this;
        }

        /// <summary>
        /// Overwrites all three fields together, so values set earlier with WithId, WithName or
        /// WithCode are lost; call those afterwards to change one field of the Afghanistan set.
        /// </summary>
        public CountryBuilder AsAfghanistan()
        {
            _entity.Id = TestData.Countries.Afghanistan.CountryId;
            _entity.Name = TestData.Countries.Afghanistan.CountryName;
            _entity.Code = TestData.Countries.Afghanistan.CountryCode;

            return this;
        }
        public Country Build()
        {
            return _entity;
        }
    }
}
