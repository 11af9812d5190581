/*
 * Reads and updates the signed-in user's account through one authenticated Mylio client. All three
 * read methods fetch the same user DTO with a fresh request and project it differently: into the
 * full application user, into a profile, or into an installer flag. Nothing is cached between
 * calls, so each method costs one request.
 */
using Refit;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Mappers;
using Ixdalin.Mobile.Sdk.IotData.Models;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    public class UserService : BaseService, IUserService
    {
        private readonly IUserApi _myLioUserApi;

        public UserService()
        {
            _myLioUserApi = RestServiceFactory.CreateService<IUserApi>(ApiConfigurationConstants.Mylio, new RefitSettings
            {
                ContentSerializer = new NewtonsoftJsonContentSerializer(),
            });
        }

        public async Task<ApplicationUser> GetUserAsync()
        {
            // The same GET is repeated in each read method; calling several of them means several
            // round trips.
            var userResult = await ApiRequest<UserDto>(_myLioUserApi.GetUserAsync()).ConfigureAwait(false);
            return UserMapper.ToModel(userResult);
        }

        public async Task<UserProfile> GetUserProfileAsync()
        {
            var userResult = await ApiRequest<UserDto>(_myLioUserApi.GetUserAsync()).ConfigureAwait(false);
            return UserMapper.ToUserProfile(userResult);
        }

        public async Task<bool> IsInstallerAsync()
        {
            var userResult = await ApiRequest<UserDto>(_myLioUserApi.GetUserAsync()).ConfigureAwait(false);
            // The user counts as an installer when the Companies array has at least one entry. The
            // ! operator only asserts non-null and performs no runtime check.
            return userResult!.Companies.Length > 0;
        }

        public async Task<SuccessResponse> UpdateUserProfileAsync(UserProfile userProfile)
        {
            // The profile is mapped back to the DTO shape before it is sent as an update.
            var userDto = UserMapper.ToUserDto(userProfile);
            return await ApiRequest<SuccessResponse>(_myLioUserApi.UpdateUserAsync(userDto)).ConfigureAwait(false);
        }
    }
}
