/*
 * Describes the registration endpoints: saving a registration request, inviting a user on hardware
 * units or on a device, and requesting a password reset. The internal Refit interface takes
 * request DTOs. The public service takes an InstallerRegistration with an origin for saving, and
 * only an email for the reset.
 */
using System.Threading.Tasks;
using Refit;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
	[Headers("Accept: application/json")]
	interface IUserRegistrationApi
	{
		[Post("/api/registrationrequests/save")]
		[Headers("HttpClientHandler.Logging: false")]
		Task<SuccessResponse> SaveUserRegistrationAsync(UserRegistrationRequest userRegistration);

		[Post("/api/registrationrequests/save-for-hardwareunits")]
		Task<SuccessResponse> InviteUserOnHardwareUnitAsync(SaveRegistrationRequestForHardwareUnit registrationRequest);

		[Post("/api/registrationrequests/save-for-device")]
		Task<SuccessResponse> InviteUserOnDeviceAsync(SaveRegistrationRequestForDevice registrationRequest);

		[Post("/api/users/forgot-password-request")]
		Task<SuccessResponse> ForgotPasswordAsync(UserForgotPassword forgotPassword);
	}

	public interface IUserRegistrationService
	{
		Task<SuccessResponse> SaveUserRegistrationAsync(InstallerRegistration installerRegistration, UserRegistrationOrigin origin);
		Task<SuccessResponse> ForgotPasswordAsync(string email);
		Task<SuccessResponse> InviteUserOnComponentsAsync(SaveRegistrationRequestForHardwareUnit registrationRequest);
		Task<SuccessResponse> InviteUserOnDeviceAsync(SaveRegistrationRequestForDevice registrationRequest);
    }
}
