/*
 * Loads a device's LED feedback, dark mode, comfort index and manual decision settings and shows
 * them as grouped list cells. It keeps an untouched copy of each setting so the base class can
 * detect and save edits. InitializeAsync finds the device from the navigation parameters and
 * builds one of two lists: a fully editable one, or, for a deprecated software version, one whose
 * dark mode and sensor cells are disabled and filled with fixed values. Cell commands write only
 * into the "_new" settings objects. The "_original" objects are replaced only after a successful
 * update in ExecuteUpdates. The repeat interval is chosen on another page and returned through an
 * event, and slider listeners attached while the page is visible stop list scrolling during a
 * drag.
 */
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Graphics;
using Prism.AppModel;
using Prism.Commands;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using static Ixdalin.Mobile.Core.Ui.Extensions.BindableBaseExtensions;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Controls;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Events;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Mappers;
using Ixdalin.Mobile.Sense.Logic.Models.Sense;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Managers;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models.RedundantModel;
using Prism.Events;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;

namespace Ixdalin.Mobile.Sense.UI.Settings.VisualisationSetup;

/// <summary>
/// Settings page view model that overrides ExecuteUpdates and ValuesChanged from its
/// change-tracking base and uses the Prism lifecycle callbacks to manage its event subscription and
/// slider listeners.
/// </summary>
internal class SettingsVisualisationSetupViewModel : SettingsBaseViewModelTrackChanges, IInitializeAsync, IPageLifecycleAware, INavigationAware, INavigatedAware
{
    private readonly IDeviceRepository _deviceRepository;
    private readonly IUnitsManager _unitsManager;
    private readonly IPopupPageManager _popupPageManager;
    private readonly IEventAggregator _eventAggregator;
    /// <summary>
    /// Bounds and step shared by every brightness slider built here, so a slider can report whole
    /// values from 9 to 100.
    /// </summary>
    private const int LedFeedbackMinimum = 9;
    private const int LedFeedbackMaximum = 100;
    private const int LedFeedbackStep = 1;
    /// <summary>
    /// A sensor weight counts as selected only when it equals 1 exactly, and as not selected only
    /// when it equals 0 exactly. A loaded weight such as 0.5 is neither, which keeps both All
    /// checks in SelectComfortIndexIfNecessary false.
    /// </summary>
    private const double SelectedWeight = 1;
    private const double NotSelectedWeight = 0;

    private IDevice _device;
    private string _hourFormat;
    /// <summary>
    /// Set once in InitializeAsync. It chooses which list is built and makes the two toggle
    /// handlers push their switches back to a fixed state.
    /// </summary>
    public bool _isDeprecatedDeviceVersion = false;

    /// <summary>
    /// Returned by Subscribe in OnNavigatedTo and required by Unsubscribe in OnNavigatedFrom.
    /// </summary>
    private SubscriptionToken _onRepeatLedFeedbackChangedSubscriptionToken;

    // Settings
    private LedFeedbackSettingsResponse _originalLedFeedbackSettings;
    /// <summary>
    /// Each setting is held twice. The original is the last loaded or saved value, and the new one
    /// is a JSON deep copy that the cells edit. The ValuesEqual comparison between the two drives
    /// change detection.
    /// </summary>
    private LedFeedbackSettingsResponse _newLedFeedbackSettings;

    private ESPDarkModeSettings _originalDarkModeSettings;
    private ESPDarkModeSettings _newDarkModeSettings;

    private ComfortIndexSettingsResponse _originalComfortIndexSettings;
    private ComfortIndexSettingsResponse _newComfortIndexSettings;

    private ManualDecisionSettingsResponse _originalManualDecisionSettings;
    private ManualDecisionSettingsResponse _newManualDecisionSettings;

    // Cells
    private GroupedListButtonCell _repeatLedFeedbackButtonCell;
    private HorizontalSliderCell _ledFeedbackSliderCell;

    private GroupedListSwitchCell _darkModeActivationCell;
    private GroupedListTimePickerCell _darkModeStartTimeCell;
    private GroupedListTimePickerCell _darkModeEndTimeCell;
    private HorizontalSliderCell _darkModeLedFeedbackSliderCell;

    /// <summary>
    /// Cells are kept in fields so the command handlers can update their selection and enabled
    /// state after the list is built.
    /// </summary>
    private SensePreferredSensorsCell _preferredSensorsCell;
    private GroupedListSwitchCell _isCo2SensorOnlyCell;
    private GroupedListRangeSliderCell _co2RangeSliderCell;
    /// <summary>
    /// Kept so OnShowLedFeedbackPopUp can hand it to the popup view model.
    /// </summary>
    private readonly ISettingsBaseViewModelDependencyContainer _dependencyContainer;

    public SettingsVisualisationSetupViewModel(ISettingsBaseViewModelDependencyContainer dependencyContainer,
        IDeviceRepository deviceRepository,
        IUnitsManager unitsManager,
        IEventAggregator eventAggregator)
        : base(dependencyContainer)
    {
        _dependencyContainer = dependencyContainer;
        _popupPageManager = dependencyContainer.PopupPageManager;
        _deviceRepository = deviceRepository;
        _unitsManager = unitsManager;
        _eventAggregator = eventAggregator;
        // The slider value-changed commands take int? so their handlers can ignore a null value.
        CommandRepeatLedFeedback = new LockedAsyncCommand(OnRepeatLedFeedbackAsync);
        CommandLedFeedbackValueChanged = new DelegateCommand<int?>(OnLedFeedbackValueChanged);

        CommandDarkModeActivationToggled = new LockedCommand<bool?>(OnDarkModeActivationToggled);
        CommandDarkModeLedFeedbackValueChanged = new DelegateCommand<int?>(OnDarkModeLedFeedbackValueChanged);

        CommandComfortIndexSelected = new LockedCommand(OnComfortIndexSelected);
        CommandSensorSelected = new LockedCommand<SensorType?>(OnSensorSelected);
        CommandIsCo2SensorOnlyToggled = new LockedCommand<bool?>(OnIsCo2SensorOnlyToggled);
        CommandShowLedFeedbackPopUp = new LockedCommand(OnShowLedFeedbackPopUp);
    }

