using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixdalin.Mobile.Core.Logic.Constants;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Extensibility;

namespace Ixdalin.Mobile.Core.Logic.IdentityProvider
{
    /// <summary>
    /// Holds the MSAL client and the last authentication result in memory. Token state is lost when
    /// this instance is dropped.
    /// </summary>
    internal class AuthService
    {
        private readonly ILogger                  _logger;
        private readonly IB2CInformation          _information;
        private readonly IParentWindowLocatorService _locatorService;

        private AuthenticationResult  _authResult;
        private TokenInformation      _tokenInformation;
        private PublicClientApplicationBuilder _builder;
        private IPublicClientApplication       _pca;
        private bool                           _hasParentActivity;


        public AuthService(ILogger logger, IB2CInformation information,
                           IParentWindowLocatorService locatorService)
        {
            _logger                     = logger;
            _locatorService = locatorService;
            // The redirect URI has the form msal<ClientID>://auth, and it must match the app's
            // registered scheme.
            _builder = PublicClientApplicationBuilder
                       .Create(information.ClientID)
                       .WithB2CAuthority(information.AuthoritySignIn)
                       .WithRedirectUri("msal"       + information.ClientID + "://auth")
                       .WithIosKeychainSecurityGroup(B2CKeychainConstants.IOSKeyChainGroup);
            // Built without a parent window. A window is attached lazily before the first
            // interactive sign-in.
            _pca            = KeepTokenCache(_builder.Build());
            _information = information;
        }

        public string GetRegistrationURL()
        {
            return _information.RegistrationURL;
        }

        public string GetPasswordResetURL()
        {
            return _information.PasswordResetURL;
        }


        public string GetAccessTokenWithException()
        {
            // Throws when no sign-in has happened in this instance, even if MSAL has cached
            // accounts.
            if (_authResult != null) return _authResult.AccessToken;
            _logger.LogEvent(CoreLogEvent.EmptyAccessTokenOnRetrieval);
            throw new ArgumentException("User not logged in");
        }

        public string GetAccessToken()
        {
            return _authResult?.AccessToken;
        }

        public bool IsTokenExpired()
        {
            // No token information counts as expired, so a refresh is attempted.
            return _tokenInformation?.IsTokenExpired() ?? true;
        }

        public Task<bool> RefreshLoginAsync()
        {
            return SignInSilentAsync();
        }

        public async void LogOut()
        {
            // Removes the account of the last sign-in, if any. Being async
            // void, failures are not seen by callers.
            if (_authResult != null) await _pca.RemoveAsync(_authResult.Account);
            _authResult      = null;
            _tokenInformation = null;
        }

        public async Task<Response> SignInAsync()
        {
            try
            {
                // Tries cached accounts first. Interactive sign-in runs only when there are no
                // accounts or MSAL requires UI.
                var signedInSilently = await SignInSilentAsync();

                if (!signedInSilently)
                {
                    await SignInInteractivelyAsync();
                }
            }
            catch (MsalUiRequiredException)
            {
                try
                {
                    await SignInInteractivelyAsync();
                }
                catch (MsalClientException msalClientException)
                {
                    return msalClientException.AsErrorResponse();
                }
            }
            catch (MsalClientException msalClientException)
            {
                // Only client exceptions are turned into responses. Other MSAL and general
                // exceptions propagate.
                return msalClientException.AsErrorResponse();
            }

            return new Response();
        }

        private async Task<bool> SignInSilentAsync()
        {
            var accounts = await _pca.GetAccountsAsync();

            // With cached accounts present, a null account from GetAccountByPolicy is still passed
            // to AcquireTokenSilent.
            if (accounts.Any())
            {
                var authenticationResult = await _pca.AcquireTokenSilent(_information.Scopes,
                                                        GetAccountByPolicy(accounts, _information.SignInPolicy))
                                                     .WithB2CAuthority(_information.AuthoritySignIn)
                                                     .ExecuteAsync()
                                                     .ConfigureAwait(false);
                _authResult = authenticationResult;
                UpdateTokenInformation(_authResult);
                return true;
            }

            return false;
        }

        private async Task SignInInteractivelyAsync()
        {
            // The client is rebuilt once per service instance. The parent window is attached only
            // if one exists at that moment.
            if (!_hasParentActivity)
            {
                if (_locatorService.GetCurrentParentWindow() != null)
                {
                    // The lambda resolves the window at call time, so later sign-ins use the
                    // current window.
                    _builder = _builder.WithParentActivityOrWindow(() => _locatorService.GetCurrentParentWindow());
                }
                _pca            = KeepTokenCache(_builder.Build());
                _hasParentActivity = true;
            }
            
            var authenticationResult = await _pca.AcquireTokenInteractive(_information.Scopes)
#if !ANDROID
                                                 // Off the phone no browser answers msal<ClientID>://auth: the host's window is the web UI.
                                                 .WithCustomWebUi((ICustomWebUi)_locatorService.GetCurrentParentWindow())
#endif
                                                 .ExecuteAsync()
                                                 .ConfigureAwait(false);
            _authResult = authenticationResult;
            UpdateTokenInformation(_authResult);
        }

        private IAccount GetAccountByPolicy(IEnumerable<IAccount> accounts, string policy)
        {
            foreach (var account in accounts)
            {
                // Uses the part of the object id before the first dot, and matches it by suffix
                // against the lower-cased policy.
                var userIdentifier = account.HomeAccountId.ObjectId.Split('.')[0];
                if (userIdentifier.EndsWith(policy.ToLower())) return account;
            }

            return null;
        }

        /// <summary>
        /// On the phone MSAL keeps its token cache in the app's storage, so a signed-in user stays
        /// signed in across starts; elsewhere MSAL keeps it in memory, so it is kept in the app's data here.
        /// </summary>
        private static IPublicClientApplication KeepTokenCache(IPublicClientApplication pca)
        {
#if !ANDROID
            var path = System.IO.Path.Combine(Microsoft.Maui.Storage.FileSystem.AppDataDirectory, "msal.cache");
            pca.UserTokenCache.SetBeforeAccess(args =>
            {
                if (System.IO.File.Exists(path)) args.TokenCache.DeserializeMsalV3(System.IO.File.ReadAllBytes(path));
            });
            pca.UserTokenCache.SetAfterAccess(args =>
            {
                if (args.HasStateChanged) System.IO.File.WriteAllBytes(path, args.TokenCache.SerializeMsalV3());
            });
#endif
            return pca;
        }

        private void UpdateTokenInformation(AuthenticationResult authenticationResult)
        {
            _tokenInformation = new TokenInformation(authenticationResult);
        }
    }
}
