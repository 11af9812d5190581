/*
 * Handles account registration, password recovery and user invitations against the Mylio API
 * configuration. It holds two Refit clients for the same interface: one without authentication,
 * used by registration and forgot-password, which run before a user is signed in, and one
 * authenticated, used by the invitation calls. Each method builds or passes a request and hands
 * the resulting API task to ApiRequest, typed as SuccessResponse.
 */
using Refit;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Mappers;
using Ixdalin.Mobile.Sdk.IotData.Models;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    public class UserRegistrationService : BaseService, IUserRegistrationService
    {
        /// <summary>
        /// Unauthenticated client, used by SaveUserRegistrationAsync and ForgotPasswordAsync.
        /// </summary>
        private readonly IUserRegistrationApi _myLioUserRegistrationApi;
        /// <summary>
        /// Authenticated client, used by both invitation methods.
        /// </summary>
        private readonly IUserRegistrationApi _myLioUserRegistrationAuthApi;

        public UserRegistrationService()
        {
            // Both clients use the Newtonsoft content serializer, matching the Newtonsoft
            // attributes on the models.
            _myLioUserRegistrationApi = RestServiceFactory.CreateUnAuthenticatedService<IUserRegistrationApi>(ApiConfigurationConstants.Mylio, new RefitSettings
            {
                ContentSerializer = new NewtonsoftJsonContentSerializer(),
            });
            _myLioUserRegistrationAuthApi = RestServiceFactory.CreateService<IUserRegistrationApi>(ApiConfigurationConstants.Mylio, new RefitSettings
            {
                ContentSerializer = new NewtonsoftJsonContentSerializer(),
            });
        }

        public async Task<SuccessResponse> SaveUserRegistrationAsync(InstallerRegistration installerRegistration, UserRegistrationOrigin origin)
        {
            // The mapper merges installer data and origin into a single request body.
            var userRegistrationRequest = UserMapper.ToRegistrationRequest(installerRegistration, origin);
            return await ApiRequest<SuccessResponse>(_myLioUserRegistrationApi.SaveUserRegistrationAsync(userRegistrationRequest)).ConfigureAwait(false);
        }

        public async Task<SuccessResponse> ForgotPasswordAsync(string emailAddress)
        {
            // Always asks for the reset link to point to the user portal; callers cannot change
            // this.
            var userForgotPassword = new UserForgotPassword
            {
                Email = emailAddress,
                LinkToUserPortal = true
            };
            return await ApiRequest<SuccessResponse>(_myLioUserRegistrationApi.ForgotPasswordAsync(userForgotPassword)).ConfigureAwait(false);
        }

        public async Task<SuccessResponse> InviteUserOnComponentsAsync(SaveRegistrationRequestForHardwareUnit registrationRequest)
        {
            // Invitations require an authenticated caller, so they go through the authenticated
            // client.
            return await ApiRequest<SuccessResponse>(_myLioUserRegistrationAuthApi.InviteUserOnHardwareUnitAsync(registrationRequest)).ConfigureAwait(false);
        }

        public async Task<SuccessResponse> InviteUserOnDeviceAsync(SaveRegistrationRequestForDevice registrationRequest)
        {
            return await ApiRequest<SuccessResponse>(_myLioUserRegistrationAuthApi.InviteUserOnDeviceAsync(registrationRequest)).ConfigureAwait(false);
        }
    }
}
