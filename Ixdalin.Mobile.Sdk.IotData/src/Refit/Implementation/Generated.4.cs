/*
 * Implements IComponentApi. It reads, updates and deletes a component, and reads, deletes and
 * writes its metadata, including metadata taken from a QR code request. Every member copies its
 * parameters into an object array in declaration order, gets the Refit delegate matching the
 * method name and parameter types, runs it on Client, and casts the result to the declared task. A
 * Guid id is the first argument of every call. Each call exists as a public method and as an
 * explicit IComponentApi member with the same body.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Api;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Models.Components;
using Ixdalin.Mobile.Sdk.IotData.Requests.Components;
using Ixdalin.Mobile.Sdk.IotData.Requests.Common;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sdk.IotData.Models.Components;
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
    class IxdalinMobileSdkIotDataServicesIComponentApi : global::Ixdalin.Mobile.Sdk.IotData.Services.IComponentApi
    {
        /// <summary>
        /// Shared across all fourteen members; the class asks it for a delegate on each call.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;
        /// <summary>
        /// All component and metadata requests use this client.
        /// </summary>
        public System.Net.Http.HttpClient Client { get; }

        /// <summary>
        /// Stores the dependencies as given, with no null checks.
        /// </summary>
        public IxdalinMobileSdkIotDataServicesIComponentApi(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        
        /// <summary>
        /// id is boxed into the array, and Guid.Empty is passed through without a check here.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.IotData.Models.ComponentDto> GetComponentAsync(System.Guid id)
        {
            var arg_id_0 = id;
            var arguments = new object[] { arg_id_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetComponentAsync", new Type[] { typeof(System.Guid)  });
            // The cast matches the ComponentDto task the builder creates from the interface's
            // return type. Changing that type means changing this cast and its explicit twin.
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.ComponentDto>)func(Client, arguments);
        }

        
        /// <summary>
        /// Takes two arguments, id then componentDto. The DTO goes by reference and is not
        /// validated, so a null becomes a null element.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> UpdateComponentAsync(System.Guid id, global::Ixdalin.Mobile.Sdk.IotData.Models.ComponentDto componentDto)
        {
            var arg_id_0 = id;
            var arg_componentDto_1 = componentDto;
            var arguments = new object[] { arg_id_0, arg_componentDto_1 };
            // The order Guid, ComponentDto must match the interface, because the builder pairs
            // values with parameters by position.
            var func = requestBuilder.BuildRestResultFuncForMethod("UpdateComponentAsync", new Type[] { typeof(System.Guid), typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.ComponentDto)  });
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }

        
        /// <summary>
        /// Same single-Guid signature as the read, so only the name string separates the two
        /// lookups.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> DeleteComponentAsync(System.Guid id)
        {
            var arg_id_0 = id;
            var arguments = new object[] { arg_id_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("DeleteComponentAsync", new Type[] { typeof(System.Guid)  });
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }

        
        /// <summary>
        /// Deletes one metadata entry. key is a single string here, whereas the read below takes a
        /// sequence of keys, and the two Type arrays reflect that difference.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> DeleteMetadataAsync(System.Guid id, string key)
        {
            var arg_id_0 = id;
            var arg_key_1 = key;
            var arguments = new object[] { arg_id_0, arg_key_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("DeleteMetadataAsync", new Type[] { typeof(System.Guid), typeof(string)  });
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }

        
        /// <summary>
        /// key is an IEnumerable of strings, stored by reference and not enumerated here; an empty
        /// sequence is passed on unchanged. For example, id plus {"a","b"} gives a two-element
        /// arguments array whose second element is the sequence itself.
        /// </summary>
        public Task<global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Models.Components.ComponentMetadataDto>> GetMetadataAsync(System.Guid id, global::System.Collections.Generic.IEnumerable<string> key)
        {
            var arg_id_0 = id;
            var arg_key_1 = key;
            var arguments = new object[] { arg_id_0, arg_key_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetMetadataAsync", new Type[] { typeof(System.Guid), typeof(global::System.Collections.Generic.IEnumerable<string>)  });
            // Returns a List of ComponentMetadataDto. With Refit's default settings, a non-success
            // status faults the task with ApiException rather than giving an empty list.
            return (Task<global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Models.Components.ComponentMetadataDto>>)func(Client, arguments);
        }

        
        /// <summary>
        /// Writes a list of metadata entries for the id. The list is passed by reference, not
        /// copied, and as far as this code is concerned it may be empty or null.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> PutMetadataAsync(System.Guid id, global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Models.Components.ComponentMetadataDto> metadata)
        {
            var arg_id_0 = id;
            var arg_metadata_1 = metadata;
            var arguments = new object[] { arg_id_0, arg_metadata_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("PutMetadataAsync", new Type[] { typeof(System.Guid), typeof(global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Models.Components.ComponentMetadataDto>)  });
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }

        
        /// <summary>
        /// Takes a QRCodeMetadataRequest instead of a list, and that distinct type and name give it
        /// its own lookup signature.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> PutMetadataFromQRCodeAsync(System.Guid id, global::Ixdalin.Mobile.Sdk.IotData.Requests.Components.QRCodeMetadataRequest code)
        {
            var arg_id_0 = id;
            var arg_code_1 = code;
            var arguments = new object[] { arg_id_0, arg_code_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("PutMetadataFromQRCodeAsync", new Type[] { typeof(System.Guid), typeof(global::Ixdalin.Mobile.Sdk.IotData.Requests.Components.QRCodeMetadataRequest)  });
            // Like the other writes, the result is SuccessResponse.
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// The explicit IComponentApi members follow. Each repeats a public method and must be
        /// changed together with it.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.IotData.Models.ComponentDto> global::Ixdalin.Mobile.Sdk.IotData.Services.IComponentApi.GetComponentAsync(System.Guid id)
        {
            var arg_id_0 = id;
            var arguments = new object[] { arg_id_0 };
            // Same name and types as the public read; a typo in this string would fail only at run
            // time.
            var func = requestBuilder.BuildRestResultFuncForMethod("GetComponentAsync", new Type[] { typeof(System.Guid)  });
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.ComponentDto>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit update; the Type array lists Guid then ComponentDto, as in the public version.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IComponentApi.UpdateComponentAsync(System.Guid id, global::Ixdalin.Mobile.Sdk.IotData.Models.ComponentDto componentDto)
        {
            var arg_id_0 = id;
            var arg_componentDto_1 = componentDto;
            var arguments = new object[] { arg_id_0, arg_componentDto_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("UpdateComponentAsync", new Type[] { typeof(System.Guid), typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.ComponentDto)  });
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit delete. It shares its Guid-only Type array with the explicit read, so the
        /// string is what tells them apart.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IComponentApi.DeleteComponentAsync(System.Guid id)
        {
            var arg_id_0 = id;
            var arguments = new object[] { arg_id_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("DeleteComponentAsync", new Type[] { typeof(System.Guid)  });
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit metadata delete, with a single string key.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IComponentApi.DeleteMetadataAsync(System.Guid id, string key)
        {
            var arg_id_0 = id;
            var arg_key_1 = key;
            var arguments = new object[] { arg_id_0, arg_key_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("DeleteMetadataAsync", new Type[] { typeof(System.Guid), typeof(string)  });
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit metadata read. Its second Type entry is IEnumerable&lt;string&gt;, not string,
        /// which separates it from the delete signature in addition to the name.
        /// </summary>
        Task<global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Models.Components.ComponentMetadataDto>> global::Ixdalin.Mobile.Sdk.IotData.Services.IComponentApi.GetMetadataAsync(System.Guid id, global::System.Collections.Generic.IEnumerable<string> key)
        {
            var arg_id_0 = id;
            var arg_key_1 = key;
            var arguments = new object[] { arg_id_0, arg_key_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetMetadataAsync", new Type[] { typeof(System.Guid), typeof(global::System.Collections.Generic.IEnumerable<string>)  });
            return (Task<global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Models.Components.ComponentMetadataDto>>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit metadata write; the list is passed on by reference.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IComponentApi.PutMetadataAsync(System.Guid id, global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Models.Components.ComponentMetadataDto> metadata)
        {
            var arg_id_0 = id;
            var arg_metadata_1 = metadata;
            var arguments = new object[] { arg_id_0, arg_metadata_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("PutMetadataAsync", new Type[] { typeof(System.Guid), typeof(global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Models.Components.ComponentMetadataDto>)  });
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit QR-code metadata write, the last member, following the same pattern as the
        /// public version.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IComponentApi.PutMetadataFromQRCodeAsync(System.Guid id, global::Ixdalin.Mobile.Sdk.IotData.Requests.Components.QRCodeMetadataRequest code)
        {
            var arg_id_0 = id;
            var arg_code_1 = code;
            var arguments = new object[] { arg_id_0, arg_code_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("PutMetadataFromQRCodeAsync", new Type[] { typeof(System.Guid), typeof(global::Ixdalin.Mobile.Sdk.IotData.Requests.Components.QRCodeMetadataRequest)  });
            return (Task<global::Ixdalin.Mobile.Sdk.Core.Api.SuccessResponse>)func(Client, arguments);
        }
    }
}
}
