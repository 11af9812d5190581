/*
 * Shows the completion page after a Sense device has been reconfigured, or set up again after a
 * factory reset. InitializeAsync reads two stored preference flags to decide where the device
 * comes from: the ConfigurationDetails navigation parameter, or the repository by id. It throws if
 * no device is found or neither flag is set. After a factory reset it rebuilds the device's
 * connection info and reloads the device, then writes the earlier cached name back to the device.
 * The back command uses the flags captured during initialization to clear the matching preference
 * and pick the destination, and then publishes a menu change. InitializeAsync must therefore run
 * before the command is used.
 */
using Prism.Events;
using Prism.Navigation;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Events;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Helpers;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.Enums;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Ixdalin.Mobile.Sense.UI.Setup.Configuration.Sense
{
    internal class ReconfigurationCompletedViewModel : SetupBaseViewModel, IInitializeAsync
    {
        private readonly IDeviceRepository _deviceRepository;
        private readonly IEventAggregator _eventAggregator;
        private readonly IDeviceManager _deviceManager;

        /// <summary>
        /// Copied from preferences in InitializeAsync and read again by OnBackToSettingsAsync to
        /// choose the exit path.
        /// </summary>
        private bool _isReconfiguringSense = false;
        private bool _isConfiguringAfterFactoryReset = false;

        private IDevice _device;

        public ReconfigurationCompletedViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer,
                                                 IDeviceRepository deviceRepository) 
            : base(dependencyContainer, true)
        {
            _deviceRepository = deviceRepository;
            _eventAggregator = dependencyContainer.EventAggregator;
            _deviceManager = dependencyContainer.DeviceManager;

            CommandBackToSettings = new LockedAsyncCommand(OnBackToSettingsAsync);
        }

        #region Labels

        public string TxtTitle => I18NManager.Translate("settings_reconfiguration_completed_title");
        public string TxtSubtitle => I18NManager.Translate("settings_reconfiguration_completed_subtitle");
        public string TxtBackToSettings => I18NManager.Translate("settings_reconfiguration_completed_back_to_settings");
        /// <summary>
        /// Null while no device is set.
        /// </summary>
        public string TxtDeviceType => Device?.GetTranslatedDeviceType(I18NManager);

        #endregion

        #region Commands


        public ICommand CommandBackToSettings { get; }


        #endregion

        #region Properties

        public IDevice Device
        {
            get => _device;
            set
            {
                // LinkingSuccessImage and TxtDeviceType are computed from Device, so their change
                // notifications are raised by hand whenever Device is set.
                SetProperty(ref _device, value);
                RaisePropertyChanged(nameof(LinkingSuccessImage));
                RaisePropertyChanged(nameof(TxtDeviceType));
            }
        }

        public string LinkingSuccessImage => Device?.GetLinkingSuccessImageName();

        #endregion

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            // Check if we are doing this after a Sense reconfiguration or after a factory reset
            _isReconfiguringSense = SettingsManager.GetSettingValue(PreferenceConstants.IsReconfiguringSense, false);
            _isConfiguringAfterFactoryReset = SettingsManager.GetSettingValue(PreferenceConstants.IsConfiguringAfterFactoryReset, false);
            // If both flags are set, the reconfiguration branch wins and the factory reset flag is
            // only used later, for the connection rebuild.
            if (_isReconfiguringSense)
            {
                // If we are reconfiguring a Sense we should get the Device from ConfigurationDetails
                ConfigurationDetails configurationDetails = parameters.GetValue<ConfigurationDetails>(NavigationUrlParameters.ConfigurationDetails);
                Device = configurationDetails.Device;
            }
            else if (_isConfiguringAfterFactoryReset)
            {
                // If we are reconfiguring after a factory reset we should fetch it from the database
                Guid deviceId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
                Device = _deviceRepository.GetDeviceById(deviceId);
            }

            // This check runs before the flag check, so with neither flag set Device usually stays
            // null and this exception is the one thrown.
            if (Device == null)
            {
                throw new Exception("We need to have a device in memory.");
            }

            if (!_isReconfiguringSense && !_isConfiguringAfterFactoryReset)
            {
                throw new Exception("This screen should only be reached after a factory reset or when changing the configuration of a Sense device.");
            }

            IsBusy = true;

            // The name is taken before the device may be swapped for a freshly fetched instance,
            // so it can be restored on whichever instance is current afterwards.
            string deviceName = Device.CachedDeviceName;

            if (_isConfiguringAfterFactoryReset == true)
            {
                // Reconfigure the connection
                await _deviceManager.CreateConnectionInfoForDeviceAsync(Device.Id, WifiConnectionHelper.GetPhoneWifiSsidAsync);
                // Connection changed, fetch the device again
                Device = _deviceRepository.GetDeviceBySerialNumber(Device.Device.SerialNumber);
            }

            // Restore device name
            await Device.ConfigurationManager.UpdateDeviceNameAsync(deviceName);

            IsBusy = false;
        }

        private async Task OnBackToSettingsAsync()
        {
            // Cleared on every path, before the flag for the specific path is cleared.
            SettingsManager.SetSettingValue(PreferenceConstants.IsConfiguringDevice, false);
            
            // Check if we are doing this after a Sense reconfiguration or after a factory reset
            if (_isReconfiguringSense)
            {
                // Reconfiguring a previous configured Sense device
                SettingsManager.SetSettingValue(PreferenceConstants.IsReconfiguringSense, false);
                // Passes the underlying device's DeviceId to the root page.
                NavigationParameters parameters = new NavigationParameters
                {
                    { NavigationUrlParameters.SelectedDeviceId, Device.Device.DeviceId }
                };
                await NavigationService.GoBackToRootAsync(parameters);
            }
            else if(_isConfiguringAfterFactoryReset)
            {
                // Reconfiguring a Sense after a factory reset
                SettingsManager.SetSettingValue(PreferenceConstants.IsConfiguringAfterFactoryReset, false);
                // Navigates by a path of the settings main page followed by the my devices page,
                // instead of going back.
                await NavigationService.NavigateAsync(NavigationUrls.SettingsMainPage + "/" + NavigationUrls.SettingsMyDevices);
            }

            // Update the menu
            _eventAggregator.GetEvent<MenuChangedEvent>().Publish(MenuItemEnum.Settings);
        }
    }
}
