/*
 * Implements ICompanyApi with a parameterless read of CompanyDto and an update that sends a
 * CompanyDto and returns SuccessResponse. Both delegate to the Refit request builder with the
 * method name and parameter types, and run on Client. The explicit interface members repeat the
 * public bodies.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Refit;

namespace Refit.Implementation {
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
[global::System.Diagnostics.DebuggerNonUserCode]
[global::Ixdalin.Mobile.Sdk.IotDataRefitInternalGenerated.Preserve]
[global::System.Reflection.Obfuscation(Exclude=true)]
[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
partial class Generated  {
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::Ixdalin.Mobile.Sdk.IotDataRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    class IxdalinMobileSdkIotDataServicesICompanyApi : global::Ixdalin.Mobile.Sdk.IotData.Services.ICompanyApi
    {
        /// <summary>
        /// Looked up on each call; the constructor does not check it for null.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;
        public System.Net.Http.HttpClient Client { get; }

        public IxdalinMobileSdkIotDataServicesICompanyApi(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        
        /// <summary>
        /// The argument and type arrays are empty, so the method is found by name with no
        /// parameters.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.IotData.Models.CompanyDto> GetCompanyDetailsAsync()
        {
            var arguments = new object[] {  };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetCompanyDetailsAsync", new Type[] {  });
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.CompanyDto>)func(Client, arguments);
        }

        
        /// <summary>
        /// The same CompanyDto type is read and written, so a fetched value can be edited and sent
        /// back; it is passed by reference without copying or validation. The name has no Async
        /// suffix, and the lookup string must match it exactly.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> UpdateCompanyDetails(global::Ixdalin.Mobile.Sdk.IotData.Models.CompanyDto companyDto)
        {
            var arg_companyDto_0 = companyDto;
            var arguments = new object[] { arg_companyDto_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("UpdateCompanyDetails", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.CompanyDto)  });
            // Typed result: with Refit's default settings, a non-success status faults the task
            // with ApiException.
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit read, used through ICompanyApi references and identical to the public version.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.IotData.Models.CompanyDto> global::Ixdalin.Mobile.Sdk.IotData.Services.ICompanyApi.GetCompanyDetailsAsync()
        {
            var arguments = new object[] {  };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetCompanyDetailsAsync", new Type[] {  });
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.CompanyDto>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit update; its Type array must name CompanyDto, just as the public one does.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.ICompanyApi.UpdateCompanyDetails(global::Ixdalin.Mobile.Sdk.IotData.Models.CompanyDto companyDto)
        {
            var arg_companyDto_0 = companyDto;
            var arguments = new object[] { arg_companyDto_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("UpdateCompanyDetails", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.CompanyDto)  });
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
    }
}
}
