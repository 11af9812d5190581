/*
 * Gives the current user access to devices of the sense product family through an injected SDK
 * device service: listing them, looking one up by warranty number, linking and unlinking. Each
 * public method catches every exception, logs it and returns a failed Result carrying only the
 * message. GetSenseDevicesOnNetworkFromMyLio takes a list of the same DeviceDetails type that
 * GetUserAssociatedDevices returns, plus an SSID. It contacts, in parallel over a local
 * connection, each device that reports an IP on that network, reads four groups of settings under
 * a retry-and-timeout policy, and builds a DeviceDto with a structured configuration and a
 * readable summary.
 */
using Microsoft.Extensions.Logging;
using Polly;
using Ixdalin.Link.SenseDeviceAccessor.Contracts.Abstractions;
using Ixdalin.Link.SenseDeviceAccessor.Contracts.Models;
using Ixdalin.Link.Utilities.Entities;
using Ixdalin.Link.Utilities.Extensions.Result;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Requests;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixdalin.Link.SenseDeviceAccessor.Service
{


    /// <summary>
    /// Holds only the three injected dependencies, set once in the constructor, so calls share no
    /// state with one another.
    /// </summary>
    public class MyLioAccessor : IMyLioAccessor
    {
        #region Constructor
        private readonly ILogger<MyLioAccessor> _logger;
        private readonly IDeviceService _deviceService;
        private readonly IHttpClientFactory _clientFactory;
        /// <summary>
        /// No argument is checked here; a null device service only shows up later, when a method's
        /// call on it throws inside its try block and comes back as a failed Result.
        /// </summary>
        public MyLioAccessor(ILogger<MyLioAccessor> logger,
                            IHttpClientFactory clientFactory,
                            IDeviceService deviceService)
        {
            _logger = logger;
            _clientFactory = clientFactory;
            _deviceService = deviceService;
        }
        #endregion



        /// <summary>
        /// Retrieves a list of all the devices associated with the current user from the MyLio application.
        /// </summary>
        /// <returns>
        /// A task representing the result of the operation. The task result contains a list of device details if successful.
        /// </returns>
        public async Task<Result<List<Ixdalin.Mobile.Sdk.Core.Models.DeviceDetails>>> GetUserAssociatedDevices()
        {
            try
            {
                // Filtering on the sense family means devices of other families linked to the same
                // user are left out of the list.
                var deviceRequest = new UserDevicesRequest
                {
                    ProductFamilies = new string[] { DeviceConstants.SenseDeviceFamily },
                };

                var devices = await _deviceService.GetCurrentUserDevicesDetailedAsync(deviceRequest);

                // The service's list is wrapped as is, without a null or empty check, so an empty
                // list still counts as success.
                return Result.Ok(devices);
            }
            catch (Exception ex)
            {
                // The exception is logged in full, but callers get only its message text in the
                // failed Result.
                _logger.LogError(ex, ex.Message);
                return Result.Fail<List<Ixdalin.Mobile.Sdk.Core.Models.DeviceDetails>>(ex.Message);
            }
        }

        /// <summary>
        /// Retrieves device details from MyLio using the specified warranty number.
        /// </summary>
        /// <param name="warrantyNumber">The warranty number for the device whose details are to be fetched.</param>
        /// <returns>A Result object containing the device details if the operation is successful, otherwise a Result object containing an error message.</returns>
        public async Task<Result<Ixdalin.Mobile.Sdk.Core.Models.DeviceDetails>> GetDeviceDetailsByWarrantyAsync(string warrantyNumber)
        {
            try
            {
                // Two sequential calls: the warranty number is resolved to an id, then the id to
                // details; if the first throws, the second is never made.
                var deviceId = await _deviceService.GetDeviceIdByWarrantyAsync(warrantyNumber);

                var devices = await _deviceService.GetDeviceDetailsAsync(deviceId);

                // Despite its name, the variable holds the details of a single device.
                return Result.Ok(devices);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
                return Result.Fail<Mobile.Sdk.Core.Models.DeviceDetails>(ex.Message);
            }
        }

        /// <summary>
        /// Links a device to the current user's account in the MyLio application.
        /// </summary>
        /// <param name="device">The device details to be linked. Contains details such as warranty number, serial number, MAC address, device API key, and device name.</param>
        /// <returns>
        /// A task representing the result of the operation. The task result is a Result object containing the device ID if successful, or an error message if the operation fails.
        /// </returns>
        public async Task<Result<Guid>> LinkDeviceToMyLio(LinkUserToDeviceDto device)
        {
            try
            {
                // The device name is not part of the link request; it is applied afterwards with a
                // separate read and update.
                var requestData = new UserLinkToDeviceRequest
                {
                    WarrantyNumber = device.WarrantyNumber,
                    SerialNumber = device.SerialNumber,
                    MacAddress = device.MacAddress,
                    ProductFamilySubType = DeviceConstants.SenseDeviceFamily,
                    DeviceApiKey = device.DeviceApiKey
                };

                var result = await _deviceService.LinkUserToDeviceAsync(requestData);

                // A rejected link throws nothing; the service's Message becomes the failure text.
                if (result.Success)
                {

                    // Read-modify-write: the full details are fetched and only Name is changed, so
                    // the update writes back every other field unchanged.
                    var deviceDetails = await _deviceService.GetDeviceDetailsAsync(result.DeviceId);

                    deviceDetails.Name = device.DeviceName;

                    // If this fetch or update throws, the catch returns a failure even though the
                    // link call above already reported success.
                    await _deviceService.UpdateDeviceDetailsAsync(result.DeviceId, deviceDetails);

                    return Result.Ok(result.DeviceId);
                }
                
                return Result.Fail<Guid>(result.Message);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
                return Result.Fail<Guid>(ex.Message);
            }
        }

        /// <summary>
        /// Unlinks a device from the current user's account based on the serial number.
        /// </summary>
        /// <param name="serialNumber">The serial number of the device to be unlinked.</param>
        /// <returns>
        /// A task representing the result of the operation. The result indicates whether the operation succeeded.
        /// </returns>
        public async Task<Result> UnLinkDeviceFromMyLio(string serialNumber)
        {
            try
            {
                // The unlink is keyed only by serial number and the sense family; no warranty
                // number or MAC address is sent.
                var requestData = new UserUnlinkFromDeviceRequest
                {
                    SerialNumber = serialNumber,
                    ProductFamilySubType = DeviceConstants.SenseDeviceFamily
                };

                var result = await _deviceService.UnlinkCurrentUserFromDeviceAsync(requestData);

                // The service's Success flag decides the outcome, and its Message is passed
                // through on failure.
                if (result.Success)
                {
                    return Result.Ok();
                }
                else
                {
                    return Result.Fail(result.Message);
                }

            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
                return Result.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Starts one background task per input device and returns DTOs only for devices with a
        /// usable IP on the given SSID, in input order. A device whose settings cannot be read is
        /// still returned, with blank configuration text. A null list makes the foreach throw,
        /// which yields a failed Result.
        /// </summary>
        public async Task<Result<List<DeviceDto>>> GetSenseDevicesOnNetworkFromMyLio(List<Ixdalin.Mobile.Sdk.Core.Models.DeviceDetails> devices, string ssid)
        {
            try
            {
                var resultList = new List<DeviceDto>();

                var deviceTasks = new List<Task<DeviceDto>>();

                foreach (var device in devices)
                {
                    var result = Task.Run(async () =>
                    {
                        // A null device, or one without network infos, gives a null match and is
                        // skipped. The SSID match is an exact, case-sensitive string comparison,
                        // and only the first matching entry is used.
                        var networkInfo = device?.DeviceNetworkInfos?.FirstOrDefault(x => x.Ssid == ssid);

                        if (networkInfo != null && !string.IsNullOrWhiteSpace(networkInfo.Ip) && networkInfo.Ip != "0.0.0.0")
                        {
                            // These default to empty so a device whose settings read fails part
                            // way still gets a DTO, with the missing summary parts left blank.
                            var deviceControlStatus = "";
                            var deviceName = "";
                            var deviceOperationModeAndSensor = "";
                            var deviceDisplayTime = "";
                            var deviceLedIntensity = "";
                            var deviceLedIntervalType = "";

                            var configurationDto = new DeviceConfigurationDto();
                            try
                            {
                                // Five retries, 300 ms apart, give up to six attempts in total.
                                var retryPolicy = Policy.Handle<Exception>().WaitAndRetryAsync(5, retryAttempt => TimeSpan.FromMilliseconds(300));
                                // With the pessimistic strategy, waiting stops after 800 ms even
                                // if the awaited work ignores cancellation.
                                var timeoutPolicy = Policy.TimeoutAsync(TimeSpan.FromMilliseconds(800), Polly.Timeout.TimeoutStrategy.Pessimistic);
                                // Retry is the outer policy and timeout the inner one, so each
                                // attempt gets its own 800 ms. Worst case per device: 6 × 800 + 5
                                // × 300 = 6300 ms.
                                var combinedPolicy = retryPolicy.WrapAsync(timeoutPolicy);

                                var service = _clientFactory.CreateSenseServiceFor(new SecuredLocalConnectionInfo(networkInfo.Ip, ""));
                                // The four requests start here, once, before the policy runs. Each
                                // retry awaits the same tasks again rather than resending them, so
                                // a faulted request fails all six attempts, while a slow one only
                                // gets more time.
                                var ledFeedbackTask = service.GetLedFeedbackSettingsAsync();
                                var comfortIndexTask = service.GetComfortIndexSettingsAsync();
                                var manualDecisionTask = service.GetManualDecisionSettingsAsync();
                                var deviceNameTask = service.GetDeviceNameAsync();

                                var tasks = new Task[] { ledFeedbackTask, comfortIndexTask, manualDecisionTask, deviceNameTask };

                                await combinedPolicy.ExecuteAsync(async () => await Task.WhenAll(tasks));

                                // All four tasks have completed by this point, so these awaits
                                // just unwrap their results.
                                var ledFeedbackSettings = await ledFeedbackTask;
                                var comfortIndexSettings = await comfortIndexTask;
                                var manualDecisionSettings = await manualDecisionTask;
                                deviceName = await deviceNameTask;
                                configurationDto.Name = deviceName;

                                if (comfortIndexSettings != null && comfortIndexSettings.PreferredSensors != null)
                                {
                                    // All() is true for an empty list, so a device with no
                                    // preferred sensors is also reported as Comfort index. Only
                                    // this branch's summary lacks the "• Sensors:" prefix.
                                    if (comfortIndexSettings.PreferredSensors.All(x => x.Weight == 1))
                                    {
                                        deviceOperationModeAndSensor = "Comfort index";
                                        configurationDto.SensorType = "ComfortIndex";
                                        configurationDto.Temperature = configurationDto.H2o = configurationDto.Voc = configurationDto.Co2 = configurationDto.Lux = configurationDto.Noise = true;
                                    }
                                    else
                                    {
                                        // CO2 only applies when exactly one sensor has weight 1
                                        // and that sensor is CO2. For example, Co2=1 and Voc=0.5
                                        // gives "CO2 only", while Co2=1 and Voc=1 falls through to
                                        // selected sensors.
                                        if (comfortIndexSettings.PreferredSensors.Any(x => x.Sensor == SensorType.Co2 && x.Weight == 1) && comfortIndexSettings.PreferredSensors.Count(x => x.Weight == 1) == 1)
                                        {
                                            deviceOperationModeAndSensor = "CO2 only";
                                            configurationDto.SensorType = "OnlyCO2";
                                            configurationDto.Co2 = true;
                                        }
                                        else
                                        {
                                            configurationDto.SensorType = "SelectedSensors";
                                            configurationDto.Temperature = comfortIndexSettings.PreferredSensors.Any(x => x.Sensor == SensorType.Temperature && x.Weight == 1);
                                            configurationDto.H2o = comfortIndexSettings.PreferredSensors.Any(x => x.Sensor == SensorType.H2o && x.Weight == 1);
                                            configurationDto.Voc = comfortIndexSettings.PreferredSensors.Any(x => x.Sensor == SensorType.Voc && x.Weight == 1);
                                            configurationDto.Co2 = comfortIndexSettings.PreferredSensors.Any(x => x.Sensor == SensorType.Co2 && x.Weight == 1);
                                            configurationDto.Lux = comfortIndexSettings.PreferredSensors.Any(x => x.Sensor == SensorType.Lux && x.Weight == 1);
                                            configurationDto.Noise = comfortIndexSettings.PreferredSensors.Any(x => x.Sensor == SensorType.Noise && x.Weight == 1);

                                            // Each weight-1 sensor adds its label and a comma. For
                                            // example, Temperature and Co2 give
                                            // "Temperature,CO2,".
                                            deviceOperationModeAndSensor = $"{(configurationDto.Temperature ? "Temperature," : "")}{(configurationDto.H2o ? "H2O," : "")}{(configurationDto.Voc ? "VOC," : "")}{(configurationDto.Co2 ? "CO2," : "")}{(configurationDto.Lux ? "Illumination," : "")}{(configurationDto.Noise ? "Sound," : "")}";
                                        }

                                        // The trailing comma is trimmed and ", " is put between
                                        // labels, so "Temperature,CO2," becomes "• Sensors:
                                        // Temperature, CO2". If no sensor has weight 1, the result
                                        // is "• Sensors: " with nothing after it.
                                        deviceOperationModeAndSensor = ($"• Sensors: {deviceOperationModeAndSensor.TrimEnd(',').Replace(",", ", ")}");
                                    }
                                }

                                if (manualDecisionSettings != null && manualDecisionSettings.Limits != null)
                                {
                                    // Only the CO2 limit is read and any other limits are ignored.
                                    // The ! only silences the nullable warning, so null is still
                                    // possible and is checked below.
                                    var co2LimitIfAny = manualDecisionSettings.Limits.FirstOrDefault(x => x.Sensor == SensorType.Co2)!;

                                    if (co2LimitIfAny != null)
                                    {
                                        // Despite the variable name, this holds the CO2 threshold
                                        // text, which ends up as the last line of the summary.
                                        deviceDisplayTime = $"• CO2 thresholds: {co2LimitIfAny.Low} ppm – {co2LimitIfAny.High} ppm";
                                        configurationDto.CO2ThresholdsStart = co2LimitIfAny.Low.ToString();
                                        configurationDto.CO2ThresholdsEnd = co2LimitIfAny.High.ToString();
                                    }
                                }

                                if (ledFeedbackSettings != null && ledFeedbackSettings.LedRing != null)
                                {
                                    deviceLedIntensity = $"• LED intensity: {ledFeedbackSettings.LedRing.Brightness}%";
                                    configurationDto.LedIntensity = ledFeedbackSettings.LedRing.Brightness.ToString();
                                }

                                if (ledFeedbackSettings != null && ledFeedbackSettings.DisplayTime != null)
                                {
                                    // There are three cases: disabled gives AlwaysOff, enabled
                                    // with Time 0 gives AlwaysOn, and anything else gives Every
                                    // with Time as the interval. Both fixed modes store "5" as the
                                    // interval.
                                    if (!ledFeedbackSettings.DisplayTime.Enable)
                                    {
                                        configurationDto.LedIntervalType = "AlwaysOff";
                                        configurationDto.LedIntervalEvery = "5";
                                    }
                                    else if (ledFeedbackSettings.DisplayTime.Enable && ledFeedbackSettings.DisplayTime.Time == 0)
                                    {
                                        configurationDto.LedIntervalType = "AlwaysOn";
                                        configurationDto.LedIntervalEvery = "5";
                                    }
                                    else
                                    {
                                        configurationDto.LedIntervalType = "Every";
                                        configurationDto.LedIntervalEvery = ledFeedbackSettings.DisplayTime.Time.ToString();
                                    }

                                    // For example, Enable true with Time 10 gives "• LED interval:
                                    // 10 minutes".
                                    deviceLedIntervalType = $"• LED interval: {(configurationDto.LedIntervalType == "AlwaysOff" ? "Always off" : (configurationDto.LedIntervalType == "AlwaysOn" ? "Always on" : $"{ledFeedbackSettings.DisplayTime.Time} minutes"))}";
                                }

                                // The four parts are joined with CRLF and fixed indentation. A
                                // part that was never filled leaves a blank line in its slot.
                                deviceControlStatus = $"{deviceLedIntervalType}\r\n                                        {deviceLedIntensity}\r\n                                        {deviceOperationModeAndSensor}\r\n                                        {deviceDisplayTime}";
                            }
                            catch (Exception ex)
                            {
                                // A failure for one device is logged and swallowed here, so one
                                // unreachable device does not fail the whole list.
                                _logger.LogError(ex, ex.Message);
                            }

                            // IsOnline is true whenever the device had a usable IP, even if its
                            // settings read failed. FirmwareVersion is left blank.
                            return new DeviceDto
                            {
                                Description = deviceName,
                                DeviceType = device.DeviceType.ToString(),
                                FirmwareVersion = "",
                                IpAddress = networkInfo.Ip,
                                IsOnline = true,
                                MacAddress = networkInfo.Mac,
                                ProductFamily = DeviceConstants.SenseDevice,
                                SerialNumber = device.SerialNumber,
                                WarrantyNumber = device.WarrantyNumber,
                                ConfigurationStr = deviceControlStatus,
                                Configuration = configurationDto
                            };
                        }

                        // Devices not on the SSID yield null, which is filtered out after all
                        // tasks finish.
                        return null;
                    });

                    deviceTasks.Add(result);                    
                }

                // WhenAll returns results in the order the tasks were added. An exception that
                // escapes a per-device task faults it, and the outer catch then turns the whole
                // call into a failure.
                DeviceDto[] deviceDtos = await Task.WhenAll(deviceTasks);

                // Nulls are removed and the remaining devices keep their input order.
                resultList.AddRange(deviceDtos.Where(x => x != null));

                return Result.Ok(resultList);
            }

            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
                return Result.Fail<List<DeviceDto>>(ex.Message);
            }
        }
    }



}
