/*
 * Wraps the user registration service so callers get a Response instead of an exception. Installer
 * registration always saves with the WavesApp origin. Forgot-password rejects a blank email before
 * the service is called. SDK validation errors become a validation error response carrying their
 * details, and any other exception is logged and turned into a general error response.
 */
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sense.Logic.Constants;
using ExceptionExtensions = Ixdalin.Mobile.Core.Logic.Managers.ExceptionExtensions;

namespace Ixdalin.Mobile.Sense.Logic.Managers;

internal class UserRegistrationManager : IUserRegistrationManager
{
    #region Fields

    private readonly IUserRegistrationService _userRegistrationService;
    private readonly ILogger _logger;

    #endregion
    
    #region ctors

    public UserRegistrationManager(IUserRegistrationService userRegistrationService, ILogger logger)
    {
        _userRegistrationService = userRegistrationService;
        _logger = logger;
    }

    #endregion

    #region Methods
    
    /// <summary>
    /// Register installer. 
    /// </summary>
    public async Task<Response> RegisterInstallerAsync(InstallerRegistration installerRegistration)
    {
        try
        {
            // The origin is fixed to WavesApp for every installer registration, whatever the
            // caller.
            var result = await _userRegistrationService.SaveUserRegistrationAsync(installerRegistration, UserRegistrationOrigin.WavesApp).ConfigureAwait(false);
            return result.AsResponse();
        }
        catch (SdkException<ValidationErrorResponse> sdkException)
        {
            // This specific catch keeps the validation details, which the general catch below
            // would reduce to a plain error.
            _logger.LogError(sdkException);
            return sdkException.AsValidationErrorResponse();
        }
        catch (Exception e)
        {
            _logger.LogError(e);
            return e.AsErrorResponse();
        }
    }
    
    /// <summary>
    /// Forgot password service.
    /// </summary>
    public async Task<Response> TriggerForgotPasswordAsync(string email)
    {
        // Null, empty and whitespace-only addresses all count as missing and return an
        // argument-null response for "Email", without calling the service.
        if (string.IsNullOrWhiteSpace(email))
        {
            return ResponseFactory.ForArgumentNull("Email", AppErrorConstants.StringEmpty);
        }
        try
        {
            var result = await _userRegistrationService.ForgotPasswordAsync(email).ConfigureAwait(false);
            return result.AsResponse();
        }
        catch (Exception e)
        {
            _logger.LogError(e);
            return e.AsErrorResponse();
        }
    }

    #endregion
}
