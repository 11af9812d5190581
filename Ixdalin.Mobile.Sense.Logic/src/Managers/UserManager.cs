/*
 * Wraps the user and company services so that each call returns a Response instead of throwing:
 * exceptions are logged and turned into error responses. It also keeps two pieces of state, the
 * last successfully fetched user in memory and the installer flag in settings. Each of them has a
 * method that fetches it fresh and one that reads the kept value.
 */
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Services;
using static Ixdalin.Mobile.Sense.Constants.PreferenceConstants;

namespace Ixdalin.Mobile.Sense.Logic.Managers
{
    internal class UserManager : IUserManager
    {
        private readonly IUserService _userService;
        private readonly ICompanyService _companyService;
        private readonly ISettingsManager _settingsManager;
        private readonly ILogger _logger;
        /// <summary>
        /// Null until UpdateCurrentUserAsync succeeds once.
        /// </summary>
        private ApplicationUser _currentApplicationUser;

        public UserManager(IUserService userService, ICompanyService companyService, ISettingsManager settingsManager, ILogger logger)
        {
            _userService = userService;
            _companyService = companyService;
            _settingsManager = settingsManager;
            _logger = logger;
        }

        /// <summary>
        /// Fetches through GetUserAsync, so service errors arrive as a failed Response and are not
        /// thrown here.
        /// </summary>
        public async Task UpdateCurrentUserAsync()
        {
            Response<ApplicationUser> currentUser = await GetUserAsync();
            // On failure the previously cached user is kept, not cleared.
            if (currentUser.IsSuccess)
            {
                _currentApplicationUser = currentUser.Result;
            }
        }

        public ApplicationUser GetCurrentUser()
        {
            return _currentApplicationUser;
        }

        public async Task<Response<ApplicationUser>> GetUserAsync()
        {
            try
            {
                // ConfigureAwait(false) lets the rest of the method run on any thread, so code
                // after it must not rely on the caller's context.
                var response = await _userService.GetUserAsync().ConfigureAwait(false);
                return response.AsResponse();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                return exception.AsErrorResponse<ApplicationUser>();
            }
        }

        public async Task<Response<UserProfile>> GetUserProfileAsync()
        {
            try
            {
                var response = await _userService.GetUserProfileAsync().ConfigureAwait(false);
                return response.AsResponse();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                return exception.AsErrorResponse<UserProfile>();
            }
        }

        public async Task<Response> UpdateUserProfileAsync(UserProfile userProfile)
        {
            try
            {
                var response = await _userService.UpdateUserProfileAsync(userProfile).ConfigureAwait(false);
                return response.AsResponse();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                return exception.AsErrorResponse<UserProfile>();
            }
        }

        public async Task<Response<bool>> GetAndUpdateIsInstaller()
        {
            try
            {
                var response = await _userService.IsInstallerAsync().ConfigureAwait(false);
                // Writes the fetched flag to settings before returning, so GetIsInstallerFromCache
                // reflects it. When the call throws, the stored value is left unchanged.
                _settingsManager.SetSettingValue(IsInstallerAccount, response);
                return response.AsResponse();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                return exception.AsErrorResponse<bool>();
            }
        }

        public bool GetIsInstallerFromCache()
        {
            // Returns false if the flag was never stored.
            return _settingsManager.GetSettingValue(IsInstallerAccount, false);
        }

        public async Task<Response<CompanyProfile>> GetCompanyProfile()
        {
            try
            {
                var companyProfile = await _companyService.GetCompanyDetailsAsync().ConfigureAwait(false);
                return companyProfile.AsResponse();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                return exception.AsErrorResponse<CompanyProfile>();
            }
        }

        public async Task<Response> UpdateUserCompanyInfo(CompanyProfile companyProfile)
        {
            try
            {
                await _companyService.UpdateCompanyDetailsAsync(companyProfile).ConfigureAwait(false);
                // The service returns nothing to wrap, so success is reported as a plain new
                // Response.
                return new Response();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                return exception.AsErrorResponse();
            }
        }
    }
}
