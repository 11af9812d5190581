namespace Ixdalin.Mobile.Core.Mocking
{
    using System.Net.Http;
    using System.Threading.Tasks;
    using Refit;

    public class MockHttpRequest
    {
        private readonly IMockyApi _mockyApi;

        /// <summary>
        /// Address of the delay service (a setting; its default is the Mocky API).
        /// </summary>
        public static string BaseAddress { get; set; } = "https://www.mocky.io/";

        public MockHttpRequest()
        {
            _mockyApi = RestService.For<IMockyApi>(BuildHttpClient());
        }

        /// <summary>
        /// The delay is in milliseconds and is sent to the delay service, so the task completes
        /// after roughly that long plus network time.
        /// </summary>
        public async Task Get(int delay = 1000)
        {
            await _mockyApi.Get(delay).ConfigureAwait(false);
        }

        /// <summary>
        /// Creates a HttpClient pointing to the Mocky API
        /// </summary>
        private HttpClient BuildHttpClient()
        {
            // Passing false leaves the handler undisposed when the client is disposed. Each
            // MockHttpRequest creates its own client.
            var httpClient = new HttpClient(new HttpClientHandler(), false)
            {
                BaseAddress = new System.Uri(BaseAddress)
            };

            return httpClient;
        }
    }
}
