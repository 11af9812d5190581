using Ixdalin.Mobile.Sdk.Core.Logging;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.Core.Api
{
    /// <summary>
    /// A DelegatingHandler that logs requests and responses using an upstream
    /// ILogger.
    /// </summary>
    public class HttpLoggingHandler : DelegatingHandler
    {
        /// <summary>
        /// Used without null checks in SendAsync, so it must be set.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Matched as substrings of the lowercased Content-Type, so "text" also covers "text/plain"
        /// and "text/csv".
        /// </summary>
        private readonly string[] _stringContentTypes = new[] { "html", "text", "xml", "json", "txt", "x-www-form-urlencoded" };

        /// <summary>
        /// Construct the handler using given logger and inner handler.
        /// </summary>
        /// <param name="logger">
        /// The upstream logger this handler will output responses and requests to.
        /// </param>
        /// <param name="innerHandler">
        /// The inner handler which is responsible for processing the HTTP
        /// response messages.
        /// </param>
        public HttpLoggingHandler(ILogger logger, HttpMessageHandler innerHandler = null)
            : base(innerHandler ?? new HttpClientHandler())
        {
            _logger = logger;
        }

        /// <summary>
        /// This implementation of SendAsync() will log the incoming request and the
        /// corresponding response using its ILogger instance. If the content type indicates
        /// a textual content or if the content is a StringContent, then it will log the
        /// raw text data of the request/response. Binary data is not logged, however, its
        /// content headers are.
        /// </summary>
        /// <param name="request">
        /// The <see cref="HttpRequestMessage" /> that originated from the <see cref="HttpClient" />.
        /// </param>
        /// <param name="cancellationToken">
        /// Cancellation token to cancel the request.
        /// </param>
        /// <returns>Returns the <see cref="HttpResponseMessage" />.</returns>
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // A shared id ties the request lines to the response lines when calls interleave.
            var requestId = Guid.NewGuid().ToString();
            var msg = $"[{requestId} - Request]";

            _logger.LogTrace($"{msg}========Start==========");
            _logger.LogTrace($"{msg} {request.Method} {request.RequestUri.PathAndQuery} {request.RequestUri.Scheme}/{request.Version}");
            _logger.LogTrace($"{msg} Host: {request.RequestUri.Scheme }://{request.RequestUri.Host}");

            var hideContentLogs = false;
            // A "false" value, compared case-insensitively, keeps body text out of the log. The
            // headers are still logged.
            if (request.Headers != null && request.Headers.TryGetValues("HttpClientHandler.Logging", out var headerValues))
            {
                hideContentLogs = headerValues.Contains("false", StringComparer.InvariantCultureIgnoreCase);
            }

            // Removed before sending, so this marker header never reaches the server.
            request.Headers?.Remove("HttpClientHandler.Logging");
            if (request.Content != null)
            {
                foreach (var header in request.Content.Headers)
                {
                    _logger.LogTrace($"{msg} {header.Key}: {string.Join(", ", header.Value)}");
                }

                // Only string content or a textual Content-Type is read. Binary bodies are logged
                // by their content headers alone.
                if (request.Content is StringContent || IsTextBasedContentType(request.Headers) || IsTextBasedContentType(request.Content.Headers))
                {
                    var result = await request.Content.ReadAsStringAsync();
                    if (!hideContentLogs)
                    {
                        _logger.LogTrace($"{msg} Content:");
                        _logger.LogTrace($"{msg} {result}");
                    }
                    else
                    {
                        _logger.LogTrace($"{msg} Skipped content.");
                    }
                }
            }

            // The timing covers the inner handlers too, including token retrieval when this wraps
            // the authenticated handler.
            var startTime = DateTime.Now;
            var response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            var duration = DateTime.Now - startTime;

            // Calls taking 1 second or more are also reported at info level, with the same id.
            if (duration.TotalSeconds >= 1)
            {
                _logger.LogInfo($"{msg} {request.Method} {request.RequestUri?.PathAndQuery} {request.RequestUri?.Scheme}/{request.Version} took {duration}");
            }

            _logger.LogTrace($"{msg} Duration: {duration}");
            _logger.LogTrace($"{msg}==========End==========");

            msg = $"[{requestId} - Response]";
            _logger.LogTrace($"{msg}=========Start=========");

            // Prints the request scheme uppercased with the response version, e.g. "HTTPS/1.1 200
            // OK".
            _logger.LogTrace($"{msg} {request.RequestUri.Scheme.ToUpper()}/{response.Version} {(int)response.StatusCode} {response.ReasonPhrase}");

            if (response.Content != null)
            {
                foreach (var header in response.Content.Headers)
                {
                    _logger.LogTrace($"{msg} {header.Key}: {string.Join(", ", header.Value)}");
                }

                if (response.Content is StringContent || IsTextBasedContentType(response.Headers) || IsTextBasedContentType(response.Content.Headers))
                {
                    var result = await response.Content.ReadAsStringAsync();
                    if (!hideContentLogs)
                    {
                        _logger.LogTrace($"{msg} Content:");
                        _logger.LogTrace($"{msg} {result}");
                    }
                    else
                    {
                        _logger.LogTrace($"{msg} Skipped content.");
                    }
                }
            }

            _logger.LogTrace($"{msg}==========End==========");
            return response;
        }

        /// <summary>
        /// Null headers or a missing Content-Type yield false.
        /// </summary>
        private bool IsTextBasedContentType(HttpHeaders headers)
        {
            if (headers == null)
                return false;

            if (!headers.TryGetValues("Content-Type", out var values))
                return false;

            // Values are joined and lowercased, so "Application/JSON; charset=utf-8" matches
            // "json".
            var header = string.Join(" ", values).ToLowerInvariant();

            if (_stringContentTypes.Any(t => header.Contains(t)))
                return true;

            return false;
        }
    }
}
