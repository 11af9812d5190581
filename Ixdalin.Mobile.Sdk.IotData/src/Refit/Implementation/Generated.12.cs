/*
 * Forwards the two calls of the weather service interface to Refit. Each call packs its string
 * arguments into an object array, fetches the matching delegate by name and parameter types, and
 * invokes it on Client. The public and explicit versions of each call share one body shape and one
 * lookup key.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Api;
using Ixdalin.Mobile.Sdk.IotData.Models.AtmosChange;
using Ixdalin.Mobile.Sdk.IotData.Models.ChangeLogs;
using Ixdalin.Mobile.Sdk.IotData.Models.GraphData;
using Ixdalin.Mobile.Sdk.IotData.Requests;
using Ixdalin.Mobile.Sdk.IotData.Requests.Common;
using Ixdalin.Mobile.Sdk.IotData.Responses;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService;
using Refit;

namespace Refit.Implementation {
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
[global::System.Diagnostics.DebuggerNonUserCode]
[global::Ixdalin.Mobile.Sdk.IotDataRefitInternalGenerated.Preserve]
[global::System.Reflection.Obfuscation(Exclude=true)]
[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
partial class Generated  {
    /// <summary>
    /// Implements IIxdalinWeatherServiceApi for weather status and geocoding.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::Ixdalin.Mobile.Sdk.IotDataRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    class IxdalinMobileSdkIotDataServicesIIxdalinWeatherServiceApi : global::Ixdalin.Mobile.Sdk.IotData.Services.IIxdalinWeatherServiceApi
    {
        /// <summary>
        /// Shared by all four members; nothing in this class caches the delegates it returns.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;
        public System.Net.Http.HttpClient Client { get; }

        public IxdalinMobileSdkIotDataServicesIIxdalinWeatherServiceApi(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        
        /// <summary>
        /// Coordinates arrive as strings, so the caller decides their format, and no parsing,
        /// rounding or culture handling happens here. For example, "52.37" and "4.89" go into the
        /// array unchanged as elements zero and one.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService.WeatherStatusResponse> GetWeatherStatusAsync(string latitude, string longitude)
        {
            var arg_latitude_0 = latitude;
            var arg_longitude_1 = longitude;
            var arguments = new object[] { arg_latitude_0, arg_longitude_1 };
            // Two string types identify the overload. Moving the interface to numeric coordinates
            // would require changing this array and the one in the explicit member.
            var func = requestBuilder.BuildRestResultFuncForMethod("GetWeatherStatusAsync", new Type[] { typeof(string), typeof(string)  });
            return (Task<Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService.WeatherStatusResponse>)func(Client, arguments);
        }
        
        /// <summary>
        /// Takes three strings in the order country code, postal code, city. A null value is kept
        /// as a null element, and the request builder decides how it appears in the request.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService.WeatherGeocodeResponse> GetGeocodeAsync(string countryCode, string postalCode, string cityName)
        {
            var arg_countryCode_0 = countryCode;
            var arg_postalCode_1 = postalCode;
            var arg_cityName_2 = cityName;
            var arguments = new object[] { arg_countryCode_0, arg_postalCode_1, arg_cityName_2 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetGeocodeAsync", new Type[] { typeof(string), typeof(string), typeof(string)  });
            // The cast is valid only while the declared result type matches the interface's return
            // type.
            return (Task<Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService.WeatherGeocodeResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit member for callers holding the interface type; it mirrors the public method
        /// line for line.
        /// </summary>
        Task<Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService.WeatherStatusResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IIxdalinWeatherServiceApi.GetWeatherStatusAsync(string latitude, string longitude)
        {
            var arg_latitude_0 = latitude;
            var arg_longitude_1 = longitude;
            var arguments = new object[] { arg_latitude_0, arg_longitude_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetWeatherStatusAsync", new Type[] { typeof(string), typeof(string)  });
            return (Task<Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService.WeatherStatusResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Uses the same three-string packing as the public geocode method. The method-name string
        /// is not checked at compile time, so a typo fails only when the call runs.
        /// </summary>
        Task<Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService.WeatherGeocodeResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IIxdalinWeatherServiceApi.GetGeocodeAsync(string countryCode, string postalCode, string cityName)
        {
            var arg_countryCode_0 = countryCode;
            var arg_postalCode_1 = postalCode;
            var arg_cityName_2 = cityName;
            var arguments = new object[] { arg_countryCode_0, arg_postalCode_1, arg_cityName_2 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetGeocodeAsync", new Type[] { typeof(string), typeof(string), typeof(string)  });
            return (Task<Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService.WeatherGeocodeResponse>)func(Client, arguments);
        }
    }
}
}
