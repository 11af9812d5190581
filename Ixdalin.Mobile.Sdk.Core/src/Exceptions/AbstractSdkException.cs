/*
 * Status-code exception that also keeps the request message and the HTTP method. Its message is
 * the generic status text built by the base class.
 */
using System.Net;
using System.Net.Http;

namespace Ixdalin.Mobile.Sdk.Core.Exceptions
{
    public abstract class AbstractSdkException : BaseSdkStatusCodeException
    {
        protected AbstractSdkException(HttpRequestMessage message, HttpMethod httpMethod, HttpStatusCode statusCode)
            : base(statusCode)
        {
            RequestMessage = message;
            HttpMethod = httpMethod;
        }

        public HttpRequestMessage RequestMessage { get; }

        public HttpMethod HttpMethod { get; }
    }
}
