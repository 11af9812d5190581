/*
 * Snapshot of the access token and its expiry taken from an MSAL result.
 */
using System;
using Ixdalin.Mobile.Core.Logic.Constants;
using Microsoft.Identity.Client;

namespace Ixdalin.Mobile.Core.Logic.IdentityProvider
{
    public class TokenInformation
    {
        public string            AccessToken { get; }
        public DateTimeOffset ExpiresOn   { get; }

        public TokenInformation(AuthenticationResult authenticationResult)
        {
            AccessToken = authenticationResult.AccessToken;
            ExpiresOn   = authenticationResult.ExpiresOn;
        }

        public bool IsTokenExpired()
        {
            // Reports expired once now is within one minute of ExpiresOn: a token expiring at
            // 12:00:30 counts as expired from just after 11:59:30.
            return DateTimeOffset.UtcNow.Add(TokenConstants.TokenExpirationDelayTimeSpan) > ExpiresOn;
        }
    }
}
