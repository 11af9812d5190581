/*
 * Implements IRoomApi with two calls: reading a room and adding components to it. Each call packs
 * its parameters into an object array, fetches the Refit delegate by method name and parameter
 * types, and runs it on Client. The explicit interface members repeat the public bodies.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Requests;
using Ixdalin.Mobile.Sdk.IotData.Responses;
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
    class IxdalinMobileSdkIotDataServicesIRoomApi : global::Ixdalin.Mobile.Sdk.IotData.Services.IRoomApi
    {
        /// <summary>
        /// The lookup service used by all four members, set once in the constructor.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;
        public System.Net.Http.HttpClient Client { get; }

        public IxdalinMobileSdkIotDataServicesIRoomApi(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        
        /// <summary>
        /// Takes a single Guid argument; the room id is boxed and passed on without any emptiness
        /// check.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.IotData.Models.RoomDto> GetRoomAsync(System.Guid roomId)
        {
            var arg_roomId_0 = roomId;
            var arguments = new object[] { arg_roomId_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetRoomAsync", new Type[] { typeof(System.Guid)  });
            return (Task<Ixdalin.Mobile.Sdk.IotData.Models.RoomDto>)func(Client, arguments);
        }

        
        /// <summary>
        /// componentIds is placed in the array by reference and not copied here. An empty list is
        /// passed on as is, and a null list becomes a null element.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> AddComponents(System.Guid roomId, System.Collections.Generic.List<System.Guid> componentIds)
        {
            var arg_roomId_0 = roomId;
            var arg_componentIds_1 = componentIds;
            var arguments = new object[] { arg_roomId_0, arg_componentIds_1 };
            // The type order Guid then List<Guid> must match the interface parameters. The
            // arguments array follows the same order, so roomId binds first.
            var func = requestBuilder.BuildRestResultFuncForMethod("AddComponents", new Type[] { typeof(System.Guid), typeof(System.Collections.Generic.List<System.Guid>)  });
            // SuccessResponse is a typed result, so with Refit's default settings a failing status
            // surfaces as a faulted task rather than a value.
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// The explicit members below are what interface callers reach, and they must track the
        /// public methods.
        /// </summary>
        Task<Ixdalin.Mobile.Sdk.IotData.Models.RoomDto> global::Ixdalin.Mobile.Sdk.IotData.Services.IRoomApi.GetRoomAsync(System.Guid roomId)
        {
            var arg_roomId_0 = roomId;
            var arguments = new object[] { arg_roomId_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetRoomAsync", new Type[] { typeof(System.Guid)  });
            return (Task<Ixdalin.Mobile.Sdk.IotData.Models.RoomDto>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Same two-element packing as the public AddComponents; the name string lacks an Async
        /// suffix to match the interface.
        /// </summary>
        Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IRoomApi.AddComponents(System.Guid roomId, System.Collections.Generic.List<System.Guid> componentIds)
        {
            var arg_roomId_0 = roomId;
            var arg_componentIds_1 = componentIds;
            var arguments = new object[] { arg_roomId_0, arg_componentIds_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("AddComponents", new Type[] { typeof(System.Guid), typeof(System.Collections.Generic.List<System.Guid>)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
    }
}
}
