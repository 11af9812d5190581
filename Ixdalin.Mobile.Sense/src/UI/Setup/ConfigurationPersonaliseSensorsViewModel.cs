/*
 * Loads three groups of device settings (comfort index with preferred sensors, manual decision or
 * CO2-only settings, and dark mode) through the device's Sense configuration manager, then shows
 * them as editable list cells. User actions on the cells change the cached settings objects in
 * place and add or remove dependent cells from Items. On Continue, all three objects are written
 * back, configuration is finished, and the flow moves on by role, home WiFi state and phone
 * connection. InitializeAsync must succeed before any handler runs, because the handlers use the
 * cells and settings it creates. OnAppearing and OnDisappearing attach and detach the slider
 * listeners that lock scrolling.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Extensions;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models.RedundantModel;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Controls;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Helpers;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Models.Sense;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;
using Ixdalin.Mobile.Sense.UI.Base;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sense.UI.Setup;

/// <summary>
/// Prism calls InitializeAsync with the navigation parameters. This class passes true to the base
/// setup view model constructor.
/// </summary>
internal class ConfigurationPersonaliseSensorsViewModel : BaseSetupConfigurationViewModel, IInitializeAsync
{
    private readonly IUnitsManager _unitsManager;
    private readonly IDeviceLocationManager _deviceLocationManager;

    /// <summary>
    /// Range and step of the LED feedback slider. Its starting value is the dark mode Brightness
    /// cast to int.
    /// </summary>
    private const int LedFeedbackMinimum = 0;
    private const int LedFeedbackMaximum = 100;
    private const int LedFeedbackStep = 1;
    
    /// <summary>
    /// Sensor weights count as selected or unselected only when they equal exactly 1 or 0. A weight
    /// with any other value, such as 0.5, fails both All() checks in SelectComfortIndexIfNecessary
    /// and leaves the sensor unselected in the UI.
    /// </summary>
    private const double SelectedWeight = 1;
    private const double NotSelectedWeight = 0;

    /// <summary>
    /// Comes from the navigation parameters. For every read and write, its
    /// Device.ConfigurationManager is cast to ISenseConfigurationManager.
    /// </summary>
    private ConfigurationDetails _configurationDetails;
    /// <summary>
    /// Parsed from the saved role setting. When parsing fails, for example on the empty default,
    /// TryParse leaves the enum's default value.
    /// </summary>
    private RoleTypeEnum _userRoleType;
    private string _hourFormat;
    
    /// <summary>
    /// The three settings objects are changed in place by the handlers and sent unchanged by
    /// OnContinueAsync. Together they are the page's model.
    /// </summary>
    private ComfortIndexSettingsResponse _comfortIndexSettings;
    private ESPDarkModeSettings _darkModeSettings;
    private ManualDecisionSettingsResponse _manualDecisionSettings;

    /// <summary>
    /// Each cell is created once in InitializeAsync and kept after it is removed from Items, so
    /// re-inserting it keeps its state.
    /// </summary>
    private SensePreferredSensorsCell _preferredSensorsCell;
    private SetupSwitchCell _isCo2SensorOnlyCell;
    private GroupedListRangeSliderCell _co2RangeSliderCell;
    private SetupSwitchCell _darkModeActivationCell;
    private GroupedListRangeSliderCell _darkModeRangeSliderCell;
    private HorizontalSliderCell _darkModeLedFeedbackSliderCell;

    private SetupStepProgressCell _stepProgress;
    
    private CustomIxdalinObservableCollection<BaseCell> _items = new();
    /// <summary>
    /// Bound to the list. It is set to false while any slider thumb is being dragged, so the list
    /// does not scroll under the finger.
    /// </summary>
    private bool _isScrollingAllowed = true;

    public ConfigurationPersonaliseSensorsViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer,
        IUnitsManager unitsManager, IDeviceLocationManager deviceLocationManager) : base(dependencyContainer, true)
    {
        _unitsManager = unitsManager;
        _deviceLocationManager = deviceLocationManager;
        
        CommandComfortIndexSelected = new LockedCommand(OnComfortIndexSelected);
        CommandSensorSelected = new LockedCommand<SensorType?>(OnSensorSelected);
        CommandIsCo2SensorOnlyToggled = new LockedCommand<bool?>(OnIsCo2SensorOnlyToggled);
        CommandDarkModeActivationToggled = new LockedCommand<bool?>(OnDarkModeActivationToggled);
        // The LED slider reports its values through a DelegateCommand. Every other command is a
        // Locked variant.
        CommandDarkModeLedFeedbackValueChanged = new DelegateCommand<int?>(OnDarkModeLedFeedbackValueChanged);
        CommandContinue = new LockedAsyncCommand(OnContinueAsync);
        CommandExplanation = new LockedCommand(OnExplanation);
    }

    /// <summary>
    /// Each text getter translates again on every read.
    /// </summary>
    public string TxtTitle => I18NManager.Translate("configuration_personalise_sensors_title");
    public string TxtMessage => I18NManager.Translate("configuration_personalise_sensors_message");
    public string TxtPreferredSensorTitle => I18NManager.Translate("configuration_personalise_sensors_preffered_sensors_title");
    public string TxtPreferredSensorSubtitle => I18NManager.Translate("configuration_personalise_sensors_preffered_sensors_subtitle");
    public string TxtOnlyUseAsCo2Sensor => I18NManager.Translate("settings_visualisation_only_use_as_co2_sensor");
    public string TxtUnitPpm => I18NManager.Translate("settings_co2_sensor_setup_ppm_unit");
    /// <summary>
    /// The `new` keyword hides a base member with the same name, so bindings to this type get this
    /// key.
    /// </summary>
    public new string TxtDarkModeTitle => I18NManager.Translate("settings_visualisation_dark_mode_title");
    public string TxtDarkModeSubtitle => I18NManager.Translate("configuration_personalise_sensors_dark_mode_subtitle");
    public string TxtInactiveTime => I18NManager.Translate("configuration_personalise_sensors_inactive_time");
    public string TxtLedFeedback => I18NManager.Translate("configuration_personalise_sensors_led_feedback");
    public string TxtContinue => I18NManager.Translate("define_role_continue");

    public ICommand CommandComfortIndexSelected { get; }
    public ICommand CommandSensorSelected { get; }
    public ICommand CommandIsCo2SensorOnlyToggled { get; }
    public ICommand CommandDarkModeActivationToggled { get; }
    public ICommand CommandDarkModeLedFeedbackValueChanged { get; }
    public ICommand CommandContinue { get; }
    public ICommand CommandExplanation { get; }

    public CustomIxdalinObservableCollection<BaseCell> Items
    {
        get => _items;
        set => SetProperty(ref _items, value);
    }

    public bool IsScrollingAllowed
    {
        get => _isScrollingAllowed;
        set => SetProperty(ref _isScrollingAllowed, value);
    }

    public SetupStepProgressCell StepProgress
    {
        get => _stepProgress;
        private set => SetProperty(ref _stepProgress, value);
    }

    /// <summary>
    /// Builds the page from device data. If any read fails, the cell fields stay null and no items
    /// are shown.
    /// </summary>
    public async Task InitializeAsync(INavigationParameters parameters)
    {
        // The base Initialize runs first so that base state such as the navigation and settings
        // services is ready before use.
        base.Initialize(parameters);

        _configurationDetails = parameters.GetValue<ConfigurationDetails>(NavigationUrlParameters.ConfigurationDetails);
        _hourFormat = _unitsManager.GetHourFormat();
        var roleType = SettingsManager.GetSettingValue(PreferenceConstants.SelectedRole, string.Empty);
        Enum.TryParse(roleType, out _userRoleType);
        
        // Installation details are read from the cache before the awaits. They are used only for
        // the step header's BuildingType.
        var installationDetails = ((ISenseConfigurationManager)_configurationDetails.Device.ConfigurationManager).GetCachedSenseInstallationDetails();

        // The three reads run one after another, and IsBusy covers all of them.
        IsBusy = true;
        var preferredSensorResponse = await ((ISenseConfigurationManager)_configurationDetails.Device.ConfigurationManager).GetComfortIndexSettingsAsync();
        var manualDecisionSettingsResponse = await ((ISenseConfigurationManager)_configurationDetails.Device.ConfigurationManager).GetManualDecisionSettings();
        var darkModeResponse = await ((ISenseConfigurationManager)_configurationDetails.Device.ConfigurationManager).GetDarkModeSettingsAsync();
        IsBusy = false;
        
        // The cells are built only when all three results are present. Otherwise the fields stay
        // null, and the handlers expect the cells to exist.
        if (preferredSensorResponse.IsSuccess && preferredSensorResponse.Result is not null
            && manualDecisionSettingsResponse.IsSuccess && manualDecisionSettingsResponse.Result is not null
            && darkModeResponse.Result is not null)
        {
            var comfortIndexSettings = preferredSensorResponse.Result;
            var manualDecisionSettings = manualDecisionSettingsResponse.Result;
            var darkModeSettings = darkModeResponse.Result;

            // Kept as fields so the handlers can change them and OnContinueAsync can send them
            // back.
            _comfortIndexSettings = comfortIndexSettings;
            _manualDecisionSettings = manualDecisionSettings;
            _darkModeSettings = darkModeSettings;

            // The order matters. CreateCo2SensorOnlyCells calls SetSensorsEnabledState, which
            // needs _preferredSensorsCell and _comfortIndexSettings. SelectComfortIndexIfNecessary
            // needs both settings fields.
            CreatePreferredSensorsCell(comfortIndexSettings, manualDecisionSettings.Enable);
            CreateCo2SensorOnlyCells(manualDecisionSettings.Enable, manualDecisionSettings);
            CreateDarkModeCells(darkModeSettings);
            SelectComfortIndexIfNecessary();
            
            // Row order is: preferred sensors, CO2-only switch, optional CO2 range, dark mode
            // switch, then the optional dark mode range and LED slider. For example, with Enable
            // true and dark mode off, there are four rows.
            var items = new List<BaseCell>
            {
                _preferredSensorsCell,
                _isCo2SensorOnlyCell
            };
            if (_manualDecisionSettings.Enable)
            {
                items.Add(_co2RangeSliderCell);
            }
            items.Add(_darkModeActivationCell);
            if (darkModeSettings.IsEnabled)
            {
                items.Add(_darkModeRangeSliderCell);
                items.Add(_darkModeLedFeedbackSliderCell);
            }
            
            // The whole list is replaced in one step rather than added to.
            Items.ReplaceWith(items);

            // The step header shows the Calibrating step for this role, device type and building
            // type.
            StepProgress = new SetupStepProgressCell
            {
                CurrentStep = ConfigurationStepsEnum.Calibrating,
                UserRole = _userRoleType,
                DeviceType = _configurationDetails.Device.Device.DeviceType,
                BuildingType = installationDetails.BuildingType
            };
        }
        else
        {
            // All three responses are passed so the error handler can examine whichever one
            // failed.
            HandleError(null, null, null, preferredSensorResponse, manualDecisionSettingsResponse,
                darkModeResponse);
        }
    }

    /// <summary>
    /// Subscribes the scroll-lock listener to each slider. The null checks cover a failed load,
    /// where no cells were created.
    /// </summary>
    public override void OnAppearing()
    {
        base.OnAppearing();
        
        _darkModeRangeSliderCell?.AddPropertyChanged(SliderOnPropertyChanged);
        _darkModeLedFeedbackSliderCell?.AddPropertyChanged(SliderOnPropertyChanged);
        _co2RangeSliderCell?.AddPropertyChanged(SliderOnPropertyChanged);
    }

    /// <summary>
    /// Removes the same handlers that OnAppearing added, so repeated appear and disappear cycles do
    /// not stack subscriptions.
    /// </summary>
    public override void OnDisappearing()
    {
        base.OnDisappearing();
        
        _darkModeRangeSliderCell?.RemovePropertyChanged(SliderOnPropertyChanged);
        _darkModeLedFeedbackSliderCell?.RemovePropertyChanged(SliderOnPropertyChanged);
        _co2RangeSliderCell?.RemovePropertyChanged(SliderOnPropertyChanged);
    }

    /// <summary>
    /// A sensor shows as selected only when its weight is exactly 1 and Default is false. With
    /// Default true, every sensor shows unselected even though the comfort index weights are all 1.
    /// In CO2-only mode the whole cell is disabled, and the comfort index option shows unselected.
    /// </summary>
    private void CreatePreferredSensorsCell(ComfortIndexSettingsResponse comfortIndexSettings, bool isCo2SensorOnly)
    {
        var sensors = new List<SenseSensorSelectionCell>();
        foreach (var preferredSensor in comfortIndexSettings.PreferredSensors)
        {
            sensors.Add(new SenseSensorSelectionCell
            {
                SensorType = preferredSensor.Sensor,
                IsSelected = preferredSensor.Weight == SelectedWeight && !comfortIndexSettings.Default,
                CommandOnSelect = CommandSensorSelected,
                IsEnabled = !isCo2SensorOnly
            });
        }
        
        _preferredSensorsCell = new SensePreferredSensorsCell
        {
            Title = TxtPreferredSensorTitle,
            Subtitle = TxtPreferredSensorSubtitle,
            IsComfortIndexSelected = comfortIndexSettings.Default && !isCo2SensorOnly,
            CommandComfortIndexSelected = CommandComfortIndexSelected,
            Sensors = sensors,
            IsEnabled = !isCo2SensorOnly
        };
    }

    /// <summary>
    /// Builds the CO2-only switch and the CO2 range slider. The slider is always created, even when
    /// it is not yet shown.
    /// </summary>
    private void CreateCo2SensorOnlyCells(bool isCo2SensorOnly, ManualDecisionSettingsResponse manualDecisionSettings)
    {
        _isCo2SensorOnlyCell = new SetupSwitchCell
        {
            Title = TxtOnlyUseAsCo2Sensor,
            IsToggled = isCo2SensorOnly,
            ShowSeparator = true,
            CommandOnToggle = CommandIsCo2SensorOnlyToggled
        };
        // Applies the enabled and selected rules to the preferred sensors cell that was already
        // built, so both creation paths agree.
        SetSensorsEnabledState(isCo2SensorOnly);

        
        // Expects Limits to contain a CO2 entry, because First throws otherwise. The slider starts
        // at that entry's Low and High cast to int. ApplyCo2Range writes changes back to the same
        // entry.
        _co2RangeSliderCell = GroupedListRangeSliderCell.CreateDefaultCo2RangeSliderCell(TxtUnitPpm, 
            (int)manualDecisionSettings.Limits.First(x => x.Sensor == SensorType.Co2).Low,
            (int)manualDecisionSettings.Limits.First(x => x.Sensor == SensorType.Co2).High, 
            false, SliderOnPropertyChanged, ApplyCo2Range);
    }

    /// <summary>
    /// Builds the dark mode switch, the inactive time range slider and the LED brightness slider.
    /// The two sliders are created even while dark mode is off.
    /// </summary>
    private void CreateDarkModeCells(ESPDarkModeSettings darkModeSettings)
    {
        _darkModeActivationCell = new SetupSwitchCell
        {
            Title = TxtDarkModeTitle,
            Subtitle = TxtDarkModeSubtitle,
            IsToggled = darkModeSettings.IsEnabled,
            ShowSeparator = true,
            CommandOnToggle = CommandDarkModeActivationToggled
        };
        
        _darkModeRangeSliderCell = GroupedListRangeSliderCell.CreateDefaultTimeRangeSliderCell(TxtInactiveTime, 
            true, _hourFormat, SliderOnPropertyChanged, ApplyDarkMode);
        _darkModeRangeSliderCell.IsEnabled = true;
        _darkModeRangeSliderCell.RightText = string.Empty;
        // The left thumb is TimeOff and the right thumb is TimeOn. ApplyDarkMode keeps the same
        // mapping, From to TimeOff and To to TimeOn.
        _darkModeRangeSliderCell.Thumbs.Left.Value = darkModeSettings.TimeOff;
        _darkModeRangeSliderCell.Thumbs.Right.Value = darkModeSettings.TimeOn;
        
        // Uses the LED range constants. Changes go to Brightness through
        // OnDarkModeLedFeedbackValueChanged.
        _darkModeLedFeedbackSliderCell = new HorizontalSliderCell
        {
            Title = TxtLedFeedback,
            LeftIconSource = "\ue924",
            MinValue = LedFeedbackMinimum,
            MaxValue = LedFeedbackMaximum,
            Step = LedFeedbackStep,
            Value = (int)darkModeSettings.Brightness,
            BackgroundColor = Colors.White,
            CommandValueChanged = CommandDarkModeLedFeedbackValueChanged,
            IsEnabled = true,
            ShowSeparator = true
        };
    }

    /// <summary>
    /// In the model, comfort index means Default is true and every weight is 1. The UI instead
    /// clears all sensor checkmarks and marks the comfort index option.
    /// </summary>
    private void OnComfortIndexSelected()
    {
        _preferredSensorsCell.IsComfortIndexSelected = true;
        _preferredSensorsCell.Sensors.ForEach(x => x.IsSelected = false);
        _comfortIndexSettings.Default = _preferredSensorsCell.IsComfortIndexSelected;
        _comfortIndexSettings.PreferredSensors.ToList().ForEach(x => x.Weight = SelectedWeight);
    }
    
    /// <summary>
    /// Toggles a single sensor. Selecting a sensor always leaves comfort index mode, and afterwards
    /// SelectComfortIndexIfNecessary may switch back to it.
    /// </summary>
    private void OnSensorSelected(SensorType? sensorType)
    {
        if (sensorType.HasValue)
        {
            // Leaving comfort index mode first sets every weight to 0, so only the tapped sensor
            // ends up selected. For example, with all weights at 1, tapping Temperature gives
            // Temperature 1 and all others 0.
            if (_preferredSensorsCell.IsComfortIndexSelected)
            {
                _comfortIndexSettings.PreferredSensors.ForEach(x => x.Weight = NotSelectedWeight);
            }

            // Toggling the clicked sensor will give all the preferred sensors the right state.
            var sensorPreviousState = _preferredSensorsCell.Sensors.FirstOrDefault(x => x.SensorType.Equals(sensorType)).IsSelected;
            // The new state comes from the UI cell. After comfort index the cell is false, so the
            // first tap always selects the sensor.
            var sensorNewState = !sensorPreviousState;
            _preferredSensorsCell.IsComfortIndexSelected = false;
            _preferredSensorsCell.Sensors.FirstOrDefault(x => x.SensorType == sensorType).IsSelected = sensorNewState;
            _comfortIndexSettings.Default = false;
            // The data weight is kept equal to the UI state: 1 when selected, 0 when not.
            _comfortIndexSettings.PreferredSensors.FirstOrDefault(x => x.Sensor == sensorType).Weight = sensorNewState ? SelectedWeight : NotSelectedWeight;
            SelectComfortIndexIfNecessary();
          
        }
    }

    /// <summary>
    /// Falls back to comfort index in two cases. The first is when no sensor has weight 1, for
    /// example after deselecting the last one. The second is when every weight is 1 while CO2-only
    /// mode is off. With CO2-only on, all weights at 1 do not trigger it.
    /// </summary>
    private void SelectComfortIndexIfNecessary()
    {
        // Because when the user selects/deselects all sensors except comfort index, comfort index must be selected.
        if (_comfortIndexSettings.PreferredSensors.All(x => x.Weight == NotSelectedWeight) 
            || (_comfortIndexSettings.PreferredSensors.All(x => x.Weight == SelectedWeight) && !_manualDecisionSettings.Enable))
        {
            OnComfortIndexSelected();
        }
    }
    
    /// <summary>
    /// Enable is set first because SelectComfortIndexIfNecessary reads it. The sensor weights are
    /// not changed, so switching CO2-only off restores the earlier selection.
    /// </summary>
    private void OnIsCo2SensorOnlyToggled(bool? toggled)
    {
        if (toggled.HasValue)
        {
            _manualDecisionSettings.Enable = toggled.Value;
            SetSensorsEnabledState(toggled.Value);
            ShowOrHideCo2Range(toggled.Value);
            SelectComfortIndexIfNecessary();
            // Raises the change for Items so bindings refresh after the cell insert or remove.
            RaisePropertyChanged(nameof(Items));
        }
    }

    /// <summary>
    /// Turning dark mode on inserts the range slider directly after the switch and the LED slider
    /// after that. Turning it off removes both. The Contains checks prevent duplicate rows when the
    /// same state is toggled twice.
    /// </summary>
    private void OnDarkModeActivationToggled(bool? toggled)
    {
        if (toggled.HasValue)
        {
            _darkModeSettings.IsEnabled = toggled.Value;
            if (toggled.Value)
            {
                if (!Items.Contains(_darkModeRangeSliderCell))
                {
                    var index = Items.IndexOf(_darkModeActivationCell);
                    Items.Insert(index + 1, _darkModeRangeSliderCell);
                }
                if (!Items.Contains(_darkModeLedFeedbackSliderCell))
                {
                    var index = Items.IndexOf(_darkModeActivationCell);
                    Items.Insert(index + 2, _darkModeLedFeedbackSliderCell);
                }
            }
            else
            {
                if (Items.Contains(_darkModeRangeSliderCell))
                {
                    Items.Remove(_darkModeRangeSliderCell);
                }
                if (Items.Contains(_darkModeLedFeedbackSliderCell))
                {
                    Items.Remove(_darkModeLedFeedbackSliderCell);
                }
            }
            RaisePropertyChanged(nameof(Items));
        }
    }

    /// <summary>
    /// Writes all three settings in order. Success requires the comfort index and dark mode writes
    /// to succeed, and the CO2 write to succeed or return null. On any failure the error handler
    /// receives all three responses, and nothing is finished or navigated.
    /// </summary>
    private async Task OnContinueAsync()
    {
        IsBusy = true;
        var preferredSensorResponse = await ((ISenseConfigurationManager)_configurationDetails.Device.ConfigurationManager).UpdateComfortIndexSettingsAsync(_comfortIndexSettings);
        var co2ColorSettingsResponse = await ((ISenseConfigurationManager)_configurationDetails.Device.ConfigurationManager).SetManualDecisionSettings(_manualDecisionSettings);
        var darkModeResponse = await ((ISenseConfigurationManager)_configurationDetails.Device.ConfigurationManager).UpdateDarkModeSettingsAsync(_darkModeSettings);

        if (preferredSensorResponse.IsSuccess
            && (co2ColorSettingsResponse == null || co2ColorSettingsResponse.IsSuccess)
            && darkModeResponse.IsSuccess)
        {
            // Finish Configuration
            ((ISenseConfigurationManager)_configurationDetails.Device.ConfigurationManager).FinishConfiguration();

            // Navigate to the next page
            if (_userRoleType == RoleTypeEnum.Installer)
            {
                IsBusy = false;
                await NavigateToConfigurationCompleted();
            }
            else
            {
                // Check if the device is already linked to home WiFi
                var wifiConfigurationResponse = await _configurationDetails.Device.WifiConfigurationManager.GetWifiConfigurationAsync();
                // The check stops at IsSuccess, so Result is read only from a successful response.
                // A missing network name means no home WiFi is linked.
                if (!wifiConfigurationResponse.IsSuccess || string.IsNullOrEmpty(wifiConfigurationResponse.Result.NetworkName))
                {
                    // The device doesn't have a home WiFi network linked.
                    IsBusy = false;
                    await NavigateToLinkToWiFi();
                }
                else
                {
                    // When location is not accessible, the flow stops here with busy cleared and
                    // no navigation.
                    if (!await IsLocationAccessible(_deviceLocationManager))
                    {
                        // The location persmission is denied for Android. Break the flow
                        IsBusy = false;
                        return;
                    }
                    
                    // Checks whether the phone is on the device's network, identified by its
                    // warranty number. IsBusy is cleared before any of the following navigations.
                    var isPhoneConnectedToDevice = await WifiConnectionHelper.IsPhoneConnectedToDeviceAsync(_configurationDetails.Device.Device.WarrantyNumber);
                    IsBusy = false;
                    // The Device has a home WiFi network linked.
                    if (isPhoneConnectedToDevice)
                    {
                        // The home WIFI was already linked. No need to reconfigure.
                        await NavigateToHomeWiFiLinkingStatus(wifiConfigurationResponse.Result);
                    }
                    else
                    {
                        // When the device was not on the phone's network, the saved reconfiguring
                        // flag (default false) decides between the reconfiguration-completed page
                        // and the add-device page.
                        if (SettingsManager.GetSettingValue(PreferenceConstants.IsReconfiguringSense, false))
                        {
                            await NavigateToReconfigurationCompleted();
                        }
                        else
                        {
                            await NavigateToAddDevice(); // The reconfiguration was done but the device was not added to the account yet.
                        }
                    }
                }
            }
        }
        else
        {
            IsBusy = false;
            HandleError(null, OnContinueAsync, null, preferredSensorResponse, co2ColorSettingsResponse, darkModeResponse);
        }
    }

    /// <summary>
    /// Opens the explanation page. It does not read or change any settings.
    /// </summary>
    private void OnExplanation()
    {
        NavigationService.NavigateAsync(NavigationUrls.ConfigurationPersonaliseSensorsExplanation);
    }

    /// <summary>
    /// Passes the whole ConfigurationDetails on, as NavigateToReconfigurationCompleted does.
    /// </summary>
    private Task NavigateToConfigurationCompleted()
    {
        var navigationParameters = new NavigationParameters();
        navigationParameters.Add(NavigationUrlParameters.ConfigurationDetails, _configurationDetails);
        return NavigationService.NavigateAsync(NavigationUrls.ConfigurationCompleted, navigationParameters);
    }
    
    /// <summary>
    /// Passes only the device id and current building type, not the full configuration details.
    /// </summary>
    private Task NavigateToLinkToWiFi()
    {
        var parameters = new NavigationParameters();
        parameters.Add(NavigationUrlParameters.SelectedDeviceId, _configurationDetails.Device.Device.DeviceId);
        parameters.Add(NavigationUrlParameters.BuildingType, _configurationDetails.CurrentBuildingType);
        return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFi, parameters);
    }
    
    /// <summary>
    /// Passes the WiFi configuration that was read, the device id, and a status telling the next
    /// page to connect with home WiFi.
    /// </summary>
    private Task NavigateToHomeWiFiLinkingStatus(WifiConfiguration wifiConfiguration)
    {
        var navigationParameters = new NavigationParameters();
        navigationParameters.Add(NavigationUrlParameters.WifiConfiguration, wifiConfiguration);
        navigationParameters.Add(NavigationUrlParameters.SelectedDeviceId, _configurationDetails.Device.Device.DeviceId);
        navigationParameters.Add(NavigationUrlParameters.WiFiConnectionStatus, WiFiConnectionStatusEnum.ConnectWithHomeWiFi);
        return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiLinkingStatus, navigationParameters);
    }
    
    private Task NavigateToAddDevice()
    {
        var navigationParameters = new NavigationParameters();
        navigationParameters.Add(NavigationUrlParameters.SelectedDeviceId, _configurationDetails.Device.Device.DeviceId);
        return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiAddDevice, navigationParameters);
    }
    
    private Task NavigateToReconfigurationCompleted()
    {
        var navigationParameters = new NavigationParameters();
        navigationParameters.Add(NavigationUrlParameters.ConfigurationDetails, _configurationDetails);
        return NavigationService.NavigateAsync(NavigationUrls.ReconfigurationCompleted, navigationParameters);
    }
    
    /// <summary>
    /// CO2-only mode clears and disables every sensor in the UI but leaves the weights as they are.
    /// Turning it off rebuilds the UI from the data: comfort index from Default, and each sensor
    /// selected when its weight is exactly 1. For example, weights Temperature 1 and Humidity 0
    /// restore only Temperature.
    /// </summary>
    private void SetSensorsEnabledState(bool isCo2SensorOnly)
    {
        if (isCo2SensorOnly)
        {
            _preferredSensorsCell.IsComfortIndexSelected = false;
            _preferredSensorsCell.IsEnabled = false;
            _preferredSensorsCell.Sensors.ForEach(x => x.IsSelected = false);
            _preferredSensorsCell.Sensors.ForEach(x => x.IsEnabled = false);
        }
        else
        {
            _preferredSensorsCell.IsComfortIndexSelected = _comfortIndexSettings.Default;
            _preferredSensorsCell.IsEnabled = true;
            foreach (var sensor in _preferredSensorsCell.Sensors)
            {
                sensor.IsSelected = _comfortIndexSettings.PreferredSensors.FirstOrDefault(x => x.Sensor == sensor.SensorType).Weight == SelectedWeight;
                sensor.IsEnabled = true;
            }
        }
    }
    
    /// <summary>
    /// Called by the CO2 range slider. The values are applied only when both ends are boxed ints,
    /// and any other type is ignored. They are written to the first CO2 limit, the same entry the
    /// slider started from.
    /// </summary>
    private void ApplyCo2Range(RangeSliderValue value)
    {
        if (value.From is int low && value.To is int high)
        {
            _manualDecisionSettings.Limits.First(x => x.Sensor == SensorType.Co2).Low = low;
            _manualDecisionSettings.Limits.First(x => x.Sensor == SensorType.Co2).High = high;
        }
    }
    
    /// <summary>
    /// Called by the time range slider. It applies only when both ends are DateTime, with From as
    /// TimeOff and To as TimeOn.
    /// </summary>
    private void ApplyDarkMode(RangeSliderValue value)
    {
        if (value.From is DateTime from && value.To is DateTime to)
        {
            _darkModeSettings.TimeOff = from;
            _darkModeSettings.TimeOn = to;
        }
    }
    
    /// <summary>
    /// Null slider values are ignored. Otherwise the value becomes the dark mode Brightness that is
    /// sent on Continue.
    /// </summary>
    private void OnDarkModeLedFeedbackValueChanged(int? value)
    {
        if (value.HasValue)
        {
            _darkModeSettings.Brightness = value.Value;
        }
    }

    /// <summary>
    /// Locks list scrolling while a slider reports IsMoving and unlocks it when movement stops. The
    /// sender is matched by reference, and the property name comes from RangeSlider or
    /// HorizontalSlider to suit the slider type.
    /// </summary>
    private void SliderOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName.Equals(RangeSlider.IsMovingProperty.PropertyName) 
            && sender == _co2RangeSliderCell)
        {
            IsScrollingAllowed = !_co2RangeSliderCell.IsMoving;
        }
        else if (e.PropertyName.Equals(RangeSlider.IsMovingProperty.PropertyName) 
            && sender == _darkModeRangeSliderCell)
        {
            IsScrollingAllowed = !_darkModeRangeSliderCell.IsMoving;
        }
        else if (e.PropertyName.Equals(HorizontalSlider.IsMovingProperty.PropertyName) 
                 && sender == _darkModeLedFeedbackSliderCell)
        {
            IsScrollingAllowed = !_darkModeLedFeedbackSliderCell.IsMoving;
        }
    }

    /// <summary>
    /// Shows or hides the CO2 range row directly under the CO2-only switch. When the row is already
    /// in the requested state, nothing changes.
    /// </summary>
    private void ShowOrHideCo2Range(bool show)
    {
        if (Items.Contains(_co2RangeSliderCell) && !show)
        {
            Items.Remove(_co2RangeSliderCell);
        }
        else if (!Items.Contains(_co2RangeSliderCell) && show)
        {
            var index = Items.IndexOf(_isCo2SensorOnlyCell);
            Items.Insert(index + 1, _co2RangeSliderCell);
        }
    }
}
