using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Services;
/// <summary>
/// Reads country and city reference data for address entry, using a client that sends no
/// authentication.
/// </summary>
public class CountryService : BaseService, ICountryService
{
    /// <summary>
    /// City search is fixed to this ISO country code, so only Belgian cities are returned.
    /// </summary>
    private const string CountryCodeBelgium = "BE";

    private readonly ICountryApi _myLioCountryApi;

    public CountryService()
    {
        // Uses the default Newtonsoft settings because the country and city payloads need no
        // polymorphic handling.
        _myLioCountryApi = RestServiceFactory.CreateUnAuthenticatedService<ICountryApi>(ApiConfigurationConstants.Mylio, new Refit.RefitSettings
        {
            ContentSerializer = new Refit.NewtonsoftJsonContentSerializer()
        });
    }

    /// <summary>
    ///     Get all countries
    /// </summary>
    /// <returns>All countries</returns>
    public async Task<List<Country>?> GetCountriesSortedByCodeAsync()
    {
        return await ApiRequest<List<Country>?>(_myLioCountryApi.GetCountriesSortedByCodeAsync()).ConfigureAwait(false);
    }

    /// <summary>
    ///     Get all countries
    /// </summary>
    /// <returns>All countries</returns>
    public async Task<List<Country>?> GetCountriesSortedByNameAsync()
    {
        return await ApiRequest<List<Country>?>(_myLioCountryApi.GetCountriesSortedByNameAsync()).ConfigureAwait(false);
    }

    /// <summary>
    ///     Search cities in belgium
    /// </summary>
    /// <param name="request">The request parameters</param>
    /// <param name="cancellationToken">A cancellationToken </param>
    /// <returns>The paged list result of the found cities</returns>
    public async Task<CityPagedList?> SearchCitiesForBelgiumAsync(PagedRequest request, CancellationToken cancellationToken)
    {
        // The token is passed through to the request, so cancelling it aborts the search.
        return await ApiRequest<CityPagedList?>(_myLioCountryApi.SearchCitiesForCountryAsync(CountryCodeBelgium, request, cancellationToken)).ConfigureAwait(false);
    }
}
