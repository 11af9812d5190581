/*
 * Implements IDeviceSyncApi with five calls, each forwarded to Refit in the same way. Arguments go
 * into an object array in parameter order, a Type array names the exact overload, and the delegate
 * from IRequestBuilder sends the request through Client and returns a task of the declared result.
 * Each call is written twice, once as a public method and once as an explicit interface member,
 * with identical bodies. Beyond the client and builder passed to the constructor, the class keeps
 * no state.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync;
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
    class IxdalinMobileSdkIotDataServicesIDeviceSyncApi : global::Ixdalin.Mobile.Sdk.IotData.Services.IDeviceSyncApi
    {
        /// <summary>
        /// Looks up request delegates by method name and parameter types, and is shared by all ten
        /// members of this class.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;
        /// <summary>
        /// Every request goes through this client, so handlers, timeouts and default headers
        /// configured on it apply to all calls.
        /// </summary>
        public System.Net.Http.HttpClient Client { get; }

        /// <summary>
        /// Stores both references as given, with no null checks.
        /// </summary>
        public IxdalinMobileSdkIotDataServicesIDeviceSyncApi(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        
        /// <summary>
        /// deviceId is a nullable Guid. When it has no value it boxes to a null element in the
        /// arguments array; when it has a value it boxes to a plain Guid.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync.DeviceAuthorizationUrlDto> GetSomfyAuthorizationUrlAsync(string type, System.Nullable<System.Guid> deviceId)
        {
            var arg_type_0 = type;
            var arg_deviceId_1 = deviceId;
            var arguments = new object[] { arg_type_0, arg_deviceId_1 };
            // The Type array must say Nullable<Guid>, not Guid. The builder matches these types
            // against the interface parameter types, and with a plain Guid no overload would
            // match.
            var func = requestBuilder.BuildRestResultFuncForMethod("GetSomfyAuthorizationUrlAsync", new Type[] { typeof(string), typeof(System.Nullable<System.Guid>)  });
            return (Task<Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync.DeviceAuthorizationUrlDto>)func(Client, arguments);
        }

        
        /// <summary>
        /// code is passed through unchanged; an empty or null value is not rejected here and
        /// reaches the request builder as is.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync.DeviceAuthorizationResultDto> GetSomfyAuthorisationResultAsync(string code)
        {
            var arg_code_0 = code;
            var arguments = new object[] { arg_code_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetSomfyAuthorisationResultAsync", new Type[] { typeof(string)  });
            return (Task<Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync.DeviceAuthorizationResultDto>)func(Client, arguments);
        }

        
        /// <summary>
        /// The two sequences are stored by reference and not enumerated here, so a lazy query is
        /// evaluated only when the request builder reads it.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync.ComponentsDiscoveryDto> DiscoverComponentsAsync(System.Guid deviceId, System.Collections.Generic.IEnumerable<Ixdalin.DeviceCommunicator.Dto.ComponentType> componentType, System.Collections.Generic.IEnumerable<Ixdalin.DeviceCommunicator.Dto.ProtocolType> protocolType)
        {
            var arg_deviceId_0 = deviceId;
            var arg_componentType_1 = componentType;
            var arg_protocolType_2 = protocolType;
            var arguments = new object[] { arg_deviceId_0, arg_componentType_1, arg_protocolType_2 };
            // The order here must match both the interface signature and the arguments array,
            // because the builder binds values to parameters by position.
            var func = requestBuilder.BuildRestResultFuncForMethod("DiscoverComponentsAsync", new Type[] { typeof(System.Guid), typeof(System.Collections.Generic.IEnumerable<Ixdalin.DeviceCommunicator.Dto.ComponentType>), typeof(System.Collections.Generic.IEnumerable<Ixdalin.DeviceCommunicator.Dto.ProtocolType>)  });
            return (Task<Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync.ComponentsDiscoveryDto>)func(Client, arguments);
        }

        
        /// <summary>
        /// Returns the shared SuccessResponse type. For this typed result, with Refit's default
        /// settings, a non-success HTTP status faults the task with ApiException instead of
        /// yielding a value.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> PostUserCleanUpAsync(string type)
        {
            var arg_type_0 = type;
            var arguments = new object[] { arg_type_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("PostUserCleanUpAsync", new Type[] { typeof(string)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }

        
        /// <summary>
        /// The lookup key is the literal string, which here lacks the Async suffix the other calls
        /// use. It must equal the interface method name exactly.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync.CanDiscoverComponentsDto> GetCanDiscoverComponents(System.Guid deviceId)
        {
            var arg_deviceId_0 = deviceId;
            var arguments = new object[] { arg_deviceId_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetCanDiscoverComponents", new Type[] { typeof(System.Guid)  });
            return (Task<Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync.CanDiscoverComponentsDto>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit IDeviceSyncApi member, reached through interface references. Its body is the
        /// same as the public version, and the two must be edited together.
        /// </summary>
        Task<Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync.DeviceAuthorizationUrlDto> global::Ixdalin.Mobile.Sdk.IotData.Services.IDeviceSyncApi.GetSomfyAuthorizationUrlAsync(string type, System.Nullable<System.Guid> deviceId)
        {
            var arg_type_0 = type;
            var arg_deviceId_1 = deviceId;
            var arguments = new object[] { arg_type_0, arg_deviceId_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetSomfyAuthorizationUrlAsync", new Type[] { typeof(string), typeof(System.Nullable<System.Guid>)  });
            return (Task<Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync.DeviceAuthorizationUrlDto>)func(Client, arguments);
        }
        
        
        Task<Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync.DeviceAuthorizationResultDto> global::Ixdalin.Mobile.Sdk.IotData.Services.IDeviceSyncApi.GetSomfyAuthorisationResultAsync(string code)
        {
            var arg_code_0 = code;
            var arguments = new object[] { arg_code_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetSomfyAuthorisationResultAsync", new Type[] { typeof(string)  });
            return (Task<Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync.DeviceAuthorizationResultDto>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Uses the same three-argument packing as the public discovery call, so any change to
        /// parameter types must be made in both Type arrays.
        /// </summary>
        Task<Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync.ComponentsDiscoveryDto> global::Ixdalin.Mobile.Sdk.IotData.Services.IDeviceSyncApi.DiscoverComponentsAsync(System.Guid deviceId, System.Collections.Generic.IEnumerable<Ixdalin.DeviceCommunicator.Dto.ComponentType> componentType, System.Collections.Generic.IEnumerable<Ixdalin.DeviceCommunicator.Dto.ProtocolType> protocolType)
        {
            var arg_deviceId_0 = deviceId;
            var arg_componentType_1 = componentType;
            var arg_protocolType_2 = protocolType;
            var arguments = new object[] { arg_deviceId_0, arg_componentType_1, arg_protocolType_2 };
            var func = requestBuilder.BuildRestResultFuncForMethod("DiscoverComponentsAsync", new Type[] { typeof(System.Guid), typeof(System.Collections.Generic.IEnumerable<Ixdalin.DeviceCommunicator.Dto.ComponentType>), typeof(System.Collections.Generic.IEnumerable<Ixdalin.DeviceCommunicator.Dto.ProtocolType>)  });
            return (Task<Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync.ComponentsDiscoveryDto>)func(Client, arguments);
        }
        
        
        Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IDeviceSyncApi.PostUserCleanUpAsync(string type)
        {
            var arg_type_0 = type;
            var arguments = new object[] { arg_type_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("PostUserCleanUpAsync", new Type[] { typeof(string)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Like the other members, it asks the builder for the delegate again on each call; nothing
        /// is cached in this class.
        /// </summary>
        Task<Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync.CanDiscoverComponentsDto> global::Ixdalin.Mobile.Sdk.IotData.Services.IDeviceSyncApi.GetCanDiscoverComponents(System.Guid deviceId)
        {
            var arg_deviceId_0 = deviceId;
            var arguments = new object[] { arg_deviceId_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetCanDiscoverComponents", new Type[] { typeof(System.Guid)  });
            return (Task<Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync.CanDiscoverComponentsDto>)func(Client, arguments);
        }
    }
}
}
