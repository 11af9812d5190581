/*
 * Implements IComponentCommandApi for sending one component command or a batch of them. Each call
 * packs its parameters, booleans included, into an object array, fetches the Refit delegate for
 * the method name and parameter types, and runs it on Client. The explicit interface members
 * repeat the public bodies.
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
    class IxdalinMobileSdkIotDataServicesIComponentCommandApi : global::Ixdalin.Mobile.Sdk.IotData.Services.IComponentCommandApi
    {
        /// <summary>
        /// Provides both command delegates; it is not null-checked.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;
        public System.Net.Http.HttpClient Client { get; }

        public IxdalinMobileSdkIotDataServicesIComponentCommandApi(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        
        /// <summary>
        /// fireAndForget is boxed into the array as a bool. What it changes in the request is
        /// decided by how the builder reads the interface method, not here.
        /// </summary>
        public Task<System.Net.Http.HttpResponseMessage> PostComponentCommandAsync(Ixdalin.DeviceCommunicator.Dto.ComponentCommand componentCommand, bool fireAndForget)
        {
            var arg_componentCommand_0 = componentCommand;
            var arg_fireAndForget_1 = fireAndForget;
            var arguments = new object[] { arg_componentCommand_0, arg_fireAndForget_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("PostComponentCommandAsync", new Type[] { typeof(Ixdalin.DeviceCommunicator.Dto.ComponentCommand), typeof(bool)  });
            // The result is the raw HttpResponseMessage, so Refit does not throw on error
            // statuses. The caller must inspect the status and dispose the message.
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }

        
        /// <summary>
        /// Batch form: the commands are a sequence stored by reference and not enumerated here,
        /// followed by fireAndForget and parallel. For example, (cmds, true, false) becomes {cmds,
        /// true, false} with types IEnumerable&lt;ComponentCommand&gt;, bool, bool.
        /// </summary>
        public Task<Ixdalin.DeviceCommunicator.Dto.ComponentCommandsResponse> PostComponentCommandsAsync(System.Collections.Generic.IEnumerable<Ixdalin.DeviceCommunicator.Dto.ComponentCommand> componentCommands, bool fireAndForget, bool parallel)
        {
            var arg_componentCommands_0 = componentCommands;
            var arg_fireAndForget_1 = fireAndForget;
            var arg_parallel_2 = parallel;
            var arguments = new object[] { arg_componentCommands_0, arg_fireAndForget_1, arg_parallel_2 };
            // There are two bool entries in a row, and the Type array cannot tell them apart, so
            // only their position binds each to its parameter.
            var func = requestBuilder.BuildRestResultFuncForMethod("PostComponentCommandsAsync", new Type[] { typeof(System.Collections.Generic.IEnumerable<Ixdalin.DeviceCommunicator.Dto.ComponentCommand>), typeof(bool), typeof(bool)  });
            // Unlike the single command, this returns a typed ComponentCommandsResponse, so with
            // Refit's default settings a non-success status faults the task with ApiException.
            return (Task<Ixdalin.DeviceCommunicator.Dto.ComponentCommandsResponse>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit single-command member, with the same raw-response result and the same caller
        /// duties.
        /// </summary>
        Task<System.Net.Http.HttpResponseMessage> global::Ixdalin.Mobile.Sdk.IotData.Services.IComponentCommandApi.PostComponentCommandAsync(Ixdalin.DeviceCommunicator.Dto.ComponentCommand componentCommand, bool fireAndForget)
        {
            var arg_componentCommand_0 = componentCommand;
            var arg_fireAndForget_1 = fireAndForget;
            var arguments = new object[] { arg_componentCommand_0, arg_fireAndForget_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("PostComponentCommandAsync", new Type[] { typeof(Ixdalin.DeviceCommunicator.Dto.ComponentCommand), typeof(bool)  });
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit batch member. The two booleans must stay in the same order as in the public
        /// version, because a swap would still compile and would silently exchange their meanings.
        /// </summary>
        Task<Ixdalin.DeviceCommunicator.Dto.ComponentCommandsResponse> global::Ixdalin.Mobile.Sdk.IotData.Services.IComponentCommandApi.PostComponentCommandsAsync(System.Collections.Generic.IEnumerable<Ixdalin.DeviceCommunicator.Dto.ComponentCommand> componentCommands, bool fireAndForget, bool parallel)
        {
            var arg_componentCommands_0 = componentCommands;
            var arg_fireAndForget_1 = fireAndForget;
            var arg_parallel_2 = parallel;
            var arguments = new object[] { arg_componentCommands_0, arg_fireAndForget_1, arg_parallel_2 };
            var func = requestBuilder.BuildRestResultFuncForMethod("PostComponentCommandsAsync", new Type[] { typeof(System.Collections.Generic.IEnumerable<Ixdalin.DeviceCommunicator.Dto.ComponentCommand>), typeof(bool), typeof(bool)  });
            return (Task<Ixdalin.DeviceCommunicator.Dto.ComponentCommandsResponse>)func(Client, arguments);
        }
    }
}
}
