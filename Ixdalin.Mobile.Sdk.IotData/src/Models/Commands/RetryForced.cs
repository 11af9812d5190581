/*
 * Packages a component command so that it can be sent again with its force flag set. RetryForced
 * holds the supported connections, the monitoring flag and the status that a retry needs, along
 * with public target-position and retry-state properties. RetryForcedSingle stores a single
 * ComponentAction, the expected HTTP status and a send delegate. Its InvokeAsync hands all of
 * these, together with the shared state, to a supplied retry function and wraps the returned
 * ControlStatus in a ControlResult.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Ixdalin.DeviceCommunicator.Dto;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Models.Commands
{
    public abstract class RetryForced
    {
        protected List<ConnectionProtocolTypeEnum> SupportedConnections;
        protected bool EnableComponentMonitoring;
        protected IComponentStatus Status;

        protected RetryForced(List<ConnectionProtocolTypeEnum> supportedConnections,
            bool enableComponentMonitoring, IComponentStatus status)
        {
            SupportedConnections = supportedConnections;
            EnableComponentMonitoring = enableComponentMonitoring;
            Status = status;
        }

        public double? TargetPosition { get; set; }
        public bool IsForceRetryActive { get; set; }
        public bool CanTriggerForceRetry { get; set; }

        public abstract Task<ControlResult> InvokeAsync();
    }

    public class RetryForcedSingle : RetryForced
    {
        /// <summary>
        /// The retry function receives, in order, the action, the expected status, the send
        /// delegate, the supported connections, the monitoring flag and the status, and it returns
        /// one ControlStatus.
        /// </summary>
        private readonly Func<ComponentAction, HttpStatusCode, Func<ComponentCommand, bool, Task<HttpResponseMessage>>
            , List<ConnectionProtocolTypeEnum>, bool, IComponentStatus, Task<ControlStatus>> _method;

        private readonly Func<ComponentCommand, bool, Task<HttpResponseMessage>> _action;

        private readonly HttpStatusCode _expectedResponse;

        private readonly ComponentAction _componentAction;

        public RetryForcedSingle(
            Func<ComponentAction, HttpStatusCode, Func<ComponentCommand, bool, Task<HttpResponseMessage>>,
                List<ConnectionProtocolTypeEnum>, bool, IComponentStatus, Task<ControlStatus>> retryAction,
            ComponentAction command, HttpStatusCode expectedResponse,
            Func<ComponentCommand, bool, Task<HttpResponseMessage>> action,
            List<ConnectionProtocolTypeEnum> supportedConnections,
            bool enableComponentMonitoring, IComponentStatus status) : base(supportedConnections,
            enableComponentMonitoring, status)
        {
            // Sets Force once at construction, so every later InvokeAsync sends the command as
            // forced.
            command.Command.Force = true;
            _componentAction = command;
            _action = action;
            _method = retryAction;
            _expectedResponse = expectedResponse;
        }

        public override async Task<ControlResult> InvokeAsync()
        {
            var result = new ControlResult();
            // Sending and checking the response are left to the retry function; its single status
            // is the only entry added to the result.
            result.Statuses.Add(await _method(_componentAction, _expectedResponse, _action,
                SupportedConnections, EnableComponentMonitoring, Status));
            return result;
        }
    }
}
