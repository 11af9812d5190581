/*
 * Backs a settings screen for one ventilation device's silent schedule, breeze mode with its
 * temperature threshold, and minimum ventilation level. InitializeAsync resolves the device from
 * the navigation parameters, then CreateItemsAsync reads four values from the device's setup
 * manager and builds the cell list, keeping each value twice: an untouched original and an
 * editable copy. Cell commands and time-picker callbacks write only into the copies, and
 * ValuesChanged compares each copy with its original. ExecuteUpdates sends each changed part to
 * the device and, on success, makes the copy the new original; it also runs a sensor-update
 * delegate that the sensor setup screen hands back on back navigation. OnAppearing and
 * OnDisappearing attach and detach the slider handler that blocks list scrolling while a slider is
 * dragged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Prism.AppModel;
using Prism.Commands;
using Prism.Navigation;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using static Ixdalin.Mobile.Core.Ui.Extensions.BindableBaseExtensions;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Controls;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Devices.Shared.Ventilation;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Units;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;

namespace Ixdalin.Mobile.Sense.UI.Settings
{
    /// <summary>
    /// The <see cref="SettingsVentilationSetupViewModel" /> class.
    /// Implements the <see cref="SettingsBaseViewModelTrackChanges" />
    /// </summary>
    /// <seealso cref="SettingsBaseViewModelTrackChanges" />
    internal class SettingsVentilationSetupViewModel : SettingsBaseViewModelTrackChanges, IPageLifecycleAware, IInitializeAsync, INavigationAware, INavigatedAware
    {
        /// <summary>
        /// Inclusive bounds of the breeze threshold picker, in whole degrees Celsius;
        /// CreateCustomUnitsTemperature converts them from Celsius for display, so 15 through 45
        /// gives 31 choices.
        /// </summary>
        private const int BreezeTemperatureMinimum = 15;
        private const int BreezeTemperatureMaximum = 45;
        
        /// <summary>
        /// Supplies the hour format for the time pickers and the preferred temperature unit for the
        /// breeze picker.
        /// </summary>
        private readonly IUnitsManager _unitsManager;
        private readonly IDeviceRepository _deviceRepository;

        /// <summary>
        /// The cells are kept in fields because the toggle handlers and the time callbacks update
        /// their enabled state, toggles and disallowed times after the list is built.
        /// </summary>
        private GroupedListSwitchCell _silentSystemCell;
        private GroupedListTimePickerCell _startTimeCell;
        private GroupedListTimePickerCell _endTimeCell;
        private HorizontalSliderCell _reductionLevelSlider;
        private HorizontalSliderCell _ventilationLevelSlider;
        private GroupedListSwitchCell _breezeCell;
        private GroupedListPickerCell _breezeTemperatureCell;
        /// <summary>
        /// Set in InitializeAsync; every later member dereferences it, so CreateItemsAsync is only
        /// run when the lookup found a device.
        /// </summary>
        private IDevice _device;
        
        /// <summary>
        /// Each original/new pair holds the last value known to be on the device and the user's
        /// edited copy. The new copies are made with DeepCopyJson, so edits never reach the
        /// original, and the Changed checks compare the two with ValuesEqual.
        /// </summary>
        private SilentSettings _originalSilentSettings;
        private SilentSettings _newSilentSettings;
        private BreezeSettings _originalBreezeSettings;
        private BreezeSettings _newBreezeSettings;
        /// <summary>
        /// When true, the switches and time and reduction controls are built disabled and greyed,
        /// and a deprecation note heads the list.
        /// </summary>
        private bool _isDeprecatedDeviceVersion = false;
        /// <summary>
        /// Kept so a picker index can be mapped back to a Celsius integer in
        /// OnSelectedTemperatureIndexChanged; it lines up index for index with the displayed
        /// strings.
        /// </summary>
        private List<int> _temperatureValueRange;
        /// <summary>
        /// Compared with an exact inequality in MinimumVentilationLevelChanged; the new value is
        /// only written from the slider's whole-number value.
        /// </summary>
        private double _originalMinimumVentilationLevel;
        private double _newMinimumVentilationLevel;
        private bool _isCo2SensorConnected;
        /// <summary>
        /// Filled only when returning from the sensor setup screen; ExecuteUpdates calls it only
        /// while _shouldUpdateSensorValues is true.
        /// </summary>
        private Func<Task<Response>> _updateSensorValues;
        /// <summary>
        /// Also counts as a pending change in ValuesChanged, so sensor edits made on the other
        /// screen can be saved from here.
        /// </summary>
        private bool _shouldUpdateSensorValues;
        private string _hourFormat;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsVentilationSetupViewModel" /> class.
        /// </summary>
        /// <param name="dependencyContainer">The <see cref="ISettingsBaseViewModelDependencyContainer" />.</param>
        public SettingsVentilationSetupViewModel(
            ISettingsBaseViewModelDependencyContainer dependencyContainer,
            IUnitsManager unitsManager,
            IDeviceRepository deviceRepository)
            : base(dependencyContainer)
        {
            // The commands are created once and handed to the cells as they are built, so
            // rebuilding the list reuses the same command instances.
            _unitsManager = unitsManager;
            _deviceRepository = deviceRepository;

            CommandSilentSystemToggled = new LockedCommand<bool?>(OnSilentSystemToggled);
            CommandBreezeToggled = new LockedCommand<bool?>(OnBreezeToggled);
            CommandSelectedTemperatureIndexChanged = new LockedCommand<int?>(OnSelectedTemperatureIndexChanged);
            // The two slider commands use DelegateCommand, while the switches, the picker and
            // navigation use the Locked variants.
            CommandReductionLevelChanged = new DelegateCommand<int?>(OnReductionLevelChanged);
            CommandMinimumVentilationLevelChanged = new DelegateCommand<int?>(OnMinimumVentilationLevelChanged);
            CommandNavigateToSensorSetup = new LockedAsyncCommand(OnNavigateToSensorSetupAsync);
        }

        /// <summary>
        /// Gets or sets the command called when the silent system is toggled.
        /// </summary>
        public ICommand CommandSilentSystemToggled { get; set; }

        /// <summary>
        /// Gets or sets the command called when the breeze mode is toggled.
        /// </summary>
        public ICommand CommandBreezeToggled { get; set; }

        /// <summary>
        /// Gets or sets the command called when the selected temperature index changes.
        /// </summary>
        public ICommand CommandSelectedTemperatureIndexChanged { get; set; }

        /// <summary>
        /// Gets or sets the command called when the reduction level changes.
        /// </summary>
        public ICommand CommandReductionLevelChanged { get; set; }

        /// <summary>
        /// Gets or sets the command called when the minimum ventilation level changes.
        /// </summary>
        public ICommand CommandMinimumVentilationLevelChanged { get; set; }

        /// <summary>
        /// Gets or sets the command called when the CO2 sensor setup should be displayed.
        /// </summary>
        public ICommand CommandNavigateToSensorSetup { get; set; }

        /// <summary>
        /// Gets the title of the screen.
        /// </summary>
        public string TxtTitle => I18NManager.Translate("settings_ventilation_setup_title");

        /// <summary>
        /// Gets the title for the silent settings category.
        /// </summary>
        public string TxtSilentSettings => I18NManager.Translate("settings_ventilation_setup_silent_settings").ToUpper();

        /// <summary>
        /// Gets the silent system toggle text.
        /// </summary>
        public string TxtSilentSystem => I18NManager.Translate("settings_ventilation_setup_extra_silent_system");

        /// <summary>
        /// Gets the active time title.
        /// </summary>
        public string TxtActiveTime => I18NManager.Translate("settings_ventilation_setup_active_time");

        /// <summary>
        /// Gets the silent settings start time title.
        /// </summary>
        public string TxtSilentStart => I18NManager.Translate("settings_ventilation_setup_extra_silent_system_start");

        /// <summary>
        /// Gets the silent settings end time title.
        /// </summary>
        public string TxtSilentEnd => I18NManager.Translate("settings_ventilation_setup_extra_silent_system_end");

        /// <summary>
        /// Gets the title for the breeze settings category.
        /// </summary>
        public string TxtBreezeTitle => I18NManager.Translate("settings_ventilation_setup_breeze_title").ToUpper();

        /// <summary>
        /// Gets the title for the breeze mode toggle.
        /// </summary>
        public string TxtBreezeModeTitle => I18NManager.Translate("settings_ventilation_setup_breeze_toggle");

        /// <summary>
        /// Gets the title for the breeze state.
        /// </summary>
        public string TxtBreezeStateTitle => I18NManager.Translate("settings_ventilation_setup_breeze_state");

        /// <summary>
        /// Gets the text explaining the breeze state as being active.
        /// </summary>
        public string TxtBreezeActive => I18NManager.Translate("settings_ventilation_setup_breeze_state_active");

        /// <summary>
        /// Gets the text explaining the breeze state as being inactive.
        /// </summary>
        public string TxtBreezeInactive => I18NManager.Translate("settings_ventilation_setup_breeze_state_inactive");

        /// <summary>
        /// Gets the title for the breeze temperature threshold.
        /// </summary>
        public string TxtBreezeTemperatureTitle => I18NManager.Translate("settings_ventilation_setup_breeze_temperature_threshold");

        /// <summary>
        /// Gets the description for the breeze settings.
        /// </summary>
        public string TxtBreezeDescription => I18NManager.Translate("settings_ventilation_setup_breeze_description");

        /// <summary>
        /// Gets the title for the reduction level slider.
        /// </summary>
        public string TxtReductionLevelTitle => I18NManager.Translate("settings_ventilation_setup_reduction_level_title");

        /// <summary>
        /// Gets the description for the reduction level slider.
        /// </summary>
        public string TxtReductionLevelDescription => I18NManager.Translate("settings_ventilation_setup_reduction_level_description");

        /// <summary>
        /// Gets the title for the ventilation level slider.
        /// </summary>
        public string TxtVentilationLevelTitle => I18NManager.Translate("settings_ventilation_setup_minimum_ventilation_level_title").ToUpper();

        /// <summary>
        /// Gets the description for the ventilation level slider.
        /// </summary>
        public string TxtVentilationLevelDescription => I18NManager.Translate("settings_ventilation_setup_minimum_ventilation_level_description");

        /// <summary>
        /// Gets the deprecated description.
        /// </summary>
        public string TxtDeprecatedDescription => I18NManager.Translate("settings_installation_details_deprecated");

        /// <summary>
        /// Gets the CO2 sensor setup cell text.
        /// </summary>
        public string TxtSensorSetup => I18NManager.Translate("settings_ventilation_setup_sensor_setup");

        /// <summary>
        /// Gets the empty list text.
        /// </summary>
        public string TxtEmptyListMessage => I18NManager.Translate("settings_ventilation_setup_empty_list_message");

         /// <inheritdoc />
        public async Task InitializeAsync(INavigationParameters parameters)
        { 
            // The selected device id must be in the navigation parameters; the repository lookup
            // can return null, which is handled below.
            Guid deviceId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
            _device = _deviceRepository.GetDeviceById(deviceId);
            // Read before the null check, so the format is set even when no device is found.
            _hourFormat = _unitsManager.GetHourFormat();

            if (_device == null)
            {
                // Reports the fixed error code and shows the empty-list message instead of
                // building cells, since every later step needs _device.
                HandleError(null, "E9000");
                IsEmptyList = true;

                return;
            }

            // Must be set before CreateItemsAsync, which reads it while building every group.
            _isDeprecatedDeviceVersion = _device.Device.IsDeprecatedSoftwareVersion();

            await ExecuteSafelyAsync(CreateItemsAsync);
        }

        /// <inheritdoc />
        public void OnAppearing()
        {
            // This needs CreateItemsAsync to have built the sliders. If loading failed they are
            // null and are skipped.
            _reductionLevelSlider?.AddPropertyChanged(SliderOnPropertyChanged);
            // Once the sliders exist, they also get this handler subscribed with += inside the
            // Create methods.
            _ventilationLevelSlider?.AddPropertyChanged(SliderOnPropertyChanged);
        }

        /// <inheritdoc />
        public void OnDisappearing()
        {
            // Detaches the same handler so the sliders do not call into this view model while the
            // page is hidden.
            _reductionLevelSlider?.RemovePropertyChanged(SliderOnPropertyChanged);
            _ventilationLevelSlider?.RemovePropertyChanged(SliderOnPropertyChanged);
        }

        /// <inheritdoc />
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <inheritdoc />
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Values are only read when coming back from another page, which is how the sensor
            // setup screen returns its delegate and flag.
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                _updateSensorValues = parameters.GetValue<Func<Task<Response>>>(NavigationUrlParameters.UpdateSensors);
                _shouldUpdateSensorValues = parameters.GetValue<bool>(NavigationUrlParameters.ShouldUpdateSensors);
            }
        }

        /// <inheritdoc />
        protected override async Task<bool> ExecuteUpdates()
        {
            // The flag starts true and each step can only turn it false. Every step still runs
            // after an earlier failure, so an unchanged or successful part is not held back by
            // another one failing.
            bool updateSuccess = true;

            // Each Update method sends its part only when its copy differs from the original, and
            // on success copies the sent value into the original, so a second save sends nothing
            // for that part.
            updateSuccess = await UpdateSilentSettingsAsync(updateSuccess);
            updateSuccess = await UpdateBreezeSettingsAsync(updateSuccess);
            updateSuccess = await UpdateMinimumVentilationLevelAsync(updateSuccess);

            // The sensor setup screen passes this delegate back. Its result is combined with the
            // flag, so an earlier failure is still reported.
            if (_shouldUpdateSensorValues)
            {
                // Only awaited when the flag is set; with a true flag the delegate from
                // OnNavigatedTo is called directly.
                Response updateResponse = await _updateSensorValues();
                updateSuccess = updateSuccess && updateResponse.IsSuccess;
            }

            return updateSuccess;
        }

        /// <inheritdoc />
        protected override bool ValuesChanged()
        {
            // Short-circuit order means the sensor flag is only consulted when none of the three
            // device values differ.
            return SilentSettingsChanged() || BreezeSettingsChanged() || MinimumVentilationLevelChanged() || _shouldUpdateSensorValues;
        }

        private bool BreezeSettingsChanged()
        {
            // Comparison goes by ValuesEqual rather than reference, because the new copy is always
            // a distinct object from the original.
            return !_originalBreezeSettings.ValuesEqual(_newBreezeSettings);
        }

        private bool SilentSettingsChanged()
        {
            return !_originalSilentSettings.ValuesEqual(_newSilentSettings);
        }

        private bool MinimumVentilationLevelChanged()
        {
            // Example: a device value of 40 and a slider moved to 45 and back to 40 leaves both at
            // 40 and reports no change.
            return _originalMinimumVentilationLevel != _newMinimumVentilationLevel;
        }

        /// <summary>
        /// Create all items to be shown in the collection view.
        /// </summary>
        private async Task CreateItemsAsync()
        {
            // Gets the silent settings
            var silentSettingsResponse = await _device.VentilationSetupManager.GetSilentSettingsAsync();
            // The four reads run one after another; the last two go through
            // ICo2VentilationSetupManager, so the setup manager must also implement that interface
            // or the cast throws.
            var minimumVentilationLevelResponse = await _device.VentilationSetupManager.GetMinimumVentilationLevelPercentageAsync();
            var co2SensorConnectedResponse = await ((ICo2VentilationSetupManager)_device.VentilationSetupManager).GetCo2SensorConnectedAsync();
            var breezeSettingsResponse = await ((ICo2VentilationSetupManager)_device.VentilationSetupManager).GetBreezeSettingsAsync();

            // All four reads must succeed and carry a non-null result; if any fails, no cells are
            // built and no original/new pairs are set.
            if (silentSettingsResponse.IsSuccess && silentSettingsResponse.Result is { } silentSettings &&
                minimumVentilationLevelResponse.IsSuccess && minimumVentilationLevelResponse.Result is { } minimumVentilationLevel &&
                co2SensorConnectedResponse.IsSuccess && co2SensorConnectedResponse.Result is { } co2SensorConnected &&
                breezeSettingsResponse.IsSuccess && breezeSettingsResponse.Result is { } breezeSettings)
            {
                _originalSilentSettings = silentSettings;
                // The originals keep the fetched objects and the copies are deep copies, so
                // editing a copy never alters what ValuesChanged compares against.
                _newSilentSettings = silentSettings.DeepCopyJson();
                _originalBreezeSettings = breezeSettings;
                _newBreezeSettings = breezeSettings.DeepCopyJson();
                _isCo2SensorConnected = co2SensorConnected;
                _originalMinimumVentilationLevel = minimumVentilationLevel;
                // Both start equal, so MinimumVentilationLevelChanged is false until the slider
                // reports a new value.
                _newMinimumVentilationLevel = minimumVentilationLevel;

                List<BaseCell> items = new();

                // If the software version is deprecated, the user will only get an informational message
                if (_isDeprecatedDeviceVersion)
                {
                    items.Add(new GroupedListDescriptionCell()
                    {
                        Description = TxtDeprecatedDescription,
                        HasSmallTopSpacing = true
                    });
                }

                // Group order in the list: optional deprecation note, silent settings, breeze
                // settings, minimum ventilation level, then the optional sensor setup button.
                items.AddRange(CreateSilentSettingsGroup(silentSettings));
                items.AddRange(CreateBreezeSettingsGroup(breezeSettings));
                items.AddRange(CreateMinimumVentilationGroup(minimumVentilationLevel));
                
                // Is sensor connected, does the device type have sensor
                if (co2SensorConnected || _device.Device.DeviceType == DeviceType.HealthBoxGo)
                {
                    // The sensor setup entry appears when the device reports a connected CO2
                    // sensor, or always for the HealthBoxGo device type.
                    items.AddRange(CreateCo2SensorSetupCell());
                }

                // Replaces the whole list at once rather than appending, so a repeated load does
                // not duplicate cells.
                Items.ReplaceWith(items);
            }
            else
            {
                // Passes the responses to the shared error handler and switches to the empty-list
                // message.
                HandleError(null, null, null, silentSettingsResponse, minimumVentilationLevelResponse, co2SensorConnectedResponse);
                IsEmptyList = true;
            }
        }

        private List<BaseCell> CreateSilentSettingsGroup(SilentSettings silentSettings)
        {
            List<BaseCell> silentSettingsCells = new();

            // On a deprecated version the switch is disabled and both its title and on-color use
            // the light grey background color.
            _silentSystemCell = new GroupedListSwitchCell
            {
                Title = TxtSilentSystem,
                CommandOnToggle = CommandSilentSystemToggled,
                ShowSeparator = true,
                TitleColor = _isDeprecatedDeviceVersion ? SenseColors.LightGreyBackground : Colors.Black,
                IsToggled = silentSettings.Enable,
                IsEnabled = !_isDeprecatedDeviceVersion,
                OnColor = _isDeprecatedDeviceVersion ? SenseColors.LightGreyBackground : SenseColors.BlueForeground
            };

            // A failed parse leaves the DateTime at its default, so that picker starts at 00:00.
            // Note the pairing: startTime comes from SilentTimeOff and endTime from SilentTimeOn.
            DateTime.TryParse(silentSettings.SilentTimeOff, out DateTime startTime);
            DateTime.TryParse(silentSettings.SilentTimeOn, out DateTime endTime);
            
            // This picker shows SilentTimeOn and disallows SilentTimeOff; ApplyStartSilent writes
            // its value back into SilentTimeOn. Only this picker gets a one-minute negative
            // disallowed increment.
            _startTimeCell = new GroupedListTimePickerCell
            {
                Title = TxtSilentStart,
                Time = endTime.TimeOfDay,
                DisallowedTime = startTime.TimeOfDay,
                DisallowedTimeIncrement = TimeSpan.FromMinutes(-1),
                HourFormat = _hourFormat,
                OnTimeChanged = ApplyStartSilent,
            };

            // This picker shows SilentTimeOff and disallows SilentTimeOn; ApplyEndSilent writes
            // its value back into SilentTimeOff.
            _endTimeCell = new GroupedListTimePickerCell
            {
                Title = TxtSilentEnd,
                Time = startTime.TimeOfDay,
                DisallowedTime = endTime.TimeOfDay,
                HourFormat = _hourFormat,
                OnTimeChanged = ApplyEndSilent
            };

            // Time pickers are usable only while the silent system is enabled and the device
            // version is not deprecated.
            _startTimeCell.IsEnabled = silentSettings.Enable && !_isDeprecatedDeviceVersion;
            _endTimeCell.IsEnabled = silentSettings.Enable && !_isDeprecatedDeviceVersion;

            // Range limits come from the device type. The right text holds a {0} placeholder with
            // a leading minus, showing the value as a reduction.
            _reductionLevelSlider = new HorizontalSliderCell
            {
                Title = TxtReductionLevelTitle,
                Value = Convert.ToInt32(silentSettings.Reduction),
                MinValue = _device.Device.DeviceType.GetMinimumReductionLevel(),
                MaxValue = _device.Device.DeviceType.GetMaximumReductionLevel(),
                Step = 1,
                LeftIconSource = "\uE94B",
                RightText = "-{0}%",
                BackgroundColor = Colors.White,
                ShowSeparator = false,
                IsEnabled = false,
                CommandValueChanged = CommandReductionLevelChanged
            };

            // Overrides the IsEnabled = false set in the initializer with the same rule used for
            // the time pickers.
            _reductionLevelSlider.IsEnabled = silentSettings.Enable && !_isDeprecatedDeviceVersion;
            _reductionLevelSlider.PropertyChanged += SliderOnPropertyChanged;

            // The switch, both pickers and the reduction slider form one titled group, followed by
            // the reduction description outside the group.
            silentSettingsCells.AddRange(CreateCellsGroup(new List<BaseCell>
                    {
                        _silentSystemCell,
                        _startTimeCell,
                        _endTimeCell,
                        _reductionLevelSlider
                    },
                TxtSilentSettings));

            GroupedListDescriptionCell reductionLevelDescription = new GroupedListDescriptionCell
            {
                Description = TxtReductionLevelDescription,
                HasSmallTopSpacing = true
            };
            silentSettingsCells.Add(reductionLevelDescription);

            return silentSettingsCells;
        }

        private List<BaseCell> CreateBreezeSettingsGroup(BreezeSettings breezeSettings)
        {
            List<BaseCell> breezeSettingsCells = new();
            
            // Built like the silent switch: disabled and greyed on a deprecated version.
            _breezeCell = new GroupedListSwitchCell
            {
                Title = TxtBreezeModeTitle,
                CommandOnToggle = CommandBreezeToggled,
                ShowSeparator = true,
                TitleColor = _isDeprecatedDeviceVersion ? SenseColors.LightGreyBackground : Colors.Black,
                IsToggled = breezeSettings.Enable,
                IsEnabled = !_isDeprecatedDeviceVersion,
                OnColor = _isDeprecatedDeviceVersion ? SenseColors.LightGreyBackground : SenseColors.BlueForeground
            };

            // Enumerable.Range takes a start and a count, so the count is max minus min plus one:
            // 45 - 15 + 1 = 31 values, 15 through 45.
            _temperatureValueRange = Enumerable.Range(BreezeTemperatureMinimum, BreezeTemperatureMaximum - BreezeTemperatureMinimum + 1).ToList();
            
            var items = CreateCustomUnitsTemperature(_temperatureValueRange);
            // The threshold is cast to int, which drops any fraction, so 22.7 looks up 22 at index
            // 7. A threshold outside 15..45 gives -1.
            var index = _temperatureValueRange.IndexOf((int)breezeSettings.TempThreshold);
            var itemsSource = items.Select(x => $"{x.Value}{x.Unit}").ToList();
            // With index -1 the picker shows "-" as its selection; otherwise it shows the
            // converted value with its unit, such as the entry at index 7 for 22 degrees Celsius.
            var selectedItem = index == -1 ? "-" : $"{items[index].Value}{items[index].Unit}";
            
            // The picker is enabled only when breeze is on and its switch is enabled, so on a
            // deprecated version it stays disabled.
            _breezeTemperatureCell = new GroupedListPickerCell
            {
                Title = TxtBreezeTemperatureTitle,
                SelectedItem = selectedItem,
                ItemsSource = itemsSource,
                CommandOnSelectedIndexChanged = CommandSelectedTemperatureIndexChanged,
                IsEnabled = _breezeCell.IsToggled && _breezeCell.IsEnabled,
                ShowSeparator = false
            };
            
            breezeSettingsCells.AddRange(CreateCellsGroup(new List<BaseCell>
                    {
                        _breezeCell,
                        _breezeTemperatureCell
                    },
                TxtBreezeTitle,
                false));

            GroupedListDescriptionCell breezeSettingsDescriptionCell = new GroupedListDescriptionCell
            {
                Description = TxtBreezeDescription,
                HasSmallTopSpacing = true
            };
            breezeSettingsCells.Add(breezeSettingsDescriptionCell);

            return breezeSettingsCells;
        }

        private IEnumerable<BaseCell> CreateMinimumVentilationGroup(double minimumVentilationLevel)
        {
            List<BaseCell> breezeSettingsCells = new();
            
            // Convert.ToInt32 on a double rounds to the nearest integer with ties to even, so 42.5
            // shows as 42 and 43.5 as 44. Unlike the reduction slider, this one does not depend on
            // the deprecated flag.
            _ventilationLevelSlider = new HorizontalSliderCell
            {
                Value = Convert.ToInt32(minimumVentilationLevel),
                MinValue = _device.Device.DeviceType.GetMinimumVentilationLevel(),
                MaxValue = _device.Device.DeviceType.GetMaximumVentilationLevel(),
                Step = 1,
                LeftIconSource = "\uE94B",
                RightText = "{0}%",
                BackgroundColor = Colors.White,
                ShowSeparator = false,
                CommandValueChanged = CommandMinimumVentilationLevelChanged
            };
            
            // Subscribed here and again in OnAppearing; OnDisappearing removes the handler once.
            _ventilationLevelSlider.PropertyChanged += SliderOnPropertyChanged;

            breezeSettingsCells.AddRange(CreateCellsGroup(new List<BaseCell>
                    {
                       _ventilationLevelSlider
                    },
				    TxtVentilationLevelTitle,
                    false));

            GroupedListDescriptionCell descriptionCell = new GroupedListDescriptionCell
            {
                Description = TxtVentilationLevelDescription,
                HasSmallTopSpacing = true
            };
            breezeSettingsCells.Add(descriptionCell);
            
            return breezeSettingsCells;
        }

        private IEnumerable<BaseCell> CreateCo2SensorSetupCell()
        {
            // Tapping the button opens the sensor setup screen through
            // CommandNavigateToSensorSetup.
            GroupedListButtonCell cell = new GroupedListButtonCell
            {
                Title = TxtSensorSetup,
                Icon = "\uE95D",
                IconColor = SenseColors.BlueForeground,
                ShowRightArrow = true,
                CommandOnClick = CommandNavigateToSensorSetup
            };

            // The single button forms its own group with no title and no tall header.
            return CreateCellsGroup(new List<BaseCell>
                    {
                        cell
                    },
                showTallHeader: false);
        }

        /// <summary>
        /// While either slider is being dragged, list scrolling is switched off so the drag is not
        /// taken as a scroll; releasing it turns scrolling back on. Other property changes are
        /// ignored.
        /// </summary>
        private void SliderOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(HorizontalSlider.IsMovingProperty.PropertyName) && sender.Equals(_reductionLevelSlider))
            {
                IsScrollingAllowed = !_reductionLevelSlider.IsMoving;
            }
            else if (e.PropertyName.Equals(HorizontalSlider.IsMovingProperty.PropertyName) && sender.Equals(_ventilationLevelSlider))
            {
                IsScrollingAllowed = !_ventilationLevelSlider.IsMoving;
            }
        }
        
        /// <summary>
        /// Turns the picked time into "HH:mm" text by adding it to the default DateTime, so 22:30
        /// gives "22:30" in the invariant culture. It then makes the start picker disallow the
        /// chosen time.
        /// </summary>
        private void ApplyEndSilent(TimeSpan time)
        {
            DateTime dateTime = default(DateTime).Add(time);
            _newSilentSettings.SilentTimeOff = dateTime.ToString("HH:mm", CultureInfo.InvariantCulture);
            _startTimeCell.DisallowedTime = time;
        }

        /// <summary>
        /// Writes SilentTimeOn the same way, for example 7 hours 5 minutes becomes "07:05", then
        /// makes the end picker disallow this time.
        /// </summary>
        private void ApplyStartSilent(TimeSpan time)
        {
            DateTime dateTime = default(DateTime).Add(time);
            _newSilentSettings.SilentTimeOn = dateTime.ToString("HH:mm", CultureInfo.InvariantCulture);
            _endTimeCell.DisallowedTime = time;
        }

        private void OnSilentSystemToggled(bool? toggled)
        {
            // A null value from the command parameter is ignored, leaving both the settings copy
            // and the cells as they are.
            if (toggled == null)
            {
                return;
            }

            SetSilentSettingsEnabled(toggled.Value);
        }

        private void OnBreezeToggled(bool? toggled)
        {
            if (toggled == null)
            {
                return;
            }

            SetBreezeSettingsEnabled(toggled.Value);
        }

        private void OnSelectedTemperatureIndexChanged(int? index)
        {
            // Rejects null and any index outside the 31 values, such as -1 when the picker has no
            // selection, before indexing the list.
            if (index == null || index.Value < 0 || index.Value >= _temperatureValueRange.Count)
            {
                return;
            }
            
            // Stores the Celsius integer, not the displayed converted value: index 7 stores 22
            // whatever unit the picker shows.
            _newBreezeSettings.TempThreshold = _temperatureValueRange[index.Value];
        }

        private void OnReductionLevelChanged(int? value)
        {
            if (value == null)
            {
                return;
            }

            // Only the edited copy changes; the device is updated later by ExecuteUpdates.
            _newSilentSettings.Reduction = value.Value;
        }

        private void OnMinimumVentilationLevelChanged(int? value)
        {
            if (value == null)
            {
                return;
            }
            
            // Stored as a whole number; it stays pending until a save, and
            // MinimumVentilationLevelChanged compares it with the original.
            _newMinimumVentilationLevel = value.Value;
        }

        private Task OnNavigateToSensorSetupAsync()
        {
            NavigationParameters parameters = new NavigationParameters();
            // The sensor setup screen gets the device id and the current connection state; on back
            // navigation it returns the update delegate read in OnNavigatedTo.
            parameters.Add(NavigationUrlParameters.SelectedDeviceId, _device.Id);
            parameters.Add(NavigationUrlParameters.IsCo2SensorConnected, _isCo2SensorConnected);
            return NavigationService.NavigateAsync(NavigationUrls.SettingsVentilationSensorSetup, parameters);
        }

        private void SetSilentSettingsEnabled(bool enabled)
        {
            // Updates the edited copy together with the switch cell, both time pickers and the
            // reduction slider, so the controls follow the toggle.
            _newSilentSettings.Enable = enabled;
            _silentSystemCell.IsToggled = enabled;
            _startTimeCell.IsEnabled = enabled;
            _endTimeCell.IsEnabled = enabled;
            _reductionLevelSlider.IsEnabled = enabled;
        }

        private void SetBreezeSettingsEnabled(bool enabled)
        {
            // Updates the edited copy, the breeze switch and the threshold picker together.
            _newBreezeSettings.Enable = enabled;
            _breezeCell.IsToggled = enabled;
            _breezeTemperatureCell.IsEnabled = enabled;
        }

        private async Task<bool> UpdateSilentSettingsAsync(bool locUpdateSuccess)
        {
            if (SilentSettingsChanged())
            {
                // Sent only when the copy differs from the original; after success a fresh deep
                // copy becomes the original, so later edits to the copy do not alter it.
                var response = await _device.VentilationSetupManager.UpdateSilentSettingsAsync(_newSilentSettings);

                if (response.IsSuccess)
                {
                    _originalSilentSettings = _newSilentSettings.DeepCopyJson();
                }
                else
                {
                    // A failed response leaves the original unchanged, so the part still counts as
                    // changed and is sent again on the next save.
                    locUpdateSuccess = false;
                }
            }

            return locUpdateSuccess;
        }

        private async Task<bool> UpdateBreezeSettingsAsync(bool locUpdateSuccess)
        {
            if (BreezeSettingsChanged())
            {
                // Same pattern as the silent settings, but sent through
                // ICo2VentilationSetupManager.
                var response = await ((ICo2VentilationSetupManager)_device.VentilationSetupManager).SetBreezeSettingsAsync(_newBreezeSettings);

                if (response.IsSuccess)
                {
                    _originalBreezeSettings = _newBreezeSettings.DeepCopyJson();
                }
                else
                {
                    locUpdateSuccess = false;
                }
            }

            return locUpdateSuccess;
        }

        private async Task<bool> UpdateMinimumVentilationLevelAsync(bool locUpdateSuccess)
        {
            if (MinimumVentilationLevelChanged())
            {
                var response = await _device.VentilationSetupManager.SetMinimumVentilationLevelPercentageAsync(_newMinimumVentilationLevel);

                if (response.IsSuccess)
                {
                    // A plain double, so assigning the value is enough; no deep copy is needed.
                    _originalMinimumVentilationLevel = _newMinimumVentilationLevel;
                }
                else
                {
                    locUpdateSuccess = false;
                }
            }

            return locUpdateSuccess;
        }
        
        private List<CustomUnit> CreateCustomUnitsTemperature(IEnumerable<int> values)
        {
            List<CustomUnit> units = new List<CustomUnit>();
            // The preferred temperature type is read once and used to convert every value in the
            // range.
            Type preferredUnitType = _unitsManager.GetPreferredUnitTypeTemperature();

            foreach (var value in values)
            {
                // Each integer is treated as Celsius and converted to the preferred unit; the list
                // keeps the order of the input, so position i matches _temperatureValueRange[i].
                CustomUnit? unit = preferredUnitType.Cast((Ixdalin.Mobile.Sense.Logic.Models.Units.Temperature.Celsius)Convert.ToDouble(value, CultureInfo.InvariantCulture)) as CustomUnit;
                units.Add(unit);
            }

            return units;
        }
    }
}
