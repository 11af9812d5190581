/*
 * Reacts to MAUI connectivity changes by resetting connectivity for all devices and, when
 * listening was started from the Settings screen, rebuilding connection info for the device id
 * stored in settings. StartListeningToChanges must be called first: it records the location and
 * the SSID callback, lifts suppression, and attaches the handler once. SuppressEvents silences
 * handling until the next start. Each change is handled on a thread-pool task that publishes
 * SetIsBusyEvent true and then false around the work, and publishes DeviceServicesUpdated only if
 * that work completed.
 */
namespace Ixdalin.Mobile.Sense.Logic.Managers
{
    using System;
    using System.Threading.Tasks;
    using Enums;
    using Events;
    using Prism.Events;
    using Constants;
    using Extensions;
    using Devices.Interfaces;
    using Interfaces;
    using Mobile.Core.Logic.Managers;
    
    using Microsoft.Maui.Networking;

    /// <summary>
    /// Class that listens to changes on connection-level, mostly used by settings screen.
    /// </summary>
    internal class ConnectionListener : IConnectionListener
    {
        /// <summary>
        /// Set once the handler is attached, so later starts only update the location, the callback
        /// and suppression, and never subscribe the handler twice.
        /// </summary>
        private bool _isRunning;
        private bool _areEventsSuppressed;
        private Func<Task<string>> _funcGetPhoneWifiSsidAsync;
        private AppLocationEnum _listeningFromAppLocation = AppLocationEnum.Unknown;
        
        private readonly IDeviceManager _deviceManager;
        private readonly IEventAggregator _eventAggregator;
        private readonly ISettingsManager _settingsManager;

        public ConnectionListener(
            IDeviceManager deviceManager,
            IEventAggregator eventAggregator,
            ISettingsManager settingsManager)
        {
            _deviceManager = deviceManager;
            _eventAggregator = eventAggregator;
            _settingsManager = settingsManager;
        }

        public void StartListeningToChanges(
            Func<Task<string>> funcGetPhoneWifiSsidAsync,
            AppLocationEnum appLocation = AppLocationEnum.Unknown)
        {
            _listeningFromAppLocation = appLocation;
            _funcGetPhoneWifiSsidAsync = funcGetPhoneWifiSsidAsync;

            UnsuppressEvents();

            // A repeated call has already replaced the location and callback and lifted
            // suppression before returning here.
            if (_isRunning)
            {
                return;
            }

            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            _isRunning = true;
        }

        public void SuppressEvents()
        {
            _areEventsSuppressed = true;
        }
        
        private void UnsuppressEvents()
        {
            _areEventsSuppressed = false;
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            Task.Run(async () =>
            {
                // Checked when the task runs, not when the event fires, so events are skipped
                // while suppression is on at that moment.
                if (_areEventsSuppressed)
                {
                    return;
                }

                var connectionInfoRefreshCompleted = false;

                try
                {
                    _eventAggregator.GetEvent<SetIsBusyEvent>().Publish(true);

                    _deviceManager.ResetConnectivityForAllDevices();

                    if (_listeningFromAppLocation == AppLocationEnum.Settings)
                    {
                        // The default is null, so if no device id is stored, new(deviceId)
                        // receives null.
                        var deviceId = _settingsManager.GetSettingValue(
                            Sense.Constants.PreferenceConstants.SettingsSelectedDeviceId, (string)null);
                        await _deviceManager.CreateConnectionInfoForDeviceAsync(new(deviceId), _funcGetPhoneWifiSsidAsync);
                    }

                    connectionInfoRefreshCompleted = true;
                }
                finally
                {
                    _eventAggregator.GetEvent<SetIsBusyEvent>().Publish(false);

                    // If anything above throws, busy is still cleared but DeviceServicesUpdated is
                    // not published, and the exception ends the task.
                    if (connectionInfoRefreshCompleted)
                    {
                        _eventAggregator.GetEvent<DeviceServicesUpdated>().Publish();
                    }
                }
            }).Forget();
        }
    }
}
