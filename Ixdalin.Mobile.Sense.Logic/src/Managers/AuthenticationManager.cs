using Ixdalin.Mobile.Core.Logic.IdentityProvider;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Logic.Constants;

namespace Ixdalin.Mobile.Sense.Logic.Managers;

/// <summary>
/// Signs the user in and out through the MSAL sign-in service, and hands its access token to every
/// cloud client through RestServiceFactory's token callback, refreshing the sign-in first when the
/// token has expired. Failures come back as error responses.
/// </summary>
internal class AuthenticationManager : IAuthenticationManager
{
    private readonly AuthService _authService;
    private readonly ILogger _logger;

    public AuthenticationManager(AuthService authService, ILogger logger)
    {
        _authService = authService;
        _logger = logger;

        RestServiceFactory.SetTokenCallback(GetAccessTokenAsync);
    }

    /// <summary>
    /// Signs in silently with an account the sign-in service remembers; false when there is none.
    /// </summary>
    public async Task<Response<bool>> VerifyUserLoggedInAsync()
    {
        try
        {
            var isLoggedIn = await _authService.RefreshLoginAsync().ConfigureAwait(false);
            _logger.LogEvent(LogEvent.LoginRefresh, new Dictionary<string, string>
            {
                { LogEvent.Properties.IsSuccess, isLoggedIn.ToString() }
            });

            return isLoggedIn.AsResponse();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception);
            return exception.AsErrorResponse<bool>();
        }
    }

    /// <summary>
    /// A valid token is kept; an expired one is renewed by a silent sign-in, and when that finds no
    /// account the response carries the authorisation-failed error.
    /// </summary>
    public async Task<Response> RefreshTokenIfExpiredAsync()
    {
        if (!_authService.IsTokenExpired())
        {
            return new Response();
        }

        var refresh = await VerifyUserLoggedInAsync().ConfigureAwait(false);
        if (!refresh.IsSuccess)
        {
            return refresh;
        }

        return refresh.Result ? new Response() : new Response(AppErrorConstants.AuthorisationFailed);
    }

    /// <summary>
    /// Silent sign-in first, interactive when needed; a cancelled sign-in comes back with MSAL's
    /// cancel code.
    /// </summary>
    public async Task<Response> LoginAsync()
    {
        try
        {
            return await _authService.SignInAsync().ConfigureAwait(false);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception);
            return exception.AsErrorResponse();
        }
    }

    /// <summary>
    /// Forgets the signed-in account; without a sign-in in this session there is nothing to forget.
    /// </summary>
    public Task<Response> LogoutAsync()
    {
        try
        {
            if (_authService.GetAccessToken() is not null)
            {
                _authService.LogOut();
            }

            return Task.FromResult(new Response());
        }
        catch (Exception exception)
        {
            _logger.LogError(exception);
            return Task.FromResult(exception.AsErrorResponse());
        }
    }

    public string GetRegistrationURL()
    {
        return _authService.GetRegistrationURL();
    }

    public string GetPasswordResetURL()
    {
        return _authService.GetPasswordResetURL();
    }

    private async Task<string> GetAccessTokenAsync()
    {
        await RefreshTokenIfExpiredAsync().ConfigureAwait(false);
        return _authService.GetAccessToken();
    }
}
