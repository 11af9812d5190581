/*
 * Implements IAiTipsApi. It sends AI feedback in a legacy and a current form, reads an action log,
 * reads alerts per user or per device, posts alert feedback, and fetches scored, recommended or
 * bulk campaign messages. Every member copies its parameters into an object array in declaration
 * order, asks the Refit builder for the delegate matching the method name and parameter types,
 * runs it on Client, and casts the result. The two PostAiFeedback overloads share one name, so
 * their Type arrays are what tells them apart. Each call exists as a public method and as an
 * explicit IAiTipsApi member.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Api;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Requests.Common;
using Ixdalin.Mobile.Sdk.IotData.Requests.Rfc;
using Ixdalin.Mobile.Sdk.IotData.Responses.Rfc;
using Ixdalin.Mobile.Sdk.IotData.Responses;
using Ixdalin.Mobile.Sdk.IotData.Responses.Rfc;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sdk.IotData.Responses.Rfc;
using Ixdalin.Mobile.Sdk.IotData.Requests.Rfc;
using Ixdalin.Mobile.Sdk.IotData.Responses.Rfc;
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
    class IxdalinMobileSdkIotDataServicesIAiTipsApi : global::Ixdalin.Mobile.Sdk.IotData.Services.IAiTipsApi
    {
        /// <summary>
        /// Supplies the nine delegates and is asked again on every call.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;
        /// <summary>
        /// Carries every request in this class, so its handlers and default headers apply to all
        /// eighteen members.
        /// </summary>
        public System.Net.Http.HttpClient Client { get; }

        /// <summary>
        /// Stores the dependencies as given, with no null checks.
        /// </summary>
        public IxdalinMobileSdkIotDataServicesIAiTipsApi(HttpClient client, IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        
        /// <summary>
        /// Legacy feedback overload. Its name is shared with the next method, so the lookup depends
        /// on the Type array naming AiFeedbackRequestLegacy.
        /// </summary>
        public Task<System.Net.Http.HttpResponseMessage> PostAiFeedback(global::Ixdalin.Mobile.Sdk.IotData.Models.AiFeedbackRequestLegacy aiFeedback)
        {
            var arg_aiFeedback_0 = aiFeedback;
            var arguments = new object[] { arg_aiFeedback_0 };
            // Swapping this entry with the one in the next method would bind each request object
            // to the other overload's description.
            var func = requestBuilder.BuildRestResultFuncForMethod("PostAiFeedback", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.AiFeedbackRequestLegacy)  });
            // Raw HttpResponseMessage result: Refit does not throw on error statuses, so the
            // caller checks the status and disposes the message.
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }

        
        /// <summary>
        /// Current feedback overload, selected by AiFeedbackRequest in the Type array, with the
        /// same raw-response result and caller duties as the legacy form.
        /// </summary>
        public Task<System.Net.Http.HttpResponseMessage> PostAiFeedback(global::Ixdalin.Mobile.Sdk.IotData.Models.AiFeedbackRequest aiFeedback)
        {
            var arg_aiFeedback_0 = aiFeedback;
            var arguments = new object[] { arg_aiFeedback_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("PostAiFeedback", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.AiFeedbackRequest)  });
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }

        
        /// <summary>
        /// Takes eight parameters in order: deviceType, three string arrays for serials, action
        /// types and states, start and stop strings, an int limit, and acceptLanguage. The arrays
        /// are passed by reference, and as far as this code is concerned they may be empty or null.
        /// </summary>
        public Task<global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Responses.ScreenMovementLogResponse>> GetAccLog(string deviceType, string[] serials, string[] actionType, string[] state, string start, string stop, int limit, string acceptLanguage)
        {
            var arg_deviceType_0 = deviceType;
            var arg_serials_1 = serials;
            var arg_actionType_2 = actionType;
            var arg_state_3 = state;
            var arg_start_4 = start;
            var arg_stop_5 = stop;
            var arg_limit_6 = limit;
            var arg_acceptLanguage_7 = acceptLanguage;
            // For example, ("t", {"s1"}, {}, {}, "a", "b", 50, "en") becomes an eight-element
            // array in which 50 is boxed and the three arrays are kept as single elements, not
            // flattened.
            var arguments = new object[] { arg_deviceType_0, arg_serials_1, arg_actionType_2, arg_state_3, arg_start_4, arg_stop_5, arg_limit_6, arg_acceptLanguage_7 };
            // The three string[] entries in a row cannot be told apart by type, so only their
            // positions keep serials, action types and states on the right parameters.
            var func = requestBuilder.BuildRestResultFuncForMethod("GetAccLog", new Type[] { typeof(string), typeof(string[]), typeof(string[]), typeof(string[]), typeof(string), typeof(string), typeof(int), typeof(string)  });
            // Typed list result: with Refit's default settings, a non-success status faults the
            // task with ApiException rather than giving an empty list.
            return (Task<global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Responses.ScreenMovementLogResponse>>)func(Client, arguments);
        }

        
        /// <summary>
        /// filters is an int array and limit a boxed int, and zero or negative limits are not
        /// rejected here. acceptLanguage is a plain string in the last position.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.IotData.Models.Alert[]> GetAlertsForUser(int[] filters, int limit, string acceptLanguage)
        {
            var arg_filters_0 = filters;
            var arg_limit_1 = limit;
            var arg_acceptLanguage_2 = acceptLanguage;
            var arguments = new object[] { arg_filters_0, arg_limit_1, arg_acceptLanguage_2 };
            // For example, ({1,2}, 10, "de") gives three elements: the int array as one element, a
            // boxed 10, and "de".
            var func = requestBuilder.BuildRestResultFuncForMethod("GetAlertsForUser", new Type[] { typeof(int[]), typeof(int), typeof(string)  });
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.Alert[]>)func(Client, arguments);
        }

        
        /// <summary>
        /// Device form of the alerts read: type and serial come first, then the same filters, limit
        /// and acceptLanguage as the user form.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.IotData.Models.Alert[]> GetAlertsForDevice(string type, string serial, int[] filters, int limit, string acceptLanguage)
        {
            var arg_type_0 = type;
            var arg_serial_1 = serial;
            var arg_filters_2 = filters;
            var arg_limit_3 = limit;
            var arg_acceptLanguage_4 = acceptLanguage;
            var arguments = new object[] { arg_type_0, arg_serial_1, arg_filters_2, arg_limit_3, arg_acceptLanguage_4 };
            // The Type array begins with two strings, which separates this signature from the user
            // form in addition to the name.
            var func = requestBuilder.BuildRestResultFuncForMethod("GetAlertsForDevice", new Type[] { typeof(string), typeof(string), typeof(int[]), typeof(int), typeof(string)  });
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.Alert[]>)func(Client, arguments);
        }

        
        /// <summary>
        /// Returns Task&lt;string&gt;; with a string result, Refit reads the response body as text
        /// instead of deserializing it.
        /// </summary>
        public Task<string> PostAlertFeedback(global::Ixdalin.Mobile.Sdk.IotData.Models.AlertFeedback feedback)
        {
            var arg_feedback_0 = feedback;
            var arguments = new object[] { arg_feedback_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("PostAlertFeedback", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.AlertFeedback)  });
            // With Refit's default settings, a non-success status still faults the task with
            // ApiException.
            return (Task<string>)func(Client, arguments);
        }

        
        /// <summary>
        /// Returns an array of ScoredAiCampaignMessage for one AiCampaignRequest; the request goes
        /// by reference, with acceptLanguage after it.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.IotData.Models.GraphData.ScoredAiCampaignMessage[]> GetCampaignMessages(global::Ixdalin.Mobile.Sdk.IotData.Models.AiCampaignRequest request, string acceptLanguage)
        {
            var arg_request_0 = request;
            var arg_acceptLanguage_1 = acceptLanguage;
            var arguments = new object[] { arg_request_0, arg_acceptLanguage_1 };
            // Same Type array as the recommended-message call below, so the name string alone
            // separates them.
            var func = requestBuilder.BuildRestResultFuncForMethod("GetCampaignMessages", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.AiCampaignRequest), typeof(string)  });
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.GraphData.ScoredAiCampaignMessage[]>)func(Client, arguments);
        }

        
        /// <summary>
        /// Returns a single AiCampaignMessage for the request, where the call above returns a
        /// scored array.
        /// </summary>
        public Task<global::Ixdalin.Mobile.Sdk.IotData.Models.GraphData.AiCampaignMessage> GetRecommendedCampaignMessage(global::Ixdalin.Mobile.Sdk.IotData.Models.AiCampaignRequest request, string acceptLanguage)
        {
            var arg_request_0 = request;
            var arg_acceptLanguage_1 = acceptLanguage;
            var arguments = new object[] { arg_request_0, arg_acceptLanguage_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetRecommendedCampaignMessage", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.AiCampaignRequest), typeof(string)  });
            // The cast restates the AiCampaignMessage task created from the interface's return
            // type.
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.GraphData.AiCampaignMessage>)func(Client, arguments);
        }

        
        /// <summary>
        /// Bulk form: takes an array of AiCampaignRequest, a single flag, and acceptLanguage. The
        /// request array is one element of the arguments array, not spread across it.
        /// </summary>
        public Task<global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Models.GraphData.AiCampaignMessage>> GetRecommendedCampaignMessageBulk(global::Ixdalin.Mobile.Sdk.IotData.Models.AiCampaignRequest[] request, bool single, string acceptLanguage)
        {
            var arg_request_0 = request;
            var arg_single_1 = single;
            var arg_acceptLanguage_2 = acceptLanguage;
            var arguments = new object[] { arg_request_0, arg_single_1, arg_acceptLanguage_2 };
            // The type order AiCampaignRequest[], bool, string must match the interface, with the
            // bool between the array and the language.
            var func = requestBuilder.BuildRestResultFuncForMethod("GetRecommendedCampaignMessageBulk", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.AiCampaignRequest[]), typeof(bool), typeof(string)  });
            // The result is a List of AiCampaignMessage; with Refit's default settings, a
            // non-success status faults the task with ApiException.
            return (Task<global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Models.GraphData.AiCampaignMessage>>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// The explicit IAiTipsApi members start here. The legacy feedback overload again relies on
        /// its Type array to pick the right method.
        /// </summary>
        Task<System.Net.Http.HttpResponseMessage> global::Ixdalin.Mobile.Sdk.IotData.Services.IAiTipsApi.PostAiFeedback(global::Ixdalin.Mobile.Sdk.IotData.Models.AiFeedbackRequestLegacy aiFeedback)
        {
            var arg_aiFeedback_0 = aiFeedback;
            var arguments = new object[] { arg_aiFeedback_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("PostAiFeedback", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.AiFeedbackRequestLegacy)  });
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit current feedback overload; keep AiFeedbackRequest as its only type entry.
        /// </summary>
        Task<System.Net.Http.HttpResponseMessage> global::Ixdalin.Mobile.Sdk.IotData.Services.IAiTipsApi.PostAiFeedback(global::Ixdalin.Mobile.Sdk.IotData.Models.AiFeedbackRequest aiFeedback)
        {
            var arg_aiFeedback_0 = aiFeedback;
            var arguments = new object[] { arg_aiFeedback_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("PostAiFeedback", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.AiFeedbackRequest)  });
            return (Task<System.Net.Http.HttpResponseMessage>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit action-log call with the same eight-argument order; change both versions
        /// together.
        /// </summary>
        Task<global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Responses.ScreenMovementLogResponse>> global::Ixdalin.Mobile.Sdk.IotData.Services.IAiTipsApi.GetAccLog(string deviceType, string[] serials, string[] actionType, string[] state, string start, string stop, int limit, string acceptLanguage)
        {
            var arg_deviceType_0 = deviceType;
            var arg_serials_1 = serials;
            var arg_actionType_2 = actionType;
            var arg_state_3 = state;
            var arg_start_4 = start;
            var arg_stop_5 = stop;
            var arg_limit_6 = limit;
            var arg_acceptLanguage_7 = acceptLanguage;
            var arguments = new object[] { arg_deviceType_0, arg_serials_1, arg_actionType_2, arg_state_3, arg_start_4, arg_stop_5, arg_limit_6, arg_acceptLanguage_7 };
            // The Type array repeats the public one entry for entry, and the three string[]
            // entries must stay in the same order.
            var func = requestBuilder.BuildRestResultFuncForMethod("GetAccLog", new Type[] { typeof(string), typeof(string[]), typeof(string[]), typeof(string[]), typeof(string), typeof(string), typeof(int), typeof(string)  });
            return (Task<global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Responses.ScreenMovementLogResponse>>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit user alerts call.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.IotData.Models.Alert[]> global::Ixdalin.Mobile.Sdk.IotData.Services.IAiTipsApi.GetAlertsForUser(int[] filters, int limit, string acceptLanguage)
        {
            var arg_filters_0 = filters;
            var arg_limit_1 = limit;
            var arg_acceptLanguage_2 = acceptLanguage;
            var arguments = new object[] { arg_filters_0, arg_limit_1, arg_acceptLanguage_2 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetAlertsForUser", new Type[] { typeof(int[]), typeof(int), typeof(string)  });
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.Alert[]>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit device alerts call; type and serial stay first.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.IotData.Models.Alert[]> global::Ixdalin.Mobile.Sdk.IotData.Services.IAiTipsApi.GetAlertsForDevice(string type, string serial, int[] filters, int limit, string acceptLanguage)
        {
            var arg_type_0 = type;
            var arg_serial_1 = serial;
            var arg_filters_2 = filters;
            var arg_limit_3 = limit;
            var arg_acceptLanguage_4 = acceptLanguage;
            var arguments = new object[] { arg_type_0, arg_serial_1, arg_filters_2, arg_limit_3, arg_acceptLanguage_4 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetAlertsForDevice", new Type[] { typeof(string), typeof(string), typeof(int[]), typeof(int), typeof(string)  });
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.Alert[]>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit alert feedback call, with the same text result.
        /// </summary>
        Task<string> global::Ixdalin.Mobile.Sdk.IotData.Services.IAiTipsApi.PostAlertFeedback(global::Ixdalin.Mobile.Sdk.IotData.Models.AlertFeedback feedback)
        {
            var arg_feedback_0 = feedback;
            var arguments = new object[] { arg_feedback_0 };
            var func = requestBuilder.BuildRestResultFuncForMethod("PostAlertFeedback", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.AlertFeedback)  });
            return (Task<string>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit scored campaign messages call.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.IotData.Models.GraphData.ScoredAiCampaignMessage[]> global::Ixdalin.Mobile.Sdk.IotData.Services.IAiTipsApi.GetCampaignMessages(global::Ixdalin.Mobile.Sdk.IotData.Models.AiCampaignRequest request, string acceptLanguage)
        {
            var arg_request_0 = request;
            var arg_acceptLanguage_1 = acceptLanguage;
            var arguments = new object[] { arg_request_0, arg_acceptLanguage_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetCampaignMessages", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.AiCampaignRequest), typeof(string)  });
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.GraphData.ScoredAiCampaignMessage[]>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit recommended-message call. It has the same Type array as the one above, so the
        /// name must stay exact.
        /// </summary>
        Task<global::Ixdalin.Mobile.Sdk.IotData.Models.GraphData.AiCampaignMessage> global::Ixdalin.Mobile.Sdk.IotData.Services.IAiTipsApi.GetRecommendedCampaignMessage(global::Ixdalin.Mobile.Sdk.IotData.Models.AiCampaignRequest request, string acceptLanguage)
        {
            var arg_request_0 = request;
            var arg_acceptLanguage_1 = acceptLanguage;
            var arguments = new object[] { arg_request_0, arg_acceptLanguage_1 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetRecommendedCampaignMessage", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.AiCampaignRequest), typeof(string)  });
            return (Task<global::Ixdalin.Mobile.Sdk.IotData.Models.GraphData.AiCampaignMessage>)func(Client, arguments);
        }
        
        
        /// <summary>
        /// Explicit bulk call, the last member of the class.
        /// </summary>
        Task<global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Models.GraphData.AiCampaignMessage>> global::Ixdalin.Mobile.Sdk.IotData.Services.IAiTipsApi.GetRecommendedCampaignMessageBulk(global::Ixdalin.Mobile.Sdk.IotData.Models.AiCampaignRequest[] request, bool single, string acceptLanguage)
        {
            var arg_request_0 = request;
            var arg_single_1 = single;
            var arg_acceptLanguage_2 = acceptLanguage;
            var arguments = new object[] { arg_request_0, arg_single_1, arg_acceptLanguage_2 };
            var func = requestBuilder.BuildRestResultFuncForMethod("GetRecommendedCampaignMessageBulk", new Type[] { typeof(global::Ixdalin.Mobile.Sdk.IotData.Models.AiCampaignRequest[]), typeof(bool), typeof(string)  });
            return (Task<global::System.Collections.Generic.List<global::Ixdalin.Mobile.Sdk.IotData.Models.GraphData.AiCampaignMessage>>)func(Client, arguments);
        }
    }
}
}