    public ICommand CommandRepeatLedFeedback { get; }

    public ICommand CommandLedFeedbackValueChanged { get; }

    public ICommand CommandDarkModeActivationToggled { get; }

    public ICommand CommandDarkModeLedFeedbackValueChanged { get; }

    public ICommand CommandComfortIndexSelected { get; }

    public ICommand CommandSensorSelected { get; }

    public ICommand CommandIsCo2SensorOnlyToggled { get; }

    public ICommand CommandShowLedFeedbackPopUp { get; }

    public string TxtTitle => I18NManager.Translate("settings_device_details_visualisation_setup");
    public string TxtDisplayFeedbackTitle => I18NManager.Translate("settings_visualisation_display_feedback_title").ToUpper();

    public string TxtDisplayFeedbackDeprecatedDescription =>
        I18NManager.Translate("settings_visualisation_display_feedback_deprecated_description");

    public string TxtLedFeedback => I18NManager.Translate("settings_visualisation_led_feedback");

    public string TxtRepeatLedFeedback => I18NManager.Translate("settings_visualisation_repeat_led_feedback");

    public string TxtRepeatLedFeedbackEveryMinutes =>
        I18NManager.Translate("settings_visualisation_repeat_led_feedback_every_minutes");

    public string TxtRepeatLedFeedbackOff => I18NManager.Translate("settings_visualisation_repeat_led_feedback_off");

    public string TxtDarkModeTitle => I18NManager.Translate("settings_visualisation_dark_mode_title").ToUpper();

    public string TxtDarkModeActivation => I18NManager.Translate("settings_visualisation_dark_mode_activation");

    public string TxtDarkModeTime => I18NManager.Translate("settings_visualisation_dark_mode_time");

    public string TxtDarkModeDescription => I18NManager.Translate("settings_visualisation_dark_mode_description");

    public string TxtDarkModeStart => I18NManager.Translate("settings_visualisation_dark_mode_start");

    public string TxtDarkModeEnd => I18NManager.Translate("settings_visualisation_dark_mode_end");

    public string TxtPreferredSensorTitle => I18NManager.Translate("settings_visualisation_preferred_sensor_title").ToUpper();

    public string TxtOnlyUseAsCo2Sensor => I18NManager.Translate("settings_visualisation_only_use_as_co2_sensor");

    public string TxtPreferredSensorDescription => I18NManager.Translate("settings_visualisation_preferred_sensor_description");

    public string TxtUnitPpm => I18NManager.Translate("settings_co2_sensor_setup_ppm_unit");

    public string InfoButtonIconString => "\ue90c";

    public string TxtEmptyListMessage => I18NManager.Translate("settings_visualisation_setup_empty_list_message");

    /// <summary>
    /// Resolves the device from the id in the navigation parameters. A missing device produces an
    /// error and an empty list without building any cells.
    /// </summary>
    public async Task InitializeAsync(INavigationParameters parameters)
    {
        var deviceId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
        _device = _deviceRepository.GetDeviceById(deviceId);
        // Evaluates to false when no device was found, so the flag is never read from a null
        // device.
        _isDeprecatedDeviceVersion = _device != null && _device.Device.IsDeprecatedSoftwareVersion();
        // Read before the cells are built because both dark mode builders pass it to their time
        // pickers.
        _hourFormat = _unitsManager.GetHourFormat();

        if (_device == null)
        {
            HandleError(errorCode: "E9000");
            IsEmptyList = true;
            return;
        }

        await ExecuteSafelyAsync(CreateItemsAsync);
    }

    /// <summary>
    /// The slider fields stay null until a list has been built, so the null-conditional calls skip
    /// them. The CO2 range slider gets the same handler through its factory instead.
    /// </summary>
    public void OnAppearing()
    {
        _ledFeedbackSliderCell?.AddPropertyChanged(SliderOnPropertyChanged);
        _darkModeLedFeedbackSliderCell?.AddPropertyChanged(SliderOnPropertyChanged);
    }

    public void OnDisappearing()
    {
        _ledFeedbackSliderCell?.RemovePropertyChanged(SliderOnPropertyChanged);
        _darkModeLedFeedbackSliderCell?.RemovePropertyChanged(SliderOnPropertyChanged);
    }

    public void OnNavigatedFrom(INavigationParameters parameters)
    {
        // Unsubscribes only on back navigation. Pushing the repeat LED feedback page forward keeps
        // the subscription alive so the chosen interval can come back.
        if (parameters.GetNavigationMode() == NavigationMode.Back)
        {
            _eventAggregator
                .GetEvent<RepeatLedFeedbackChangedEvent>()
                .Unsubscribe(_onRepeatLedFeedbackChangedSubscriptionToken);
        }
    }

    public void OnNavigatedTo(INavigationParameters parameters)
    {
        // Subscribes only on new navigation, so returning from the repeat page in back mode does
        // not add a second subscription.
        if (parameters.GetNavigationMode() == NavigationMode.New)
        {
            _onRepeatLedFeedbackChangedSubscriptionToken = _eventAggregator
                .GetEvent<RepeatLedFeedbackChangedEvent>()
                .Subscribe(OnRepeatLedFeedbackChanged);
        }
    }

