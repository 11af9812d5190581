namespace Ixdalin.Mobile.Sense.Logic.Managers
{
    using Sdk.IotData.Services;
    using Sdk.Core.Logging;
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;

    /// <summary>
    /// Class to test connectivity towards certain routes.
    /// </summary>
    public class ConnectivityManager : Interfaces.IConnectivityManager
    {
        private const string UpStatus = "UP";

        /// <summary>
        /// Address probed for internet access (a setting, so runs on one machine can point it at a
        /// local listener).
        /// </summary>
        public static string InternetProbeUrl { get; set; } = "http://www.google.com";

        private readonly IDataService _dataService;
        private readonly ILogger _logger;
        private readonly HttpClient _httpClient;

        public ConnectivityManager(IDataService dataService, ILogger logger)
        {
            _dataService = dataService;
            _httpClient = new HttpClient();
            // A three second timeout keeps the check short on poor networks.
            _httpClient.Timeout = TimeSpan.FromSeconds(3);
            _logger = logger;
        }

        public async Task<bool> HasValidInternetConnectionAsync()
        {
            try
            {
                // test here, instead of our own URL because sometimes cloudflare messes with our site, and it gives operation cancelled from server.
                var response = await _httpClient.GetAsync(InternetProbeUrl);
                return response.IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                _logger.LogInfo("Internet connection check failed");
                _logger.LogError(ex);
            }

            return false;
        }

        public async Task<bool> CanConnectToIxdalinServerAsync()
        {
            try
            {
                var response = await _dataService.GetDatabaseHealthStatusAsync();
                // The server counts as reachable only when its health status equals UP, ignoring
                // case; any exception yields false.
                return string.Equals(response.Status, UpStatus, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                _logger.LogInfo("Failed to connect to Ixdalin server");
                _logger.LogError(ex);
            }

            return false;
        }
    }
}
