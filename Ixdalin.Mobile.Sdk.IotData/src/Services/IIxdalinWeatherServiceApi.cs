/*
 * Internal Refit interface for the weather service. Status takes coordinates in the path.
 * Geocoding sends query keys renamed by AliasAs, giving country_code, postal_code and city_name.
 */
using System.Threading.Tasks;
using Refit;
using Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
	[Headers("Accept: application/json")]
	interface IIxdalinWeatherServiceApi
	{
		[Get("/v2/weather/status/{latitude}/{longitude}")]
		Task<WeatherStatusResponse> GetWeatherStatusAsync(string latitude, string longitude);

		[Get("/v2/geocode")]
		Task<WeatherGeocodeResponse> GetGeocodeAsync([AliasAs("country_code")] [Query] string countryCode, [AliasAs("postal_code")][Query] string postalCode, [AliasAs("city_name")][Query] string cityName = null);
	}
}
