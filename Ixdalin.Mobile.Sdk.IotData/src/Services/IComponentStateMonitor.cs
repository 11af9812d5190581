using Ixdalin.DeviceCommunicator.Dto;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models.Commands;
using System;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Services;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Responses;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    /// <inheritdoc cref="IComponentStateMonitor"/>
    internal interface IComponentStateMonitor : IDisposable
    {
        /// <inheritdoc cref="IComponentStateMonitor.LastCommand"/>
        ComponentCommand LastCommand { get; set; }

        /// <inheritdoc cref="IComponentStateMonitor.LastStatus"/>
        Core.Models.IComponentStatus LastStatus { get; set; }

        /// <inheritdoc cref="IComponentStateMonitor.EstimatedPosition"/>
        double EstimatedPosition { get; set; }

        /// <inheritdoc cref="IComponentStateMonitor.TargetPosition"/>
        double TargetPosition { get; set; }

        /// <inheritdoc cref="IComponentStateMonitor.RetryAction"/>
        RetryForced RetryAction { get; set; }

        /// <inheritdoc cref="IComponentStateMonitor.IsRetryForced"/>
        bool IsRetryForced { get; set; }

        /// <inheritdoc cref="IComponentStateMonitor.StartAsync"/>
        Task StartAsync();
    }
}
