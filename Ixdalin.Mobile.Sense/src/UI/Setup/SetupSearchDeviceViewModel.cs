/*
 * Runs the setup step that scans the local network for devices of the type picked earlier, then
 * sends the user to the next page. Initialize reads the chosen device type and the
 * reconfigure-Wi-Fi flag from settings and suppresses connection-listener events. OnNavigatedTo
 * then checks location access and runs the scan under a token that OnNavigatedFrom cancels. In
 * normal setup, any found device leads to device selection. In the reconfigure flow, only the
 * remembered device, matched by serial number, leads to the home Wi-Fi link page; otherwise a
 * not-found page is shown.
 */
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
#pragma warning disable
namespace Ixdalin.Mobile.Sense.UI.Setup
{
    internal class SetupSearchDeviceViewModel : SetupBaseViewModel, INavigatedAware, IInitialize
    {
        private readonly IDeviceManager _deviceManager;
        private readonly IDeviceRepository _deviceRepository;
        private readonly ILocalConnectionInfoRepository _localConnectionInfoRepository;
        private readonly IConnectionListener _connectionListener;
        private readonly IDeviceLocationManager _deviceLocationManager;
        private DeviceType _selectedDeviceType;
        /// <summary>
        /// Created on each arrival in OnNavigatedTo and null before that, which is why
        /// OnNavigatedFrom uses a null-conditional cancel.
        /// </summary>
        private CancellationTokenSource? _cancellationTokenSource;
        
        private bool _isReconfigureWifiFlow;

        public SetupSearchDeviceViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer, 
            IDeviceRepository deviceRepository, 
            ILocalConnectionInfoRepository localConnectionInfoRepository, 
            IConnectionListener connectionListener,
            IDeviceLocationManager deviceLocationManager) 
            : base(dependencyContainer, true)
        {
            _deviceManager = dependencyContainer.DeviceManager;
            _deviceRepository = deviceRepository;
            _localConnectionInfoRepository = localConnectionInfoRepository;
            _connectionListener = connectionListener;
            _deviceLocationManager = deviceLocationManager;
        }

        public string TxtTitle => I18NManager.Translate("setup_search_title");
        
        public string TxtSubtitle => I18NManager.Translate("setup_search_subtitle");

        public void Initialize(INavigationParameters parameters)
        {
            var selectedDeviceType = SettingsManager.GetSettingValue(PreferenceConstants.SelectedDeviceType, string.Empty);
            // The result of TryParse is ignored, so an empty or unknown stored string leaves the
            // field at default(DeviceType) and that default type is scanned.
            Enum.TryParse(selectedDeviceType, out _selectedDeviceType);
            
            _isReconfigureWifiFlow = SettingsManager.GetSettingValue(PreferenceConstants.IsReconfigureWifiFlow, false);
            // Prism calls Initialize before OnNavigatedTo, so listener events are already
            // suppressed when the scan starts.
            _connectionListener.SuppressEvents();
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Without location access no scan is attempted and the page is popped.
            if (!await IsLocationAccessible(_deviceLocationManager))
            {
                await NavigationService.GoBackAsync();
                return;
            }
            
            _cancellationTokenSource = new CancellationTokenSource();
            var devicesResult = await _deviceManager.FindDevicesOnNetworkByTypeAsync(_cancellationTokenSource.Token, _selectedDeviceType);
            // If the user left during the scan, OnNavigatedFrom has cancelled the token, so the
            // method stops here and no page is navigated to.
            if (_cancellationTokenSource.Token.IsCancellationRequested)
                return;

            if (!devicesResult.IsSuccess)
            {
                HandleError(devicesResult.Message, devicesResult.ErrorCode);
                return;
            }

            // Runs only after a successful scan and before the empty check, so it also runs when
            // no device was found.
            _deviceManager.CreateWorkingDevicesFromNetworkDevices();
            
            var navigationParameters = new NavigationParameters();
            // The device type is passed to every following page, including the not-found pages.
            navigationParameters.Add(NavigationUrlParameters.SelectedDeviceType, _selectedDeviceType);

            if (devicesResult.Result.IsNullOrEmpty())
            {
                await NavigateToDeviceNotFound(navigationParameters);
                return;
            }
            
            if (!_isReconfigureWifiFlow)
            {
                await NavigationService.NavigateAsync($"../{NavigationUrls.SetupSelectDevice}", navigationParameters);
            }
            else
            {
                IDevice? device = null;
                // A null default means no device was remembered, which leads to the not-found
                // branch below.
                var deviceSerialNumber = SettingsManager.GetSettingValue(PreferenceConstants.SelectedDeviceSerialNumber, (string?)null);
                if (!string.IsNullOrEmpty(deviceSerialNumber))
                {
                    device = _deviceRepository.GetDeviceBySerialNumber(deviceSerialNumber);
                    if (device != null)
                    {
                        // Points the remembered device at the access-point address with a null
                        // secret before the scan result is checked, so this happens even when the
                        // device turns out not to be in the scan.
                        _localConnectionInfoRepository.SetLocalConnectionInfoForId(device.Id, new SecuredLocalConnectionInfo(AuthConstants.APNetworkIP, null));
                    }
                }
                
                // For example, with a remembered serial number A1 and a scan that returned only
                // B2, the condition is false and the reconfigure not-found page opens.
                if (device != null && devicesResult.Result.Any(x => x.SerialNumber == device.Device.SerialNumber))
                {
                    navigationParameters.Add(NavigationUrlParameters.SelectedDeviceId, device.Device.DeviceId);
                    await NavigationService.NavigateAsync($"../{NavigationUrls.LinkToHomeWiFi}", navigationParameters);
                }
                else
                {
                    await NavigateToDeviceNotFound(navigationParameters);
                }
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // This cancels the scan in flight; the token check after the await in OnNavigatedTo
            // then stops any navigation.
            _cancellationTokenSource?.Cancel();
        }
        
        /// <summary>
        /// The reconfigure flow adds a not-found flag and returns to the reconfigure steps, while
        /// normal setup shows the plain not-found page.
        /// </summary>
        private async Task NavigateToDeviceNotFound(NavigationParameters navigationParameters)
        {
            if (_isReconfigureWifiFlow)
            {
                navigationParameters.Add(NavigationUrlParameters.WiFiReconfigureDeviceNotFound, true);
                await NavigationService.NavigateAsync($"../{NavigationUrls.LinkToHomeWiFiReconfigureSteps}", navigationParameters);
            }
            else
            {
                await NavigationService.NavigateAsync($"../{NavigationUrls.SetupDeviceNotFound}", navigationParameters);
            }
        }
    }
}
