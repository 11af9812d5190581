using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    /// <summary>
    /// Public data service; it turns device type and serial into the component URIs and paths the
    /// data API expects.
    /// </summary>
    public interface IDataService
    {
        /// <summary>
        /// Returns healthstatus of database.
        /// </summary>
        /// <returns></returns>
        Task<HealthStatus> GetDatabaseHealthStatusAsync();

        /// <summary>
        /// Returns device information and current status data for all its states for the given device.
        /// </summary>
        /// <param name="deviceType">device type</param>
        /// <param name="serial">device serial</param>
        /// <returns></returns>
        Task<CurrentDataStatus> GetDataStatusAsync(DeviceType deviceType, string serial);

        /// <summary>
        /// Returns triggers for all components,
        /// </summary>
        /// <param name="deviceType">device type</param>
        /// <param name="serial">device serial</param>
        /// <param name="startDate">start date</param>
        /// <param name="endDate">end date</param>
        /// <returns></returns>
        Task<List<HomeTrigger>> GetAllDataTriggersAsync(
            DeviceType deviceType,
            string serial,
            string startDate = null,
            string endDate = null);

        /// <summary>
        /// Returns active ai tips for all zone of a device. The response has a key value structure where the key is the zone and the value is the list of AI tips.
        /// 
        /// Each AI tips contains a description string, an icon string and title string. 
        /// The message and titles are in the used language. 
        /// In the tips there are some markers like: {$interval}. 
        /// This marker should be replaced with passed interval of the trigger details. 
        /// The passed and validated marker is {$interval}. 
        /// Here is an example.
        /// 
        /// Example
        /// "sensors": {
        /// "CO2": [
        /// {
        /// "message": "The CO2 level is too high in the past 4 hours . Consider ventilating the space.",
        /// "icon": "round_smiley",
        /// "title": "CO2 is bad"
        /// }
        /// ]
        /// }
        /// </summary>
        /// <param name="deviceType">device type</param>
        /// <param name="serial">device serial</param>
        /// <returns></returns>
        Task<DataAiTipsResponse> GetAiTipsAsync(DeviceType deviceType, string serial);

        /// <summary>
        /// Returns lists measurements data for steps are returned. For example if the start timestamp is 2018-08-08 at midnight and the end timestamp is 2018-08-08 16:00 and the interval is specified in hours (1 by default), 17 tuples would be returned in the “data” array, one for each hour. 
        /// This step size also applies to the last timestamp value, such that that will always fall on the hour e.g. 2018-08-08T07:00:00+00:00, even if the end is not exactly 7 am. Also note that the returned from and to timestamps in the response will be exactly as requested. 
        /// In the above example that could look like “from”: “2014-04-07T00:00:00+00:00”, “to”: “2014-04-07T16:38:24.948350+00:00”. 
        /// Appropriate interval defaults are chosen based on the overall time range.
        /// </summary>
        /// <param name="deviceType">device type</param>
        /// <param name="serial">device serial</param>
        /// <param name="sensorList">sensor list</param>
        /// <param name="startDate">start date</param>
        /// <param name="endDate">end date</param>
        /// <param name="interval">interval for generation result between dates</param>
        /// <returns></returns>
        Task<ConcurrentDictionary<SensorType, DataSeriesResponse>> GetDataSeriesAsync(
            DeviceType deviceType,
            string serial,
            List<SensorType> sensorList,
            string startDate = null,
            string endDate = null,
            int interval = -1);

        /// <summary>
        /// Gets the device graph content
        /// The response will contain all the schema / device / zone / every instance under each metric
        /// </summary>
        /// <param name="deviceType">The device type</param>
        /// <param name="serial">The serial ID of device</param>
        /// <param name="startDate">start date</param>
        /// <param name="endDate">end date</param>
        /// <param name="interval">interval value</param>
        /// <returns>Device Graph Content</returns>
        Task<Dictionary<SensorType, DataSeriesResponse>> GetHomeGraphDataAsync(
            DeviceType deviceType,
            string serial,
            string startDate = null,
            string endDate = null,
            int interval = -1);

        /// <summary>
        /// Returns yes/no indicando whether there is activity during the last 5 minutes in some of the component(s)
        /// </summary>
        /// <param name="sensorList">sensor list</param>
        /// <returns></returns>
        Task<ConcurrentDictionary<SensorType, TicksResult>> GetTicksAsync(List<SensorType> sensorList);

        /// <summary>
        /// Gets Home Info and the current status data based on map from ConnectedDevices so we get status from first API and info from second. Then status data can be used to display dashboard cards
        /// To use this method you need device type and serial from connected devices
        /// </summary>
        /// <param name="deviceType">The device type</param>
        /// <param name="serial">The serial ID of device</param>
        /// <returns>HomeInfo data and Current status data</returns>
        public Task<DeviceGraphData> GetHomeInfoAndCurrentStatusDataAsync(DeviceType deviceType, string serial);

        /// <summary>
        /// Gets the day or week history.
        /// </summary>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="serial">The device serial.</param>
        /// <param name="zone">The zone.</param>
        /// <param name="span">The span.</param>
        /// <returns></returns>
        public Task<DeviceGraphData> GetDayWeekGraphAsync(DeviceType deviceType, string serial, DayWeekOption span, string zone);
    }
}