    private Task CreateItemsAsync()
    {
        // Picks the builder from the flag computed in InitializeAsync.
        return _isDeprecatedDeviceVersion
            ? CreateDeprecatedItemsAsync()
            : CreateCurrentDeviceItemsAsync();
    }

    /// <summary>
    /// Requests all four settings one after another, then builds the list only when all of them
    /// produced a result. The dark mode response is accepted when its Result is not null.
    /// </summary>
    private async Task CreateCurrentDeviceItemsAsync()
    {
        // Response
        var ledFeedbackSettingsResponse = await _device.VisualisationManager.GetLedFeedbackSettingsAsync();
        var darkModeResponse = await _device.VisualisationManager.GetDarkModeSettingsAsync();
        var preferredSensorResponse = await _device.VisualisationManager.GetComfortIndexSettingsAsync();
        var manualDecisionSettingsResponse = await _device.VisualisationManager.GetManualDecisionSettings();

        // Response data
        LedFeedbackSettingsResponse ledFeedbackSettings;
        ESPDarkModeSettings darkModeSettings;
        ComfortIndexSettingsResponse comfortIndexSettings;
        ManualDecisionSettingsResponse manualDecisionSettings;

        // The assignments inside the condition run left to right and stop at the first false test,
        // so the local variables are definitely assigned only inside the true branch.
        if (ledFeedbackSettingsResponse.IsSuccess
            && (ledFeedbackSettings = ledFeedbackSettingsResponse.Result) != null
            && (darkModeSettings = darkModeResponse.Result) != null
            && preferredSensorResponse.IsSuccess
            && (comfortIndexSettings = preferredSensorResponse.Result) != null
            && manualDecisionSettingsResponse.IsSuccess
            && (manualDecisionSettings = manualDecisionSettingsResponse.Result) != null)
        {
            // Keep original values
            _originalLedFeedbackSettings = ledFeedbackSettings;
            // A deep copy lets cell edits change only the new object, so the original stays
            // available for comparison and for reverting.
            _newLedFeedbackSettings = ledFeedbackSettings.DeepCopyJson();

            _originalDarkModeSettings = darkModeSettings;
            _newDarkModeSettings = darkModeSettings.DeepCopyJson();

            _originalComfortIndexSettings = comfortIndexSettings;
            _newComfortIndexSettings = comfortIndexSettings.DeepCopyJson();

            _originalManualDecisionSettings = manualDecisionSettings;
            _newManualDecisionSettings = manualDecisionSettings.DeepCopyJson();

            // Create all cells
            var items = new List<BaseCell>();
            items.AddRange(CreateDisplayFeedbackGroup(ledFeedbackSettings));
            items.AddRange(CreateDarkModeGroup(darkModeSettings));
            // The manual decision Enable flag is passed in as the "only use as CO2 sensor" state.
            items.AddRange(CreatePreferredSensorGroup(comfortIndexSettings, manualDecisionSettings.Enable));

            // Runs after the groups are built because it updates _preferredSensorsCell. It can
            // change _newComfortIndexSettings straight after loading, for example when every
            // loaded weight is 0.
            SelectComfortIndexIfNecessary();

            // The whole list is swapped in one call after all groups are assembled.
            Items.ReplaceWith(items);
        }
        else
        {
            // All four responses are passed regardless of which one failed.
            var failureResponses = new Response[] { ledFeedbackSettingsResponse, darkModeResponse, preferredSensorResponse, manualDecisionSettingsResponse };
            HandleError(responses: failureResponses);
            IsEmptyList = true;
        }
    }

    /// <summary>
    /// For deprecated devices only LED feedback and manual decision settings are loaded, each with
    /// its own early return on failure. The dark mode and comfort index groups are built from fixed
    /// defaults and disabled.
    /// </summary>
    private async Task CreateDeprecatedItemsAsync()
    {
        // Load ledFeedbackSettings
        var ledFeedbackSettingsResponse = await _device.VisualisationManager.GetLedFeedbackSettingsAsync();

        LedFeedbackSettingsResponse ledFeedbackSettings = null;

        if (ledFeedbackSettingsResponse.IsSuccess && (ledFeedbackSettings = ledFeedbackSettingsResponse.Result) != null)
        {
            _originalLedFeedbackSettings = ledFeedbackSettings;
            _newLedFeedbackSettings = ledFeedbackSettings.DeepCopyJson();
        }
        else
        {
            HandleError(responses: new Response[] { ledFeedbackSettingsResponse });
            IsEmptyList = true;
            return;
        }

        // Load manualDecisionSettings
        var manualDecisionSettingsResponse = await _device.VisualisationManager.GetManualDecisionSettings();

        ManualDecisionSettingsResponse manualDecisionSettings;
        // The manual decision settings must be loaded before CreateDeprecatedPreferredSensorGroup,
        // which reads the CO2 limits from _originalManualDecisionSettings.
        if (manualDecisionSettingsResponse.IsSuccess && (manualDecisionSettings = manualDecisionSettingsResponse.Result) != null)
        {
            _originalManualDecisionSettings = manualDecisionSettings;
            _newManualDecisionSettings = manualDecisionSettings.DeepCopyJson();
        }
        else
        {
            HandleError(responses: new Response[] { manualDecisionSettingsResponse });
            IsEmptyList = true;
            return;
        }

        // Create all cells
        var items = new List<BaseCell>();

        // Info banner
        var infoBannerCell = new GroupedListDescriptionCell
        {
            Description = TxtDisplayFeedbackDeprecatedDescription,
            HasSmallTopSpacing = true
        };

        // The deprecation banner is added first, so it appears above every group.
        items.Add(infoBannerCell);

        // Display feedback group
        items.AddRange(CreateDisplayFeedbackGroup(ledFeedbackSettings));

        // Dark mode group
        items.AddRange(CreateDeprecatedDarkModeGroup());

        // Preferred sensor group
        items.AddRange(CreateDeprecatedPreferredSensorGroup());

        Items.ReplaceWith(items);
    }

