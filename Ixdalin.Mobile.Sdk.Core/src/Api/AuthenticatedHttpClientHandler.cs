/*
 * HTTP handler at the network end of the chain for authenticated clients. It adds the configured
 * language, subscription key and API version to each request, then fetches a bearer token through
 * a callback before sending. A 401 response still goes back to the caller, and it is also
 * broadcast as UserUnauthorizedEvent so other parts of the app can react.
 */
using Prism.Events;
using Ixdalin.Mobile.Sdk.Core.Events;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.Core.Api
{
    internal class AuthenticatedHttpClientHandler : HttpClientHandler
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ApiConfiguration _configuration;
        private readonly Func<Task<string>> _getToken;

        public AuthenticatedHttpClientHandler(ApiConfiguration configuration, Func<Task<string>> getToken, IEventAggregator eventAggregator)
        {
            _configuration = configuration;
            // The token callback is required because every send awaits it. The event aggregator
            // may be null.
            _getToken = getToken ?? throw new ArgumentNullException(nameof(getToken));
            _eventAggregator = eventAggregator;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
            CancellationToken cancellationToken)
        {
            request.Headers.Add(ApiHeaders.AcceptLanguage, _configuration.Language);
            request.Headers.Add(ApiHeaders.ApiKey, _configuration.Key);
            request.Headers.Add(ApiHeaders.ApiVersion, _configuration.Version);

            // The token is fetched again for each request, so a callback that refreshes tokens
            // takes effect on the next send without rebuilding the client.
            var token = await _getToken();

            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            var responseMessage = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);

            // With no aggregator supplied, a 401 is simply returned and nothing is published.
            if (responseMessage?.StatusCode == HttpStatusCode.Unauthorized)
            {
                _eventAggregator?.GetEvent<UserUnauthorizedEvent>().Publish();
            }

            return responseMessage;
        }
    }
}
