/*
 * Implements IAutomatedCloudControlApi with four calls: checking which items are configurable,
 * reading their configurations, upserting configurations, and reading default values. Each call
 * packs its parameters into an object array, obtains the Refit delegate by method name and
 * parameter types, runs it on Client, and casts the result. The public and explicit interface
 * versions share the same body. The upsert returns the raw HttpResponseMessage, unlike the other
 * three, which return typed results.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Api;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Models.AtmosChange;
using Ixdalin.Mobile.Sdk.IotData.Models.ChangeLogs;
using Ixdalin.Mobile.Sdk.IotData.Models.GraphData;
using Ixdalin.Mobile.Sdk.IotData.Requests;
using Ixdalin.Mobile.Sdk.IotData.Requests.Common;
using Ixdalin.Mobile.Sdk.IotData.Responses;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sdk.IotData.Models.AtmosChange;
using Ixdalin.Mobile.Sdk.IotData.Models.ChangeLogs;
using Ixdalin.Mobile.Sdk.IotData.Requests;
using Ixdalin.Mobile.Sdk.IotData.Responses;
using Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl;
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
    class IxdalinMobileSdkIotDataServicesIAutomatedCloudControlApi : global::Ixdalin.Mobile.Sdk.IotData.Services.IAutomatedCloudControlApi
    {
        /// <summary>
        /// Provides the delegates and is asked again on each call of the eight members.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;
        /// <summary>
        /// All four calls share this client and whatever handlers and headers it carries.
        /// </summary>
        public System.Net.Http.HttpClient Client { get; }

        public IxdalinMobileSdkIotDataServicesIAutomatedCloudControlApi(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        
        /// <summary>
        /// ids and types are two separate sequences passed by reference. This code does not check
        /// that they have equal length or are non-empty.
        /// </summary>
        public Task<global::System.Collections.Generic.Dictionary<System.Guid, bool>> IsConfigurable(global::System.Collections.Generic.IEnumerable<string> ids, global::System.Collections.Generic.IEnumerable<global::Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.IdentifierType> types)
        {
            var arg_ids_0 = ids;
            var arg_types_1 = types;
            // For example, ids {"a","b"} and types {t1,t2} become a two-element array holding the
            // two sequences themselves, not four flattened values.
            var arguments = new object[] { arg_ids_0, arg_types_1 };
            // IsConfigurable and GetConfiguration have identical Type arrays, so the name string
            // is the only thing that tells the two lookups apart.
            var func = requestBuilder.BuildRestResultFuncForMethod("IsConfigurable", new Type[] { typeof(global::System.Collections.Generic.IEnumerable<string>), typeof(global::System.Collections.Generic.IEnumerable<global::Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.IdentifierType>)  });
            // A typed dictionary result: with Refit's default settings, a non-success status
            // faults the task with ApiException instead of returning an empty map.
            return (Task<global::System.Collections.Generic.Dictionary<System.Guid, bool>>)func(Client, arguments);
        }

        
        /// <summary>
        /// Takes the same inputs as the configurability check, but the result is an array of
        /// Configuration.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Configuration[]> GetConfiguration(global::System.Collections.Generic.IEnumerable<string> ids, global::System.Collections.Generic.IEnumerable<global::Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.IdentifierType> types)
        {
            var arg_ids_0 = ids;
            var arg_types_1 = types;
            var arguments = new object[] { arg_ids_0, arg_types_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetConfiguration", new Type[] { typeof(global::System.Collections.Generic.IEnumerable<string>), typeof(global::System.Collections.Generic.IEnumerable<global::Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.IdentifierType>)  });
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Configuration[]>)func(Client, arguments);
        }

        
        /// <summary>
        /// Sends the array of configurations as the single argument; a null array becomes a null
        /// element and is not rejected here.
        /// </summary>
        public Task<System.Net.Http.HttpResponseMessage> UpsertConfigurations(global::Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Configuration[] configs)
        {
            var arg_configs_0 = configs;
            var arguments = new object[] { arg_configs_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("UpsertConfigurations", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Configuration[])  });
            // Because the result is HttpResponseMessage, Refit hands back the response without
            // throwing on error statuses. The caller must check the status code and dispose the
            // message.
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }

        
        /// <summary>
        /// With no parameters, both arrays are empty, and the lookup relies on the name alone with
        /// an empty signature.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.AccDefaultValues> GetDefaultValues()
        {
            var arguments = new object[] {  };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetDefaultValues", new Type[] {  });
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.AccDefaultValues>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// The explicit interface members start here. Each mirrors a public method and is what
        /// callers holding IAutomatedCloudControlApi reach.
        /// </summary>
        Task<global::System.Collections.Generic.Dictionary<System.Guid, bool>> global::Ixdalin.Mobile.Sdk.IotData.Services.IAutomatedCloudControlApi.IsConfigurable(global::System.Collections.Generic.IEnumerable<string> ids, global::System.Collections.Generic.IEnumerable<global::Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.IdentifierType> types)
        {
            var arg_ids_0 = ids;
            var arg_types_1 = types;
            var arguments = new object[] { arg_ids_0, arg_types_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("IsConfigurable", new Type[] { typeof(global::System.Collections.Generic.IEnumerable<string>), typeof(global::System.Collections.Generic.IEnumerable<global::Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.IdentifierType>)  });
            return (Task<global::System.Collections.Generic.Dictionary<System.Guid, bool>>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit configuration read. Its Type array duplicates that of the configurability
        /// check, so keep the name string exact.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Configuration[]> global::Ixdalin.Mobile.Sdk.IotData.Services.IAutomatedCloudControlApi.GetConfiguration(global::System.Collections.Generic.IEnumerable<string> ids, global::System.Collections.Generic.IEnumerable<global::Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.IdentifierType> types)
        {
            var arg_ids_0 = ids;
            var arg_types_1 = types;
            var arguments = new object[] { arg_ids_0, arg_types_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetConfiguration", new Type[] { typeof(global::System.Collections.Generic.IEnumerable<string>), typeof(global::System.Collections.Generic.IEnumerable<global::Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.IdentifierType>)  });
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Configuration[]>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit upsert. Like the public one, it returns the response unchecked, leaving status
        /// handling and disposal to the caller.
        /// </summary>
        Task<System.Net.Http.HttpResponseMessage> global::Ixdalin.Mobile.Sdk.IotData.Services.IAutomatedCloudControlApi.UpsertConfigurations(global::Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Configuration[] configs)
        {
            var arg_configs_0 = configs;
            var arguments = new object[] { arg_configs_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("UpsertConfigurations", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Configuration[])  });
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit default-values read, with empty arrays.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.AccDefaultValues> global::Ixdalin.Mobile.Sdk.IotData.Services.IAutomatedCloudControlApi.GetDefaultValues()
        {
            var arguments = new object[] {  };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetDefaultValues", new Type[] {  });
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.AccDefaultValues>)func(Client, arguments);
        }
    }
}
}