    /// <summary>
    /// Sends each changed group in turn and carries on after a failure. Each success replaces the
    /// original with a deep copy of the new value, so that group no longer counts as changed. For
    /// example, if the LED update succeeds and the dark mode update fails, the method returns false
    /// and only dark mode still differs.
    /// </summary>
    protected override async Task<bool> ExecuteUpdates()
    {
        var updateSuccess = true;

        if (LedFeedbackSettingsChanged())
        {
            var ledFeedbackResponse = await _device.VisualisationManager.UpdateLedFeedbackSettingsAsync(_newLedFeedbackSettings);

            if (ledFeedbackResponse.IsSuccess)
            {
                _originalLedFeedbackSettings = _newLedFeedbackSettings.DeepCopyJson();
            }
            else
            {
                updateSuccess = false;
            }
        }

        if (DarkModeSettingsChanged())
        {
            var darkModeResponse = await _device.VisualisationManager.UpdateDarkModeSettingsAsync(_newDarkModeSettings);

            if (darkModeResponse.IsSuccess)
            {
                _originalDarkModeSettings = _newDarkModeSettings.DeepCopyJson();
            }
            else
            {
                updateSuccess = false;
            }
        }

        // This check is also true when only the manual decision Enable flag changed, so toggling
        // the CO2-only switch sends a comfort index update as well as a manual decision update.
        if (ComfortIndexSettingsChanged())
        {
            var comfortIndexResponse = await _device.VisualisationManager.UpdateComfortIndexSettingsAsync(_newComfortIndexSettings);

            if (comfortIndexResponse.IsSuccess)
            {
                _originalComfortIndexSettings = _newComfortIndexSettings.DeepCopyJson();
            }
            else
            {
                updateSuccess = false;
            }
        }

        if (ManualDecisionSettingsChanged())
        {
            var manualDecisionSettingsResponse = await _device.VisualisationManager.SetManualDecisionSettings(_newManualDecisionSettings);
            if (manualDecisionSettingsResponse.IsSuccess)
            {
                _originalManualDecisionSettings = _newManualDecisionSettings.DeepCopyJson();
            }
            else
            {
                updateSuccess = false;
            }
        }

        return updateSuccess;
    }

    protected override bool ValuesChanged()
    {
        // The checks stop at the first changed group, since one difference is enough to report
        // unsaved values.
        return LedFeedbackSettingsChanged()
               || DarkModeSettingsChanged()
               || ComfortIndexSettingsChanged()
               || ManualDecisionSettingsChanged();
    }

    private bool LedFeedbackSettingsChanged() => !_originalLedFeedbackSettings.ValuesEqual(_newLedFeedbackSettings);

    private bool DarkModeSettingsChanged() => !_originalDarkModeSettings.ValuesEqual(_newDarkModeSettings);

    /// <summary>
    /// Ties the comfort index update to the CO2-only flag, because that flag changes which sensor
    /// selection is in effect.
    /// </summary>
    private bool ComfortIndexSettingsChanged() =>
        !_originalComfortIndexSettings.ValuesEqual(_newComfortIndexSettings)
        || _originalManualDecisionSettings.Enable != _newManualDecisionSettings.Enable;

    private bool ManualDecisionSettingsChanged() => !_originalManualDecisionSettings.ValuesEqual(_newManualDecisionSettings);


    /// <summary>
    /// Builds the repeat interval button and the brightness slider, stores both in fields for later
    /// handlers, and wraps them in a group whose header icon opens the LED feedback popup.
    /// </summary>
    private List<BaseCell> CreateDisplayFeedbackGroup(LedFeedbackSettingsResponse ledFeedbackSettings)
    {
        // The DisplayTime is turned into an enum for the subtitle text. Its Time is passed
        // separately so the translation can include the interval.
        var repeatLedFeedback = ledFeedbackSettings.DisplayTime.ToRepeatLedFeedbackEnum();

        _repeatLedFeedbackButtonCell = new GroupedListButtonCell
        {
            Title = TxtRepeatLedFeedback,
            Subtitle = repeatLedFeedback.GetTranslation(I18NManager, ledFeedbackSettings.DisplayTime.Time),
            CommandOnClick = CommandRepeatLedFeedback,
        };

        // LED feedback
        _ledFeedbackSliderCell = new HorizontalSliderCell
        {
            Title = TxtLedFeedback,
            LeftIconSource = "\ue924",
            MinValue = LedFeedbackMinimum,
            MaxValue = LedFeedbackMaximum,
            Step = LedFeedbackStep,
            Value = ledFeedbackSettings?.LedRing?.Brightness,
            RightText = "{0}%",
            RightTextMinimum = TxtRepeatLedFeedbackOff,
            BackgroundColor = Colors.White,
            CommandValueChanged = CommandLedFeedbackValueChanged,
            ShowSeparator = false
        };

        return CreateCellsGroup(new List<BaseCell>
                {
                    _repeatLedFeedbackButtonCell,
                    _ledFeedbackSliderCell
                }, name: TxtDisplayFeedbackTitle, showFooterSeparator: true,
            showHeaderSeparator: false, showTallHeader: true, icon: "\ue90c", commandIconTapped: CommandShowLedFeedbackPopUp);
    }

