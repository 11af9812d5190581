/*
 * Wraps an HttpRequestException together with a status code, reusing its message while taking the
 * inner exception separately. The exception must not be null, because its Message is read.
 */
using System;
using System.Net;
using System.Net.Http;

namespace Ixdalin.Mobile.Sdk.Core.Exceptions
{
    public class HttpRequestSdkException : BaseSdkStatusCodeException
    {
        public HttpRequestSdkException(HttpRequestException exception, Exception innerException,
            HttpStatusCode statusCode)
            : base(statusCode, exception.Message, innerException)
        {
            Exception = exception;
        }

        public HttpRequestException Exception { get; }
    }
}
