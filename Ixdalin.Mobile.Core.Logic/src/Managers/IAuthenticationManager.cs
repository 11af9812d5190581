/*
 * Contract for the app's sign-in lifecycle: checking login state, refreshing an expired token,
 * logging in and out, and giving the registration and password-reset links.
 */
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Logic.Managers
{
    public interface IAuthenticationManager
    {
        Task<Response<bool>> VerifyUserLoggedInAsync();
        Task<Response>       RefreshTokenIfExpiredAsync();
        Task<Response>       LoginAsync();
        Task<Response>       LogoutAsync();
        public string        GetRegistrationURL();
        public string        GetPasswordResetURL();
    }
}
