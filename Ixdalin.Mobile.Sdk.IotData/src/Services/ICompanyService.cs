/*
 * Public company details contract that works with CompanyProfile objects instead of the API's
 * CompanyDto transfer type.
 */
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Models;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    public interface ICompanyService
    {
        Task<CompanyProfile> GetCompanyDetailsAsync();

        Task<SuccessResponse> UpdateCompanyDetailsAsync(CompanyProfile companyProfile);
    }
}
