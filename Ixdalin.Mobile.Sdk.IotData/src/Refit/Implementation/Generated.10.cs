/*
 * Implements IDeviceErrorApi by handing each call to Refit. The method's arguments are packed into
 * an object array in declaration order. The request builder returns the delegate that matches the
 * method name and parameter types, and that delegate runs on the stored HttpClient. The client and
 * builder are set once by the constructor, are shared by every call, and are the only state kept.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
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
    class IxdalinMobileSdkIotDataServicesIDeviceErrorApi : global::Ixdalin.Mobile.Sdk.IotData.Services.IDeviceErrorApi
    {
        /// <summary>
        /// The constructor never null-checks this field, so a null builder only shows up as a
        /// NullReferenceException on the first method call.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;
        public System.Net.Http.HttpClient Client { get; }

        public IxdalinMobileSdkIotDataServicesIDeviceErrorApi(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        
        public Task<global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Models.ComponentFailure>> GetComponentFailuresAsync(string productFamily, string serial)
        {
            var arg_productFamily_0 = productFamily;
            var arg_serial_1 = serial;
            var arguments = new object[] { arg_productFamily_0, arg_serial_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetComponentFailuresAsync", new Type[] { typeof(string), typeof(string)  });
            // The delegate returns object. The cast holds only while this return type is exactly
            // the one IDeviceErrorApi declares, because the builder shapes the task from the
            // interface method.
            return (Task<global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Models.ComponentFailure>>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Calls made through an IDeviceErrorApi reference land here, not in the public method
        /// above. Both bodies must change together, or results will depend on the caller's static
        /// type.
        /// </summary>
        Task<global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Models.ComponentFailure>> global::Ixdalin.Mobile.Sdk.IotData.Services.IDeviceErrorApi.GetComponentFailuresAsync(string productFamily, string serial)
        {
            var arg_productFamily_0 = productFamily;
            var arg_serial_1 = serial;
            var arguments = new object[] { arg_productFamily_0, arg_serial_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetComponentFailuresAsync", new Type[] { typeof(string), typeof(string)  });
            return (Task<global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Models.ComponentFailure>>)func(Client, arguments);
        }
    }
}
}
