/*
 * Drives the zone-specification setup step. It reads the cached installation details of the device
 * being configured and builds area and occupation sliders whose ranges depend on whether the
 * building is residential or public, listing them with a ventilation checkbox. Initialize must run
 * first because it creates the slider cells that OnAppearing and OnDisappearing attach and detach
 * the change handler on. Slider changes reveal value balloons, lock page scrolling while a thumb
 * moves and re-evaluate the Continue command. Continue writes the chosen values into the cached
 * details, saves them to the device, and picks the next page from building type, user role and the
 * device's Wi-Fi state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Prism.AppModel;
using Prism.Common;
using Prism.Mvvm;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Extensions;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.Core;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Controls;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Helpers;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Models.Units;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;
using Ixdalin.Mobile.Sense.UI.Base;

namespace Ixdalin.Mobile.Sense.UI.Setup;

/// <summary>
/// Configuration zone specification view model.
/// </summary>
internal class ConfigurationZoneSpecificationViewModel : BaseSetupConfigurationViewModel, IInitialize, INavigationAware, IPageLifecycleAware
{
    private readonly IUnitsManager _unitsManager;
    private readonly IDeviceLocationManager _deviceLocationManager;

    /// <summary>
    /// Inclusive slider bounds per building type, moved in steps of SliderStep. Residential area
    /// spans 1 to 100 while public area spans 1 to 21. The value labels for each range come
    /// separately from the installation details.
    /// </summary>
    private const int AreaResidentialMin = 1;
    private const int AreaResidentialMax = 100;
    private const int AreaPublicMin = 1;
    private const int AreaPublicMax = 21;
    private const int OccupationResidentialMin = 1;
    private const int OccupationResidentialMax = 10;
    private const int OccupationPublicMin = 1;
    private const int OccupationPublicMax = 6;
    private const int SliderStep = 1;

    /// <summary>
    /// Tick positions along each slider, given as slider values within the ranges above;
    /// residential occupation gets no ticks.
    /// </summary>
    private readonly List<int> _areaResidentialDotsPositions = new() { 20, 40, 60, 80 };
    private readonly List<int> _areaPublicDotsPositions = new() { 5, 9, 13, 17 };
    private readonly List<int> _occupationPublicDotsPositions = new() { 2, 3, 4,5 };

    /// <summary>
    /// Navigation payload handed on to every following page; OnContinueAsync writes
    /// CurrentBuildingType into it before passing it on.
    /// </summary>
    private ConfigurationDetails _configurationDetails;
    private UnitSettings _unitSettings;

    private SenseInstallationDetails _installationDetails;

    /// <summary>
    /// Keeps the enum default when the stored role string doesn't parse.
    /// </summary>
    private RoleTypeEnum _userRoleType;

    private CustomIxdalinObservableCollection<BaseCell> _items = new();
    private HorizontalSliderCell _areaCell;
    private HorizontalSliderCell _occupationCell;
    private CheckboxCell _possibilityToVentilateCell;
    private SetupStepProgressCell _stepProgress;

    public ConfigurationZoneSpecificationViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer,
                                                   IUnitsManager unitsManager,
                                                   IDeviceLocationManager deviceLocationManager) : base(dependencyContainer, true)
    {
        _unitsManager = unitsManager;
        _deviceLocationManager = deviceLocationManager;

        CommandContinue = new LockedAsyncCommand(OnContinueAsync, OnCanContinue);
    }

    /// <inheritdoc />
    public string TxtTitle => I18NManager.Translate("configuration_zone_specification_title");

    /// <inheritdoc />
    public string TxtMessage => I18NManager.Translate("configuration_zone_specification_message");

    /// <inheritdoc />
    public string TxtSizeZone => I18NManager.Translate("configuration_zone_specification_size_zone");

    /// <inheritdoc />
    public string TxtOccupation => I18NManager.Translate("configuration_zone_specification_occupation");

    /// <inheritdoc />
    public string TxtPossibilityToVentilate => I18NManager.Translate("configuration_zone_specification_possibility_to_ventilate");

    /// <inheritdoc />
    public string TxtContinue => I18NManager.Translate("define_role_continue");

    /// <inheritdoc />
    public LockedAsyncCommand CommandContinue { get; }

    /// <inheritdoc />
    public string AreaUnit => I18NManager.Translate(_unitSettings?.Area.GetUnitTranslationKey());

    /// <summary>
    /// Gets or sets a value indicating whether the Items.
    /// </summary>
    public CustomIxdalinObservableCollection<BaseCell> Items
    {
        get => _items;
        set => SetProperty(ref _items, value);
    }

    /// <summary>
    /// Gets a value indicating whether the setup step progress.
    /// </summary>
    public SetupStepProgressCell StepProgress
    {
        get => _stepProgress;
        private set => SetProperty(ref _stepProgress, value);
    }

    /// <inheritdoc />
    public void OnAppearing()
    {
        // Handlers are attached here and detached in OnDisappearing, so the cells stop calling
        // into this view model while the page is hidden. Both cells must already exist, which
        // requires Initialize to have run.
        base.OnAppearing();

        _areaCell.AddPropertyChanged(Slider_PropertyChanged);
        _occupationCell.AddPropertyChanged(Slider_PropertyChanged);
    }

    /// <inheritdoc />
    public void OnDisappearing()
    {
        base.OnDisappearing();

        _areaCell.RemovePropertyChanged(Slider_PropertyChanged);
        _occupationCell.RemovePropertyChanged(Slider_PropertyChanged);
    }

    /// <inheritdoc />
    public override void Initialize(INavigationParameters parameters)
    {
        base.Initialize(parameters);
        _configurationDetails = parameters.GetValue<ConfigurationDetails>(NavigationUrlParameters.ConfigurationDetails);

        var userRole = SettingsManager.GetSettingValue(PreferenceConstants.SelectedRole, string.Empty);
        // An empty or unknown stored role makes TryParse fail and leaves _userRoleType at its
        // default value. The role only matters later, when it is compared with Installer.
        Enum.TryParse(userRole, out _userRoleType);

        // Loaded before the slider cells are built because AreaUnit, which they use for RightText,
        // reads _unitSettings.
        _unitSettings = _unitsManager.GetUnitPreferences();
        _installationDetails = ((ISenseConfigurationManager)_configurationDetails.Device.ConfigurationManager).GetCachedSenseInstallationDetails();

        // Any building type other than Residential gets the public ranges.
        if(_installationDetails.BuildingType == BuildingType.Residential)
        {
            SetupPrivateBuildingSliderCells();
        }
        else
        {
            SetupPublicBuildingSliderCells();
        }

        // Starts from the stored ventilation flag and is unchecked when the details or the flag
        // are null.
        _possibilityToVentilateCell = new CheckboxCell
        {
            Title = TxtPossibilityToVentilate,
            TextColor = SenseColors.TextDarkGrey,
            IsChecked = _installationDetails?.VentilationPossible ?? false
        };

        StepProgress = new SetupStepProgressCell
        {
            CurrentStep = ConfigurationStepsEnum.Flowrate,
            UserRole = _userRoleType,
            DeviceType = _configurationDetails.Device.Device.DeviceType,
            BuildingType = _installationDetails.BuildingType
        };

        // ReplaceWith refills the existing collection, so the page keeps the same Items instance.
        // The order is header, area slider, header, occupation slider, checkbox.
        Items.ReplaceWith(new List<BaseCell>
        {
            new SetupStyleableLabelCell
            {
                Text = $"{TxtSizeZone} [{AreaUnit}]",
                TextStyle = SetupLabelStyleEnum.Subheader,
                ShowSeparator = false
            },
            _areaCell,
            new SetupStyleableLabelCell
            {
                Text = TxtOccupation,
                TextStyle = SetupLabelStyleEnum.Subheader,
                ShowSeparator = true
            },
            _occupationCell,
            _possibilityToVentilateCell
        });
    }

    private void Slider_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Any property change on a slider, including the first drag, turns its balloon on. Once
        // on, the balloon is never turned off here.
        if(sender == _areaCell && !_areaCell.ShowBalloon)
        {
            _areaCell.ShowBalloon = true;
        }
        else if(sender == _occupationCell && !_occupationCell.ShowBalloon)
        {
            _occupationCell.ShowBalloon = true;
        }

        // Page scrolling is disabled while the changed slider reports IsMoving and re-enabled when
        // it stops.
        if(e.PropertyName.Equals(HorizontalSlider.IsMovingProperty.PropertyName))
        {
            if(sender == _areaCell)
            {
                IsScrollingAllowed = !_areaCell.IsMoving;
            }
            else if(sender == _occupationCell)
            {
                IsScrollingAllowed = !_occupationCell.IsMoving;
            }
        }

        // Every slider change re-checks OnCanContinue so the Continue button follows the current
        // values.
        CommandContinue.RaiseCanExecuteChanged();
    }

    private async Task OnContinueAsync()
    {
        // The zone values go into the cached installation details first, and the next call sends
        // that whole cached set to the device. Reading Value.Value relies on OnCanContinue having
        // returned true, which requires both values to be set.
        IsBusy = true;
        ((ISenseConfigurationManager)_configurationDetails.Device.ConfigurationManager).UpdateCachedSenseInstallationDetailsWithZoneDetails(
            _areaCell.Value.Value, _occupationCell.Value.Value,
            _possibilityToVentilateCell.IsChecked);

        var updateResponse =
            await ((ISenseConfigurationManager)_configurationDetails.Device.ConfigurationManager).UpdateSenseInstallationDetailsWithCachedDetailsAsync();

        if(!updateResponse.IsSuccess)
        {
            IsBusy = false;
            // On failure the busy flag is cleared before the error is shown. The retry handed over
            // reruns this whole method, including the cache update.
            HandleError(funcTryAgain: OnContinueAsync, responses: updateResponse);
            return;
        }

        // Recorded in the shared payload so the following pages receive the building type.
        _configurationDetails.CurrentBuildingType = _installationDetails.BuildingType;

        // Public buildings go on to sensor personalisation without FinishConfiguration being
        // called here.
        if(_installationDetails.BuildingType == BuildingType.Public)
        {
            IsBusy = false;
            await NavigateToSensorsPersonalisation();
            return;
        }

        ((ISenseConfigurationManager)_configurationDetails.Device.ConfigurationManager).FinishConfiguration();

        // For residential buildings the configuration is finished first. Installers then stop at
        // the completed page without any Wi-Fi checks.
        if(_userRoleType == RoleTypeEnum.Installer)
        {
            IsBusy = false;
            await NavigateToConfigurationCompleted();
            return;
        }

        // The checks that follow decide the next page. A failed Wi-Fi read or an empty network
        // name sends the user to Wi-Fi linking. Otherwise, if location access is available, a
        // phone on the device's network goes to the linking status page. A phone on another
        // network goes to reconfiguration completed or add device, depending on the
        // IsReconfiguringSense setting.
        var wifiConfigurationResponse = await _configurationDetails.Device.WifiConfigurationManager.GetWifiConfigurationAsync();

        // Case 1:
        // Sense not yet configured
        if(!wifiConfigurationResponse.IsSuccess || wifiConfigurationResponse.Result.NetworkName.IsNullOrEmpty())
        {
            IsBusy = false;
            await NavigateToLinkToWiFi();
            return;
        }

        // Case 2:
        // location permission not accepted
        if(!await IsLocationAccessible(_deviceLocationManager))
        {
            // No navigation happens in this branch, so the user stays on this page.
            IsBusy = false;
            return;
        }

        // IsBusy stays true through the connectivity check and is cleared before any of the
        // remaining navigations.
        var isPhoneConnectedToDevice =
            await WifiConnectionHelper.IsPhoneConnectedToDeviceAsync(_configurationDetails.Device.Device.WarrantyNumber);
        IsBusy = false;

        // Case 3:
        // Sense already configured but we need to check that phone is connected
        // to the same network than the Sense
        if(isPhoneConnectedToDevice)
        {
            // Passes the Wi-Fi configuration read above together with the ConnectWithHomeWiFi
            // status.
            await NavigateToHomeWiFiLinkingStatus(wifiConfigurationResponse.Result);
        }
        // Case 4:
        // Reconfiguration scenario but phone is not connected to the same network than the Sense
        else
        {
            if(SettingsManager.GetSettingValue(PreferenceConstants.IsReconfiguringSense, defaultValue: false))
            {
                await NavigateToReconfigurationCompleted();
            }
            else
            {
                await NavigateToAddDevice();
            }
        }
    }

    /// <summary>
    /// Each navigation helper builds fresh parameters. The configuration pages receive the full
    /// ConfigurationDetails, while the Wi-Fi pages get only the device id.
    /// </summary>
    private Task NavigateToSensorsPersonalisation()
    {
        var parameters = new NavigationParameters();
        parameters.Add(NavigationUrlParameters.ConfigurationDetails, _configurationDetails);

        return NavigationService.NavigateAsync(NavigationUrls.ConfigurationPersonaliseSensors, parameters);
    }

    private Task NavigateToConfigurationCompleted()
    {
        var parameters = new NavigationParameters();
        parameters.Add(NavigationUrlParameters.ConfigurationDetails, _configurationDetails);

        return NavigationService.NavigateAsync(NavigationUrls.ConfigurationCompleted, parameters);
    }

    private Task NavigateToLinkToWiFi()
    {
        var parameters = new NavigationParameters();
        parameters.Add(NavigationUrlParameters.SelectedDeviceId, _configurationDetails.Device.Device.DeviceId);

        return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFi, parameters);
    }

    private Task NavigateToHomeWiFiLinkingStatus(WifiConfiguration wifiConfiguration)
    {
        var parameters = new NavigationParameters();
        parameters.Add(NavigationUrlParameters.WifiConfiguration, wifiConfiguration);
        parameters.Add(NavigationUrlParameters.SelectedDeviceId, _configurationDetails.Device.Device.DeviceId);
        parameters.Add(NavigationUrlParameters.WiFiConnectionStatus, WiFiConnectionStatusEnum.ConnectWithHomeWiFi);

        return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiLinkingStatus, parameters);
    }

    private Task NavigateToAddDevice()
    {
        var parameters = new NavigationParameters();
        parameters.Add(NavigationUrlParameters.SelectedDeviceId, _configurationDetails.Device.Device.DeviceId);

        return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiAddDevice, parameters);
    }

    private Task NavigateToReconfigurationCompleted()
    {
        var parameters = new NavigationParameters();
        parameters.Add(NavigationUrlParameters.ConfigurationDetails, _configurationDetails);

        return NavigationService.NavigateAsync(NavigationUrls.ReconfigurationCompleted, parameters);
    }

    /// <summary>
    /// Returns false until both cells exist and both values are set and positive. Any value within
    /// the slider ranges starts at 1 and always passes the greater-than-zero test, so the check
    /// mainly waits for both values to be set. For example, area 40 and occupation 3 enable
    /// Continue, while a null occupation keeps it disabled.
    /// </summary>
    private bool OnCanContinue()
    {
        return _areaCell?.Value.HasValue == true && _areaCell.Value.Value > 0 &&
               _occupationCell?.Value.HasValue == true && _occupationCell.Value.Value > 0;
    }

    /// <summary>
    /// Builds the residential sliders: area from 1 to 100 with ticks at 20, 40, 60 and 80, and
    /// occupation from 1 to 10 without ticks. Balloons start hidden until the first change. The
    /// area labels are built for the user's preferred area unit.
    /// </summary>
    private void SetupPrivateBuildingSliderCells()
    {
        var unitSettings = _unitsManager.GetUnitPreferences();

        _areaCell = new HorizontalSliderCell
        {
            MinValue = AreaResidentialMin,
            MaxValue = AreaResidentialMax,
            Step = SliderStep,
            LeftIconSource = "\uE94C",
            RightText = AreaUnit,
            ShowBalloon = false,
            ValuesLabels = _installationDetails.GetAreaPrivateValuesLabels(unitSettings.Area),
            DotsPositions = _areaResidentialDotsPositions
        };

        _occupationCell = new HorizontalSliderCell
        {
            MinValue = OccupationResidentialMin,
            MaxValue = OccupationResidentialMax,
            Step = SliderStep,
            LeftIconSource = "\uE958",
            ShowBalloon = false,
            ValuesLabels = _installationDetails.GetOccupationPrivateValuesLabels()
        };
    }

    /// <summary>
    /// Public counterpart: area from 1 to 21 with ticks at 5, 9, 13 and 17, and occupation from 1
    /// to 6 with ticks at 2, 3, 4 and 5. Both sliders step by 1 and start with hidden balloons.
    /// </summary>
    private void SetupPublicBuildingSliderCells()
    {
        var unitSettings = _unitsManager.GetUnitPreferences();

        _areaCell = new HorizontalSliderCell
        {
            MinValue = AreaPublicMin,
            MaxValue = AreaPublicMax,
            Step = SliderStep,
            LeftIconSource = "\uE94C",
            RightText = AreaUnit,
            ShowBalloon = false,
            ValuesLabels = _installationDetails.GetAreaPublicValuesLabels(unitSettings.Area),
            DotsPositions = _areaPublicDotsPositions
        };

        _occupationCell = new HorizontalSliderCell
        {
            MinValue = OccupationPublicMin,
            MaxValue = OccupationPublicMax,
            Step = SliderStep,
            LeftIconSource = "\uE958",
            ShowBalloon = false,
            ValuesLabels = _installationDetails.GetOccupationPublicValuesLabels(),
            DotsPositions = _occupationPublicDotsPositions
        };
    }
}
