/*
 * Sends component commands to the device communicator API, turns each outcome into a
 * ControlStatus, and then hands components to per-component state monitors. Callers build
 * ComponentAction lists through a delegate. ExecuteForAllComponents sends a single action through
 * the single-command endpoint and any other count through the bulk endpoint, while
 * ExecuteForAllComponentsSerial sends each action singly, in order. Both
 * ExecuteAndMapToControlStatus overloads turn exceptions from the call into failed statuses, and
 * their finally blocks start monitoring whatever the outcome. Monitors live in MonitorRepository
 * keyed by component id, are guarded by MonitorLock, and are removed through a callback each
 * monitor receives.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Prism.Events;
using Refit;
using Ixdalin.DeviceCommunicator.Dto;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.Core.Services;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Models.Commands;
using Ixdalin.Mobile.Sdk.IotData.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.IotData.Mappers;
using Ixdalin.Mobile.Sdk.IotData.Utils.SignalR;
using RoofStatus = Ixdalin.Mobile.Sdk.Core.Models.RoofStatus;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    internal class BaseComponentService
    {
        private readonly ILogger _logger;
        private readonly ISignalr _signalr;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Guards MonitorRepository, a plain Dictionary that is not thread-safe; both the add in
        /// StartComponentMonitoring and the removal in CleanupComponentMonitoring take this lock.
        /// </summary>
        protected object MonitorLock { get; } = new object();
        /// <summary>
        /// Holds at most one monitor per component id, so a later command for the same component
        /// reuses and reconfigures the existing monitor instead of creating another.
        /// </summary>
        protected IDictionary<Guid, IComponentStateMonitor> MonitorRepository { get; } = new Dictionary<Guid, IComponentStateMonitor>();

        public BaseComponentService(ILogger logger, IEventAggregator eventAggregator, ISignalr signalr = null)
        {

            var serializerSettings = new JsonSerializerSettings { ContractResolver = new DefaultContractResolver() };
            serializerSettings.ConfigurePolymorphism();
            var serializer = new NewtonsoftJsonContentSerializer(serializerSettings);

            // Both Refit clients share the one serializer built above, so status and command
            // payloads are read and written with the same settings.
            ComponentStatusApi = Core.Api.RestServiceFactory.CreateService<IComponentStatusApi>(ApiConfigurationConstants.DeviceCommunicator, new RefitSettings { ContentSerializer = serializer });
            ComponentCommandApi = Core.Api.RestServiceFactory.CreateService<IComponentCommandApi>(ApiConfigurationConstants.DeviceCommunicator, new RefitSettings { ContentSerializer = serializer });
            _logger = logger;
            _signalr = signalr;
            _eventAggregator = eventAggregator;
        }

        protected IComponentStatusApi ComponentStatusApi { get; }
        protected IComponentCommandApi ComponentCommandApi { get; }

        protected async Task<ControlResult> ExecuteForAllComponentsSerial(IEnumerable<Component> components, Func<IEnumerable<Component>, IEnumerable<ComponentAction>> commandsAction, bool enableComponentMonitoring = true, List<ConnectionProtocolTypeEnum> supportedConnections = null, IComponentStatus status = null)
        {
            var result = new ControlResult();
            // ToList runs the delegate once, so the loop works on a fixed list; each command is
            // awaited before the next is sent, so statuses keep command order.
            var commands = commandsAction(components).ToList();
            foreach (var command in commands)
            {
                result.Statuses.Add(await this.ExecuteAndMapToControlStatus(command, HttpStatusCode.OK, this.ComponentCommandApi.PostComponentCommandAsync, supportedConnections, enableComponentMonitoring, status));
            }

            return result;
        }

        protected async Task<ControlResult> ExecuteForAllComponents(IEnumerable<Component> components, Func<IEnumerable<Component>, IEnumerable<ComponentAction>> commandsAction, bool enableComponentMonitoring = true, List<ConnectionProtocolTypeEnum> supportedConnections = null, IComponentStatus status = null)
        {
            var result = new ControlResult();
            var commands = commandsAction(components);

            // Exactly one command uses the single-command endpoint; zero or several go to the bulk
            // endpoint, so an empty command list still calls it with an empty sequence.
            if (commands.Count() == 1)
            {
                result.Statuses.Add(await this.ExecuteAndMapToControlStatus(commands.First(), HttpStatusCode.OK, this.ComponentCommandApi.PostComponentCommandAsync, supportedConnections, enableComponentMonitoring, status));
            }
            else
            { // Use the bulk endpoint for the commands actions
              result.Statuses = await this.ExecuteAndMapToControlStatus(commands, this.ComponentCommandApi.PostComponentCommandsAsync, supportedConnections, enableComponentMonitoring, status);
            }

            return result;
        }

        protected async Task<ControlResult> ExecuteForAllComponents<TArg>(IEnumerable<Component> components, TArg arg1, Func<IEnumerable<Component>, TArg, IEnumerable<ComponentAction>> commandsAction, bool enableComponentMonitoring = true, List<ConnectionProtocolTypeEnum> supportedConnections = null, IComponentStatus status = null)
        {
            // Captures arg1 in a closure so the one-argument delegate fits the non-generic
            // overload; all other options pass through unchanged.
            return await this.ExecuteForAllComponents(components, componentsToCommand => commandsAction(componentsToCommand, arg1), enableComponentMonitoring, supportedConnections, status);
        }

        protected async Task<ControlResult> ExecuteForAllComponents<TArg, TArg2>(IEnumerable<Component> components, TArg arg1, TArg2 arg2, Func<IEnumerable<Component>, TArg, TArg2, IEnumerable<ComponentAction>> commandsAction, bool enableComponentMonitoring = true, List<ConnectionProtocolTypeEnum> supportedConnections = null, IComponentStatus status = null)
        {
            return await this.ExecuteForAllComponents(components, componentsToCommand => commandsAction(componentsToCommand, arg1, arg2), enableComponentMonitoring, supportedConnections, status);
        }

        protected async Task<List<ControlStatus>> ExecuteAndMapToControlStatus(IEnumerable<ComponentAction> commands, Func<IEnumerable<ComponentCommand>, bool, bool, Task<ComponentCommandsResponse>> action, List<ConnectionProtocolTypeEnum> supportedConnections, bool enableComponentMonitoring, IComponentStatus status = null)
        {
            try
            {
                // A null supportedConnections makes the ?. expression null, and null == false is
                // false, so with no list every command counts as supported; only an explicit list
                // lacking the protocol marks a command unsupported.
                var unSupportedCommands = commands.Where(c => supportedConnections?.Contains(c.Component.ConnectionProtocolType) == false).ToList();
                var unsupportedResults = unSupportedCommands.Select(c => CreateUnsupportedActionControlStatusForComponent(c.Component));

                // Unsupported commands are left out of the bulk request and receive
                // UnsupportedAction statuses instead.
                var result = await action(commands.Except(unSupportedCommands).Select(c => c.Command), false, true);
                // Each response is matched back to its command by parsing r.Command.ComponentId as
                // a Guid and taking the first command with that component id; a malformed id or a
                // missing match throws while the list is built.
                var componentResults = result.Responses.Select(r => new ControlStatus
                {
                    Component = commands.FirstOrDefault(c => c.Component.Id == Guid.Parse(r.Command.ComponentId)).Component,
                    Success = r.Success,
                });

                // ToList runs the lazy mappings inside the try, so parse or lookup failures reach
                // the generic catch; unsupported statuses come first, then responses in the order
                // the API returned them.
                return unsupportedResults.Concat(componentResults).ToList();
            }
            catch (ApiException exception)
            {
                // On failure every command gets a failed status, including the ones already judged
                // unsupported.
                return commands.Select(c => new ControlStatus
                {
                    Component = c.Component,
                    ErrorCode = exception.StatusCode.ToString(),
                    Reason = exception.Content,
                    Success = false,
                }).ToList();
            }
            catch (Exception genericException)
            {
                return commands.Select(c => new ControlStatus
                {
                    Component = c.Component,
                    ErrorCode = genericException.ToString(),
                    Reason = "Unexpected Exception",
                    Success = false,
                }).ToList();
            }
            finally
            {
                // Every command, unsupported ones included, is passed to StartComponentMonitoring
                // with no retry action and no status, so the roof target fields are never set from
                // this path.
                if (enableComponentMonitoring)
                {
                    await Task.WhenAll(commands.Select(c => StartComponentMonitoring(c.Component, c.Command, null, false, null)));
                }
            }
        }

        protected async Task<ControlStatus> ExecuteAndMapToControlStatus(ComponentAction command, HttpStatusCode expectedResponse, Func<ComponentCommand, bool, Task<HttpResponseMessage>> action, List<ConnectionProtocolTypeEnum> supportedConnections, bool enableComponentMonitoring, IComponentStatus status = null, bool isRetryForced = false)
        {
            try
            {
                // A null list allows every protocol; an unsupported command returns without
                // calling the API, though the finally block still starts monitoring.
                if (supportedConnections != null && !supportedConnections.Contains(command.Component.ConnectionProtocolType))
                {
                    var unsupportedActionControlStatus = CreateUnsupportedActionControlStatusForComponent(command.Component);

                    return unsupportedActionControlStatus;
                }
                var response = await action(command.Command, false);
                // Success needs the exact expected code: with HttpStatusCode.OK expected, a 202
                // response is reported as a failure with ErrorCode "Accepted".
                if (response.StatusCode == expectedResponse)
                {
                    return new ControlStatus
                    {
                        Component = command.Component,
                        Success = true,
                    };
                }

                return new ControlStatus
                {
                    Component = command.Component,
                    ErrorCode = response.StatusCode.ToString(),
                    Reason = "Unexpected status code",
                    Success = false,
                };
            }
            catch (ApiException exception)
            {
                // Reason carries the raw response body taken from the Refit exception.
                return new ControlStatus
                {
                    Component = command.Component,
                    ErrorCode = exception.StatusCode.ToString(),
                    Reason = exception.Content,
                    Success = false,
                };
            }
            catch (Exception genericException)
            {
                // ErrorCode holds the full exception text, stack trace included, rather than a
                // status name.
                return new ControlStatus
                {
                    Component = command.Component,
                    ErrorCode = genericException.ToString(),
                    Reason = "Unexpected Exception",
                    Success = false,
                };
            }
            finally
            {
                if (enableComponentMonitoring)
                {
                    // The retry object carries a callback that re-enters this method with the
                    // original arguments and isRetryForced set to true, so a retry sends the same
                    // command again and, with monitoring enabled, reconfigures the same monitor.
                    await StartComponentMonitoring(command.Component, command.Command,
                        new RetryForcedSingle((cmd, rsp, a, conn, enable, s)
                                => this.ExecuteAndMapToControlStatus(cmd, rsp, a, conn, enable, s, isRetryForced: true), command,
                                expectedResponse, action, supportedConnections, enableComponentMonitoring, status), isRetryForced, status);
                }
            }
        }

        private async Task StartComponentMonitoring(Component component, ComponentCommand command, RetryForced retryTask, bool isRetryForced, IComponentStatus status = null)
        {
            // Components on the IotData protocol get no monitor at all.
            if (component.ConnectionProtocolType == ConnectionProtocolTypeEnum.IotData)
            {
                return;
            }

            IComponentStateMonitor monitor = null;
            // Lookup-or-create and the field updates share one lock, so two commands for the same
            // component cannot create two monitors or interleave their settings.
            lock (this.MonitorLock)
            {
                if (!this.MonitorRepository.TryGetValue(component.Id, out monitor))
                {
                    // The monitor receives CleanupComponentMonitoring as a callback, through which
                    // it can remove itself from the repository.
                    monitor = new ComponentStateSignalr(_signalr, _eventAggregator, this.ComponentStatusApi, _logger, component, this.CleanupComponentMonitoring);
                    this.MonitorRepository.Add(component.Id, monitor);
                }

                // Each call overwrites the last command, retry action and retry flag, so the
                // monitor follows only the newest command for its component.
                monitor.LastCommand = command;
                monitor.RetryAction = retryTask;
                monitor.IsRetryForced = isRetryForced;

                // Roof targets are set only when both a RoofStatus and a RoofMoveCommand are
                // given: Close maps to 0, Open to 100, and any other action converts rcmd.Value to
                // a percentage using the roof's TiltMaxDegrees.
                if (status is RoofStatus && command is RoofMoveCommand rcmd && status is RoofStatus currentStatus)
                {
                    if (rcmd.Action == RoofAction.Close)
                    {
                        monitor.TargetPosition = 0;
                    }
                    else if (rcmd.Action == RoofAction.Open)
                    {
                        monitor.TargetPosition = 100;
                    }
                    else
                    {
                        monitor.TargetPosition = ComponentStatusMapper.RoofTiltToPercentage(currentStatus, rcmd.Value, currentStatus.TiltMaxDegrees);
                    }
                    monitor.LastStatus = currentStatus;
                    monitor.EstimatedPosition = currentStatus.CurrentTiltPosition;
                }
            }

            // StartAsync is awaited outside the lock because C# forbids await inside a lock block;
            // it is also called for a monitor that already existed.
            await monitor.StartAsync();
        }

        private void CleanupComponentMonitoring(Component component)
        {
            lock (this.MonitorLock)
            {
                // Dictionary.Remove returns false for a missing id, so a repeated cleanup does
                // nothing.
                this.MonitorRepository.Remove(component.Id);
            }
        }

        private ControlStatus CreateUnsupportedActionControlStatusForComponent(Component component)
        {
            // Built without any API call; the reason names the component's protocol and component
            // type.
            return new ControlStatus
            {
                Component = component,
                ErrorCode = IoTDataErrorConstants.UnsupportedAction,
                Reason = $"{component.ConnectionProtocolType} {component.ComponentType} can not execute this command",
                Success = false,
            };
        }
    }
}
