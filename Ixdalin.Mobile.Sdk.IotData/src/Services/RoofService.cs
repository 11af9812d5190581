/*
 * Reads and controls roofs. Status reads first try the cached last status of an active monitor
 * held by the base class, and otherwise query the component status API; Refit API errors are
 * rethrown as SdkException. Each control method picks a private builder that turns every roof into
 * a ComponentAction pairing one command with its roof. It hands builder, roofs and arguments to a
 * shared executor from the base class, in some cases with a list of allowed connection protocols.
 * Identify alone goes through the serial executor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Events;
using Ixdalin.DeviceCommunicator.Dto;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Mappers;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Utils.SignalR;
using RoofStatus = Ixdalin.Mobile.Sdk.Core.Models.RoofStatus;
using RainSensorStatus = Ixdalin.Mobile.Sdk.Core.Models.RainSensorStatus;
using RoofStatusDto = Ixdalin.DeviceCommunicator.Dto.RoofStatus;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    /// <summary>
    /// Holds no state of its own; the monitor repository, its lock and the status API all come from
    /// BaseComponentService.
    /// </summary>
    internal class RoofService : BaseComponentService, IRoofService
    {
        public RoofService(ILogger logger,
            IEventAggregator eventAggregator, ISignalr signalr) : base(logger, eventAggregator, signalr)
        {
        }

        public async Task<RoofStatus> GetStatusAsync(Roof roof)
        {
            // The try covers both the cached path and the API call, so a Refit.ApiException from
            // the request is rethrown as SdkException<string> carrying request, method and status
            // code with no content.
            try
            {
                // Lock monitor repository for thread safety
                lock (MonitorLock)
                {
                    // When a monitor is active for the requested roof and a status was already received, return it instead of retrieving a new one
                    if (MonitorRepository.TryGetValue(roof.Id, out var monitor) && monitor.LastStatus != null)
                    {
                        // Returns the cached model, cast to RoofStatus, without a network request.
                        return (RoofStatus) monitor.LastStatus;
                    }
                }

                // This call runs after the lock is left, which C# requires since await cannot
                // appear inside a lock statement; two callers may thus both fetch when no monitor
                // status exists.
                var status = await ComponentStatusApi.GetComponentStatusAsync(roof.Id).ConfigureAwait(false);

                // The general status is cast to the roof DTO before mapping; a status of another
                // runtime type makes the cast throw InvalidCastException, which this catch does
                // not translate.
                return ComponentStatusMapper.ToModel((RoofStatusDto) status);
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, null);
            }
        }

        public async Task<RainSensorStatus> GetRainSensorStatusAsync(Roof roof)
        {
            try
            {
                // Unlike GetStatusAsync, this never consults the monitor cache: it always fetches
                // the full roof status and maps only its RainSensor part.
                var status = await ComponentStatusApi.GetComponentStatusAsync(roof.Id).ConfigureAwait(false);
                var roofStatus = (RoofStatusDto) status;
                return ComponentStatusMapper.ToModel(roofStatus.RainSensor);
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, null);
            }
        }

        public Task<ControlResult> OpenRoofsAsync(IList<Roof> roofs, RoofStatus status)
        {
            // The status goes to the executor along with GetOpenCommands; the command built per
            // roof holds only the roof id and the Open action.
            return ExecuteForAllComponents(roofs, status, GetOpenCommands);
        }

        public Task<ControlResult> CloseRoofsAsync(IList<Roof> roofs, RoofStatus status)
        {
            return ExecuteForAllComponents(roofs, status, GetCloseCommands);
        }

        public Task<ControlResult> CalibrateRoofsAsync(IList<Roof> roofs, RoofStatus status)
        {
            // Calibration has no action of its own: GetCalibrateCommands sends a Rotate move with
            // the fixed value 15 to each roof.
            return ExecuteForAllComponents(roofs, status, GetCalibrateCommands);
        }

        public Task<ControlResult> SlideRoofsAsync(IList<Roof> roofs, int openPercentage)
        {
            // Slide is limited to the cloud protocol, while the other moves pass no protocol list.
            return ExecuteForAllComponents(roofs, openPercentage, GetSlideCommands, supportedConnections: new List<ConnectionProtocolTypeEnum> { ConnectionProtocolTypeEnum.Cloud });
        }

        public Task<ControlResult> RotateRoofsAsync(IList<Roof> roofs, RoofStatus status, double percentage)
        {
            // Rotation may use cloud or local, and the given status is handed to the monitor, which
            // derives the target tilt from it.
            return ExecuteForAllComponents(roofs, status, percentage, GetRotateCommands, supportedConnections: new List<ConnectionProtocolTypeEnum> { ConnectionProtocolTypeEnum.Cloud, ConnectionProtocolTypeEnum.Local }, status: status);
        }

        public Task<ControlResult> StopRoofsAsync(IList<Roof> roofs)
        {
            // Stop takes no extra argument, so it uses the executor overload with just roofs and a
            // builder.
            return ExecuteForAllComponents(roofs, GetStopCommands);
        }

        public Task<ControlResult> LockRoofsAsync(IList<Roof> roofs, bool lockStatus)
        {
            return ExecuteForAllComponents(roofs, lockStatus, GetLockCommands);
        }

        public Task<ControlResult> ToggleRainSensorAsync(IList<Roof> roofs, bool sensorStatus) 
        {
            // The trailing false is passed to the executor here and in ClearErrorsAsync, but not
            // for the move commands.
            return ExecuteForAllComponents(roofs, sensorStatus, GetToggleRainSensorCommands, false);
        }

        public Task<ControlResult> IdentifyAsync(IList<Roof> roofs)
        {
            // Identify is the only command routed through ExecuteForAllComponentsSerial; the
            // others use ExecuteForAllComponents.
            return ExecuteForAllComponentsSerial(roofs, GetIdentifyCommands);
        }

        public Task<ControlResult> ClearErrorsAsync(IList<Roof> roofs)
        {
            return ExecuteForAllComponents(roofs, GetClearErrorsCommands, false);
        }

        /// <summary>
        /// Each builder returns a lazy Select, so new command objects are created every time the
        /// executor enumerates the result; each command names its roof by the Guid's string form.
        /// </summary>
        private IEnumerable<ComponentAction> GetOpenCommands(IEnumerable<Component> roofs, RoofStatus status)
        {
            return roofs.Select(roof => new ComponentAction(new RoofMoveCommand
            {
                ComponentId = roof.Id.ToString(),
                Action = RoofAction.Open
            }, roof));
        }

        private IEnumerable<ComponentAction> GetCloseCommands(IEnumerable<Component> roofs, RoofStatus status)
        {
            return roofs.Select(roof => new ComponentAction(new RoofMoveCommand
            {
                ComponentId = roof.Id.ToString(),
                Action = RoofAction.Close
            }, roof));
        }

        private IEnumerable<ComponentAction> GetCalibrateCommands(IEnumerable<Component> roofs, RoofStatus status)
        {
            return roofs.Select(roof => new ComponentAction(new RoofMoveCommand
            {
                ComponentId = roof.Id.ToString(),
                Action = RoofAction.Rotate,
                Value = 15
            }, roof));
        }

        private IEnumerable<ComponentAction> GetSlideCommands(IEnumerable<Component> roofs, int openPercentage)
        {
            return roofs.Select(roof => new ComponentAction(new RoofMoveCommand
            {
                ComponentId = roof.Id.ToString(),
                Action = RoofAction.Slide,
                Value = openPercentage
            }, roof));
        }

        private IEnumerable<ComponentAction> GetRotateCommands(IEnumerable<Component> roofs, RoofStatus status, double percentage)
        {
            // The target percentage should be converted to the degree units used by the device
            var degrees = ComponentStatusMapper.PercentageToRoofTilt(status, percentage);

            // The degrees are computed once before the Select, so every roof gets the same target
            // value, derived from the single status passed in.
            return roofs.Select(roof => new ComponentAction(new RoofMoveCommand
            {
                ComponentId = roof.Id.ToString(),
                Action = RoofAction.Rotate,
                Value = degrees
            }, roof));
        }

        private IEnumerable<ComponentAction> GetStopCommands(IEnumerable<Component> roofs)
        {
            // Force is set to true on every stop command.
            return roofs.Select(roof => new ComponentAction(new RoofStopCommand
            {
                ComponentId = roof.Id.ToString(),
                Force = true
            }, roof));
        }

        private IEnumerable<ComponentAction> GetLockCommands(IEnumerable<Component> roofs, bool enabled)
        {
            // The same flag is applied to all roofs and sent unchanged in Enable.
            return roofs.Select(roof => new ComponentAction(new RoofLockCommand
            {
                ComponentId = roof.Id.ToString(),
                Enable = enabled
            }, roof));
        }

        private IEnumerable<ComponentAction> GetToggleRainSensorCommands(IEnumerable<Component> roofs, bool enabled)
        {
            return roofs.Select(roof => new ComponentAction(new RoofRainSensorCommand
            {
                ComponentId = roof.Id.ToString(),
                Enable = enabled
            }, roof));
        }

        private IEnumerable<ComponentAction> GetIdentifyCommands(IEnumerable<Component> roofs)
        {
            return roofs.Select(roof => new ComponentAction(new RoofIdentifyCommand
            {
                ComponentId = roof.Id.ToString(),
            }, roof));
        }

        private IEnumerable<ComponentAction> GetClearErrorsCommands(IEnumerable<Component> roofs)
        {
            // Like the identify command, the clear-error command carries only the component id and
            // no value.
            return roofs.Select(roof => new ComponentAction(new RoofClearErrorCommand
            {
                ComponentId = roof.Id.ToString(),
            }, roof));
        }
    }
}
