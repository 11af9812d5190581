/*
 * Wraps a Refit client for the AI tips API, built once in the constructor, and turns each caller's
 * arguments into the forms that client expects. Enum arguments become their description strings,
 * or plain integers for alert-state filters. Time bounds become fixed-format text, and a null
 * language falls back to the AI tips configuration. Every call is passed through the inherited
 * ApiRequest or ApiRequestHttpResponseMessage helpers. The two feedback methods read the returned
 * body themselves and report only its Success flag.
 */
using Newtonsoft.Json;
using Refit;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Models.GraphData;
using Ixdalin.Mobile.Sdk.IotData.Requests;
using Ixdalin.Mobile.Sdk.IotData.Responses;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    internal class AiTipsService : BaseService, IAiTipsService
    {
        private readonly IAiTipsApi _aitipsApi;

        public AiTipsService()
        {
            // Json.NET handles bodies. With CollectionFormat.Multi, array query parameters are
            // sent as a repeated key, one per element, rather than as a single joined value.
            var refitSettings = new RefitSettings
            {
                ContentSerializer = new NewtonsoftJsonContentSerializer(),
                CollectionFormat = CollectionFormat.Multi
            };
            _aitipsApi = RestServiceFactory.CreateService<IAiTipsApi>(ApiConfigurationConstants.AiTips, refitSettings);
        }

        public async Task<bool> PostAiFeedback(DeviceType deviceType, string serial, string id, ServerTipActionEnum action, string value)
        {
            // The zone is always sent as "0", whatever device is named.
            var request = new AiFeedbackRequestLegacy
            {
                DeviceType = deviceType.GetDescription(),
                Serial = serial,
                Id = id,
                ActionType = action.GetDescription(),
                Value = value,
                ZoneId = "0"
            };
            var result = await ApiRequestHttpResponseMessage(_aitipsApi.PostAiFeedback(request)).ConfigureAwait(false);
            // A null result short-circuits to false before any parsing. Otherwise the text is
            // parsed as AiTipsFeedbackResponse and its Success flag is the answer.
            return result != null && JsonConvert.DeserializeObject<AiTipsFeedbackResponse>(result).Success;
        }

        /// <summary>
        /// This overload differs from the string one only in sending AiFeedbackRequest with a
        /// numeric Value. The compiler picks it when value is an int.
        /// </summary>
        public async Task<bool> PostAiFeedback(DeviceType deviceType, string serial, string id, ServerTipActionEnum action, int value)
        {
            var request = new AiFeedbackRequest
            {
                DeviceType = deviceType.GetDescription(),
                Serial = serial,
                Id = id,
                ActionType = action.GetDescription(),
                Value = value,
                ZoneId = "0"
            };
            var result = await ApiRequestHttpResponseMessage(_aitipsApi.PostAiFeedback(request)).ConfigureAwait(false);
            return result != null && JsonConvert.DeserializeObject<AiTipsFeedbackResponse>(result).Success;
        }

        public async Task<List<ScreenMovementLogResponse>> GetAccLog(ScreenMovementLogRequest request, string language = null)
        {
            // The null-conditional keeps a missing filter as null rather than turning it into an
            // empty array, so no filter and an empty filter stay distinguishable.
            var actionTypes = request.ActionType?.Select(f => f.GetDescription()).ToArray();
            var states = request.State?.Select(f => f.GetDescription()).ToArray();

            // The pattern has no offset or fractional seconds, so the DateTime's Kind and
            // milliseconds are not sent. The invariant culture keeps digits and separators the
            // same on every device culture.
            var start = request.Start.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            var stop = request.Stop.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);

            // Only null triggers the fallback; an empty string is passed through as given.
            language = language ?? RestServiceFactory.GetConfiguration(ApiConfigurationConstants.AiTips).Language;

            return await ApiRequest(_aitipsApi.GetAccLog(request.DeviceType, request.Serials, actionTypes, states, start, stop, request.Limit, language)).ConfigureAwait(false);
        }

        public async Task<Alert[]> GetAlertsForUser(AlertStateEnum[] filter, int limit = 200, string language = null)
        {
            // Alert states go out as their underlying integer values, not descriptions, unlike the
            // device type in the other calls.
            var integerFilter = filter?.Select(f => (int)f).ToArray();

            language = language ?? RestServiceFactory.GetConfiguration(ApiConfigurationConstants.AiTips).Language;

            // The per-user default limit is 200, while the per-device call defaults to 50.
            return await ApiRequest< Alert []> (_aitipsApi.GetAlertsForUser(integerFilter, limit, language)).ConfigureAwait(false);
        }

        public async Task<Alert[]> GetAlertsForDevice(DeviceType deviceType, string serial, AlertStateEnum[] filter, int limit = 50, string language = null)
        {
            var integerFilter = filter?.Select(f => (int)f).ToArray();

            language = language ?? RestServiceFactory.GetConfiguration(ApiConfigurationConstants.AiTips).Language;

            return await ApiRequest<Alert[]>(_aitipsApi.GetAlertsForDevice(deviceType.GetDescription(), serial, integerFilter, limit, language)).ConfigureAwait(false);
        }

        public async Task<string> PostAlertFeedback(AlertFeedback feedback)
        {
            return await ApiRequest(_aitipsApi.PostAlertFeedback(feedback)).ConfigureAwait(false);
        }

        public async Task<ScoredAiCampaignMessage[]> GetCampaignMessages(
            DeviceType? deviceType = null,
            string serial = null,
            DateTime? date = null,
            string zoneId = null,
            string language = null)
        {
            // When no date is given, the request uses the current UTC time. A missing device type
            // stays null instead of being described.
            var request = new AiCampaignRequest
            {
                Date = date ?? DateTime.UtcNow,
                DeviceType = deviceType?.GetDescription(),
                Serial = serial,
                ZoneId = zoneId
            };

            language = language ?? RestServiceFactory.GetConfiguration(ApiConfigurationConstants.AiTips).Language;

            return await ApiRequest(_aitipsApi.GetCampaignMessages(request, language)).ConfigureAwait(false);
        }

        public async Task<AiCampaignMessage> GetRecommendedCampaignMessage(
            DeviceType? deviceType = null,
            string serial = null,
            DateTime? date = null,
            string zoneId = null,
            string language = null)
        {
            // This builds the same request shape, with the same defaults, as GetCampaignMessages.
            // Only the endpoint differs.
            var request = new AiCampaignRequest
            {
                Date = date ?? DateTime.UtcNow,
                DeviceType = deviceType?.GetDescription(),
                Serial = serial,
                ZoneId = zoneId
            };

            language = language ?? RestServiceFactory.GetConfiguration(ApiConfigurationConstants.AiTips).Language;

            return await ApiRequest(_aitipsApi.GetRecommendedCampaignMessage(request, language)).ConfigureAwait(false);
        }

        /// <summary>
        /// Each input element becomes one AiCampaignRequest with the same defaults as the single
        /// call, and the output keeps the input order. The single flag is forwarded unchanged.
        /// </summary>
        public async Task<List<AiCampaignMessage>> GetRecommendedCampaignMessageBulk(AiRecommendedCampaignRequest[] requestArray, bool single = true)
        {
            var requestList = new List<AiCampaignRequest>();
            foreach (var elem in requestArray)
            {
                var request = new AiCampaignRequest
                {
                    Date = elem.Date ?? DateTime.UtcNow,
                    DeviceType = elem.DeviceType?.GetDescription(),
                    Serial = elem.Serial,
                    ZoneId = elem.ZoneId
                };
                requestList.Add(request);
            }
            var language = RestServiceFactory.GetConfiguration(ApiConfigurationConstants.AiTips).Language;
            // The language comes from the first element only, so Language values on later elements
            // are ignored. For an empty array, the configured language is used and an empty
            // request array is still sent.
            if (requestArray.Any())
            {
                language = requestArray[0].Language ?? RestServiceFactory.GetConfiguration(ApiConfigurationConstants.AiTips).Language;
            }
            return await ApiRequest(_aitipsApi.GetRecommendedCampaignMessageBulk(requestList.ToArray(), single, language)).ConfigureAwait(false);
            
        }
    }
}