    /// <summary>
    /// One slider drives both the ring and the icon brightness, so the two values are always saved
    /// equal.
    /// </summary>
    private void OnLedFeedbackValueChanged(int? value)
    {
        if (value != null)
        {
            _newLedFeedbackSettings.LedRing.Brightness = value.Value;
            _newLedFeedbackSettings.LedIcons.Brightness = value.Value;
        }
    }

    /// <summary>
    /// Passes the currently edited DisplayTime, not the saved one. The chosen value comes back
    /// through RepeatLedFeedbackChangedEvent to OnRepeatLedFeedbackChanged.
    /// </summary>
    private Task OnRepeatLedFeedbackAsync()
    {
        var navParams = new NavigationParameters
        {
            { NavigationUrlParameters.LedFeedbackSettingsDisplayTime, _newLedFeedbackSettings.DisplayTime },
        };

        return NavigationService.NavigateAsync(NavigationUrls.SenseRepeatLedFeedback, navParams);
    }

    /// <summary>
    /// Stores the returned interval in the new settings and refreshes the button subtitle with the
    /// same translation used when the cell was built.
    /// </summary>
    private void OnRepeatLedFeedbackChanged(DisplayTime displayTime)
    {
        _newLedFeedbackSettings.DisplayTime = displayTime;
        _repeatLedFeedbackButtonCell.Subtitle = displayTime.ToRepeatLedFeedbackEnum().GetTranslation(I18NManager, displayTime.Time);
    }

    /// <summary>
    /// Shows default dark mode values in disabled cells. No time callbacks or slider command are
    /// attached, and _newDarkModeSettings is never set on this path.
    /// </summary>
    private List<BaseCell> CreateDeprecatedDarkModeGroup()
    {
        // Dark mode activation cell
        _darkModeActivationCell = new GroupedListSwitchCell
        {
            Title = TxtDarkModeActivation,
            TitleColor = SenseColors.LightGreyBackground,
            IsToggled = false,
            ShowSeparator = true,
            CommandOnToggle = CommandDarkModeActivationToggled,
            IsEnabled = false
        };

        // Dark mode time picker cells
        var darkModeSettings = ESPDarkModeSettings.GetDefaultSettings();

        _darkModeStartTimeCell = new GroupedListTimePickerCell
        {
            Title = TxtDarkModeStart,
            Time = darkModeSettings.TimeOn.TimeOfDay,
            HourFormat = _hourFormat
        };

        _darkModeEndTimeCell = new GroupedListTimePickerCell
        {
            Title = TxtDarkModeEnd,
            Time = darkModeSettings.TimeOff.TimeOfDay,
            HourFormat = _hourFormat
        };

        // Set after the initializers so both pickers start disabled.
        _darkModeStartTimeCell.IsEnabled = false;
        _darkModeEndTimeCell.IsEnabled = false;

        // Dark mode brightness slider
        _darkModeLedFeedbackSliderCell = new HorizontalSliderCell
        {
            Title = TxtLedFeedback,
            LeftIconSource = "\ue924",
            MinValue = LedFeedbackMinimum,
            MaxValue = LedFeedbackMaximum,
            RightText = "{0}%",
            RightTextMinimum = TxtRepeatLedFeedbackOff,
            Step = LedFeedbackStep,
            Value = (int)darkModeSettings.Brightness,
            BackgroundColor = Colors.White,
            IsEnabled = darkModeSettings != null && darkModeSettings.IsEnabled,
            ShowSeparator = false
        };

        // Create cell group
        var cells = CreateCellsGroup(new List<BaseCell>
                {
                    _darkModeActivationCell,
                    _darkModeStartTimeCell,
                    _darkModeEndTimeCell,
                    _darkModeLedFeedbackSliderCell
                }, name: TxtDarkModeTitle, showFooterSeparator: true,
            showHeaderSeparator: false, showTallHeader: true);

        var descriptionCell = new GroupedListDescriptionCell
        {
            Description = TxtDarkModeDescription,
            HasSmallTopSpacing = true
        };

        // Add dark mode description
        cells.Add(descriptionCell);

        return cells;
    }

