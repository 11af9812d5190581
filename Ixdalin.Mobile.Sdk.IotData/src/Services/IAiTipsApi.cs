/*
 * Refit HTTP contract for AI tip feedback, acc event logs, alerts and campaign messages; Refit
 * builds the client at runtime, and the interface-level Accept header goes on every request.
 * Parameters that are not named in the route and not marked [Body] become query string entries
 * under their AliasAs name, so accept-language is sent as a query value, not as an HTTP header.
 */
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Requests;
using Ixdalin.Mobile.Sdk.IotData.Responses;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    using System.Net.Http;
    using Refit;

    [Headers("Accept: application/json")]
    internal interface IAiTipsApi
    {
        /// <summary>
        /// The two PostAiFeedback overloads are picked by body type: the legacy request goes to
        /// /aitips/feedbacks and the other to /feedbacks. Both return the raw response, so callers
        /// must check the status themselves.
        /// </summary>
        [Post("/aitips/feedbacks")]
        Task<HttpResponseMessage> PostAiFeedback(
            [Body] AiFeedbackRequestLegacy aiFeedback);
        
        [Post("/feedbacks")]
        Task<HttpResponseMessage> PostAiFeedback(
            [Body] AiFeedbackRequest aiFeedback);

        [Get("/event/logs/acc")]
        Task<List<ScreenMovementLogResponse>> GetAccLog(
            [AliasAs("device_type")] string deviceType,
            [AliasAs("serial")] string[] serials,
            [AliasAs("action_type")] string[] actionType,
            string[] state,
            string start,
            string stop,
            int limit,
            [AliasAs("accept-language")] string acceptLanguage = null);

        /// <summary>
        /// Alert filters are sent as integers; the user list defaults to 200 entries and the device
        /// list to 50.
        /// </summary>
        [Get("/alerts/user")]
        Task<Alert[]> GetAlertsForUser(
            int[] filters,
            int limit = 200,
            [AliasAs("accept-language")] string acceptLanguage = null);

        [Get("/alerts/device/{type}/{serial}")]
        Task<Alert[]> GetAlertsForDevice(
            string type,
            string serial,
            int[] filters,
            int limit = 50,
            [AliasAs("accept-language")] string acceptLanguage = null);

        [Post("/alerts/feedback")]
        Task<string> PostAlertFeedback([Body]AlertFeedback feedback);

        [Post("/campaign_messages/all_messages")]
        Task<Models.GraphData.ScoredAiCampaignMessage[]> GetCampaignMessages(
            [Body] AiCampaignRequest request,
            [AliasAs("accept-language")] string acceptLanguage = null
        );

        [Post("/campaign_messages/recommended_message")]
        Task<Models.GraphData.AiCampaignMessage> GetRecommendedCampaignMessage(
            [Body] AiCampaignRequest request,
            [AliasAs("accept-language")] string acceptLanguage = null
        );

        /// <summary>
        /// Posts an array of requests in one call, with single sent as a query flag that is true by
        /// default.
        /// </summary>
        [Post("/campaign_messages/recommended_message/bulk")]
        Task<List<Models.GraphData.AiCampaignMessage>> GetRecommendedCampaignMessageBulk(
            [Body] AiCampaignRequest[] request,
            [AliasAs("single")] bool single = true,
            [AliasAs("accept-language")] string acceptLanguage = null
        );
    }
}
