/*
 * Public contract for weather status by latitude and longitude strings, and for geocoding from
 * country and postal codes with an optional third value.
 */
using System.Threading.Tasks;
using Refit;
using Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
	public interface IIxdalinWeatherService
	{
		Task<WeatherStatusResponse> GetWeatherStatusAsync(string latitude, string longitude);
		Task<WeatherGeocodeResponse> GetGeocodeAsync(string countryCode, string postalCode, string country = null);
    }
}
