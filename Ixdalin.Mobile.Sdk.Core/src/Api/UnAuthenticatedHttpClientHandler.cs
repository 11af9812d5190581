/*
 * Network-end handler for clients without a token. It adds the configured language, subscription
 * key and API version headers to each request. After the flag has been set, it also adds a
 * no-cache, no-store, must-revalidate Cache-Control header once before sending.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.Core.Api
{
    internal class UnAuthenticatedHttpClientHandler : HttpClientHandler
    {
        private readonly ApiConfiguration _configuration;

        public UnAuthenticatedHttpClientHandler(ApiConfiguration configuration)
        {
            _configuration = configuration;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            request.Headers.Add(ApiHeaders.AcceptLanguage, _configuration.Language);
            request.Headers.Add(ApiHeaders.ApiKey, _configuration.Key);
            request.Headers.Add(ApiHeaders.ApiVersion, _configuration.Version);
            if (_configuration.AddOneTimeNoCacheHeaders)
            {
                request.Headers.CacheControl = new CacheControlHeaderValue
                {
                    NoCache = true,
                    NoStore = true,
                    MustRevalidate = true
                };
                // The flag is cleared on the shared configuration object, so the no-cache headers
                // go out on one request only, across all clients built from this configuration.
                _configuration.AddOneTimeNoCacheHeaders = false;
            }

            return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
        }
    }
}
