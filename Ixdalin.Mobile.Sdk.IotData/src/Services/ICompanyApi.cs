/*
 * Refit contract for reading and saving company details as a CompanyDto; saving posts to a
 * separate /save path and returns a SuccessResponse.
 */
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.IotData.Models;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    using Refit;

    [Headers("Accept: application/json")]
    internal interface ICompanyApi
    {
        [Get("/api/companies/details")]
        Task<CompanyDto> GetCompanyDetailsAsync();

        [Post("/api/companies/details/save")]
        Task<SuccessResponse> UpdateCompanyDetails(CompanyDto companyDto);
    }
}
