/*
 * Implements IDataApi with graph, home data, health, status, trigger, tips, series and tick
 * requests, all returning the raw HttpResponseMessage. Each method copies its parameters into an
 * object array in order, fetches the Refit delegate for the method name and parameter types, and
 * runs it on Client. Because the result is an unparsed response, Refit does not throw on error
 * statuses here, so callers must check the status, read the body themselves and dispose each
 * message. Public methods and explicit interface members have identical bodies.
 */
using Refit;
using Ixdalin.Mobile.Sdk.IotData.Api;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.IotData.Models.AtmosChange;
using Ixdalin.Mobile.Sdk.IotData.Models.ChangeLogs;
using Ixdalin.Mobile.Sdk.IotData.Models.GraphData;
using Ixdalin.Mobile.Sdk.IotData.Requests;
using Ixdalin.Mobile.Sdk.IotData.Requests.Common;
using Ixdalin.Mobile.Sdk.IotData.Responses;
using Ixdalin.Mobile.Sdk.IotData.Services;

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
    class IxdalinMobileSdkIotDataServicesIDataApi : global::Ixdalin.Mobile.Sdk.IotData.Services.IDataApi
    {
        /// <summary>
        /// Supplies the eight delegates and is asked again on each call.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;
        /// <summary>
        /// Shared by all sixteen members.
        /// </summary>
        public System.Net.Http.HttpClient Client { get; }

        /// <summary>
        /// Neither argument is checked for null.
        /// </summary>
        public IxdalinMobileSdkIotDataServicesIDataApi(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        /// <summary>
        /// Takes four strings in the order deviceType, serial, zone, span. zone and span are passed
        /// as text and are not checked here.
        /// </summary>
        public Task<System.Net.Http.HttpResponseMessage> GetDayWeekGraphAsync(string deviceType, string serial, string zone, string span) {
            var arg_deviceType_0 = deviceType;
            var arg_serial_1 = serial;
            var arg_zone_2 = zone;
            var arg_span_3 = span;
            var arguments = new object[] { arg_deviceType_0, arg_serial_1, arg_zone_2, arg_span_3 };
            // With four identical string types, the lookup cannot catch a swapped argument, so the
            // order of the arguments array is what keeps each value on its parameter.
            var func = requestBuilder.BuildRestResultFuncForMethod("GetDayWeekGraphAsync", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string)  });
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }

        /// <summary>
        /// Takes two strings, deviceType then serial, the same leading pair as the graph call.
        /// </summary>
        public Task<System.Net.Http.HttpResponseMessage> GetHomeDataAsync(string deviceType, string serial) {
            var arg_deviceType_0 = deviceType;
            var arg_serial_1 = serial;
            var arguments = new object[] { arg_deviceType_0, arg_serial_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetHomeDataAsync", new Type[] { typeof(string), typeof(string)  });
            // Returns the response as is. A 404 or 500 completes the task normally, so success
            // must be checked on the message.
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }

        /// <summary>
        /// No parameters, so the argument and type arrays are empty. The response still needs
        /// disposing even if only its status is read.
        /// </summary>
        public Task<System.Net.Http.HttpResponseMessage> GetHealth() {
            var arguments = new object[] {  };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetHealth", new Type[] {  });
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }

        /// <summary>
        /// component_uris is one string, not a sequence, so any joining of several values has to
        /// happen before this call.
        /// </summary>
        public Task<System.Net.Http.HttpResponseMessage> GetDataStatus(string component_uris) {
            var arg_component_uris_0 = component_uris;
            var arguments = new object[] { arg_component_uris_0 };
            // The string is placed as a single element; this code does not split it.
            var func = requestBuilder.BuildRestResultFuncForMethod("GetDataStatus", new Type[] { typeof(string)  });
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }

        /// <summary>
        /// The dates are plain strings, so their format is the caller's choice; no parsing or time
        /// zone conversion happens here.
        /// </summary>
        public Task<System.Net.Http.HttpResponseMessage> GetDataTriggers(string component_uri, string start_date, string end_date, string trigger_name) {
            var arg_component_uri_0 = component_uri;
            var arg_start_date_1 = start_date;
            var arg_end_date_2 = end_date;
            var arg_trigger_name_3 = trigger_name;
            var arguments = new object[] { arg_component_uri_0, arg_start_date_1, arg_end_date_2, arg_trigger_name_3 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetDataTriggers", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string)  });
            // The trigger name is the fourth string. Null elements are kept, and their handling is
            // left to the request builder.
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }

        /// <summary>
        /// Same single-string shape as the status call; only the name string separates the two
        /// lookups.
        /// </summary>
        public Task<System.Net.Http.HttpResponseMessage> GetDataAiTips(string component_uris) {
            var arg_component_uris_0 = component_uris;
            var arguments = new object[] { arg_component_uris_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetDataAiTips", new Type[] { typeof(string)  });
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }

        /// <summary>
        /// interval is an int boxed into the array, and zero or negative values are not rejected
        /// here. For example, ("u", "p", "s", "e", 60) gives five elements, the last a boxed 60.
        /// </summary>
        public Task<System.Net.Http.HttpResponseMessage> GetDataSeries(string component_uri, string parameters, string start_date, string end_date, int interval) {
            var arg_component_uri_0 = component_uri;
            var arg_parameters_1 = parameters;
            var arg_start_date_2 = start_date;
            var arg_end_date_3 = end_date;
            var arg_interval_4 = interval;
            var arguments = new object[] { arg_component_uri_0, arg_parameters_1, arg_start_date_2, arg_end_date_3, arg_interval_4 };
            // The four strings followed by the int must match the interface order exactly.
            var func = requestBuilder.BuildRestResultFuncForMethod("GetDataSeries", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(int)  });
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }

        /// <summary>
        /// Has one string parameter and the same Type array as the status and tips calls; the name
        /// keeps them apart.
        /// </summary>
        public Task<System.Net.Http.HttpResponseMessage> GetTicks(string parameter) {
            var arg_parameter_0 = parameter;
            var arguments = new object[] { arg_parameter_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetTicks", new Type[] { typeof(string)  });
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }

        /// <summary>
        /// The explicit IDataApi members start here. Each repeats a public method and must be
        /// changed with it.
        /// </summary>
        Task<System.Net.Http.HttpResponseMessage> global::Ixdalin.Mobile.Sdk.IotData.Services.IDataApi.GetDayWeekGraphAsync(string deviceType, string serial, string zone, string span) {
            var arg_deviceType_0 = deviceType;
            var arg_serial_1 = serial;
            var arg_zone_2 = zone;
            var arg_span_3 = span;
            var arguments = new object[] { arg_deviceType_0, arg_serial_1, arg_zone_2, arg_span_3 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetDayWeekGraphAsync", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string)  });
            // Same raw-response cast; the explicit path also leaves status checks and disposal to
            // the caller.
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }

        /// <summary>
        /// Explicit home data call, with deviceType then serial.
        /// </summary>
        Task<System.Net.Http.HttpResponseMessage> global::Ixdalin.Mobile.Sdk.IotData.Services.IDataApi.GetHomeDataAsync(string deviceType, string serial) {
            var arg_deviceType_0 = deviceType;
            var arg_serial_1 = serial;
            var arguments = new object[] { arg_deviceType_0, arg_serial_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetHomeDataAsync", new Type[] { typeof(string), typeof(string)  });
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }

        /// <summary>
        /// Explicit health check, with empty arrays.
        /// </summary>
        Task<System.Net.Http.HttpResponseMessage> global::Ixdalin.Mobile.Sdk.IotData.Services.IDataApi.GetHealth() {
            var arguments = new object[] {  };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetHealth", new Type[] {  });
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }

        /// <summary>
        /// Explicit status call. Its single string type matches the tips and ticks lookups, so the
        /// name must stay exact.
        /// </summary>
        Task<System.Net.Http.HttpResponseMessage> global::Ixdalin.Mobile.Sdk.IotData.Services.IDataApi.GetDataStatus(string component_uris) {
            var arg_component_uris_0 = component_uris;
            var arguments = new object[] { arg_component_uris_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetDataStatus", new Type[] { typeof(string)  });
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }

        /// <summary>
        /// Explicit triggers call. With four string types again, argument order is the only
        /// safeguard.
        /// </summary>
        Task<System.Net.Http.HttpResponseMessage> global::Ixdalin.Mobile.Sdk.IotData.Services.IDataApi.GetDataTriggers(string component_uri, string start_date, string end_date, string trigger_name) {
            var arg_component_uri_0 = component_uri;
            var arg_start_date_1 = start_date;
            var arg_end_date_2 = end_date;
            var arg_trigger_name_3 = trigger_name;
            var arguments = new object[] { arg_component_uri_0, arg_start_date_1, arg_end_date_2, arg_trigger_name_3 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetDataTriggers", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string)  });
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }

        /// <summary>
        /// Explicit tips call, with the same shape as the status call above.
        /// </summary>
        Task<System.Net.Http.HttpResponseMessage> global::Ixdalin.Mobile.Sdk.IotData.Services.IDataApi.GetDataAiTips(string component_uris) {
            var arg_component_uris_0 = component_uris;
            var arguments = new object[] { arg_component_uris_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetDataAiTips", new Type[] { typeof(string)  });
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }

        /// <summary>
        /// Explicit series call; the int stays last in both arrays.
        /// </summary>
        Task<System.Net.Http.HttpResponseMessage> global::Ixdalin.Mobile.Sdk.IotData.Services.IDataApi.GetDataSeries(string component_uri, string parameters, string start_date, string end_date, int interval) {
            var arg_component_uri_0 = component_uri;
            var arg_parameters_1 = parameters;
            var arg_start_date_2 = start_date;
            var arg_end_date_3 = end_date;
            var arg_interval_4 = interval;
            var arguments = new object[] { arg_component_uri_0, arg_parameters_1, arg_start_date_2, arg_end_date_3, arg_interval_4 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetDataSeries", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(int)  });
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }

        /// <summary>
        /// Explicit ticks call, the last member of the class.
        /// </summary>
        Task<System.Net.Http.HttpResponseMessage> global::Ixdalin.Mobile.Sdk.IotData.Services.IDataApi.GetTicks(string parameter) {
            var arg_parameter_0 = parameter;
            var arguments = new object[] { arg_parameter_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetTicks", new Type[] { typeof(string)  });
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }
    }
}
}
