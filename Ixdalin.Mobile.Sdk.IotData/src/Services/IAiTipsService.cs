using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Models.GraphData;
using Ixdalin.Mobile.Sdk.IotData.Requests;
using Ixdalin.Mobile.Sdk.IotData.Responses;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    /// <summary>
    /// Public service for tips feedback, screen logs, alerts and campaign messages built over the
    /// tips API.
    /// </summary>
    public interface IAiTipsService
    {
        #region AI tips

        /// <summary>
        /// Notifies the backend whether the user followed the advice to open a window or not. Calling this after every dialog interaction helps the backend to model note which tips are accepted and which are not.
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="serial"></param>
        /// <param name="id"></param>
        /// <param name="action"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        [Obsolete("Try the other one with int value.")]
        public Task<bool> PostAiFeedback(DeviceType deviceType, string serial, string id, ServerTipActionEnum action, string value);

        /// <summary>
        /// Notifies the backend whether the user followed the advice to open a window or not. Calling this after every dialog interaction helps the backend to model note which tips are accepted and which are not.
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="serial"></param>
        /// <param name="id"></param>
        /// <param name="action"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        Task<bool> PostAiFeedback(DeviceType deviceType, string serial, string id, ServerTipActionEnum action, int value);

        /// <summary>
        /// Gets the screen movement logs based on the filter params
        /// </summary>
        /// <param name="request">filter params</param>
        /// <param name="language"></param>
        /// <returns>List of screen movement logs</returns>
        Task<List<ScreenMovementLogResponse>> GetAccLog(ScreenMovementLogRequest request, string language = null);
        #endregion AI tips

        #region Alert

        /// <summary>
        /// Returns all alerts for the logged in user
        /// </summary>
        /// <param name="filter">list of filters like <see cref="AlertStateEnum.New"/> <see cref="AlertStateEnum.Viewed"/> <see cref="AlertStateEnum.Deleted"/></param>
        /// <param name="limit">The maximum number of alerts to return</param>
        /// <param name="language">The language of the alert</param>
        /// <returns></returns>
        Task<Alert[]> GetAlertsForUser(AlertStateEnum[] filter, int limit = 200, string language = null);

        /// <summary>
        /// Returns the alerts for a specific device
        /// </summary>
        /// <param name="deviceType">The device type</param>
        /// <param name="serial"></param>
        /// <param name="filter"></param>
        /// <param name="limit"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        Task<Alert[]> GetAlertsForDevice(DeviceType deviceType, string serial, AlertStateEnum[] filter, int limit = 50, string language = null);

        /// <summary>
        /// Update an alert state
        /// </summary>
        /// <param name="feedback"></param>
        /// <returns></returns>
        Task<string> PostAlertFeedback(AlertFeedback feedback);
        #endregion Alert


        /// <summary>
        /// Returns the AI campaign messages list for a specific zone, device and date.
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="serial"></param>
        /// <param name="date"></param>
        /// <param name="zoneId"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        Task<ScoredAiCampaignMessage[]> GetCampaignMessages(
            DeviceType? deviceType  = null,
            string serial = null, 
            DateTime? date = null,
            string zoneId = null, 
            string language = null);
        
        /// <summary>
        /// Returns the AI campaign message for a specific zone, device and date.
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="serial"></param>
        /// <param name="date"></param>
        /// <param name="zoneId"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        Task<AiCampaignMessage> GetRecommendedCampaignMessage(
            DeviceType? deviceType = null,
            string serial = null,
            DateTime? date = null,
            string zoneId = null,
            string language = null);

        /// <summary>
        /// Bulk form of the recommended message call; one request per entry, and single is passed
        /// through as a query flag.
        /// </summary>
        Task<List<AiCampaignMessage>> GetRecommendedCampaignMessageBulk(
            AiRecommendedCampaignRequest[] request, 
            bool single = true);
        
    }
}