    /// <summary>
    /// Builds the editable dark mode cells. Each time picker disallows the other's current time, so
    /// start and end cannot be set equal. Only the start picker is given a DisallowedTimeIncrement.
    /// </summary>
    private List<BaseCell> CreateDarkModeGroup(ESPDarkModeSettings darkModeSettings)
    {
        // Dark mode activation cell
        _darkModeActivationCell = new GroupedListSwitchCell
        {
            Title = TxtDarkModeActivation,
            IsToggled = darkModeSettings.IsEnabled,
            ShowSeparator = true,
            CommandOnToggle = CommandDarkModeActivationToggled
        };

        // Dark mode time picker cells
        _darkModeStartTimeCell = new GroupedListTimePickerCell
        {
            Title = TxtDarkModeStart,
            Time = darkModeSettings.TimeOn.TimeOfDay,
            DisallowedTime = darkModeSettings.TimeOff.TimeOfDay,
            DisallowedTimeIncrement = TimeSpan.FromMinutes(-1),
            HourFormat = _hourFormat,
            OnTimeChanged = ApplyStartDarkMode
        };

        _darkModeEndTimeCell = new GroupedListTimePickerCell
        {
            Title = TxtDarkModeEnd,
            Time = darkModeSettings.TimeOff.TimeOfDay,
            DisallowedTime = darkModeSettings.TimeOn.TimeOfDay,
            HourFormat = _hourFormat,
            OnTimeChanged = ApplyEndDarkMode
        };

        // The pickers and the slider are enabled only while dark mode is on, matching what the
        // activation toggle does later.
        _darkModeStartTimeCell.IsEnabled = darkModeSettings.IsEnabled;
        _darkModeEndTimeCell.IsEnabled = darkModeSettings.IsEnabled;

        // Dark mode brightness slider
        _darkModeLedFeedbackSliderCell = new HorizontalSliderCell
        {
            Title = TxtLedFeedback,
            LeftIconSource = "\ue924",
            MinValue = LedFeedbackMinimum,
            MaxValue = LedFeedbackMaximum,
            RightText = "{0}%",
            RightTextMinimum = TxtRepeatLedFeedbackOff,
            Step = LedFeedbackStep,
            Value = (int)darkModeSettings.Brightness,
            BackgroundColor = Colors.White,
            CommandValueChanged = CommandDarkModeLedFeedbackValueChanged,
            IsEnabled = darkModeSettings != null && darkModeSettings.IsEnabled,
            ShowSeparator = false
        };

        // Create cell group
        var cells = CreateCellsGroup(new List<BaseCell>
        {
            _darkModeActivationCell,
            _darkModeStartTimeCell,
            _darkModeEndTimeCell,
            _darkModeLedFeedbackSliderCell
        }, name: TxtDarkModeTitle, showFooterSeparator: true,
            showHeaderSeparator: false, showTallHeader: true);

        // Add dark mode description
        var descriptionCell = new GroupedListDescriptionCell
        {
            Description = TxtDarkModeDescription,
            HasSmallTopSpacing = true
        };

        cells.Add(descriptionCell);

        return cells;
    }

    /// <summary>
    /// On deprecated devices the switch is pushed back off and nothing is stored. Otherwise the new
    /// state is stored and the dependent cells are enabled or disabled with it.
    /// </summary>
    private void OnDarkModeActivationToggled(bool? toggled)
    {
        if (_isDeprecatedDeviceVersion)
        {
            _darkModeActivationCell.IsToggled = false;
        }
        else if (toggled != null)
        {
            _newDarkModeSettings.IsEnabled = toggled.Value;

            _darkModeStartTimeCell.IsEnabled = toggled.Value;
            _darkModeEndTimeCell.IsEnabled = toggled.Value;
            _darkModeLedFeedbackSliderCell.IsEnabled = toggled.Value;
        }
    }

    /// <summary>
    /// Adding the picked time to a default DateTime, which is midnight of the minimum date, keeps
    /// only the time of day; 22:30 gives that date at 22:30. The start picker then disallows the
    /// new end time.
    /// </summary>
    private void ApplyEndDarkMode(TimeSpan time)
    {
        _newDarkModeSettings.TimeOff = new DateTime().Add(time);
        _darkModeStartTimeCell.DisallowedTime = time;
    }

    /// <summary>
    /// Mirrors ApplyEndDarkMode: stores the start time and makes the end picker disallow it.
    /// </summary>
    private void ApplyStartDarkMode(TimeSpan time)
    {
        _newDarkModeSettings.TimeOn = new DateTime().Add(time);
        _darkModeEndTimeCell.DisallowedTime = time;
    }

    /// <summary>
    /// Ignores null values so the stored brightness keeps its last whole value.
    /// </summary>
    private void OnDarkModeLedFeedbackValueChanged(int? value)
    {
        if (value != null)
        {
            _newDarkModeSettings.Brightness = value.Value;
        }
    }

    /// <summary>
    /// Builds a fixed, non-editable sensor list for deprecated devices. Passing true as the
    /// CO2-only state disables every sensor cell and leaves none selected. The CO2-only switch is
    /// forced on and disabled, and the range slider is always included.
    /// </summary>
    private List<BaseCell> CreateDeprecatedPreferredSensorGroup()
    {
        _preferredSensorsCell = CreatePreferredSensorsCell(
            new ComfortIndexSettingsResponse
            {
                Default = false,
                PreferredSensors = new List<SensorWeight>
                {
                    new SensorWeight { Sensor = SensorType.H2o },
                    new SensorWeight { Sensor = SensorType.Temperature },
                    new SensorWeight { Sensor = SensorType.Voc },
                    new SensorWeight { Sensor = SensorType.Co2 },
                    new SensorWeight { Sensor = SensorType.ZoneAqi },
                    new SensorWeight { Sensor = SensorType.HomeOccupancy }
                }
            }, true);

        _isCo2SensorOnlyCell = new GroupedListSwitchCell
        {
            Title = TxtOnlyUseAsCo2Sensor,
            TitleColor = SenseColors.LightGreyBackground,
            IsToggled = true,
            ShowSeparator = false,
            CommandOnToggle = CommandIsCo2SensorOnlyToggled,
            IsEnabled = false,
            OnColor = SenseColors.LightGreyBackground
        };

        // Reads both limits from the first CO2 entry in the loaded manual decision settings. First
        // throws InvalidOperationException when no entry has SensorType.Co2.
        _co2RangeSliderCell = GroupedListRangeSliderCell.CreateDefaultCo2RangeSliderCell(
            TxtUnitPpm,
            (int)_originalManualDecisionSettings.Limits.First(x => x.Sensor == SensorType.Co2).Low,
            (int)_originalManualDecisionSettings.Limits.First(x => x.Sensor == SensorType.Co2).High,
            false,
            SliderOnPropertyChanged,
            ApplyCo2Range
        );

        var cellGroup = new List<BaseCell> { _preferredSensorsCell, _isCo2SensorOnlyCell, _co2RangeSliderCell };

        var cells = CreateCellsGroup(cellGroup, name: TxtPreferredSensorTitle, showFooterSeparator: true, showHeaderSeparator: false, showTallHeader: true);

        var descriptionCell = new GroupedListDescriptionCell
        {
            Description = TxtPreferredSensorDescription,
            HasSmallTopSpacing = true
        };

        cells.Add(descriptionCell);

        return cells;
    }

