/*
 * User contract that reads and updates the signed-in user, profile and company profile. The
 * installer flag and current user also come from synchronous calls that need no network round
 * trip.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.Logic.Managers;

public interface IUserManager
{
    Task<Response<ApplicationUser>> GetUserAsync();
    Task<Response<UserProfile>> GetUserProfileAsync();
    Task<Response> UpdateUserProfileAsync(UserProfile userProfile);
    Task<Response<bool>> GetAndUpdateIsInstaller();
    bool GetIsInstallerFromCache();
    Task UpdateCurrentUserAsync();
    ApplicationUser GetCurrentUser();
    Task<Response<CompanyProfile>> GetCompanyProfile();
    Task<Response> UpdateUserCompanyInfo(CompanyProfile companyProfile);
}
