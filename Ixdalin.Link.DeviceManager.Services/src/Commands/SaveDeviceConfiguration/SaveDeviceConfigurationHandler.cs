/*
 * Applies changed settings to a sense device reached at the request's IP address. On a rename, it
 * also updates the stored device record. Each change flag selects one step, run in this order
 * inside one background task: LED feedback, CO2 thresholds, comfort-index sensor weights, then the
 * name. Handle blocks for up to 15 seconds and reports Ok only if the task finished without
 * throwing. A timeout and any error give the same failed result.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using Ixdalin.Link.Utilities.Extensions.Result;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models.RedundantModel;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Commands.SaveDeviceConfiguration
{
    public class SaveDeviceConfigurationHandler : IRequestHandler<SaveDeviceConfigurationCommand, Result>
    {
        private readonly IHttpClientFactory _clientFactory;
        private readonly IDeviceService _deviceService;
        private readonly ILogger<SaveDeviceConfigurationHandler> _logger;

        public SaveDeviceConfigurationHandler(IHttpClientFactory clientFactory, IDeviceService deviceService, ILogger<SaveDeviceConfigurationHandler> logger)
        {
            _clientFactory = clientFactory;
            _deviceService = deviceService;
            _logger = logger;
        }

        public Task<Result> Handle(SaveDeviceConfigurationCommand request, CancellationToken cancellationToken)
        {
            // Created outside the try block, so an exception here leaves Handle instead of
            // becoming a failed result.
            var senseService = _clientFactory.CreateSenseServiceFor(new SecuredLocalConnectionInfo(request.IpAddress, string.Empty));
            try
            {
                // Steps run one after another. If one throws, the later steps are skipped, and
                // changes already sent to the device stay applied.
                var saveTask = Task.Run(async () =>
                {
                    if (request.LedIntervalChange || request.LedIntensityChange)
                    {
                        // The current settings are read first so that whichever of interval or
                        // intensity is not being changed is sent back with its present value.
                        var ledSettings = await senseService.GetLedFeedbackSettingsAsync();

                        // For the interval, "AlwaysOff" gives Enable false and Time 0, and
                        // "AlwaysOn" gives Enable true and Time 0. Any other type with
                        // LedIntervalEvery "30" gives Enable true and Time 30. One intensity such
                        // as "50" sets both the icons and the ring to brightness 50. A non-numeric
                        // string makes int.Parse throw.
                        await senseService.SetLedFeedbackSettingsAsync(new LedFeedbackSettingsRequest
                        {
                            DisplayTime = !request.LedIntervalChange ? ledSettings.DisplayTime : new DisplayTime
                            {
                                Enable = request.LedIntervalType != "AlwaysOff",
                                Time = request.LedIntervalType == "AlwaysOn" || request.LedIntervalType == "AlwaysOff" ? 0 : int.Parse(request.LedIntervalEvery)
                            },
                            LedIcons = !request.LedIntensityChange ? ledSettings.LedIcons : new LedBrightness
                            {
                                Brightness = int.Parse(request.LedIntensity)
                            },
                            LedRing = !request.LedIntensityChange ? ledSettings.LedRing : new LedBrightness
                            {
                                Brightness = int.Parse(request.LedIntensity)
                            },
                        });
                    }

                    if (request.CO2ThresholdsChange)
                    {
                        // Enables manual decisions with a single CO2 limit. For example, start
                        // "800" and end "1200" give Low 800 and High 1200. No other sensor is
                        // listed in this request.
                        await senseService.SetManualDecisionSettingsAsync(new ManualDecisionSettingsRequest
                        {
                            Enable = true,
                            Limits =
                            [
                                new ManualSensorRequest
                                {
                                    Sensor = SensorType.Co2,
                                    Low = int.Parse(request.CO2ThresholdsStart),
                                    High = int.Parse(request.CO2ThresholdsEnd)
                                }
                            ]
                        });
                    }

                    if (request.SensorsChange)
                    {
                        // Each known mode gives all six sensors a weight of 0 or 1. For example,
                        // "SelectedSensors" with only Co2 and Voc true yields Co2 1, Voc 1 and 0
                        // for the rest. Any other SensorType leaves the list empty, and the empty
                        // list is still sent.
                        List<SensorWeight> sensorWeights = [];

                        if (request.SensorType == "OnlyCO2")
                        {
                            sensorWeights.Add(new SensorWeight { Sensor = SensorType.Temperature, Weight = 0 });
                            sensorWeights.Add(new SensorWeight { Sensor = SensorType.H2o, Weight = 0 });
                            sensorWeights.Add(new SensorWeight { Sensor = SensorType.Voc, Weight = 0 });
                            sensorWeights.Add(new SensorWeight { Sensor = SensorType.Co2, Weight = 1 });
                            sensorWeights.Add(new SensorWeight { Sensor = SensorType.Lux, Weight = 0 });
                            sensorWeights.Add(new SensorWeight { Sensor = SensorType.Noise, Weight = 0 });
                        }
                        else if (request.SensorType == "ComfortIndex")
                        {
                            sensorWeights.Add(new SensorWeight { Sensor = SensorType.Temperature, Weight = 1 });
                            sensorWeights.Add(new SensorWeight { Sensor = SensorType.H2o, Weight = 1 });
                            sensorWeights.Add(new SensorWeight { Sensor = SensorType.Voc, Weight = 1 });
                            sensorWeights.Add(new SensorWeight { Sensor = SensorType.Co2, Weight = 1 });
                            sensorWeights.Add(new SensorWeight { Sensor = SensorType.Lux, Weight = 1 });
                            sensorWeights.Add(new SensorWeight { Sensor = SensorType.Noise, Weight = 1 });
                        }
                        else if (request.SensorType == "SelectedSensors")
                        {
                            sensorWeights.Add(new SensorWeight { Sensor = SensorType.Temperature, Weight = request.Temperature ? 1 : 0 });
                            sensorWeights.Add(new SensorWeight { Sensor = SensorType.H2o, Weight = request.H2o ? 1 : 0 });
                            sensorWeights.Add(new SensorWeight { Sensor = SensorType.Voc, Weight = request.Voc ? 1 : 0 });
                            sensorWeights.Add(new SensorWeight { Sensor = SensorType.Co2, Weight = request.Co2 ? 1 : 0 });
                            sensorWeights.Add(new SensorWeight { Sensor = SensorType.Lux, Weight = request.Lux ? 1 : 0 });
                            sensorWeights.Add(new SensorWeight { Sensor = SensorType.Noise, Weight = request.Noise ? 1 : 0 });
                        }

                        await senseService.SetComfortIndexSettingsAsync(new ComfortIndexSettingsRequest
                        {
                            Default = false,
                            PreferredSensors = sensorWeights
                        });
                    }

                    if (request.NameChange)
                    {
                        // The device itself is renamed first. The stored record is changed only
                        // when DeviceId holds a non-empty Guid and the lookup returns details; the
                        // whole record is then written back with only Name replaced.
                        await senseService.SetDeviceNameAsync(request.Name);

                        if (request.DeviceId != null && request.DeviceId.Value != Guid.Empty)
                        {
                            var deviceDetails = await _deviceService.GetDeviceDetailsAsync(request.DeviceId.Value);

                            if (deviceDetails != null)
                            {
                                deviceDetails.Name = request.Name;
                                await _deviceService.UpdateDeviceDetailsAsync(deviceDetails.DeviceId, deviceDetails);
                            }
                        }
                    }

                });

                // Blocks the calling thread for up to 15,000 ms. The task gets no cancellation
                // token, so on timeout it is not stopped and may still finish its steps after the
                // failure is returned.
                var completed = saveTask.Wait(TimeSpan.FromMilliseconds(15_000));

                if (completed)
                {
                    return Task.FromResult(Result.Ok());
                }

                // Reached on timeout. The caller gets the same message as for an exception, so the
                // two cases cannot be told apart from the result.
                return Task.FromResult(Result.Fail("Device not connected"));
            }
            catch (Exception ex)
            {
                // Wait rethrows a failure from inside the task wrapped in an AggregateException. A
                // parse error or a service error therefore lands here, is logged, and becomes a
                // failed result.
                _logger.LogError(ex, ex.Message);
                return Task.FromResult(Result.Fail("Device not connected"));
            }
        }
    }
}
