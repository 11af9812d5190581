using System;
using System.Net;
using System.Net.Http;

namespace Ixdalin.Link.Utilities.Extensions.Result
{
    /// <summary>
    /// A call to an API that did not succeed; Data holds the messages of the error body.
    /// </summary>
    public class ApiException : Exception
    {
        public ApiException(HttpResponseMessage response)
            : base($"{(int)response.StatusCode} {response.ReasonPhrase}")
        {
            StatusCode = response.StatusCode;
        }

        public HttpStatusCode StatusCode { get; }
    }
}
