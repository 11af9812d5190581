/*
 * Error codes that responses carry; the cancel code is taken from MSAL, so it equals the ErrorCode
 * of an MSAL cancel exception.
 */
using Microsoft.Identity.Client;

namespace Ixdalin.Mobile.Core.Logic.Constants
{
    public static class ErrorConstants
    {
        public static readonly string NoConnection             = "connection_lost";
        public static readonly string AuthenticationCanceled   = MsalError.AuthenticationCanceledError;
    }
}
