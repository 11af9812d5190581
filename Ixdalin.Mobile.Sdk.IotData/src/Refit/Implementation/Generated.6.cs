/*
 * Implements IComponentStatusApi, which returns the status of one component by id or of several
 * ids at once. Both calls hand their arguments to the Refit delegate found by method name and
 * parameter types and run it on Client. The explicit interface members duplicate the public ones.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Ixdalin.DeviceCommunicator.Dto;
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
    class IxdalinMobileSdkIotDataServicesIComponentStatusApi : global::Ixdalin.Mobile.Sdk.IotData.Services.IComponentStatusApi
    {
        /// <summary>
        /// Source of the two delegates, set once.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;
        public System.Net.Http.HttpClient Client { get; }

        public IxdalinMobileSdkIotDataServicesIComponentStatusApi(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        
        /// <summary>
        /// The Guid is boxed as the only argument; an empty Guid is not rejected here.
        /// </summary>
        public Task<Ixdalin.DeviceCommunicator.Dto.ComponentStatus> GetComponentStatusAsync(System.Guid componentId)
        {
            var arg_componentId_0 = componentId;
            var arguments = new object[] { arg_componentId_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetComponentStatusAsync", new Type[] { typeof(System.Guid)  });
            // The cast restates the ComponentStatus task built from the interface's return type.
            return (Task<Ixdalin.DeviceCommunicator.Dto.ComponentStatus>)func(Client, arguments);
        }

        
        /// <summary>
        /// The ids are a sequence stored by reference and not enumerated here. The result is an
        /// array of ComponentStatus rather than a list.
        /// </summary>
        public Task<Ixdalin.DeviceCommunicator.Dto.ComponentStatus[]> GetComponentsStatusAsync(System.Collections.Generic.IEnumerable<System.Guid> componentIds)
        {
            var arg_componentIds_0 = componentIds;
            var arguments = new object[] { arg_componentIds_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetComponentsStatusAsync", new Type[] { typeof(System.Collections.Generic.IEnumerable<System.Guid>)  });
            // Typed array result: with Refit's default settings, a non-success status faults the
            // task with ApiException.
            return (Task<Ixdalin.DeviceCommunicator.Dto.ComponentStatus[]>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit single-status member, reached through IComponentStatusApi references.
        /// </summary>
        Task<Ixdalin.DeviceCommunicator.Dto.ComponentStatus> global::Ixdalin.Mobile.Sdk.IotData.Services.IComponentStatusApi.GetComponentStatusAsync(System.Guid componentId)
        {
            var arg_componentId_0 = componentId;
            var arguments = new object[] { arg_componentId_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetComponentStatusAsync", new Type[] { typeof(System.Guid)  });
            // Identical lookup to the public version; change both if the interface signature
            // changes.
            return (Task<Ixdalin.DeviceCommunicator.Dto.ComponentStatus>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit batch member. The Type array must read IEnumerable&lt;Guid&gt; exactly, since a
        /// List&lt;Guid&gt; entry would not match the interface parameter.
        /// </summary>
        Task<Ixdalin.DeviceCommunicator.Dto.ComponentStatus[]> global::Ixdalin.Mobile.Sdk.IotData.Services.IComponentStatusApi.GetComponentsStatusAsync(System.Collections.Generic.IEnumerable<System.Guid> componentIds)
        {
            var arg_componentIds_0 = componentIds;
            var arguments = new object[] { arg_componentIds_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetComponentsStatusAsync", new Type[] { typeof(System.Collections.Generic.IEnumerable<System.Guid>)  });
            return (Task<Ixdalin.DeviceCommunicator.Dto.ComponentStatus[]>)func(Client, arguments);
        }
    }
}
}
