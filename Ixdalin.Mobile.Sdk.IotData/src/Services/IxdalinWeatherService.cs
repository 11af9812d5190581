/*
 * Wraps a Refit client for the weather API. The constructor builds the client once, with
 * camel-cased property names and with null values left out of serialized content. Each public
 * method passes its arguments straight to the matching API call and awaits it through the
 * inherited ApiRequest.
 */
using Refit;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    internal class IxdalinWeatherService : BaseService, IIxdalinWeatherService
    {
        private readonly IIxdalinWeatherServiceApi _api;

        public IxdalinWeatherService()
        {
            var settings = new RefitSettings(new NewtonsoftJsonContentSerializer(new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                DefaultValueHandling = DefaultValueHandling.Include,
                ContractResolver = new CamelCasePropertyNamesContractResolver()
            }));

            // The client is created here and kept for the service's lifetime, so both request
            // methods share one client and one set of serializer settings.
            _api = RestServiceFactory.CreateService<IIxdalinWeatherServiceApi>(ApiConfigurationConstants.IxdalinWeatherService, settings);
        }

        public async Task<WeatherStatusResponse> GetWeatherStatusAsync(string latitude, string longitude)
        {
            return await ApiRequest(_api.GetWeatherStatusAsync(latitude, longitude)).ConfigureAwait(false);
        }

        public async Task<WeatherGeocodeResponse> GetGeocodeAsync(string countryCode, string postalCode, string city = null)
        {
            // City defaults to null and is passed on unchanged, so callers can look up a place by
            // country and postal code alone.
            return await ApiRequest(_api.GetGeocodeAsync(countryCode, postalCode, city)).ConfigureAwait(false);
        }
    }
}
