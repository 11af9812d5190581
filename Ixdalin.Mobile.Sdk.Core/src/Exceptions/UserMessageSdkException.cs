/*
 * Status-code exception whose message comes from the caller instead of the generic status text.
 */
using System.Net;

namespace Ixdalin.Mobile.Sdk.Core.Exceptions
{
    public class UserMessageSdkException : BaseSdkStatusCodeException
    {
        public UserMessageSdkException(HttpStatusCode statusCode, string message)
            : base(statusCode, message)
        {
        }
    }
}
