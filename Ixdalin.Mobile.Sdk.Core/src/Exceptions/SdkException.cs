/*
 * Status-code exception that also carries a response body of any type T, which can be replaced
 * after construction.
 */
using System.Net;
using System.Net.Http;

namespace Ixdalin.Mobile.Sdk.Core.Exceptions
{
    public class SdkException<T> : AbstractSdkException
    {
        public SdkException(HttpRequestMessage message, HttpMethod httpMethod, HttpStatusCode statusCode,
            T responseContent)
            : base(message, httpMethod, statusCode)
        {
            ResponseContent = responseContent;
        }

        public T ResponseContent { get; set; }
    }
}