    /// <summary>
    /// Builds the editable sensor group. The CO2 range slider is always created but is added only
    /// when CO2-only is on, so ShowCo2RangeSlider can later insert or remove the same instance.
    /// </summary>
    private List<BaseCell> CreatePreferredSensorGroup(ComfortIndexSettingsResponse comfortIndexSettings, bool isCo2SensorOnly)
    {
        _preferredSensorsCell = CreatePreferredSensorsCell(comfortIndexSettings, isCo2SensorOnly);

        _isCo2SensorOnlyCell = new GroupedListSwitchCell
        {
            Title = TxtOnlyUseAsCo2Sensor,
            IsToggled = isCo2SensorOnly,
            ShowSeparator = false,
            CommandOnToggle = CommandIsCo2SensorOnlyToggled
        };

        // Must follow the assignment of _preferredSensorsCell, and it reads
        // _newComfortIndexSettings, which the caller has already set.
        SetSensorsEnabledState(isCo2SensorOnly);

        _co2RangeSliderCell = GroupedListRangeSliderCell.CreateDefaultCo2RangeSliderCell(
            TxtUnitPpm,
            (int)_originalManualDecisionSettings.Limits.First(x => x.Sensor == SensorType.Co2).Low,
            (int)_originalManualDecisionSettings.Limits.First(x => x.Sensor == SensorType.Co2).High,
            false,
            SliderOnPropertyChanged,
            ApplyCo2Range
        );

        var cellGroup = new List<BaseCell> { _preferredSensorsCell, _isCo2SensorOnlyCell };

        if (isCo2SensorOnly)
        {
            cellGroup.Add(_co2RangeSliderCell);
        }

        var cells = CreateCellsGroup(cellGroup, name: TxtPreferredSensorTitle, showFooterSeparator: true, showHeaderSeparator: false, showTallHeader: true);

        var descriptionCell = new GroupedListDescriptionCell
        {
            Description = TxtPreferredSensorDescription,
            HasSmallTopSpacing = true
        };

        cells.Add(descriptionCell);

        return cells;
    }

    /// <summary>
    /// Creates one selection cell per preferred sensor. A sensor shows as selected only when its
    /// weight is exactly 1 and the settings are not in default mode; for example, Default false
    /// with weights [1, 0] selects only the first. Deprecated devices get null commands, so taps do
    /// nothing.
    /// </summary>
    private SensePreferredSensorsCell CreatePreferredSensorsCell(ComfortIndexSettingsResponse comfortIndexSettings, bool isCo2SensorOnly)
    {
        var sensorSelectionCells = new List<SenseSensorSelectionCell>();

        foreach (var sensor in comfortIndexSettings.PreferredSensors)
        {
            sensorSelectionCells.Add(new SenseSensorSelectionCell
            {
                SensorType = sensor.Sensor,
                IsSelected = sensor.Weight == SelectedWeight && !comfortIndexSettings.Default,
                CommandOnSelect = _isDeprecatedDeviceVersion ? null : CommandSensorSelected,
                IsEnabled = !isCo2SensorOnly
            });
        }

        var preferredSensorsCell = new SensePreferredSensorsCell
        {
            IsComfortIndexSelected = comfortIndexSettings.Default && !isCo2SensorOnly,
            CommandComfortIndexSelected = _isDeprecatedDeviceVersion ? null : CommandComfortIndexSelected,
            Sensors = sensorSelectionCells,
            IsEnabled = !isCo2SensorOnly
        };

        return preferredSensorsCell;
    }

    /// <summary>
    /// Switches to the comfort index: clears every sensor cell's selection and marks all weights as
    /// selected with Default true.
    /// </summary>
    private void OnComfortIndexSelected()
    {
        _preferredSensorsCell.IsComfortIndexSelected = true;
        _preferredSensorsCell.Sensors.ForEach(x => x.IsSelected = false);

        _newComfortIndexSettings.Default = true;
        _newComfortIndexSettings.PreferredSensors.ToList().ForEach(x => x.Weight = SelectedWeight);
    }

    /// <summary>
    /// Toggles one sensor. If the comfort index was active, all weights are zeroed first, so the
    /// tapped sensor becomes the only one selected. For example, with the comfort index on, tapping
    /// CO2 zeroes every weight, finds its cell unselected and sets the CO2 weight to 1.
    /// </summary>
    private void OnSensorSelected(SensorType? sensorType)
    {
        if (sensorType != null)
        {
            if (_preferredSensorsCell.IsComfortIndexSelected)
            {
                _newComfortIndexSettings.PreferredSensors.ForEach(x => x.Weight = NotSelectedWeight);
            }

            // The toggle reads the cell's IsSelected rather than the stored weight, because
            // OnComfortIndexSelected clears cell selections while setting every weight to 1.
            var sensorSelected = _preferredSensorsCell.Sensors.FirstOrDefault(x => x.SensorType.Equals(sensorType)).IsSelected;
            var sensorToSelect = !sensorSelected;

            _newComfortIndexSettings.Default = false;
            _preferredSensorsCell.IsComfortIndexSelected = false;

            _newComfortIndexSettings.PreferredSensors.FirstOrDefault(x => x.Sensor == sensorType).Weight = sensorToSelect ? SelectedWeight : NotSelectedWeight;
            _preferredSensorsCell.Sensors.FirstOrDefault(x => x.SensorType == sensorType).IsSelected = sensorToSelect;

            // May undo the tap: deselecting the last sensor, or selecting the last unselected one
            // while CO2-only is off, switches back to the comfort index.
            SelectComfortIndexIfNecessary();
        }
    }

