/*
 * Adds an HTTP status code to SDK exceptions. Callers either supply their own message, with or
 * without an inner exception, or let a generic message be built from the code.
 */
using System.Net;

namespace Ixdalin.Mobile.Sdk.Core.Exceptions
{
    public abstract class BaseSdkStatusCodeException : BaseSdkException
    {
        protected BaseSdkStatusCodeException(HttpStatusCode statusCode)
            : base(CreateMessage(statusCode))
        {
            StatusCode = statusCode;
        }

        protected BaseSdkStatusCodeException(HttpStatusCode statusCode, string message, System.Exception innerException)
            : base(message, innerException)
        {
            StatusCode = statusCode;
        }

        protected BaseSdkStatusCodeException(HttpStatusCode statusCode, string message)
            : base(message)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; }

        private static string CreateMessage(HttpStatusCode statusCode)
        {
            // Uses the numeric value of the code, so NotFound gives "Response status code does not
            // indicate success: 404."
            return $"Response status code does not indicate success: {(int)statusCode}.";
        }
    }
}
