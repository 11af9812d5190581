/*
 * Implements IDeviceApi. It lists the current user's devices in short and detailed form, reads
 * device details by id or warranty number, updates a device address, upserts components, links and
 * unlinks the current user, adds two kinds of measurement, and adds a trusted owner. Each member
 * packs its parameters into an object array in declaration order, asks the Refit builder for the
 * delegate matching the method name and parameter types, runs it on Client, and casts the result.
 * Every call appears twice, as a public method and as an explicit IDeviceApi member with the same
 * body.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Api;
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
    class IxdalinMobileSdkIotDataServicesIDeviceApi : global::Ixdalin.Mobile.Sdk.IotData.Services.IDeviceApi
    {
        /// <summary>
        /// Supplies all eleven delegates; the class asks for one on each call.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;
        /// <summary>
        /// Carries every device request, so its handlers and default headers apply to all
        /// twenty-two members.
        /// </summary>
        public System.Net.Http.HttpClient Client { get; }

        /// <summary>
        /// Both dependencies are stored as passed, so a null builder fails only at the first call.
        /// </summary>
        public IxdalinMobileSdkIotDataServicesIDeviceApi(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        
        /// <summary>
        /// Takes a UserDevicesRequest object as the only argument, passed by reference and without
        /// validation.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.IotData.Models.UserDeviceList> GetCurrentUserDevicesAsync(global::Ixdalin.Mobile.Sdk.IotData.Requests.UserDevicesRequest request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetCurrentUserDevicesAsync", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Requests.UserDevicesRequest)  });
            // For this typed result, with Refit's default settings, a non-success status faults
            // the task with ApiException instead of returning an empty list.
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.UserDeviceList>)func(Client, arguments);
        }

        
        /// <summary>
        /// Same request type and Type array as the short list; only the name string and the result
        /// type, UserDeviceDetailedList, differ.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.IotData.Models.UserDeviceDetailedList> GetCurrentUserDevicesDetailedAsync(global::Ixdalin.Mobile.Sdk.IotData.Requests.UserDevicesRequest request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetCurrentUserDevicesDetailedAsync", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Requests.UserDevicesRequest)  });
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.UserDeviceDetailedList>)func(Client, arguments);
        }

        
        /// <summary>
        /// deviceId is boxed, and Guid.Empty is not rejected here.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.IotData.Models.DeviceDetailsDto> GetDeviceUserDetailsAsync(System.Guid deviceId)
        {
            var arg_deviceId_0 = deviceId;
            var arguments = new object[] { arg_deviceId_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetDeviceUserDetailsAsync", new Type[] { typeof(System.Guid)  });
            // For example, a device id g becomes arguments {g} and types {Guid}, and the builder
            // binds g to the interface's deviceId by position.
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.DeviceDetailsDto>)func(Client, arguments);
        }

        
        /// <summary>
        /// Takes two arguments, deviceId then deviceDetails. Both locals end in _0, but the array
        /// order, not the local names, decides which parameter each value binds to.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> UpdateDeviceAddressAsync(System.Guid deviceId, global::Ixdalin.Mobile.Sdk.Core.Models.DeviceDetails deviceDetails)
        {
            var arg_deviceId_0 = deviceId;
            var arg_deviceDetails_0 = deviceDetails;
            var arguments = new object[] { arg_deviceId_0, arg_deviceDetails_0 };
            // Lists Guid then the DeviceDetails type from the core models namespace; naming a
            // different DeviceDetails type here would break the lookup.
            var func = requestBuilder.BuildRestResultFuncForMethod("UpdateDeviceAddressAsync", new Type[] { typeof(System.Guid), typeof(global::Ixdalin.Mobile.Sdk.Core.Models.DeviceDetails)  });
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }

        
        /// <summary>
        /// The warranty number is a string passed as is; empty or null values are not rejected
        /// here.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.IotData.Models.DeviceDetailsDto> GetDeviceDetailsByWarrantyAsync(string warrantynumber)
        {
            var arg_warrantynumber_0 = warrantynumber;
            var arguments = new object[] { arg_warrantynumber_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetDeviceDetailsByWarrantyAsync", new Type[] { typeof(string)  });
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.DeviceDetailsDto>)func(Client, arguments);
        }

        
        /// <summary>
        /// Upserts a list of ComponentDto for the device. The list is passed by reference, not
        /// copied, and an empty list is passed on unchanged.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> UpsertComponents(System.Guid deviceId, global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Models.ComponentDto> components)
        {
            var arg_deviceId_0 = deviceId;
            var arg_components_1 = components;
            var arguments = new object[] { arg_deviceId_0, arg_components_1 };
            // The entries are Guid then List<ComponentDto>, and the second must be List, not
            // IEnumerable, to match the interface parameter.
            var func = requestBuilder.BuildRestResultFuncForMethod("UpsertComponents", new Type[] { typeof(System.Guid), typeof(global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Models.ComponentDto>)  });
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }

        
        /// <summary>
        /// Unlinks the current user using a UserUnlinkFromDeviceDto body; the result is the shared
        /// SuccessResponse.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> UnlinkCurrentUserFromDeviceAsync(global::Ixdalin.Mobile.Sdk.IotData.Models.UserUnlinkFromDeviceDto request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            // A one-element array; a null request becomes a null element and is not rejected here.
            var func = requestBuilder.BuildRestResultFuncForMethod("UnlinkCurrentUserFromDeviceAsync", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.UserUnlinkFromDeviceDto)  });
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }

        
        /// <summary>
        /// The link call returns DeviceLinkedResponse rather than SuccessResponse, so callers read
        /// a different shape from the unlink call.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.IotData.Models.DeviceLinkedResponse> LinkUserToDeviceAsync(global::Ixdalin.Mobile.Sdk.IotData.Models.UserLinkToDeviceDto request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("LinkUserToDeviceAsync", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.UserLinkToDeviceDto)  });
            // The cast restates the DeviceLinkedResponse task type built from the interface.
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.DeviceLinkedResponse>)func(Client, arguments);
        }

        
        /// <summary>
        /// Adds measurements from an AddMeasurementWavesRequest. A sibling call below takes
        /// AddMeasurementSenseRequest, and their names and request types keep the lookups apart.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> AddMeasurementWavesAsync(global::Ixdalin.Mobile.Sdk.IotData.Requests.AddMeasurementWavesRequest request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            // One request is sent per call, and this class does no batching or retrying.
            var func = requestBuilder.BuildRestResultFuncForMethod("AddMeasurementWavesAsync", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Requests.AddMeasurementWavesRequest)  });
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }

        
        /// <summary>
        /// Same shape as the waves call, with its own request type and name.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> AddMeasurementSenseAsync(global::Ixdalin.Mobile.Sdk.IotData.Requests.AddMeasurementSenseRequest request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("AddMeasurementSenseAsync", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Requests.AddMeasurementSenseRequest)  });
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }

        
        /// <summary>
        /// The result type is object, so the caller receives whatever the configured content
        /// serializer produces for object and must inspect it. With Refit's default settings, a
        /// non-success status still faults the task with ApiException.
        /// </summary>
        public Task<object> AddTrustedOwner(global::Ixdalin.Mobile.Sdk.IotData.Requests.UserClaimDeviceRequest request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("AddTrustedOwner", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Requests.UserClaimDeviceRequest)  });
            // The cast to Task<object> matches the interface's return type. Narrowing it here
            // without changing the interface would throw InvalidCastException at run time.
            return (Task<object>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// The explicit IDeviceApi members start here. Each is the path taken through an IDeviceApi
        /// reference and must match its public twin.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.IotData.Models.UserDeviceList> global::Ixdalin.Mobile.Sdk.IotData.Services.IDeviceApi.GetCurrentUserDevicesAsync(global::Ixdalin.Mobile.Sdk.IotData.Requests.UserDevicesRequest request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetCurrentUserDevicesAsync", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Requests.UserDevicesRequest)  });
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.UserDeviceList>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit detailed list. Its Type array equals the short list's, so the name string must
        /// stay exact.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.IotData.Models.UserDeviceDetailedList> global::Ixdalin.Mobile.Sdk.IotData.Services.IDeviceApi.GetCurrentUserDevicesDetailedAsync(global::Ixdalin.Mobile.Sdk.IotData.Requests.UserDevicesRequest request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetCurrentUserDevicesDetailedAsync", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Requests.UserDevicesRequest)  });
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.UserDeviceDetailedList>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit details read by id.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.IotData.Models.DeviceDetailsDto> global::Ixdalin.Mobile.Sdk.IotData.Services.IDeviceApi.GetDeviceUserDetailsAsync(System.Guid deviceId)
        {
            var arg_deviceId_0 = deviceId;
            var arguments = new object[] { arg_deviceId_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetDeviceUserDetailsAsync", new Type[] { typeof(System.Guid)  });
            // Identical to the public lookup; a change to the interface parameter type needs both
            // Type arrays edited.
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.DeviceDetailsDto>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit address update; the two values are again placed in the order deviceId,
        /// deviceDetails.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IDeviceApi.UpdateDeviceAddressAsync(System.Guid deviceId, global::Ixdalin.Mobile.Sdk.Core.Models.DeviceDetails deviceDetails)
        {
            var arg_deviceId_0 = deviceId;
            var arg_deviceDetails_0 = deviceDetails;
            var arguments = new object[] { arg_deviceId_0, arg_deviceDetails_0 };
            // The Type array repeats Guid and the core DeviceDetails type in the same order as the
            // public version.
            var func = requestBuilder.BuildRestResultFuncForMethod("UpdateDeviceAddressAsync", new Type[] { typeof(System.Guid), typeof(global::Ixdalin.Mobile.Sdk.Core.Models.DeviceDetails)  });
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit warranty lookup with one string argument.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.IotData.Models.DeviceDetailsDto> global::Ixdalin.Mobile.Sdk.IotData.Services.IDeviceApi.GetDeviceDetailsByWarrantyAsync(string warrantynumber)
        {
            var arg_warrantynumber_0 = warrantynumber;
            var arguments = new object[] { arg_warrantynumber_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetDeviceDetailsByWarrantyAsync", new Type[] { typeof(string)  });
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.DeviceDetailsDto>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit component upsert; the list goes on by reference.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IDeviceApi.UpsertComponents(System.Guid deviceId, global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Models.ComponentDto> components)
        {
            var arg_deviceId_0 = deviceId;
            var arg_components_1 = components;
            var arguments = new object[] { arg_deviceId_0, arg_components_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("UpsertComponents", new Type[] { typeof(System.Guid), typeof(global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Models.ComponentDto>)  });
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit unlink call.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IDeviceApi.UnlinkCurrentUserFromDeviceAsync(global::Ixdalin.Mobile.Sdk.IotData.Models.UserUnlinkFromDeviceDto request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("UnlinkCurrentUserFromDeviceAsync", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.UserUnlinkFromDeviceDto)  });
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit link call, keeping the DeviceLinkedResponse result.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.IotData.Models.DeviceLinkedResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IDeviceApi.LinkUserToDeviceAsync(global::Ixdalin.Mobile.Sdk.IotData.Models.UserLinkToDeviceDto request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("LinkUserToDeviceAsync", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.UserLinkToDeviceDto)  });
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.DeviceLinkedResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit waves measurement call.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IDeviceApi.AddMeasurementWavesAsync(global::Ixdalin.Mobile.Sdk.IotData.Requests.AddMeasurementWavesRequest request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("AddMeasurementWavesAsync", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Requests.AddMeasurementWavesRequest)  });
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit sense measurement call.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IDeviceApi.AddMeasurementSenseAsync(global::Ixdalin.Mobile.Sdk.IotData.Requests.AddMeasurementSenseRequest request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("AddMeasurementSenseAsync", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Requests.AddMeasurementSenseRequest)  });
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit trusted-owner call, with the same untyped object result as the public version.
        /// </summary>
        Task<object> global::Ixdalin.Mobile.Sdk.IotData.Services.IDeviceApi.AddTrustedOwner(global::Ixdalin.Mobile.Sdk.IotData.Requests.UserClaimDeviceRequest request)
        {
            var arg_request_0 = request;
            var arguments = new object[] { arg_request_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("AddTrustedOwner", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Requests.UserClaimDeviceRequest)  });
            return (Task<object>)func(Client, arguments);
        }
    }
}
}