    /// <summary>
    /// With three sensors at weights [1, 1, 0] and CO2-only off, selecting the third gives [1, 1,
    /// 1], which falls back to the comfort index with Default set to true.
    /// </summary>
    private void SelectComfortIndexIfNecessary()
    {
        // Falls back to the comfort index when no sensor is selected,
        // or when all sensors are selected and the CO2 sensor only toggle is off.
        if (_newComfortIndexSettings.PreferredSensors.All(x => x.Weight == NotSelectedWeight)
            || (_newComfortIndexSettings.PreferredSensors.All(x => x.Weight == SelectedWeight)
                && !_newManualDecisionSettings.Enable))
        {
            OnComfortIndexSelected();
        }
    }

    /// <summary>
    /// Turning CO2-only on clears and disables the sensor cells but leaves the weights in
    /// _newComfortIndexSettings untouched. Turning it off rebuilds the cell state from those
    /// weights, so the previous selection comes back.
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
            _preferredSensorsCell.IsComfortIndexSelected = _newComfortIndexSettings.Default;
            _preferredSensorsCell.IsEnabled = true;

            foreach (var sensor in _preferredSensorsCell.Sensors)
            {
                // Matches each cell to its setting by sensor type and treats only a weight of
                // exactly 1 as selected.
                sensor.IsSelected = _newComfortIndexSettings.PreferredSensors
                    .FirstOrDefault(x => x.Sensor == sensor.SensorType)
                    .Weight == SelectedWeight;
                sensor.IsEnabled = true;
            }
        }
    }

    /// <summary>
    /// On deprecated devices the switch is pushed back on. Otherwise the order matters: the flag is
    /// stored first, because SelectComfortIndexIfNecessary reads it. Turning CO2-only off with
    /// every weight at 1 therefore ends with the comfort index selected.
    /// </summary>
    private void OnIsCo2SensorOnlyToggled(bool? toggled)
    {
        if (_isDeprecatedDeviceVersion)
        {
            _isCo2SensorOnlyCell.IsToggled = true;
        }
        else if (toggled != null)
        {
            _newManualDecisionSettings.Enable = toggled.Value;
            SetSensorsEnabledState(toggled.Value);
            ShowCo2RangeSlider(toggled.Value);
            SelectComfortIndexIfNecessary();
        }
    }

    /// <summary>
    /// Applies the range only when both ends are whole numbers, writing them into the new CO2
    /// limits so ManualDecisionSettingsChanged picks them up.
    /// </summary>
    private void ApplyCo2Range(RangeSliderValue value)
    {
        if (value.From is int from && value.To is int to)
        {
            _newManualDecisionSettings.Limits.First(x => x.Sensor == SensorType.Co2).Low = from;
            _newManualDecisionSettings.Limits.First(x => x.Sensor == SensorType.Co2).High = to;
        }
    }

    /// <summary>
    /// Builds the popup view model from the stored dependency container and shows it through the
    /// popup page manager.
    /// </summary>
    private void OnShowLedFeedbackPopUp()
    {
        var popUpViewModel = new SenseLedFeedbackPopupViewModel(_dependencyContainer);
        _popupPageManager.ShowContentPage(new SenseLedFeedbackPopupPage(popUpViewModel));
    }

    /// <summary>
    /// While a slider reports that it is moving, list scrolling is turned off, so a drag is not
    /// taken as a scroll. Cells are matched by reference. The CO2 slider is checked against the
    /// RangeSlider property name, and the other two against the HorizontalSlider one.
    /// </summary>
    private void SliderOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName.Equals(HorizontalSlider.IsMovingProperty.PropertyName) && sender == _ledFeedbackSliderCell)
        {
            IsScrollingAllowed = !_ledFeedbackSliderCell.IsMoving;
        }
        else if (e.PropertyName.Equals(HorizontalSlider.IsMovingProperty.PropertyName) && sender == _darkModeLedFeedbackSliderCell)
        {
            IsScrollingAllowed = !_darkModeLedFeedbackSliderCell.IsMoving;
        }
        else if (e.PropertyName.Equals(RangeSlider.IsMovingProperty.PropertyName) && sender == _co2RangeSliderCell)
        {
            IsScrollingAllowed = !_co2RangeSliderCell.IsMoving;
        }
    }

    /// <summary>
    /// Inserts the CO2 range slider directly after the CO2-only switch in the flat item list, or
    /// removes it. The Contains checks stop it from being added twice or removed when it is absent.
    /// </summary>
    private void ShowCo2RangeSlider(bool show)
    {
        if (Items.Contains(_co2RangeSliderCell) && !show)
        {
            Items.Remove(_co2RangeSliderCell);
        }
        else if (!Items.Contains(_co2RangeSliderCell) && show)
        {
            var indexCellCo2 = Items.IndexOf(_isCo2SensorOnlyCell);
            Items.Insert(indexCellCo2 + 1, _co2RangeSliderCell);
        }
    }
}
