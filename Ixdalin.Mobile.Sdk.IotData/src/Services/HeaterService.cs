/*
 * Sends heater commands and reads heater status on top of a shared component service base class. A
 * status read first checks the base class's monitor cache under its lock and queries the status
 * API only when no cached status exists, mapping the reply and turning API errors into SDK
 * exceptions. On, off and intensity each build one command per heater and pass them, with the
 * requested value, to the base class's batch executor; identify uses its serial executor instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Ixdalin.DeviceCommunicator.Dto;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Mappers;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Utils.SignalR;
using Prism.Events;
using Refit;
using ComponentAction = Ixdalin.Mobile.Sdk.IotData.Models.ComponentAction;
using HeaterStatus = Ixdalin.Mobile.Sdk.Core.Models.HeaterStatus;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    internal class HeaterService : BaseComponentService, IHeaterService
    {
		public HeaterService(ILogger logger, IEventAggregator eventAggregator, ISignalr signalr)
            :base(logger, eventAggregator, signalr)
        {
        }

		public async Task<HeaterStatus> GetStatusAsync(Heater heater)
        {
            try
            {
                // Only the cache lookup is locked; the API call happens after the lock is
                // released, because an await cannot occur inside a lock block.
                lock (MonitorLock)
                {
                    if (MonitorRepository.TryGetValue(heater.Id, out var monitor) && monitor.LastStatus != null)
                    {
                        // The cast assumes any monitor stored under a heater's id holds a heater
                        // status.
                        return (HeaterStatus)monitor.LastStatus;
                    }
                }

                var response = await ComponentStatusApi.GetComponentStatusAsync(heater.Id)
                    .ConfigureAwait(false);
				// A status that is not a heater status throws InvalidCastException here rather than
				// being mapped.
				return ComponentStatusMapper.ToModel((Ixdalin.DeviceCommunicator.Dto.HeaterStatus)response);
            }
            catch (ApiException e)
            {
                // Only Refit API failures are converted, keeping the request, HTTP method and
                // status code; other exceptions propagate unchanged.
                throw
                    new SdkException<string>(e.RequestMessage, e.HttpMethod, e.StatusCode, null);
            }
        }

        public Task<ControlResult> SetOnAsync(IList<Heater> heaters)
        {
            // On and off share one command builder and differ only in the enable flag they pass.
            return ExecuteForAllComponents(heaters, true, GetEnableCommands);
        }

        public Task<ControlResult> SetOffAsync(IList<Heater> heaters)
        {
            return ExecuteForAllComponents(heaters, false, GetEnableCommands);
        }

        public Task<ControlResult> SetIntensityAsync(IList<Heater> heaters, int percentage)
        {
            // The percentage is passed to every heater unchanged, with no range check here.
            return ExecuteForAllComponents(heaters, percentage, GetIntensityCommands);
        }

        public Task<ControlResult> IdentifyAsync(IList<Heater> heaters)
        {
            return ExecuteForAllComponentsSerial(heaters, GetIdentifyCommands, true);
        }

        private IEnumerable<ComponentAction> GetEnableCommands(IEnumerable<Component> heaters, bool enabled)
        {
            // Select is lazy, so the commands are created only when the executor enumerates them.
            return heaters.Select(heater => new ComponentAction(
                new HeaterSwitchCommand() { ComponentId = heater.Id.ToString(), Enable = enabled }, heater));
        }

        private IEnumerable<ComponentAction> GetIntensityCommands(IEnumerable<Component> heaters, int percentage)
        {
            return heaters.Select(heater => new ComponentAction(
                new HeaterDimCommand() { ComponentId = heater.Id.ToString(), Value = percentage }, heater));
        }

        private IEnumerable<ComponentAction> GetIdentifyCommands(IEnumerable<Component> heaters)
        {
            return heaters.Select(heater => new ComponentAction(
                new HeaterIdentifyCommand() { ComponentId = heater.Id.ToString() }, heater));
        }
    }
}
