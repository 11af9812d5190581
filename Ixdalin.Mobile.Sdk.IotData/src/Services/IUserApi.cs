/*
 * Internal Refit interface where a GET on /api/users/info reads the user and a POST to the same
 * path updates it.
 */
using System.Threading.Tasks;
using Refit;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
	[Headers("Accept: application/json")]
	interface IUserApi
	{
		[Get("/api/users/info")]
		Task<UserDto> GetUserAsync();

		[Post("/api/users/info")]
		Task<SuccessResponse> UpdateUserAsync(UserDto userDto);
	}
}
