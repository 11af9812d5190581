/*
 * Implements IUserRegistrationApi with four write calls: saving a registration, inviting a user on
 * a hardware unit, inviting a user on a device, and a forgotten-password request. Each call takes
 * one request object and places it alone in the arguments array. It then looks up the Refit
 * delegate by method name and that object's type, and returns a task of SuccessResponse. The
 * public methods and explicit interface members have identical bodies.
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
    class IxdalinMobileSdkIotDataServicesIUserRegistrationApi : global::Ixdalin.Mobile.Sdk.IotData.Services.IUserRegistrationApi
    {
        /// <summary>
        /// Shared by all eight members; the class never replaces it after construction.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;
        /// <summary>
        /// Carries every registration and password request, so the handlers and default headers
        /// configured on it apply to each.
        /// </summary>
        public System.Net.Http.HttpClient Client { get; }

        /// <summary>
        /// Assigns both dependencies without checks, so a null builder fails on the first call.
        /// </summary>
        public IxdalinMobileSdkIotDataServicesIUserRegistrationApi(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        
        /// <summary>
        /// The request object is passed on by reference and without validation; a null value
        /// becomes a null element in the array.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> SaveUserRegistrationAsync(Ixdalin.Mobile.Sdk.IotData.Models.UserRegistrationRequest userRegistration)
        {
            var arg_userRegistration_0 = userRegistration;
            var arguments = new object[] { arg_userRegistration_0 };
            // A one-element Type array naming UserRegistrationRequest, which must equal the
            // interface parameter type for the lookup to succeed.
            var func = requestBuilder.BuildRestResultFuncForMethod("SaveUserRegistrationAsync", new Type[] { typeof(Ixdalin.Mobile.Sdk.IotData.Models.UserRegistrationRequest)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }

        
        /// <summary>
        /// The two invite calls differ in both name and request type, so each Type array must name
        /// its own request class.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> InviteUserOnHardwareUnitAsync(Ixdalin.Mobile.Sdk.IotData.Models.SaveRegistrationRequestForHardwareUnit registrationRequest)
        {
            var arg_registrationRequest_0 = registrationRequest;
            var arguments = new object[] { arg_registrationRequest_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("InviteUserOnHardwareUnitAsync", new Type[] { typeof(Ixdalin.Mobile.Sdk.IotData.Models.SaveRegistrationRequestForHardwareUnit)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }

        
        /// <summary>
        /// Device variant of the invite, with the same packing and SaveRegistrationRequestForDevice
        /// as the single argument.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> InviteUserOnDeviceAsync(Ixdalin.Mobile.Sdk.IotData.Models.SaveRegistrationRequestForDevice registrationRequest)
        {
            var arg_registrationRequest_0 = registrationRequest;
            var arguments = new object[] { arg_registrationRequest_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("InviteUserOnDeviceAsync", new Type[] { typeof(Ixdalin.Mobile.Sdk.IotData.Models.SaveRegistrationRequestForDevice)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }

        
        /// <summary>
        /// Forgotten-password request. Like the others it returns SuccessResponse, so with Refit's
        /// default settings a non-success status faults the task with ApiException rather than
        /// returning a value.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> ForgotPasswordAsync(Ixdalin.Mobile.Sdk.IotData.Models.UserForgotPassword forgotPassword)
        {
            var arg_forgotPassword_0 = forgotPassword;
            var arguments = new object[] { arg_forgotPassword_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("ForgotPasswordAsync", new Type[] { typeof(Ixdalin.Mobile.Sdk.IotData.Models.UserForgotPassword)  });
            // The cast targets the same SuccessResponse task type that the interface declares.
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// The explicit IUserRegistrationApi members follow. Each is reached through the interface
        /// and mirrors a public method above.
        /// </summary>
        Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IUserRegistrationApi.SaveUserRegistrationAsync(Ixdalin.Mobile.Sdk.IotData.Models.UserRegistrationRequest userRegistration)
        {
            var arg_userRegistration_0 = userRegistration;
            var arguments = new object[] { arg_userRegistration_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("SaveUserRegistrationAsync", new Type[] { typeof(Ixdalin.Mobile.Sdk.IotData.Models.UserRegistrationRequest)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit hardware-unit invite; the name string and Type array match the public version
        /// exactly.
        /// </summary>
        Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IUserRegistrationApi.InviteUserOnHardwareUnitAsync(Ixdalin.Mobile.Sdk.IotData.Models.SaveRegistrationRequestForHardwareUnit registrationRequest)
        {
            var arg_registrationRequest_0 = registrationRequest;
            var arguments = new object[] { arg_registrationRequest_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("InviteUserOnHardwareUnitAsync", new Type[] { typeof(Ixdalin.Mobile.Sdk.IotData.Models.SaveRegistrationRequestForHardwareUnit)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit device invite. Any rename in the interface must be applied to the string here
        /// too, since the string is not checked at compile time.
        /// </summary>
        Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IUserRegistrationApi.InviteUserOnDeviceAsync(Ixdalin.Mobile.Sdk.IotData.Models.SaveRegistrationRequestForDevice registrationRequest)
        {
            var arg_registrationRequest_0 = registrationRequest;
            var arguments = new object[] { arg_registrationRequest_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("InviteUserOnDeviceAsync", new Type[] { typeof(Ixdalin.Mobile.Sdk.IotData.Models.SaveRegistrationRequestForDevice)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit forgotten-password call, the last member, following the same pattern as the
        /// rest.
        /// </summary>
        Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IUserRegistrationApi.ForgotPasswordAsync(Ixdalin.Mobile.Sdk.IotData.Models.UserForgotPassword forgotPassword)
        {
            var arg_forgotPassword_0 = forgotPassword;
            var arguments = new object[] { arg_forgotPassword_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("ForgotPasswordAsync", new Type[] { typeof(Ixdalin.Mobile.Sdk.IotData.Models.UserForgotPassword)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
    }
}
}
