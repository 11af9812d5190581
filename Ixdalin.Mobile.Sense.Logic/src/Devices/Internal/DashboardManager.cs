/*
 * Serves the dashboard for one device by calling the cloud data and device services, the device's
 * local connection, the constellation manager and a local cache, always with the device passed at
 * construction. Most methods follow one pattern: call a service with the device's serial number,
 * id or type, wrap the result with AsResponse, and if an exception occurs, log it and return an
 * error response instead of throwing. Calls that need the local connection first look up the
 * device's secured connection info. When there is none, they return a NoConnectionInfo error
 * without contacting anything. The Device object is also written to, since
 * AddWarrantyNumberIfUnknownAsync stores the fetched warranty number on it.
 */
using Ixdalin.Mobile.Core.Logic.MonkeyCache.FileStore;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Extensions;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Devices.Internal.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using Ixdalin.Mobile.Core.Logic.Managers;
using System.Collections.Concurrent;
using System.Net.Http;
using DeviceType = Ixdalin.Mobile.Sdk.Core.Models.DeviceType;
using DayWeekOption = Ixdalin.Mobile.Sdk.IotData.Enums.DayWeekOption;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using Ixdalin.Mobile.Sdk.IotData.Enums;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Internal
{
    /// <summary>
    /// Each instance is bound to exactly one device, so no method takes an id, serial number or
    /// type as a parameter; they all read them from _device.
    /// </summary>
    internal class DashboardManager : IDashboardManager
    {
        private readonly IDataService _dataService;
        private readonly IDeviceService _deviceService;
        private readonly IConstellationManager _constellationManager;
        private readonly IAiTipsService _tipsService;
        private readonly ILogger _logger;
        /// <summary>
        /// Queried on every call rather than cached, so a connection stored or removed after
        /// construction is seen by the next local call.
        /// </summary>
        protected readonly ILocalConnectionInfoRepository LocalConnectionInfoRepository;
        protected readonly IHttpClientFactory ClientFactory;
        /// <summary>
        /// The field reference is read-only, but AddWarrantyNumberIfUnknownAsync still sets
        /// WarrantyNumber on the object it points to.
        /// </summary>
        private readonly Sdk.Core.Models.Device _device;

        internal DashboardManager(Sdk.Core.Models.Device device,
            ILocalConnectionInfoRepository localConnectionInfoRepository,
            IDataService dataService,
            IDeviceService deviceService,
            IConstellationManager constellationManager,
            IHttpClientFactory clientFactory,
            IAiTipsService tipsService,
            ILogger logger)
        {
            _device = device;
            _dataService = dataService;
            _deviceService = deviceService;
            _constellationManager = constellationManager;
            _tipsService = tipsService;
            _logger = logger;
            LocalConnectionInfoRepository = localConnectionInfoRepository;
            ClientFactory = clientFactory;
        }

        public async Task<Response<DeviceGraphData>> GetDayOrWeekGraphDataAsync(DayWeekOption option)
        {
            try
            {
                // ProductFamily is a description text; GetValueFromDescription finds the
                // DeviceType member carrying that description, and any failure to map it ends in
                // the catch below as an error response.
                var deviceType = _device.ProductFamily.GetValueFromDescription<DeviceType>();
                // The serial number identifies the device to the data service, and the option
                // chooses between the day graph and the week graph.
                var data = await _dataService.GetDayWeekGraphAsync(deviceType, _device.SerialNumber, option, 0.ToString()).ConfigureAwait(false);

                return data.AsResponse();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                return ex.AsErrorResponse<DeviceGraphData>();
            }
        }

        /// <summary>
        /// Uses the same DeviceType mapping as the day/week graph, but fetches the home info and
        /// current status data instead of a time range.
        /// </summary>
        public async Task<Response<DeviceGraphData>> GetDeviceGraphDataAsync()
        {
            try
            {
                var deviceType = _device.ProductFamily.GetValueFromDescription<DeviceType>();
                var data = await _dataService.GetHomeInfoAndCurrentStatusDataAsync(deviceType, _device.SerialNumber).ConfigureAwait(false);

                return data.AsResponse();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                return ex.AsErrorResponse<DeviceGraphData>();
            }
        }

        public async Task<Response<DeviceDetails>> GetDeviceDetailsAsync()
        {
            try
            {
                // Device details are keyed by DeviceId, while the graph and tips calls use the
                // serial number.
                var details = await _deviceService.GetDeviceDetailsAsync(_device.DeviceId).ConfigureAwait(false);

                return details.AsResponse();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                return exception.AsErrorResponse<DeviceDetails>();
            }
        }

        /// <summary>
        /// Asks the cloud for the device's details; online only when they say so. A failed request
        /// is logged and counts as offline.
        /// </summary>
        public async Task<bool> IsDeviceOnlineAsync()
        {
            try
            {
                var details = await _deviceService.GetDeviceDetailsAsync(_device.DeviceId).ConfigureAwait(false);

                // Online is nullable; a missing value becomes false, so an unknown state reads as
                // offline.
                return details.Online.GetValueOrDefault();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                return false;
            }
        }

        public async Task<Response> UpdateDeviceDetailsAsync(DeviceDetails details)
        {
            try
            {
                // Unlike the other awaits here, this one has no ConfigureAwait(false), so it
                // resumes on the caller's captured context.
                await _deviceService.UpdateDeviceDetailsAsync(_device.DeviceId, details);

                // An empty Response means success; there is no payload to return.
                return new Response();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                return exception.AsErrorResponse();
            }
        }

        public async Task<Response<List<SensorInfoResponse>>> GetSensorInfoListAsync()
        {
            // The lookup sits outside the try, so an exception thrown by the repository reaches
            // the caller instead of becoming an error response.
            SecuredLocalConnectionInfo connection = LocalConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);
            if (connection == null)
            {
                // Returns a null list with the NoConnectionInfo error and makes no network call.
                return new Response<List<SensorInfoResponse>>(null, Constants.AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                // A fresh ESP service is created for this connection on every call; nothing is
                // kept between calls.
                var espService = ClientFactory.CreateEspServiceFor(connection);
                var result = await espService.GetLiveDataAsync().ExecuteBlockingCall().ConfigureAwait(false);

                return result.AsResponse();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                return ex.AsErrorResponse<List<SensorInfoResponse>>();
            }
        }

        public async Task<Response<DataAiTipsResponse>> GetTipFromServerAsync()
        {
            try
            {
                // Passes _device.DeviceType directly, unlike the graph methods, which derive the
                // type from ProductFamily.
                var tipResult = await _dataService.GetAiTipsAsync(_device.DeviceType, _device.SerialNumber).ConfigureAwait(false);

                return tipResult.AsResponse();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                return ex.AsErrorResponse<DataAiTipsResponse>();
            }
        }

        public async Task<Response<bool>> AnswerTipFromServerAsync(string tipId, ServerTipActionEnum action, string answer)
        {
            try
            {
                // Feedback goes through the tips service rather than the data service; the tip id,
                // action and answer are forwarded unchanged.
                var result = await _tipsService.PostAiFeedback(_device.DeviceType, _device.SerialNumber, tipId, action, answer).ConfigureAwait(false);

                return result.AsResponse();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                return exception.AsErrorResponse<bool>();
            }
        }

        public async Task<Response> AddWarrantyNumberIfUnknownAsync()
        {
            try
            {
                // The details request runs only when no warranty number is known. For example, a
                // device with WarrantyNumber "" triggers one fetch, while one already holding a
                // number returns success without any call.
                if (string.IsNullOrEmpty(_device.WarrantyNumber))
                {
                    var deviceDetails = await _deviceService.GetDeviceDetailsAsync(_device.DeviceId).ConfigureAwait(false);
                    // Whatever the details hold is copied as is. If the cloud has no number
                    // either, the field stays empty and the next call fetches again.
                    _device.WarrantyNumber = deviceDetails.WarrantyNumber;
                }

                // Success is reported both when the number was already known and when it has just
                // been filled.
                return new Response();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                return exception.AsErrorResponse();
            }
        }

        public bool HasLocalConnection()
        {
            // This is a synchronous check of the same repository lookup that the local calls make;
            // it does not test whether the device actually answers.
            return LocalConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId) != null;
        }

        public Task<Response<string>> GetLocalDeviceNameAsync()
        {
            // The task is passed through unchanged with no try/catch here, so its errors come from
            // the constellation manager's own handling or reach the awaiting caller.
            return _constellationManager.GetGlobalConstellationDeviceNameAsync();
        }

        public Task<Response<string>> GetLocalDeviceIconAsync()
        {
            return _constellationManager.GetGlobalConstellationIconAsync();
        }

        public async Task<Response<string>> GetDeviceIconAsync()
        {
            try
            {
                // The whole current data status is fetched, but only DeviceIcon is returned; the
                // other fields are dropped.
                CurrentDataStatus data = await _dataService.GetDataStatusAsync(_device.DeviceType, _device.SerialNumber);

                return data.DeviceIcon.AsResponse();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                return ex.AsErrorResponse<string>();
            }
        }

        /// <summary>
        /// Requests ticks for the pollution index only, the one the dashboard's pollution graph
        /// reads, so the dictionary holds at most that key.
        /// </summary>
        public async Task<Response<ConcurrentDictionary<SensorType, TicksResult>>> GetTicksAsync()
        {
            try
            {
                // The request carries only the sensor list, with no serial number or device type
                // from _device.
                var sensorInfo = await _dataService.GetTicksAsync(new List<SensorType>()
                {
                    SensorType.Pollution
                });

                return sensorInfo.AsResponse();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                return ex.AsErrorResponse<ConcurrentDictionary<SensorType, TicksResult>>();
            }
        }

        public bool IsDeviceInitialising()
        {
            try
            {
                // The cache key is the AddedDeviceSerial prefix followed by the serial number. The
                // device counts as initialising only while that entry both exists and has not
                // expired. Once it expires, the result is false even though the entry is still
                // stored.
                return LazyBarrel.Current.Exists($"{CacheConstants.AddedDeviceSerial}{_device.SerialNumber}") &&
                       !LazyBarrel.Current.IsExpired($"{CacheConstants.AddedDeviceSerial}{_device.SerialNumber}");
            }
            catch (Exception e)
            {
                // A cache failure is logged and treated as "not initialising", so the dashboard
                // falls back to its normal state.
                _logger.LogError(e);
                return false;
            }
        }
    }
}
