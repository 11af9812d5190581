/*
 * Drives a screen that walks the user through reconnecting a device to home Wi-Fi, shown as three
 * numbered steps and a search button. InitializeAsync finds the selected device from a stored id.
 * If the device has no warranty number and the phone is online, it fetches one, then caches the
 * access-point network name and warranty number in settings. When the repository has no such
 * device, those cached values and a navigation parameter are used instead. Tapping a step opens
 * its explanation page. Search checks location access and the phone's connection to the device
 * before moving on to device search.
 */
using Prism.Common;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Helpers;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using System.Windows.Input;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;

namespace Ixdalin.Mobile.Sense.UI.Setup;

internal class LinkToHomeWiFiReconfigureStepsViewModel : SetupBaseViewModel, IInitializeAsync
{
    #region Fields

    // Repositories

    private readonly IDeviceRepository _deviceRepository;

    // Managers

    private readonly ISettingsManager _settingsManager;
    private readonly IConnectionListener _connectionListener;
    private readonly IConnectivityManager _connectivityManager;
    private readonly IDeviceLocationManager _deviceLocationManager;

    // Backing fields

    private DeviceType _selectedDeviceType;

    private bool _deviceNotFound;
    private string _wifiName;
    private string _warrantyNumber;
    private string _wifiImageName;

    /// <summary>
    /// Created up front so InitializeAsync can call ReplaceWith on it without a null check.
    /// </summary>
    private CustomIxdalinObservableCollection<BaseCell> _steps = new();

    #endregion

    #region Constructor

