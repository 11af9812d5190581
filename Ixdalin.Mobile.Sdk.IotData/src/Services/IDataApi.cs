/*
 * Refit contract for device data reads: home data, day or week history, health, status, triggers,
 * AI tips, series and ticks. Every call returns the raw HttpResponseMessage, so status checks and
 * parsing fall to the caller.
 */
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Enums;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    using Refit;

    [Headers("Accept: application/json")]
    internal interface IDataApi
    {
        /// <summary>
        /// Serial, zone and span are path segments here, not query values.
        /// </summary>
        [Get("/app/{deviceType}/{serial}/zone/{zone}/history/{span}")]
        Task<HttpResponseMessage> GetDayWeekGraphAsync(string deviceType, string serial, string zone, string span);

        [Get("/app/{deviceType}/{serial}/home")]
        Task<HttpResponseMessage> GetHomeDataAsync(string deviceType, string serial);

        [Get("/health")]
        Task<HttpResponseMessage> GetHealth();

        [Get("/data/status/")]
        Task<HttpResponseMessage> GetDataStatus([Query] string component_uris);

        [Get("/data/triggers/")]
        Task<HttpResponseMessage> GetDataTriggers(
            [Query] string component_uri,
            [Query] string start_date, 
            [Query] string end_date = null, 
            [Query] string trigger_name = null);

        [Get("/data/aitips/")]
        Task<HttpResponseMessage> GetDataAiTips([Query] string component_uris);

        /// <summary>
        /// Query keys keep the snake_case parameter names; interval is an int, so it is always
        /// sent, as -1 when not given.
        /// </summary>
        [Get("/data/series/")]
        Task<HttpResponseMessage> GetDataSeries(
            [Query] string component_uri,
            [Query] string parameters,
            [Query] string start_date = null,
            [Query] string end_date = null,
            [Query] int interval = -1);

        [Get("/app/ticks/{parameter}")]
        Task<HttpResponseMessage> GetTicks(string parameter);
    }
}
