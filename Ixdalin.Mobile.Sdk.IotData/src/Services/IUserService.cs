/*
 * Public contract for reading the current user, their profile and installer flag, and for updating
 * the profile.
 */
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
	public interface IUserService
	{
		Task<ApplicationUser> GetUserAsync();
		Task<UserProfile> GetUserProfileAsync();
		Task<bool> IsInstallerAsync();
		Task<SuccessResponse> UpdateUserProfileAsync(UserProfile userProfile);
	}
}
