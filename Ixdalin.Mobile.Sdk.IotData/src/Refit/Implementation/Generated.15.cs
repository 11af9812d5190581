/*
 * Implements IUserApi with a parameterless read that returns UserDto and an update that sends a
 * UserDto back. Both forward through the Refit request builder and Client. Each appears once as a
 * public method and once as an explicit interface member with the same body.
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
    class IxdalinMobileSdkIotDataServicesIUserApi : global::Ixdalin.Mobile.Sdk.IotData.Services.IUserApi
    {
        /// <summary>
        /// Resolves the two method names to delegates; it is not checked for null.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;
        public System.Net.Http.HttpClient Client { get; }

        public IxdalinMobileSdkIotDataServicesIUserApi(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        
        /// <summary>
        /// With no parameters, both the argument and type arrays are empty, so the lookup is by
        /// name with an empty signature.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.IotData.Models.UserDto> GetUserAsync()
        {
            var arguments = new object[] {  };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetUserAsync", new Type[] {  });
            // The cast restates the interface's UserDto result. A change to that return type must
            // be reflected here and in the explicit member.
            return (Task<Ixdalin.Mobile.Sdk.IotData.Models.UserDto>)func(Client, arguments);
        }

        
        /// <summary>
        /// The same DTO type is used for reading and writing, so a value fetched by GetUserAsync
        /// can be passed straight back. This method neither copies nor validates it.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> UpdateUserAsync(Ixdalin.Mobile.Sdk.IotData.Models.UserDto userDto)
        {
            var arg_userDto_0 = userDto;
            var arguments = new object[] { arg_userDto_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("UpdateUserAsync", new Type[] { typeof(Ixdalin.Mobile.Sdk.IotData.Models.UserDto)  });
            // Typed SuccessResponse result: with Refit's default settings, a non-success status
            // faults the task with ApiException.
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit interface version of the read, reached through IUserApi references; the body is
        /// identical.
        /// </summary>
        Task<Ixdalin.Mobile.Sdk.IotData.Models.UserDto> global::Ixdalin.Mobile.Sdk.IotData.Services.IUserApi.GetUserAsync()
        {
            var arguments = new object[] {  };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetUserAsync", new Type[] {  });
            return (Task<Ixdalin.Mobile.Sdk.IotData.Models.UserDto>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit update; keep it in step with the public method, including the Type array.
        /// </summary>
        Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IUserApi.UpdateUserAsync(Ixdalin.Mobile.Sdk.IotData.Models.UserDto userDto)
        {
            var arg_userDto_0 = userDto;
            var arguments = new object[] { arg_userDto_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("UpdateUserAsync", new Type[] { typeof(Ixdalin.Mobile.Sdk.IotData.Models.UserDto)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
    }
}
}
