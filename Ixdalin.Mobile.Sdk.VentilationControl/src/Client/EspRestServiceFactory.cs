namespace Ixdalin.Mobile.Sdk.VentilationControl.Client
{
    using System;
    using System.Net.Http;
    using Refit;

    /// <summary>
    /// Builds the Refit clients of a unit's local API at http://{IpAddress}. The API key the unit
    /// handed out on the knock travels on every request in the X-API-KEY header; without a key
    /// (before pairing) the header is left out.
    /// </summary>
    internal static class EspRestServiceFactory
    {
        public const string ApiKeyHeader = "X-API-KEY";

        /// <summary>
        /// The device JSON uses the Newtonsoft attributes of the request and response classes.
        /// </summary>
        private static readonly RefitSettings Settings = new RefitSettings(new NewtonsoftJsonContentSerializer());

        public static T CreateClient<T>(IHttpClientFactory httpClientFactory, ESPApiConfiguration configuration)
        {
            var client = httpClientFactory.CreateClient(nameof(EspRestServiceFactory));
            client.BaseAddress = new Uri(configuration.Url);
            if (!string.IsNullOrEmpty(configuration.ApiKey))
            {
                client.DefaultRequestHeaders.Add(ApiKeyHeader, configuration.ApiKey);
            }

            return RestService.For<T>(client, Settings);
        }
    }
}
