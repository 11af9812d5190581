/*
 * Fetches IoT device data from a Refit-generated data API and turns the JSON replies into SDK
 * models: health, current status, triggers, AI tips, per-sensor series and ticks, and home and
 * day/week graphs. Most public methods build a "{device}/{serial}/{component}/{key}" path with
 * BuildComponentUri, send one request and deserialize the content string with Newtonsoft.Json.
 * GetDataSeriesAsync and GetTicksAsync instead start one task per sensor, collect results in a
 * ConcurrentDictionary and translate failures after Task.WhenAll. GetDayWeekGraphAsync stores
 * comfort-index ticks in an instance field, so its Sense pollution scale can depend on an earlier
 * call on the same instance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Refit;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using Ixdalin.Mobile.Sdk.IotData.Helpers;
using Ixdalin.Mobile.Sdk.IotData.Mappers;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    /// <summary>
    /// ApiRequestHttpResponseMessage, used by the single-request methods, comes from BaseService
    /// and yields the response body as a string that is then passed to JsonConvert.
    /// </summary>
    internal class DataService : BaseService, IDataService
    {
        /// <summary>
        /// Default component names for the request path, read only through GetDefaultComponentType.
        /// </summary>
        private const string WAVESPARAMETER = "FAN";
        private const string SENSEPARAMETER = "SENSOR";
        /// <summary>
        /// CI and AIRFLOW are sent as the parameter argument of GetDataSeries in
        /// GetHomeGraphDataAsync, in place of the per-sensor strings that
        /// SensorStringConverter.ToParameterString gives elsewhere.
        /// </summary>
        private const string CI = "[comfortIndex]";
        private const string AIRFLOW = "[airflow]";
        /// <summary>
        /// Refit client created once in the constructor and shared by every request, including the
        /// concurrent ones started with Task.Run.
        /// </summary>
        private readonly IDataApi _dataApi;
        /// <summary>
        /// Set by GetDayWeekGraphAsync and kept across calls. It is only replaced when a response
        /// carries comfort ticks, so a later Sense request without them reuses the ticks from an
        /// earlier call.
        /// </summary>
        private IEnumerable<Ticks> _comfortTicks;

        public DataService()
        {
            // Newtonsoft is set as Refit's content serializer, matching the JsonConvert calls used
            // to parse the response strings in this class.
            _dataApi = RestServiceFactory.CreateService<IDataApi>(ApiConfigurationConstants.Data, new RefitSettings { ContentSerializer = new NewtonsoftJsonContentSerializer() });
        }

        /// <inheritdoc />
        public async Task<HealthStatus> GetDatabaseHealthStatusAsync()
        {
            try
            {
                var response = await _dataApi.GetHealth();
                // The body is read before the status check, but only a successful body is parsed
                // on this path.
                var content = await response.Content.ReadAsStringAsync();
                response.EnsureSuccessStatusCode();

                // An empty body or the literal null deserializes to null; both are reported as
                // DOWN rather than as an empty status.
                var result = JsonConvert.DeserializeObject<HealthStatus>(content);
                if (result == null)
                {
                    result = new HealthStatus();
                    result.Status = "DOWN";
                }

                return result;
            }
            catch (Exception e) when (e is ApiException or HttpRequestException)
            {
                // Refit's ApiException and an error status from EnsureSuccessStatusCode are mapped
                // to "DOWN". Other exceptions reach the caller.
                return new HealthStatus { Status = "DOWN" };
            }
        }

        /// <inheritdoc />
        public async Task<CurrentDataStatus> GetDataStatusAsync(DeviceType deviceType, string serial)
        {
            // The raw status maps component names to statuses; every parameter of every entry is
            // flattened into one list of (SensorType, parameter) pairs, so a sensor under two
            // entries yields two pairs.
            var serialStatus = await GetRawDataStatusAsync(deviceType, serial);
            var serialCurrentDataStatus = new CurrentDataStatus { Parameters = new List<KeyValuePair<SensorType, DataParameters>>() };
            foreach (var model in serialStatus)
            {
                foreach (var parameter in model.Value.Parameters)
                {
                    var childs = parameter;
                    var sensorType = SensorStringConverter.ToSensorType(childs.Name);
                    serialCurrentDataStatus.Parameters.Add(new KeyValuePair<SensorType, DataParameters>(sensorType, childs));
                }
            }

            // Status and icon come from the last entry in the dictionary's enumeration order; an
            // empty dictionary gives a default pair whose Value is null, and reading Status from
            // it throws NullReferenceException.
            serialCurrentDataStatus.Status = serialStatus.LastOrDefault().Value.Status;
            serialCurrentDataStatus.DeviceIcon = serialStatus.LastOrDefault().Value.MetaData.Icon;

            return serialCurrentDataStatus;
        }

        /// <inheritdoc />
        public async Task<List<HomeTrigger>> GetAllDataTriggersAsync(DeviceType deviceType, string serial, string startDate = null, string endDate = null)
        {
            // With the defaults the path ends in SENSOR/0 for Sense and FAN/0 otherwise; startDate
            // and endDate are passed on as given, null by default.
            var componentUri = BuildComponentUri(deviceType, serial);
            var result = await ApiRequestHttpResponseMessage(_dataApi.GetDataTriggers(componentUri, startDate, endDate)).ConfigureAwait(false);
            // The reply maps a key to the trigger list; First returns the first entry's list and
            // throws InvalidOperationException if the dictionary is empty.
            var model = JsonConvert.DeserializeObject<Dictionary<string, List<HomeTrigger>>>(result);
            return model.First().Value;
        }

        /// <inheritdoc />
        public async Task<DataAiTipsResponse> GetAiTipsAsync(DeviceType deviceType, string serial)
        {
            var componentUri = BuildComponentUri(deviceType, serial);
            var result = await ApiRequestHttpResponseMessage(_dataApi.GetDataAiTips(componentUri)).ConfigureAwait(false);
            var model = JsonConvert.DeserializeObject<Dictionary<string, DataAiTipsResponse>>(result);
            // Returns null when the reply dictionary is empty; with several keys only the first
            // value in enumeration order is used.
            return model.Values.FirstOrDefault();
        }

        /// <inheritdoc />
        public async Task<ConcurrentDictionary<SensorType, DataSeriesResponse>> GetDataSeriesAsync(DeviceType deviceType, string serial, List<SensorType> sensorList, string startDate = null, string endDate = null, int interval = -1)
        {
            var componentUri = BuildComponentUri(deviceType, serial);
            var tasks = new List<Task>();
            // A ConcurrentDictionary because the tasks below add to it from thread-pool threads at
            // the same time.
            var result = new ConcurrentDictionary<SensorType, DataSeriesResponse>();
            // These locals are passed to the error helper below when a request fails without a
            // response. Each task reads its own response.
            var response = new HttpResponseMessage();
            var content = string.Empty;

            // For example, a Sense device with sensors [Temperature, HomeOccupancy] starts one
            // task, while any other device type starts two.
            foreach (var sensor in sensorList)
            {
                // Sense devices skip HomeOccupancy, so no request is sent for it and it is absent
                // from the result.
                if (deviceType != DeviceType.Sense || sensor != SensorType.HomeOccupancy)
                {

                    // Task.Run starts every request before any is awaited, so they run
                    // concurrently; startDate, endDate and interval go unchanged into each
                    // request.
                    tasks.Add(Task.Run(async () =>
                    {
                        var sensorResponse = await _dataApi.GetDataSeries(componentUri, SensorStringConverter.ToParameterString(sensor), startDate, endDate, interval).ConfigureAwait(false);
                        var sensorContent = await sensorResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                        try
                        {
                            // On a failed status the helper gets this task's body and status code;
                            // if it returns without throwing, the original HttpRequestException is
                            // rethrown and the task ends faulted.
                            sensorResponse.EnsureSuccessStatusCode();
                        }
                        catch (HttpRequestException httpException)
                        {
                            DataExceptionHelper.ThrowUserMessageExceptionFromContent(httpException, sensorContent, sensorResponse.StatusCode);
                            throw;
                        }

                        // The reply is keyed by component; each entry is offered under the same
                        // sensor and TryAdd keeps only the first, so later entries for that sensor
                        // are dropped.
                        var models = JsonConvert.DeserializeObject<Dictionary<string, DataSeriesResponse>>(sensorContent);

                        foreach (var model in models)
                        {
                            var pair = model.Value;
                            result.TryAdd(sensor, pair);
                        }

                        return;
                    }));
                }
            }

            // Awaiting WhenAll rethrows only the first failure, so the filter reaches into the
            // aggregate to examine every inner exception.
            var whenAllTask = Task.WhenAll(tasks);
            try
            {
                await whenAllTask;
            }
            catch (Exception) when (whenAllTask.Exception != null)
            {
                // Inner exceptions are examined in task order, and whichever branch throws first
                // ends the loop: the helper for HTTP failures, or an SdkException for the first
                // ApiException.
                foreach (var exception in whenAllTask.Exception.InnerExceptions)
                {
                    if (exception is HttpRequestException)
                    {
                        // Turns an HTTP failure that carries no response into a user-facing
                        // exception.
                        DataExceptionHelper.ThrowUserMessageExceptionFromContent(exception as HttpRequestException, content, response.StatusCode);
                    }
                    else if (exception is ApiException apiException)
                    {
                        // Reads the Refit error body as a ValidationErrorResponse and wraps it
                        // with the request, method and status code.
                        var responseResult = await apiException.GetContentAsAsync<ValidationErrorResponse>().ConfigureAwait(false);

                        throw new SdkException<ValidationErrorResponse>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, responseResult);
                    }
                }

                // Reached when no branch above threw, for example when every failure was already
                // turned into another exception inside its task; the first failure from the await
                // is rethrown unchanged.
                throw;
            }

            // Holds one entry per sensor whose request succeeded and returned at least one
            // component.
            return result;
        }

        /// <inheritdoc />
        public async Task<ConcurrentDictionary<SensorType, TicksResult>> GetTicksAsync(List<SensorType> sensorList)
        {
            // Same concurrent pattern as GetDataSeriesAsync, but the ticks request takes only the
            // sensor's parameter string, with no device, serial or dates.
            var tasks = new List<Task>();
            var result = new ConcurrentDictionary<SensorType, TicksResult>();
            var response = new HttpResponseMessage();
            var content = string.Empty;

            foreach (var sensor in sensorList)
            {
                tasks.Add(Task.Run(async () =>
                {
                    var sensorResponse = await _dataApi.GetTicks(SensorStringConverter.ToParameterString(sensor)).ConfigureAwait(false);
                    var sensorContent = await sensorResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                    try
                    {
                        sensorResponse.EnsureSuccessStatusCode();
                    }
                    catch (HttpRequestException httpException)
                    {
                        DataExceptionHelper.ThrowUserMessageExceptionFromContent(httpException, sensorContent, sensorResponse.StatusCode);
                        throw;
                    }

                    var sensorInfoSteps = new List<SensorInfoStep>();
                    var ticksResult = JsonConvert.DeserializeObject<TicksResponse>(sensorContent);
                    // Each tick is converted by sensor group: Temperature, then Co2/Lux/Noise,
                    // then Voc, then all other sensors each use their own mapper.
                    foreach (var ticks in ticksResult.Ticks)
                    {
                        if (sensor == SensorType.Temperature)
                        {
                            var step = ticks.ToMinMaxFadeModel();
                            sensorInfoSteps.Add(step);
                        }
                        else if (sensor == SensorType.Co2 || sensor == SensorType.Lux || sensor == SensorType.Noise)
                        {
                            var step = ticks.ToMaxFadeModel();
                            sensorInfoSteps.Add(step);
                        }
                        else if (sensor == SensorType.Voc)
                        {
                            var step = ticks.ToMaxVOCFadeModel();
                            sensorInfoSteps.Add(step);
                        }
                        else if (sensor == SensorType.Airflow)
                        {
                            // Airflow gets no steps: the list is replaced by null on its first
                            // tick, so its SensorInfoSteps is null; with zero ticks the loop never
                            // runs and an empty list remains.
                            sensorInfoSteps = null;
                        }
                        else
                        {
                            var step = ticks.ToModel();
                            sensorInfoSteps.Add(step);
                        }
                    }

                    var ticksResultModel = new TicksResult
                    {
                        Parameter = ticksResult.Parameter,
                        Unit = ticksResult.Unit,
                        SensorInfoSteps = sensorInfoSteps,
                    };

                    // There is one task per list element, so TryAdd fails only if sensorList
                    // repeats a sensor; the later duplicate's result is then dropped.
                    result.TryAdd(sensor, ticksResultModel);

                    return;
                }));
            }

            // Failure handling matches GetDataSeriesAsync: HTTP failures go to
            // DataExceptionHelper, an ApiException becomes an SdkException carrying the
            // ValidationErrorResponse, and anything else is rethrown.
            var whenAllTask = Task.WhenAll(tasks);
            try
            {
                await whenAllTask;
            }
            catch (Exception) when (whenAllTask.Exception != null)
            {
                foreach (var exception in whenAllTask.Exception.InnerExceptions)
                {
                    if (exception is HttpRequestException)
                    {
                        DataExceptionHelper.ThrowUserMessageExceptionFromContent(exception as HttpRequestException, content, response.StatusCode);
                    }
                    else if (exception is ApiException apiException)
                    {
                        var responseResult = await apiException.GetContentAsAsync<ValidationErrorResponse>().ConfigureAwait(false);

                        throw new SdkException<ValidationErrorResponse>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, responseResult);
                    }
                }

                throw;
            }

            return result;
        }

        /// <inheritdoc />
        public async Task<Dictionary<SensorType, DataSeriesResponse>> GetHomeGraphDataAsync(DeviceType deviceType, string serial, string startDate = null, string endDate = null, int interval = -1)
        {
            var componentUri = BuildComponentUri(deviceType, serial);

            var result = new Dictionary<SensorType, DataSeriesResponse>();

            // Sense graphs read the comfort-index series, and all other devices read airflow. Both
            // are stored under PollutionIndex.
            var componentType = deviceType == DeviceType.Sense ? CI : AIRFLOW;

            // Only one series is requested whatever the device's sensors; startDate, endDate and
            // interval pass through unchanged, with interval -1 by default.
            var comfortContent = await ApiRequestHttpResponseMessage(_dataApi.GetDataSeries(componentUri, componentType, startDate, endDate, interval)).ConfigureAwait(false);

            var comfortModels = JsonConvert.DeserializeObject<Dictionary<string, DataSeriesResponse>>(comfortContent);

            // The first value of the reply is stored under SensorType.Pollution; an empty reply
            // stores null there rather than leaving the key out.
            result[SensorType.Pollution] = comfortModels.FirstOrDefault().Value;

            return result;
        }

        /// <inheritdoc />
        public async Task<DeviceGraphData> GetHomeInfoAndCurrentStatusDataAsync(DeviceType deviceType, string serial)
        {
            var deviceGraphData = new DeviceGraphData();

            // Device description and serial are sent directly rather than through
            // BuildComponentUri, so no component type or key is involved.
            var resultString = await ApiRequestHttpResponseMessage(_dataApi.GetHomeDataAsync(deviceType.GetDescription(), serial)).ConfigureAwait(false);
            var result = JsonConvert.DeserializeObject<HomeModelString>(resultString);

            // DeviceMapper.ToModel turns the string-typed reply into the model used below; a null
            // result returns the empty DeviceGraphData created above.
            var model = DeviceMapper.ToModel(result);

            if (model != null)
            {
                var data = new List<(SensorType, DeviceGraphDataDetails)>();

                // Only zone "0" is read; any other zones in the reply are ignored.
                if (model.ZoneViews.ContainsKey("0"))
                {
                    // The gap between the first two abscissa points sets the rounding step: points
                    // at 10:00 and 10:15 give 15 minutes. With fewer than two points the fallback
                    // is 150 ticks (15 microseconds), whose TotalMinutes becomes 0 after the int
                    // cast, as does any gap under one minute.
                    var averageTimeElapsed = new TimeSpan(150L);
                    if (model.Output.Graph.Abscis.ToArray().Count() > 1)
                    {
                        averageTimeElapsed = model.Output.Graph.Abscis.ToArray()[1].Subtract(model.Output.Graph.Abscis.ToArray()[0]);
                    }

                    // Triggers are sorted by ascending Priority and copied with a rounded Abscis,
                    // so the model's own trigger objects keep their original times.
                    var triggersOrderByPriority = model.Output.Trigger.OrderBy(x => x.Priority);
                    var roundedDownTriggers = new List<HomeTrigger>();
                    foreach (var triggerOrderByPriority in triggersOrderByPriority)
                    {
                        var roundedDownAbscis = DateTimeRoundDown.RoundDown(triggerOrderByPriority.Abscis, (int)averageTimeElapsed.TotalMinutes);
                        var roundedDownTrigger = new HomeTrigger { Icon = triggerOrderByPriority.Icon, Label = triggerOrderByPriority.Label, Priority = triggerOrderByPriority.Priority, Type = triggerOrderByPriority.Type, Zone = triggerOrderByPriority.Zone, Abscis = roundedDownAbscis };
                        roundedDownTriggers.Add(roundedDownTrigger);
                    }

                    foreach (var sensor in model.ZoneViews["0"].Sensors)
                    {
                        var series = new List<DeviceGraphDataPoint>();
                        // One point per abscissa value; the sensor is not passed to
                        // DataMapper.ToModel, so each sensor's series is built from the same
                        // model, index and rounded triggers.
                        for (var snapshotsCount = 0; snapshotsCount < model.Output.Graph.Abscis.Count(); snapshotsCount++)
                        {
                            var deviceGraphDataPoint = DataMapper.ToModel(model, snapshotsCount, roundedDownTriggers);
                            series.Add(deviceGraphDataPoint);
                        }

                        // Enum.Parse ignores case and throws if Output.Ap is null or names no
                        // SensorColorType member; every sensor gets the same AI text and colour.
                        var graphDetails = new DeviceGraphDataDetails { Values = series, Message = model.Output.AiText, ColorType = (SensorColorType)Enum.Parse(typeof(SensorColorType), model.Output.Ap, true) };
                        data.Add((sensor.ToSensorType(), graphDetails));
                    }
                }

                // The result is replaced only when Zone holds key "0"; otherwise the series built
                // above are not returned.
                if (model.Zone.ContainsKey("0"))
                {
                    var roomType = model.Zone["0"].Type;
                    var zone = new DeviceZone
                    {
                        Name = model.Zone["0"].Name,
                        Type = model.Zone["0"].Type,
                        Parameter = model.Zone["0"].Parameter,
                    };

                    // Indexed without a check, so ZoneViews must hold "0" as well; if it does not,
                    // KeyNotFoundException is thrown.
                    var zoneView = model.ZoneViews["0"];
                    var currentStatuses = new List<(SensorType, SensorCurrentStatus)>();

                    foreach (var sensorZone in zoneView.Sensors)
                    {
                        // Sensors listed in Sensors but absent from the Sensor dictionary get no
                        // current status, though they still received a graph series above.
                        if (zoneView.Sensor.ContainsKey(sensorZone))
                        {
                            var currentStatus = zoneView.Sensor[sensorZone].ToModel();
                            currentStatuses.Add((sensorZone.ToSensorType(), currentStatus));
                        }
                    }

                    // SensorInfo stays null, as this method supplies no sensor scales; the colour
                    // parse again throws for a null or unknown Ap.
                    deviceGraphData = new DeviceGraphData
                    {
                        Data = data,
                        DeviceType = deviceType,
                        RoomType = roomType,
                        SensorInfo = null,
                        Zone = zone,
                        CurrentStatusData = new CurrentStatusData
                        {
                            ColorType = (SensorColorType)Enum.Parse(typeof(SensorColorType), zoneView.Zone.Parameter.Ap, true),
                            DateTime = zoneView.Zone.Parameter.Time,
                            DeviceType = deviceType,
                            RoomType = zoneView.Zone.Type,
                            Profile = zoneView.Zone.Parameter.Profile,
                            SensorData = currentStatuses
                        }
                    };
                }
            }

            return deviceGraphData;
        }

        /// <inheritdoc />
        public async Task<DeviceGraphData> GetDayWeekGraphAsync(DeviceType deviceType, string serial, DayWeekOption span, string zone)
        {
            var deviceGraphData = new DeviceGraphData();

            // The span is sent as its enum member name in lower case, the device type as its
            // description, and zone is passed as given.
            var result = await ApiRequestHttpResponseMessage(_dataApi.GetDayWeekGraphAsync(deviceType.GetDescription(), serial, zone, span.ToString().ToLower())).ConfigureAwait(false);
            var model = JsonConvert.DeserializeObject<WeekDayGraphModel>(result);

            var data = new List<(SensorType, DeviceGraphDataDetails)>();
            var sensorData = new List<(SensorType, SensorInfo)>();

            // A null model, for example from a body of null, returns the empty DeviceGraphData and
            // leaves the comfort-tick field as it was.
            if (model != null)
            {
                foreach (var sensor in model.Sensors)
                {
                    var sensorInfoSteps = new List<SensorInfoStep>();
                    var series = new List<DeviceGraphDataPoint>();
                    // DataMapper.ToModel builds one point per abscissa index for this sensor.
                    for (var snapshotsCount = 0; snapshotsCount < model.Abscis.Count(); snapshotsCount++)
                    {
                        var deviceGraphDataPoint = DataMapper.ToModel(model, sensor, snapshotsCount);
                        series.Add(deviceGraphDataPoint);
                    }

                    // Day/week details carry no message or colour, unlike the home graph.
                    var graphDetails = new DeviceGraphDataDetails { Values = series, Message = null, ColorType = null };
                    data.Add((sensor.ToSensorType(), graphDetails));

                    // Sensors without an entry in the Sensor dictionary still get a series but no
                    // SensorInfo, so data and sensorData can differ in length.
                    if (model.Sensor.ContainsKey(sensor))
                    {
                        var ticksObjects = model.Sensor[sensor].Axes.Ticks;
                        // Comfort ticks are kept so that Sense can derive the pollution scale from
                        // them below.
                        if (sensor.ToSensorType() == SensorType.ComfortIndex)
                        {
                            // Stored for any device type, not only Sense, so a later Sense call
                            // may use ticks kept from another device's call.
                            _comfortTicks = ticksObjects;
                        }

                        foreach (var ticks in ticksObjects)
                        {
                            // Matched against raw API names, mirroring the SensorType branches in
                            // GetTicksAsync; airflow again ends with null steps when it has ticks.
                            if (sensor == "indoorTemperature")
                            {
                                var step = ticks.ToMinMaxFadeModel();
                                sensorInfoSteps.Add(step);
                            }
                            else if (sensor == "indoorCO2_concentration" || sensor == "indoorLight_lux" || sensor == "indoorSoundLevel")
                            {
                                var step = ticks.ToMaxFadeModel();
                                sensorInfoSteps.Add(step);
                            }
                            else if (sensor == "indoorVOC_concentration")
                            {
                                var step = ticks.ToMaxVOCFadeModel();
                                sensorInfoSteps.Add(step);
                            }
                            else if (sensor == "airflow")
                            {
                                sensorInfoSteps = null;
                            }
                            else
                            {
                                var step = ticks.ToModel();
                                sensorInfoSteps.Add(step);
                            }
                        }

                        // Name and description come from the axis title and subtitle, and Ymin and
                        // Ymax give the axis range.
                        var sensorInfo = new SensorInfo { Name = model.Sensor[sensor].Axes.Title, Description = model.Sensor[sensor].Axes.SubTitle, Unit = model.Sensor[sensor].Unit, Ymin = model.Sensor[sensor].Axes.YMin, Ymax = model.Sensor[sensor].Axes.YMax, Type = sensor.ToSensorType(), SensorInfoSteps = sensorInfoSteps };

                        sensorData.Add((sensor.ToSensorType(), sensorInfo));
                    }
                }

                // Also runs when this reply had no comfort ticks, as long as an earlier call
                // stored them; the pollution scale then comes from that earlier reply.
                if (deviceType == DeviceType.Sense && _comfortTicks != null)
                {
                    // InvertedTicks derives the pollution scale from the comfort ticks, and each
                    // inverted tick is mapped with the plain ToModel, with no fade variant.
                    var pollutionIndexInvertedTicks = _comfortTicks.InvertedTicks();
                    var pollutionSensorInfoSteps = new List<SensorInfoStep>();
                    foreach (var ticks in pollutionIndexInvertedTicks)
                    {
                        pollutionSensorInfoSteps.Add(ticks.ToModel());
                    }

                    // Fixed range of 0 to 100 with no unit, added after the sensors taken from the
                    // reply.
                    var pollutionSensorInfo = new SensorInfo { Name = "Pollution", Description = "Pollution index", Unit = string.Empty, Ymin = 0f, Ymax = 100f, Type = SensorType.Pollution, SensorInfoSteps = pollutionSensorInfoSteps };
                    sensorData.Add((SensorType.Pollution, pollutionSensorInfo));
                }

                deviceGraphData = new DeviceGraphData
                {
                    Data = data,
                    DeviceType = deviceType,
                    RoomType = null,
                    SensorInfo = sensorData,
                    Zone = null,
                };
            }

            return deviceGraphData;
        }

        /// <summary>
        /// Called only by GetDataStatusAsync, which passes neither componentType nor componentKey,
        /// so the defaults from BuildComponentUri apply.
        /// </summary>
        private async Task<Dictionary<string, DataStatusResponse>> GetRawDataStatusAsync(
            DeviceType deviceType,
            string serial,
            string componentType = null,
            string componentKey = null)
        {
            var componentUri = BuildComponentUri(deviceType, serial, componentType, componentKey);
            var result = await ApiRequestHttpResponseMessage(_dataApi.GetDataStatus(componentUri)).ConfigureAwait(false);
            // Keys are the component names in the reply; GetDataStatusAsync flattens the values.
            return JsonConvert.DeserializeObject<Dictionary<string, DataStatusResponse>>(result);
        }

        /// <summary>
        /// Sense devices use the SENSOR component and all other devices use FAN.
        /// </summary>
        private string GetDefaultComponentType(DeviceType deviceType) => deviceType == DeviceType.Sense ? SENSEPARAMETER : WAVESPARAMETER;

        private string BuildComponentUri(DeviceType deviceType, string serial, string componentType = null, string componentKey = null)
        {
            // The ??= operator replaces only null, so an empty string passed in is kept and yields
            // an empty path segment.
            componentType ??= GetDefaultComponentType(deviceType);
            componentKey ??= "0";
            // For example, an Sense device with serial "A1" and the defaults gives
            // "{description}/A1/SENSOR/0".
            return $"{deviceType.GetDescription()}/{serial}/{componentType}/{componentKey}";
        }
    }
}
