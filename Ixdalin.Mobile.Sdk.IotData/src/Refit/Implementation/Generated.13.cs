/*
 * Implements IResidenceApi, which covers residences and rooms. It lists, reads, creates, updates
 * and deletes residences, moves a device between residences, and creates or deletes rooms. Every
 * member follows one pattern: copy the parameters into an object array in declaration order, ask
 * IRequestBuilder for the delegate keyed by method name and parameter types, run it on Client, and
 * cast the returned object to the declared task type. Each call exists twice, as a public method
 * and as an explicit IResidenceApi member, and each pair must stay identical. Only the constructor
 * sets state.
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
    class IxdalinMobileSdkIotDataServicesIResidenceApi : global::Ixdalin.Mobile.Sdk.IotData.Services.IResidenceApi
    {
        /// <summary>
        /// Supplies one delegate per lookup. This class asks for the delegate again on every call,
        /// so any caching is up to the builder.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;
        /// <summary>
        /// Exposed publicly so callers can reach the underlying client; the same instance serves
        /// all eighteen members.
        /// </summary>
        public System.Net.Http.HttpClient Client { get; }

        /// <summary>
        /// Keeps the references exactly as passed and checks neither for null.
        /// </summary>
        public IxdalinMobileSdkIotDataServicesIResidenceApi(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        
        /// <summary>
        /// With no parameters, both arrays are empty, and the lookup resolves on the name plus the
        /// empty type list.
        /// </summary>
        public Task<System.Collections.Generic.List<Ixdalin.Mobile.Sdk.IotData.Models.ResidenceDto>> GetCurrentUserResidencesAsync()
        {
            var arguments = new object[] {  };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetCurrentUserResidencesAsync", new Type[] {  });
            // The result is a List of ResidenceDto. With Refit's default settings, a non-success
            // status faults the task with ApiException.
            return (Task<System.Collections.Generic.List<Ixdalin.Mobile.Sdk.IotData.Models.ResidenceDto>>)func(Client, arguments);
        }

        
        /// <summary>
        /// residenceId is boxed into the array, and Guid.Empty is sent like any other value because
        /// nothing here rejects it.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.IotData.Models.ResidenceDetailsDto> GetResidenceAsync(System.Guid residenceId)
        {
            var arg_residenceId_0 = residenceId;
            // For example, a residence id becomes arguments {id} and types {Guid}, and the builder
            // pairs id with the interface's residenceId parameter by position.
            var arguments = new object[] { arg_residenceId_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetResidenceAsync", new Type[] { typeof(System.Guid)  });
            return (Task<Ixdalin.Mobile.Sdk.IotData.Models.ResidenceDetailsDto>)func(Client, arguments);
        }

        
        /// <summary>
        /// Uses the same single-Guid packing as the residence read but a different name string. The
        /// name is the only thing that separates the two lookups, since their Type arrays are
        /// identical.
        /// </summary>
        public Task<System.Collections.Generic.List<Ixdalin.Mobile.Sdk.IotData.Models.RoomDto>> GetResidenceRoomsAsync(System.Guid residenceId)
        {
            var arg_residenceId_0 = residenceId;
            var arguments = new object[] { arg_residenceId_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetResidenceRoomsAsync", new Type[] { typeof(System.Guid)  });
            return (Task<System.Collections.Generic.List<Ixdalin.Mobile.Sdk.IotData.Models.RoomDto>>)func(Client, arguments);
        }

        
        /// <summary>
        /// The request object goes into the array by reference; this method neither copies nor
        /// validates it.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> CreateResidenceAsync(Ixdalin.Mobile.Sdk.IotData.Requests.CreateResidenceRequest request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("CreateResidenceAsync", new Type[] { typeof(Ixdalin.Mobile.Sdk.IotData.Requests.CreateResidenceRequest)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }

        
        /// <summary>
        /// Mirrors the create call with UpdateResidenceRequest, and the Type array records that
        /// distinct request type.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> UpdateResidenceAsync(Ixdalin.Mobile.Sdk.IotData.Requests.UpdateResidenceRequest request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("UpdateResidenceAsync", new Type[] { typeof(Ixdalin.Mobile.Sdk.IotData.Requests.UpdateResidenceRequest)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }

        
        /// <summary>
        /// Returns MoveDeviceToResidenceSuccessResponse rather than the shared SuccessResponse, so
        /// callers read a different result type from the other write calls.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.IotData.Responses.MoveDeviceToResidenceSuccessResponse> MoveDeviceToAnotherResidenceAsync(Ixdalin.Mobile.Sdk.IotData.Requests.ChangeDeviceResidenceRequest request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("MoveDeviceToAnotherResidenceAsync", new Type[] { typeof(Ixdalin.Mobile.Sdk.IotData.Requests.ChangeDeviceResidenceRequest)  });
            // The delegate's object result is a task already typed for this response, so the cast
            // only restates that type.
            return (Task<Ixdalin.Mobile.Sdk.IotData.Responses.MoveDeviceToResidenceSuccessResponse>)func(Client, arguments);
        }

        
        /// <summary>
        /// Deletes by id. Like the other Guid-only calls, only the name string distinguishes it
        /// from the residence read.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> DeleteResidenceAsync(System.Guid residenceId)
        {
            var arg_residenceId_0 = residenceId;
            var arguments = new object[] { arg_residenceId_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("DeleteResidenceAsync", new Type[] { typeof(System.Guid)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }

        
        /// <summary>
        /// The name has no Async suffix, and the method returns CreateRoomSuccessResponse. The
        /// lookup string must match the interface name exactly, including the missing suffix.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.Core.Api.CreateRoomSuccessResponse> CreateResidenceRoom(Ixdalin.Mobile.Sdk.IotData.Requests.CreateResidenceRoomRequest request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("CreateResidenceRoom", new Type[] { typeof(Ixdalin.Mobile.Sdk.IotData.Requests.CreateResidenceRoomRequest)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.CreateRoomSuccessResponse>)func(Client, arguments);
        }

        
        /// <summary>
        /// Deletes a room by id. It shares its Type array with three other calls in this class, so
        /// only the name separates them.
        /// </summary>
        public Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> DeleteRoomAsync(System.Guid roomId)
        {
            var arg_roomId_0 = roomId;
            var arguments = new object[] { arg_roomId_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("DeleteRoomAsync", new Type[] { typeof(System.Guid)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// The explicit IResidenceApi members start here. Each duplicates a public method above and
        /// is what runs when the instance is used through the interface.
        /// </summary>
        Task<System.Collections.Generic.List<Ixdalin.Mobile.Sdk.IotData.Models.ResidenceDto>> global::Ixdalin.Mobile.Sdk.IotData.Services.IResidenceApi.GetCurrentUserResidencesAsync()
        {
            var arguments = new object[] {  };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetCurrentUserResidencesAsync", new Type[] {  });
            // Same cast as the public version. If the interface's return type changes, both casts
            // must change, or the call throws InvalidCastException.
            return (Task<System.Collections.Generic.List<Ixdalin.Mobile.Sdk.IotData.Models.ResidenceDto>>)func(Client, arguments);
        }
        
        
        Task<Ixdalin.Mobile.Sdk.IotData.Models.ResidenceDetailsDto> global::Ixdalin.Mobile.Sdk.IotData.Services.IResidenceApi.GetResidenceAsync(System.Guid residenceId)
        {
            var arg_residenceId_0 = residenceId;
            var arguments = new object[] { arg_residenceId_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetResidenceAsync", new Type[] { typeof(System.Guid)  });
            return (Task<Ixdalin.Mobile.Sdk.IotData.Models.ResidenceDetailsDto>)func(Client, arguments);
        }
        
        
        Task<System.Collections.Generic.List<Ixdalin.Mobile.Sdk.IotData.Models.RoomDto>> global::Ixdalin.Mobile.Sdk.IotData.Services.IResidenceApi.GetResidenceRoomsAsync(System.Guid residenceId)
        {
            var arg_residenceId_0 = residenceId;
            var arguments = new object[] { arg_residenceId_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetResidenceRoomsAsync", new Type[] { typeof(System.Guid)  });
            return (Task<System.Collections.Generic.List<Ixdalin.Mobile.Sdk.IotData.Models.RoomDto>>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Create through the interface; the request is passed on by reference, just as in the
        /// public method.
        /// </summary>
        Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IResidenceApi.CreateResidenceAsync(Ixdalin.Mobile.Sdk.IotData.Requests.CreateResidenceRequest request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("CreateResidenceAsync", new Type[] { typeof(Ixdalin.Mobile.Sdk.IotData.Requests.CreateResidenceRequest)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IResidenceApi.UpdateResidenceAsync(Ixdalin.Mobile.Sdk.IotData.Requests.UpdateResidenceRequest request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("UpdateResidenceAsync", new Type[] { typeof(Ixdalin.Mobile.Sdk.IotData.Requests.UpdateResidenceRequest)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit move call; it keeps the specific response type used by the public version.
        /// </summary>
        Task<Ixdalin.Mobile.Sdk.IotData.Responses.MoveDeviceToResidenceSuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IResidenceApi.MoveDeviceToAnotherResidenceAsync(Ixdalin.Mobile.Sdk.IotData.Requests.ChangeDeviceResidenceRequest request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("MoveDeviceToAnotherResidenceAsync", new Type[] { typeof(Ixdalin.Mobile.Sdk.IotData.Requests.ChangeDeviceResidenceRequest)  });
            return (Task<Ixdalin.Mobile.Sdk.IotData.Responses.MoveDeviceToResidenceSuccessResponse>)func(Client, arguments);
        }
        
        
        Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IResidenceApi.DeleteResidenceAsync(System.Guid residenceId)
        {
            var arg_residenceId_0 = residenceId;
            var arguments = new object[] { arg_residenceId_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("DeleteResidenceAsync", new Type[] { typeof(System.Guid)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit room creation; the lookup string again omits the Async suffix to match the
        /// interface name.
        /// </summary>
        Task<Ixdalin.Mobile.Sdk.Core.Api.CreateRoomSuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IResidenceApi.CreateResidenceRoom(Ixdalin.Mobile.Sdk.IotData.Requests.CreateResidenceRoomRequest request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("CreateResidenceRoom", new Type[] { typeof(Ixdalin.Mobile.Sdk.IotData.Requests.CreateResidenceRoomRequest)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.CreateRoomSuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Last explicit member; its body matches the public room delete exactly.
        /// </summary>
        Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IResidenceApi.DeleteRoomAsync(System.Guid roomId)
        {
            var arg_roomId_0 = roomId;
            var arguments = new object[] { arg_roomId_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("DeleteRoomAsync", new Type[] { typeof(System.Guid)  });
            return (Task<Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
    }
}
}
