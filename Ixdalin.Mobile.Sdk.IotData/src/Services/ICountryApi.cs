/*
 * Refit contract for country lists, sorted by name or by code, and for a paged city search inside
 * one country.
 */
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Models;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    using Refit;

    [Headers("Accept: application/json")]
    internal interface ICountryApi
    {
        /// <summary>
        /// Every call here adds HttpClientHandler.Logging: false next to the interface Accept
        /// header.
        /// </summary>
        [Get("/api/countries")]
        [Headers("HttpClientHandler.Logging: false")]
        Task<List<Country>> GetCountriesSortedByNameAsync();

        [Get("/api/countries/by-code")]
        [Headers("HttpClientHandler.Logging: false")]
        Task<List<Country>> GetCountriesSortedByCodeAsync();

        /// <summary>
        /// The token lets the caller cancel the search request while it is in flight.
        /// </summary>
        [Post("/api/countries/{countryIdentifier}/cities/search")]
        [Headers("HttpClientHandler.Logging: false")]
        Task<CityPagedList> SearchCitiesForCountryAsync(string countryIdentifier, [Body]PagedRequest request, CancellationToken cancellationToken);
    }
}
