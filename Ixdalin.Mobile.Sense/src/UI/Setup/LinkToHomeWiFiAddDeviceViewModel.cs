/*
 * Links the device chosen on an earlier setup step to the user's account and then moves the flow
 * to a status page or a failure page. Initialize looks the device up by the id passed in
 * navigation parameters and reports error E9000 if it is not found. OnAppearing then runs the
 * linking call on that device. On success the device cache is cleared and reloaded and the device
 * is fetched again by serial number. Its cached name is then written back before navigating on
 * with the reloaded device's id.
 */
using Prism.AppModel;
using Prism.Navigation;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using System;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sense.UI.Setup
{
    internal class LinkToHomeWiFiAddDeviceViewModel : SetupBaseViewModel
        , IInitialize
        , IPageLifecycleAware
    {
        #region Fields

        private readonly IDeviceRepository _deviceRepository;
        private readonly IDeviceManager _deviceManager;

        /// <summary>
        /// Backing field for Device, set from the repository in Initialize; it stays null when the
        /// lookup fails.
        /// </summary>
        private IDevice _device;

        #endregion

        #region Constructor

        public LinkToHomeWiFiAddDeviceViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer
            , IDeviceRepository deviceRepository)
            : base(dependencyContainer, true)
        {
            _deviceRepository = deviceRepository;
            _deviceManager = dependencyContainer.DeviceManager;
        }

        #endregion

        #region Properties
        public string TxtTitle => I18NManager.Translate("link_to_home_wifi_adding_device_title");
        public string TxtSubtitle => I18NManager.Translate("link_to_home_wifi_adding_device_subtitle");
        public string TxtDeviceType => Device?.GetTranslatedDeviceType(I18NManager);
        /// <summary>
        /// TxtDeviceType and ConfigurationSquareImage are computed from Device, so the setter
        /// raises change notifications for both; without them, bound views would keep the values
        /// computed while Device was still null.
        /// </summary>
        public IDevice Device { get => _device; set{ SetProperty(ref _device, value); RaisePropertyChanged(nameof(ConfigurationSquareImage));RaisePropertyChanged(nameof(TxtDeviceType)); } }
        public string ConfigurationSquareImage => Device?.GetConfigurationSquareImageName();
        #endregion

        #region ILifeCyle Members

        #region IInitialize Members

        public void Initialize(INavigationParameters parameters)
        {
            var deviceId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
            Device = _deviceRepository.GetDeviceById(deviceId);
            // The handler only reports the error and does not navigate away, so later steps must
            // cope with a null Device.
            if (Device == null)
            {
                HandleError(errorCode: "E9000");
            }
        }

        #endregion

        #region IPageLifecycleAware Members

        public async void OnAppearing()
        {
            await LoadDeviceAsync();
        }

        public void OnDisappearing()
        {

        }

        #endregion

        #endregion

        #region Methods

        private async Task LoadDeviceAsync()
        {
            await AddDeviceToAccountAsync();
        }

        private async Task AddDeviceToAccountAsync()
        {
            var parameters = new NavigationParameters();

            // Device is null here if Initialize could not find the device; the error has already
            // been reported there, so there is nothing to link.
            if (Device == null)
            {
                return;
            }

            // Linking is delegated to the device's own linking manager; only the IsSuccess flag of
            // the response decides which page comes next.
            var response = await Device.DeviceLinkingManager.AddDeviceToAccountAsync();

            if (!response.IsSuccess)
            {
                // No reload has happened on this path, so the failure page receives the id read in
                // Initialize.
                parameters.Add(NavigationUrlParameters.SelectedDeviceId, Device.Device.DeviceId);
                await NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiAddDeviceFailed, parameters);

                return;
            }

            // The repository is refreshed before the lookup below so that it reflects the device
            // after linking rather than the copy cached earlier.
            await _deviceManager.ClearCacheAndReload();
            // The reloaded device is found by serial number, and its id, not the one from
            // Initialize, is passed on to the status page.
            var deviceReloaded = _deviceRepository.GetDeviceBySerialNumber(Device.Device.SerialNumber);
            // CachedDeviceName is read from the device held before the reload and applied to the
            // reloaded device through its configuration manager.
            await deviceReloaded.ConfigurationManager.UpdateDeviceNameAsync(Device.CachedDeviceName);

            parameters.Add(NavigationUrlParameters.SelectedDeviceId, deviceReloaded.Device.DeviceId);
            await NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiAddDeviceStatus, parameters);
        }

        #endregion
    }
}