    /// <summary>
    /// Every dependency except the settings manager is passed in directly; the settings manager
    /// comes from the shared setup container.
    /// </summary>
    public LinkToHomeWiFiReconfigureStepsViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer, IDeviceRepository deviceRepository, IConnectionListener connectionListener,
        IConnectivityManager connectivityManager, IDeviceLocationManager deviceLocationManager) : base(dependencyContainer, true)
    {
        _settingsManager = dependencyContainer.SettingsManager;
        _deviceRepository = deviceRepository;
        _connectionListener = connectionListener;
        _connectivityManager = connectivityManager;
        _deviceLocationManager = deviceLocationManager;

        CommandSearch = new LockedAsyncCommand(OnSearchAsync);
        CommandNavigateToExplanation = new LockedAsyncCommand<int?>(OnNavigateToExplanationAsync);
    }

    #endregion

    #region Properties

    public string TxtTitleLinkToHomeWifi => I18NManager.Translate("configuration_calibration_status_link_to_home_wifi_title");
    public string TxtTitleDeviceNotFound => I18NManager.Translate("link_to_home_wifi_reconfigure_device_not_found_title");
    /// <summary>
    /// TxtTitle and TxtSubtitle are computed, so views refresh them only when InitializeAsync
    /// raises PropertyChanged after setting _deviceNotFound.
    /// </summary>
    public string TxtTitle => _deviceNotFound ? TxtTitleDeviceNotFound : TxtTitleLinkToHomeWifi;

    public string TxtSubtitleLinkToHomeWifi => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_message");
    /// <summary>
    /// Inserts _wifiName, which InitializeAsync sets before it raises the change for TxtSubtitle.
    /// </summary>
    public string TxtSubtitleDeviceNotFound => string.Format(I18NManager.Translate("link_to_home_wifi_reconfigure_device_not_found_subtitle"), _wifiName);
    public string TxtSubtitle => _deviceNotFound ? TxtSubtitleDeviceNotFound: TxtSubtitleLinkToHomeWifi;

    public string TxtStep1Title => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_step_1_title");
    /// <summary>
    /// Only DeviceType.Waves gets its own text; every other device type gets the Sense wording.
    /// </summary>
    public string TxtStep1Subtitle => _selectedDeviceType == DeviceType.Waves ? TxtStep1SubtitleWaves : TxtStep1SubtitleSense;
    public string TxtStep1SubtitleWaves => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_step_1_subtitle_waves");
    public string TxtStep1SubtitleSense => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_step_1_subtitle_sense");
    public string TxtStep1SubtitleHealthboxGo => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_step_1_subtitle_healthbox_go");

    public string TxtStep2Title => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_step_2_title");

    public string TxtStep3Title => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_step_3_title");
    public string TxtStep3Subtitle => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_step_3_subtitle");

    public string TxtSearch => I18NManager.Translate("search");

    public string TxtLocalWifiErrorTitle => I18NManager.Translate("link_to_home_wifi_linking_device_connect_to_local_wifi_error_title");
    /// <summary>
    /// Names the device type in the error text, using its translation from GetTranslation.
    /// </summary>
    public string TxtLocalWifiErrorMessage => string.Format(I18NManager.Translate("link_to_home_wifi_linking_device_connect_to_local_wifi_error_message"), _selectedDeviceType.GetTranslation(I18NManager));

    public ICommand CommandSearch { get; }
    public ICommand CommandNavigateToExplanation { get; }

    public CustomIxdalinObservableCollection<BaseCell> Steps
    {
        get => _steps;
        set => SetProperty(ref _steps, value);
    }

    public string WifiImageName
    {
        get => _wifiImageName;
        set => SetProperty(ref _wifiImageName, value);
    }

    #endregion

    #region Navigation

    /// <summary>
    /// Marks the view model busy for the whole setup. It clears IsBusy both on the normal path and
    /// on the early return when the warranty lookup fails.
    /// </summary>
    public async Task InitializeAsync(INavigationParameters parameters)
    {
        IsBusy = true;

        Guid deviceId = Guid.Empty;
        // An empty or missing setting leaves deviceId as Guid.Empty, and that value is still
        // passed to the repository lookup. A non-empty string that is not a GUID makes the Guid
        // constructor throw.
        string deviceIdString = SettingsManager.GetSettingValue<string>(PreferenceConstants.SelectedDeviceId);

        if (!string.IsNullOrEmpty(deviceIdString))
        {
            deviceId = new Guid(deviceIdString);
        }

        _connectionListener.SuppressEvents();

        _wifiName = string.Empty;
        var device = _deviceRepository.GetDeviceById(deviceId);

        // Both checks run even when device is null. The condition below uses non-short-circuit
        // '&', so it evaluates all three terms.
        bool internetAvailable = Connectivity.NetworkAccess == NetworkAccess.Internet;
        bool canConnectToInternet = await _connectivityManager.HasValidInternetConnectionAsync();

        // The warranty number is fetched only when the device exists, has no warranty number yet,
        // and both internet checks pass. Otherwise the stored value, possibly empty, is used as
        // is.
        if (device is not null && string.IsNullOrEmpty(device.Device.WarrantyNumber) & internetAvailable & canConnectToInternet)
        {
            string warrantyNumber = null;
            Response<string> warrantyNumberResponse = await device.WifiConfigurationManager.GetWarrantyNumber();
            // Counts as a success only if IsSuccess is true and the result is non-null. Any other
            // outcome goes to HandleError and ends initialization before the steps are built.
            if (warrantyNumberResponse.IsSuccess && ((warrantyNumber = warrantyNumberResponse.Result) != null))
            {
                device.Device.WarrantyNumber = warrantyNumber;
            }
            else
            {
                HandleError(null, null, null, warrantyNumberResponse);
                IsBusy = false;
                return;
            }
        }

        // With a device, its values are written to settings so a later entry into this page can
        // still show them. Without one, they are read back from settings and the device type comes
        // from navigation. WifiImageName is left unchanged in that case.
        if (device is not null)
        {
            _wifiName = device.GetAPNetworkName();
            _warrantyNumber = device.Device.WarrantyNumber;
            WifiImageName = device.GetWiFiImageName();
            _selectedDeviceType = device.Device.DeviceType;

            _settingsManager.SetSettingValue(PreferenceConstants.ReconfigureWifiFlowWifiName, _wifiName);
            _settingsManager.SetSettingValue(PreferenceConstants.ReconfigureWifiFlowWarrantyNumber, device.Device.WarrantyNumber);
        }
        else
        {
            _wifiName = _settingsManager.GetSettingValue<string>(PreferenceConstants.ReconfigureWifiFlowWifiName);
            _warrantyNumber = _settingsManager.GetSettingValue<string>(PreferenceConstants.ReconfigureWifiFlowWarrantyNumber);
            _selectedDeviceType = parameters.GetValue<DeviceType>(NavigationUrlParameters.SelectedDeviceType);
        }

        // Read after the device data because only the title and subtitle depend on it. The step
        // cells below do not.
        _deviceNotFound = parameters.GetValue<bool>(NavigationUrlParameters.WiFiReconfigureDeviceNotFound);

        RaisePropertyChanged(nameof(TxtTitle));
        RaisePropertyChanged(nameof(TxtSubtitle));

        // Replaces the whole list in one call. All three step cells share
        // CommandNavigateToExplanation. Step 2 shows the network name as its subtitle, which is
        // empty if no name was found. The final cell runs the search.
        Steps.ReplaceWith(new List<BaseCell>()
        {
            new StepCell()
            {
                Title = TxtStep1Title,
                Subtitle = TxtStep1Subtitle,
                StepNumber = 1,
                CommandOnClick = CommandNavigateToExplanation
            },
            new StepCell()
            {
                Title = TxtStep2Title,
                Subtitle = _wifiName,
                StepNumber = 2,
                CommandOnClick = CommandNavigateToExplanation
            },
            new StepCell()
            {
                Title = TxtStep3Title,
                Subtitle = TxtStep3Subtitle,
                StepNumber = 3,
                CommandOnClick = CommandNavigateToExplanation
            },
            new ButtonCell()
            {
                Title = TxtSearch,
                CommandOnClick = CommandSearch
            }
        });

        IsBusy = false;
    }

    #endregion

    #region Command handlers

    /// <summary>
    /// Stops silently if IsLocationAccessible reports no access. The phone-to-device check runs
    /// only after that passes.
    /// </summary>
    private async Task OnSearchAsync()
    {
        if (!await IsLocationAccessible(_deviceLocationManager))
        {
            return;
        }

        // Compares against _warrantyNumber, which comes from either the device or the cached
        // setting, depending on which InitializeAsync path ran.
        bool isPhoneConnectedToDevice = await WifiConnectionHelper.IsPhoneConnectedToDeviceAsync(_warrantyNumber);

        if (!isPhoneConnectedToDevice)
        {
            // Shows an alert naming the device type and stays on this page; navigation to device
            // search happens only when the phone is connected to the device.
            await PageDialogService.DisplayAlertAsync(TxtLocalWifiErrorTitle, TxtLocalWifiErrorMessage, TxtOk);

            return;
        }

        await NavigationService.NavigateAsync(NavigationUrls.SetupSearchDevice);
    }

    /// <summary>
    /// Passes the step number to the explanation page under SelectedStepNumber. Because the
    /// parameter is int?, the value may be null.
    /// </summary>
    private Task OnNavigateToExplanationAsync(int? step)
    {
        var navigationParameters = new NavigationParameters
        {
            {NavigationUrlParameters.SelectedStepNumber, step} 
        };
        return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiReconfigureStepsExplanation, navigationParameters);
    }

    #endregion
}
