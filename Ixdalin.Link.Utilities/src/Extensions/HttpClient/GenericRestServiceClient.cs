namespace Ixdalin.Link.Utilities.Extensions.HttpClient
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Generic Rest Service Client
    /// </summary>
    public class GenericRestServiceClient : IDisposable
    {
        /// <summary>
        /// One HttpClient is kept for the life of this object and disposed in Dispose.
        /// </summary>
        private readonly System.Net.Http.HttpClient _client;
        /// <summary>
        /// Holds the host URIs (scheme, host and port) whose lease timeout has been set, so each is
        /// done once; it is also the lock object.
        /// </summary>
        private readonly HashSet<Uri> _endpoints;

        /// <summary>
        /// Generic Rest Service Client Constructor
        /// </summary>
        /// <param name="defaultRequestHeaders">Default Request Headers</param>
        /// <param name="handler">Http Message Handler</param>
        /// <param name="disposeHandler">Dispose Handler Indication</param>
        /// <param name="timeout">Request Timeout</param>
        /// <param name="maxResponseContentBufferSize">Max Response Content Buffer Size</param>
        public GenericRestServiceClient(IDictionary<string, string> defaultRequestHeaders = null, HttpMessageHandler handler = null, bool disposeHandler = true, TimeSpan? timeout = null, ulong? maxResponseContentBufferSize = null)
        {
            // With a supplied handler, disposeHandler decides whether disposing the client also
            // disposes the handler.
            _client = handler is null ? new System.Net.Http.HttpClient() : new System.Net.Http.HttpClient(handler, disposeHandler);

            AddDefaultHeaders(defaultRequestHeaders);
            AddRequestTimeout(timeout);
            AddMaxResponseBufferSize(maxResponseContentBufferSize);

            // Set after the helpers, which use only _client.
            _endpoints = new HashSet<Uri>();
        }

        /// <summary>
        /// Default Request Headers
        /// </summary>
        public IDictionary<string, string> DefaultRequestHeaders => _client.DefaultRequestHeaders.ToDictionary(x => x.Key, x => x.Value.First());

        /// <summary>
        /// Timeout
        /// </summary>
        public TimeSpan Timeout => _client.Timeout;

        /// <summary>
        /// Max Response Content Buffer Size
        /// </summary>
        public uint MaxResponseContentBufferSize => (uint)_client.MaxResponseContentBufferSize;

        /// <summary>
        /// Endpoints
        /// </summary>
        public Uri[] Endpoints
        {
            // Returns a copy under the lock so callers can enumerate while other threads add.
            get
            {
                lock (_endpoints)
                {
                    return _endpoints.ToArray();
                }
            }
        }

        /// <summary>
        /// Asynchronously sends an HTTP request as an asynchronous operation.
        /// </summary>
        /// <param name="message">The HTTP request message to send to the server</param>
        /// <returns>The task object representing the asynchronous operation</returns>
        public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage message)
        {
            // Every send records its URI before the request.
            AddConnectionLeaseTimeout(message.RequestUri);

            return await _client.SendAsync(message);
        }

        /// <summary>
        /// Asynchronously sends an HTTP request as an asynchronous operation.
        /// </summary>
        /// <param name="message">The HTTP request message to send to the server.</param>
        /// <param name="cToken">A cancellation token to cancel the operation</param>
        /// <returns>The task object representing the asynchronous operation</returns>
        public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage message, CancellationToken cToken)
        {
            AddConnectionLeaseTimeout(message.RequestUri);

            return await _client.SendAsync(message, cToken);
        }

        /// <summary>
        /// Asynchronously sends an HTTP request as an asynchronous operation.
        /// </summary>
        /// <param name="message">The HTTP request message to send to the server</param>
        /// <param name="option">An HTTP completion option value that indicates when the operation should be considered completed</param>
        /// <returns>The task object representing the asynchronous operation</returns>
        public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage message, HttpCompletionOption option)
        {
            AddConnectionLeaseTimeout(message.RequestUri);

            return await _client.SendAsync(message, option);
        }

        /// <summary>
        /// Asynchronously sends an HTTP request as an asynchronous operation.
        /// </summary>
        /// <param name="message">The HTTP request message to send to the server</param>
        /// <param name="option">An HTTP completion option value that indicates when the operation should be considered completed</param>
        /// <param name="cToken">The cancellation token to cancel the operation</param>
        /// <returns>The task object representing the asynchronous operation</returns>
        public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage message, HttpCompletionOption option, CancellationToken cToken)
        {
            AddConnectionLeaseTimeout(message.RequestUri);

            return await _client.SendAsync(message, option, cToken);
        }

        /// <summary>
        /// Sends a POST request to the specified URI as an asynchronous operation.
        /// </summary>
        /// <param name="apiUri">The URI the request is sent to</param>
        /// <param name="content">The HTTP request content sent to the server</param>
        /// <returns>The task object representing the asynchronous operation</returns>
        public async Task<HttpResponseMessage> PostAsync(Uri apiUri, HttpContent content)
        {
            AddConnectionLeaseTimeout(apiUri);

            return await _client.PostAsync(apiUri, content);
        }

        /// <summary>
        /// Posts Json As Async
        /// </summary>
        /// <param name="apiUri">Api Uri</param>
        /// <param name="dtoAsJson">Object as Json</param>
        /// <returns>Json Http Response</returns>
        public async Task<HttpResponseMessage> PostAsJsonAsync(Uri apiUri, string dtoAsJson)
        {
            AddConnectionLeaseTimeout(apiUri);

            var stringContent = new StringContent(dtoAsJson, Encoding.UTF8, "application/json");
            return await _client.PostAsync(apiUri, stringContent);
        }

        /// <summary>
        /// Puts Json As Async
        /// </summary>
        /// <param name="apiUri">Api Uri</param>
        /// <param name="dtoAsJson">Object as Json</param>
        /// <returns>Json Http Response</returns>
        public async Task<HttpResponseMessage> PutAsJsonAsync(Uri apiUri, string dtoAsJson)
        {
            AddConnectionLeaseTimeout(apiUri);

            var stringContent = new StringContent(dtoAsJson, Encoding.UTF8, "application/json");
            return await _client.PutAsync(apiUri, stringContent);
        }

        /// <summary>
        /// Patches Json As Async
        /// </summary>
        /// <param name="apiUri">Api Uri</param>
        /// <param name="dtoAsJson">Object as Json</param>
        /// <returns>Json Http Response</returns>
        public async Task<HttpResponseMessage> PatchAsync(Uri apiUri, string dtoAsJson)
        {
            // PATCH is sent through SendAsync with a hand-built request.
            var requestMessage = new HttpRequestMessage(new HttpMethod("PATCH"), apiUri);
            requestMessage.Content = new StringContent(dtoAsJson, Encoding.UTF8, "application/json");

            AddConnectionLeaseTimeout(requestMessage.RequestUri);

            return await _client.SendAsync(requestMessage);
        }

        /// <summary>
        /// Clears Endpoints
        /// </summary>
        public void ClearEndpoints()
        {
            // After clearing, the next call to each URI sets its lease timeout again.
            lock (_endpoints)
            {
                _endpoints.Clear();
            }
        }

        /// <inheritdoc />
        public void CancelPendingRequests()
        {
            _client.CancelPendingRequests();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _client.Dispose();
            
            lock (_endpoints)
            {
                _endpoints.Clear();
            }
        }

        /// <summary>
        /// Add validates header names and values and throws on invalid ones.
        /// </summary>
        private void AddDefaultHeaders(IDictionary<string, string> headers)
        {
            if (headers is null)
            {
                return;
            }

            foreach (KeyValuePair<string, string> header in headers)
            {
                // For a duplicate key the value is added again; the DefaultRequestHeaders getter
                // shows only the first.
                _client.DefaultRequestHeaders.Add(header.Key, header.Value);
            }
        }

        private void AddRequestTimeout(TimeSpan? timeout)
        {
            if (!timeout.HasValue)
            {
                return;
            }

            _client.Timeout = timeout.Value;
        }

        private void AddMaxResponseBufferSize(ulong? size)
        {
            if (!size.HasValue)
            {
                return;
            }

            // A size above long.MaxValue wraps negative, and HttpClient rejects values that are
            // not positive.
            _client.MaxResponseContentBufferSize = (long)size.Value;
        }

        private void AddConnectionLeaseTimeout(Uri endpoint)
        {
            lock (_endpoints)
            {
                // The set keys on scheme, host and port, as the setting applies per host.
                var hostUri = new Uri(endpoint.GetLeftPart(UriPartial.Authority));
                if (_endpoints.Contains(hostUri))
                {
                    return;
                }

                var servicePoint = ServicePointManager.FindServicePoint(hostUri);
                // The lease timeout is 60000 ms, one minute.
                servicePoint.ConnectionLeaseTimeout = (int)TimeSpan.FromMinutes(1).TotalMilliseconds;
                _endpoints.Add(hostUri);
            }
        }
    }
}
