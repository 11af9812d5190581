using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Models;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    /// <summary>
    /// Public country service; city search is exposed only for one fixed country.
    /// </summary>
    public interface ICountryService
    {
        /// <summary>
        /// Get all country names sorted by name
        /// </summary>
        /// <returns></returns>
        Task<List<Country>> GetCountriesSortedByNameAsync();

        /// <summary>
        /// Get all countries sorted by cout code
        /// </summary>
        /// <returns></returns>
        Task<List<Country>> GetCountriesSortedByCodeAsync();

        /// <summary>
        /// Search Cities for Belgium Async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<CityPagedList> SearchCitiesForBelgiumAsync(PagedRequest request, CancellationToken cancellationToken = default);
    }
}
