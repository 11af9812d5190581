/*
 * Reads and updates the company profile through the ICompanyApi client, mapping between
 * CompanyProfile and the API's DTO. Both calls go through BaseService.ApiRequest, so HTTP errors
 * arrive as SdkException.
 */
using Refit;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.Core.Services;
using Ixdalin.Mobile.Sdk.IotData.Mappers;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    internal class CompanyService : BaseService, ICompanyService
    {
        private readonly ICompanyApi _myLioCompanyApi;

        public CompanyService()
        {
            // This client uses the default Newtonsoft serializer, not the polymorphic settings of
            // the device communicator clients.
            _myLioCompanyApi = RestServiceFactory.CreateService<ICompanyApi>(ApiConfigurationConstants.Mylio, new RefitSettings { ContentSerializer = new NewtonsoftJsonContentSerializer() });
        }

        public async Task<CompanyProfile> GetCompanyDetailsAsync()
        {
            var companyDto = await this.ApiRequest(this._myLioCompanyApi.GetCompanyDetailsAsync()).ConfigureAwait(false);

            return companyDto.ToCompanyProfile();
        }

        public async Task<SuccessResponse> UpdateCompanyDetailsAsync(CompanyProfile companyProfile)
        {
            var request = companyProfile.ToCompanyDto();
            return await this.ApiRequest(this._myLioCompanyApi.UpdateCompanyDetails(request)).ConfigureAwait(false);
        }
    }
}
