/*
 * Reads the status of lights and sends control commands to them. GetStatusAsync first looks for a
 * cached status under the shared MonitorLock and calls the component status API only when nothing
 * is cached. Each control method pairs the lights with a private generator that builds one command
 * per light, and passes both to the base class's ExecuteForAllComponents. IdentifyAsync uses the
 * serial variant instead. Intensity and HSV also pass a protocol list that holds only REMOTE.
 */
using Prism.Events;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Mappers;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Utils.SignalR;
using Ixdalin.DeviceCommunicator.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    internal class LightService : BaseComponentService, ILightService
    {
        public LightService(ILogger logger, IEventAggregator eventAggregator, ISignalr signalr) : base(logger, eventAggregator, signalr)
        {

        }

        public async Task<Ixdalin.Mobile.Sdk.Core.Models.LightStatus> GetStatusAsync(Light light)
        {
            try
            {
                // The lock covers only the repository lookup and is released before the API call
                // below, since C# does not allow an await inside a lock. A cached value is used
                // only when a monitor exists and its LastStatus is not null. The cast then throws
                // InvalidCastException if that value is not a light status.
                lock (MonitorLock)
                {
                    if (MonitorRepository.TryGetValue(light.Id, out IComponentStateMonitor monitor))
                    {
                        if (monitor.LastStatus != null)
                        {
                            return (Ixdalin.Mobile.Sdk.Core.Models.LightStatus)monitor.LastStatus;
                        }
                    }
                }

                // Fallback path: the status is fetched from the API for this light's Id, and the
                // DTO is mapped into the SDK's own LightStatus model.
                var lightStatus = await ComponentStatusApi.GetComponentStatusAsync(light.Id).ConfigureAwait(false);
                // It throws InvalidCastException at run time if the returned status is not a light
                // status.
                return ComponentStatusMapper.ToModel((Ixdalin.DeviceCommunicator.Dto.LightStatus)lightStatus);
            }
            catch (Refit.ApiException exception)
            {
                // Refit's ApiException is turned into an SdkException that carries the request
                // message, HTTP method and status code, with null as the last argument. Other
                // exceptions pass through unchanged.
                throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, null);
            }
        }

        public Task<ControlResult> SetOnAsync(IList<Light> lights)
        {
            return ExecuteForAllComponents(lights, GetOnCommands, true);
        }

        public Task<ControlResult> SetOffAsync(IList<Light> lights)
        {
            return ExecuteForAllComponents(lights, GetOffCommands, true);
        }

        public Task<ControlResult> SetIntensityAsync(IList<Light> lights, int percentage)
        {
            // The percentage is copied into each LightDimCommand as given. No range check happens
            // here.
            return ExecuteForAllComponents(lights, percentage, GetIntensityCommands, true, new List<ConnectionProtocolTypeEnum>() { ConnectionProtocolTypeEnum.REMOTE });
        }

        public Task<ControlResult> SetHsvAsync(IList<Light> lights, HsvLightData hsvLightData)
        {
            // Lights whose ComponentSubType is not LIGHTHSV are filtered out before commands are
            // built. For example, a list with two HSV lights and one plain light produces only two
            // HSV commands.
            return ExecuteForAllComponents(lights.Where(x => x.ComponentSubType == ComponentSubType.LIGHTHSV), hsvLightData, GetLightHsvCommands, true, new List<ConnectionProtocolTypeEnum>() { ConnectionProtocolTypeEnum.REMOTE });
        }

        public Task<ControlResult> IdentifyAsync(IList<Light> lights)
        {
            // This is the only control method that goes through ExecuteForAllComponentsSerial.
            return ExecuteForAllComponentsSerial(lights, GetIdentifyCommands, true);
        }

        /// <summary>
        /// Every generator uses a lazy Select, so commands are built only when the base class
        /// enumerates the result. Each ComponentAction pairs a command with its light, and the
        /// command addresses the light by its Id as a string.
        /// </summary>
        private IEnumerable<ComponentAction> GetOnCommands(IEnumerable<Component> lights)
        {
            return lights.Select(light => new ComponentAction(new LightSwitchCommand
            {
                ComponentId = light.Id.ToString(),
                Enable = true,
            }, light));
        }

        private IEnumerable<ComponentAction> GetOffCommands(IEnumerable<Component> lights)
        {
            return lights.Select(light => new ComponentAction(new LightSwitchCommand
            {
                ComponentId = light.Id.ToString(),
                Enable = false,
            }, light));
        }

        private IEnumerable<ComponentAction> GetIntensityCommands(IEnumerable<Component> lights, int percentage)
        {
            return lights.Select(light => new ComponentAction(new LightDimCommand
            {
                ComponentId = light.Id.ToString(),
                Value = percentage
            }, light));
        }

        private IEnumerable<ComponentAction> GetLightHsvCommands(IEnumerable<Component> lights, HsvLightData hsvLightData)
        {
            // Hue, Value and Saturation come from the single hsvLightData, so every selected light
            // gets the same colour.
            return lights.Select(light => new ComponentAction(new LightHsvCommand
            {
                ComponentId = light.Id.ToString(),
                Hue = hsvLightData.Hue,
                Value = hsvLightData.Value,
                Saturation = hsvLightData.Saturation
            }, light));
        }

        private IEnumerable<ComponentAction> GetIdentifyCommands(IEnumerable<Component> lights)
        {
            return lights.Select(light => new ComponentAction(new LightIdentifyCommand
            {
                ComponentId = light.Id.ToString(),
            }, light));
        }
    }
}
