/*
 * Lets the user view and change a ventilation device's CO2 threshold and, on a HealthBoxGo, its
 * H2O sensitivity. InitializeAsync resolves the device from the navigation parameters, reads the
 * current values through the device's VentilationSetupManager and builds slider cells into Items.
 * Moving a slider only records the new value in a field, next to the unchanged original. Nothing
 * is sent to the device from this page itself: on back navigation OnNavigatedFrom gives the
 * previous page a changed flag and a delegate that writes the new values. The page lifecycle
 * attaches a handler that blocks list scrolling while a slider is being dragged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Graphics;
using Prism.Commands;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui;
using Ixdalin.Mobile.Core.Ui.Extensions;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Controls;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Devices.HealthboxGo.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models;
using Ixdalin.Mobile.Sense.Models.CellModels;
using System;
using System.ComponentModel;
using System.Windows.Input;
using Prism.AppModel;

namespace Ixdalin.Mobile.Sense.UI.Settings
{
    /// <summary>
    /// Prism calls InitializeAsync once when navigating here, then OnAppearing and OnDisappearing
    /// with page visibility, and OnNavigatedFrom when leaving.
    /// </summary>
    internal class SettingsVentilationSensorSetupViewModel : SettingsBaseViewModel, IPageLifecycleAware, IInitializeAsync, INavigationAware
    {
        private readonly IDeviceRepository _deviceRepository;
        /// <summary>
        /// Sorted sensitivity values; a value's position in this list is the H2O slider position
        /// that represents it, in both directions.
        /// </summary>
        private readonly IList<SensitivityEnum> _sensitivityEnumValues;

        /// <summary>
        /// Bounds of the CO2 slider per device type, picked by GetCo2Limits; the slider shows them
        /// with the ppm unit.
        /// </summary>
        private const int WavesCo2MinimumValue = 650;
        private const int WavesCo2MaximumValue = 2000;
        private const int HealthboxCo2MinimumValue = 500;
        private const int HealthboxCo2MaximumValue = 2000;

        private IDevice _device;
        private HorizontalSliderCell _co2ThresholdCell;
        private HorizontalSliderCell _h2oSensitivityCell;

        /// <summary>
        /// Original and new values start equal after loading and diverge only through the slider
        /// command; their inequality is what counts as a change. Without a CO2 sensor both stay 0,
        /// so no CO2 change is ever reported.
        /// </summary>
        private double _originalCo2MaxValue;
        private double _newCo2MaxValue;
        private bool _hasCo2Sensor;

        /// <summary>
        /// Before LoadH2oSensorData succeeds, both hold the enum's default, so no H2O change is
        /// reported.
        /// </summary>
        private SensitivityEnum _originalH2oSensitivityValue;
        private SensitivityEnum _newH2oSensitivityValue;

        public SettingsVentilationSensorSetupViewModel(ISettingsBaseViewModelDependencyContainer dependencyContainer, IDeviceRepository deviceRepository)
            : base(dependencyContainer)
        {
            _deviceRepository = deviceRepository;
            // Order() sorts by the enum's underlying numeric value, so slider position 0 is the
            // lowest-valued member.
            _sensitivityEnumValues = Enum.GetValues(typeof(SensitivityEnum)).Cast<SensitivityEnum>().Order().ToList();
            CommandCo2SliderValueChanged = new DelegateCommand<int?>(OnCo2SliderValueChanged);
            CommandH2oSliderValueChanged = new DelegateCommand<int?>(OnH2oSliderValueChanged);
            CommandClose = new LockedAsyncCommand(OnCloseAsync);
        }

        #region Properties

        public ICommand CommandCo2SliderValueChanged { get; set; }
        public ICommand CommandH2oSliderValueChanged { get; set; }
        public ICommand CommandClose { get; }

        public string TxtTitle => I18NManager.Translate("settings_co2_sensor_setup_title");
        public string TxtThresholdTitle => I18NManager.Translate("settings_co2_sensor_setup_threshold_title").ToUpper();
        public string TxtPpmUnit => I18NManager.Translate("settings_co2_sensor_setup_ppm_unit");
        public string TxtCo2Description => I18NManager.Translate("settings_co2_sensor_setup_description");
        public string TxtCo2 => I18NManager.Translate("dashboard_sensor_info_popup_co2_title");

        public string TxtH2oSensitivityTitle => I18NManager.Translate("settings_h2o_sensor_setup_sensitivity_title").ToUpper();
        public string TxtH2oDescription => I18NManager.Translate("settings_h2o_sensor_setup_description");
        public string TxtH2o => I18NManager.Translate("dashboard_sensor_info_popup_h2o_title");
        public string TxtHigh => I18NManager.Translate("settings_h2o_sensor_setup_description_high");
        public string TxtStandard => I18NManager.Translate("settings_h2o_sensor_setup_description_standard");
        public string TxtLow => I18NManager.Translate("settings_h2o_sensor_setup_description_low");

        public string TxtEmptyListMessage => I18NManager.Translate("settings_so2_sensor_setup_empty_list_message");

        #endregion
        #region Public Methods
        public async Task InitializeAsync(INavigationParameters parameters)
        {
            var deviceId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
            _device = _deviceRepository.GetDeviceById(deviceId);
            _hasCo2Sensor = parameters.GetValue<bool>(NavigationUrlParameters.IsCo2SensorConnected);

            // An unknown id leaves no cells to build; the cell fields stay null, which the
            // null-conditional calls in OnAppearing and OnDisappearing rely on.
            if (_device == null)
            {
                HandleError(null, "E9000");
                IsEmptyList = true;
                return;
            }

            // CreateItemsAsync throws NotSupportedException for device types other than
            // HealthBoxGo and Waves.
            await ExecuteSafelyAsync(CreateItemsAsync);
        }

        public void OnAppearing()
        {
            // Cells exist only after CreateItemsAsync has built them, so these calls do nothing if
            // loading failed or the device was not found.
            _co2ThresholdCell?.AddPropertyChanged(SliderOnPropertyChanged);
            _h2oSensitivityCell?.AddPropertyChanged(SliderOnPropertyChanged);
        }

        public void OnDisappearing()
        {
            _co2ThresholdCell?.RemovePropertyChanged(SliderOnPropertyChanged);
            _h2oSensitivityCell?.RemovePropertyChanged(SliderOnPropertyChanged);
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Only a back navigation hands results to the previous page; other departures leave
            // any slider changes unsent.
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                parameters.Add(NavigationUrlParameters.ShouldUpdateSensors, ValuesChanged());
                // The write is deferred: the receiving page decides whether to invoke it, and it
                // reads the new-value fields at call time, not at this moment.
                parameters.Add(NavigationUrlParameters.UpdateSensors, new Func<Task<Response>>(UpdateSensorValues));
            }
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }
        #endregion

        #region Private Methods
        private bool ValuesChanged()
        {
            return Co2ValueChanged() || H2oValueChanged();
        }

        /// <summary>
        /// Writes CO2 first and returns its failed response at once, skipping H2O. H2O is written
        /// only for a HealthBoxGo. If nothing changed the result is null, so callers must handle
        /// null. Example: CO2 unchanged and H2O changed on a HealthBoxGo returns the H2O response.
        /// </summary>
        private async Task<Response> UpdateSensorValues()
        {
            Response response = null;

            if (Co2ValueChanged())
            {
                response = await _device.VentilationSetupManager.SetCo2MaxValueAsync((int)_newCo2MaxValue);

                if (!response.IsSuccess)
                {
                    return response;
                }
            }

            if (H2oValueChanged() && _device.Device.DeviceType == DeviceType.HealthBoxGo)
            {
                response = await ((IHealthboxGoVentilationSetupManager)_device.VentilationSetupManager)
                    .SetH2oSensitivityAsync(_newH2oSensitivityValue);
            }

            return response;
        }

        private bool Co2ValueChanged()
        {
            // Exact comparison of doubles is reliable here because both sides only ever receive
            // whole numbers.
            return _originalCo2MaxValue != _newCo2MaxValue;
        }

        private bool H2oValueChanged()
        {
            return _originalH2oSensitivityValue != _newH2oSensitivityValue;
        }

        /// <summary>
        /// Dispatches on device type: HealthBoxGo loads CO2 and H2O, Waves loads CO2 only.
        /// </summary>
        private async Task CreateItemsAsync()
        {
            switch (_device.Device.DeviceType)
            {
                case DeviceType.HealthBoxGo:
                    {
                        await InitializeHealthboxItems();
                        break;
                    }
                case DeviceType.Waves:
                    {
                        await InitializeWavesItems();
                        break;
                    }
                default:
                    {
                        throw new NotSupportedException("DeviceType is not yet supported.");
                    }
            }
        }

        private async Task InitializeWavesItems()
        {
            var loaded = await LoadCo2SensorData();
            if (!loaded)
            {
                return;
            }

            // Cells are replaced only after loading succeeded; on failure the load methods have
            // already set the error state and the empty-list flag.
            Items.ReplaceWith(CreateWavesItems());
        }

        private async Task InitializeHealthboxItems()
        {
            var loaded = await LoadCo2SensorData();
            if (!loaded)
            {
                return;
            }

            loaded = await LoadH2oSensorData();
            if (!loaded)
            {
                return;
            }

            // The H2O section is always built for a HealthBoxGo; the CO2 section is added only
            // when a CO2 sensor is reported connected.
            Items.ReplaceWith(CreateHealthboxGoItems(_hasCo2Sensor));
        }

        private async Task<bool> LoadCo2SensorData()
        {
            // Without a CO2 sensor there is nothing to load, so this counts as success and the
            // fields keep 0.
            if (!_hasCo2Sensor)
            {
                return true;
            }

            // Load the original CO2 Sensor value.
            var co2MaxValue = await _device.VentilationSetupManager.GetCo2MaxValueAsync();
            // A reported value of 0 is treated as a failure just like an unsuccessful response.
            if (!co2MaxValue.IsSuccess || co2MaxValue.Result == 0)
            {
                HandleError(null, responses: co2MaxValue);
                IsEmptyList = true;
                return false;
            }

            _originalCo2MaxValue = co2MaxValue.Result;
            _newCo2MaxValue = co2MaxValue.Result;
            return true;
        }

        private async Task<bool> LoadH2oSensorData()
        {
            // Load the original H2O Sensor value.
            var h2oValue = await ((IHealthboxGoVentilationSetupManager)_device.VentilationSetupManager)
                .GetH2oSensitivityAsync();
            // On failure the original and new H2O values keep their defaults and no cells are
            // built.
            if (!h2oValue.IsSuccess)
            {
                HandleError(null, responses: h2oValue);
                IsEmptyList = true;
                return false;
            }
            _originalH2oSensitivityValue = h2oValue.Result;
            _newH2oSensitivityValue = h2oValue.Result;

            return true;
        }

        private List<BaseCell> CreateWavesItems()
        {
            return CreateCo2Items(DeviceType.Waves);
        }

        private List<BaseCell> CreateHealthboxGoItems(bool hasCo2Sensor)
        {
            var items = new List<BaseCell>();

            if (hasCo2Sensor)
            {
                // Add all the cells needed to select the CO2.
                var co2Cells = CreateCo2Items(DeviceType.HealthBoxGo);
                items.AddRange(co2Cells);
            }

            // Pairs each slider position with the label of the sensitivity at that position, for
            // the marks under the slider.
            var bottomLabels = _sensitivityEnumValues.Select(i =>
                    new ValueTuple<int, string>(_sensitivityEnumValues.IndexOf(i),
                        GetSensitivityLabel(i)))
                .ToList();

            // Range(1, Count - 1) yields 1 through Count - 1, Skip(0) removes nothing, and
            // SkipLast(1) drops the last, leaving only the inner positions. With three
            // sensitivities: Range gives [1, 2] and SkipLast leaves [1], so one dot sits in the
            // middle.
            var iteratedIndexes = Enumerable.Range(1, _sensitivityEnumValues.Count - 1)
                .Skip(0)
                .SkipLast(1)
                .ToList();

            // The slider works in list positions from 0 to Count - 1 with step 1; the command maps
            // a position back to an enum value.
            _h2oSensitivityCell = new HorizontalSliderCell
            {
                HeightRequest = 64,
                Value = _sensitivityEnumValues.IndexOf(_originalH2oSensitivityValue),
                MinValue = 0,
                MaxValue = _sensitivityEnumValues.Count - 1,
                Step = 1,
                DotsPositions = iteratedIndexes,
                LeftText = TxtH2o,
                RightText = GetSensitivityLabel(_originalH2oSensitivityValue),
                BackgroundColor = Colors.White,
                ShowSeparator = false,
                BottomLabels = bottomLabels,
                ShowStepsAsValue = true,
                CommandValueChanged = CommandH2oSliderValueChanged
            };
            // Subscribed right at creation, so drag tracking works before OnAppearing runs.
            _h2oSensitivityCell.PropertyChanged += SliderOnPropertyChanged;

            var groupedCells = CreateCellsGroup(new List<BaseCell>
                {
                    _h2oSensitivityCell
                },
                TxtH2oSensitivityTitle, false, true, false, true);

            items.AddRange(groupedCells);

            var descriptionCell = new GroupedListDescriptionCell
            {
                Description = TxtH2oDescription,
                HasSmallTopSpacing = true,
            };

            items.Add(descriptionCell);
            return items;
        }

        private List<BaseCell> CreateCo2Items(DeviceType type)
        {
            var items = new List<BaseCell>();

            // Create the ThresholdCell.
            var (co2MinimumValue, co2MaximumValue) = GetCo2Limits(type);
            // Moves in steps of 50 between the device's limits. Convert.ToInt32 rounds the stored
            // double, which already holds a whole number. RightText is a format string with a {0}
            // placeholder followed by the unit.
            _co2ThresholdCell = new HorizontalSliderCell
            {
                Value = Convert.ToInt32(_originalCo2MaxValue),
                MinValue = co2MinimumValue,
                MaxValue = co2MaximumValue,
                Step = 50,
                LeftText = TxtCo2,
                RightText = "{0} " + TxtPpmUnit,
                BackgroundColor = Colors.White,
                ShowSeparator = false,
                CommandValueChanged = CommandCo2SliderValueChanged
            };
            _co2ThresholdCell.PropertyChanged += SliderOnPropertyChanged;

            var cells = CreateCellsGroup(new List<BaseCell>
            {
                _co2ThresholdCell
            },
            TxtThresholdTitle, false, true, false, true);
            items.AddRange(cells);

            var co2DescriptionCell = new GroupedListDescriptionCell
            {
                Description = TxtCo2Description,
                HasSmallTopSpacing = true,
            };

            items.Add(co2DescriptionCell);

            return items;
        }

        /// <summary>
        /// Both sliders share this handler; the sender check picks the cell whose IsMoving flag
        /// drives the page's scroll lock, so a drag is not taken over by list scrolling.
        /// </summary>
        private void SliderOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(HorizontalSlider.IsMovingProperty.PropertyName) && sender == _co2ThresholdCell)
            {
                IsScrollingAllowed = !_co2ThresholdCell.IsMoving;
            }

            if (e.PropertyName.Equals(HorizontalSlider.IsMovingProperty.PropertyName) && sender == _h2oSensitivityCell)
            {
                IsScrollingAllowed = !_h2oSensitivityCell.IsMoving;
            }
        }

        /// <summary>
        /// A null value leaves the previous new value in place.
        /// </summary>
        private void OnCo2SliderValueChanged(int? newValue)
        {
            if (newValue.HasValue)
            {
                _newCo2MaxValue = newValue.Value;
            }
        }

        private void OnH2oSliderValueChanged(int? newValue)
        {
            if (newValue.HasValue)
            {
                // Uses the slider position as an index into the sorted list; positions stay within
                // 0 to Count - 1 through the cell's MinValue and MaxValue.
                _newH2oSensitivityValue = _sensitivityEnumValues[newValue.Value];
            }
        }

        private async Task OnCloseAsync()
        {
            // Prism reports this as a Back navigation, so OnNavigatedFrom then passes on the
            // pending changes.
            await NavigationService.GoBackAsync();
        }

        /// <summary>
        /// Returns minimum and maximum: 650 and 2000 for Waves, 500 and 2000 for HealthBoxGo.
        /// </summary>
        private (int, int) GetCo2Limits(DeviceType type)
        {
            return type switch
            {
                DeviceType.Waves => new(WavesCo2MinimumValue, WavesCo2MaximumValue),
                DeviceType.HealthBoxGo => new(HealthboxCo2MinimumValue, HealthboxCo2MaximumValue),
                _ => throw new NotSupportedException($"{type} is not yet supported"),
            };
        }

        /// <summary>
        /// Called for every enum member when building the bottom labels, so any member other than
        /// these three makes building the H2O section throw.
        /// </summary>
        private string GetSensitivityLabel(SensitivityEnum sensitivity)
        {
            return sensitivity switch
            {
                SensitivityEnum.Low => TxtLow,
                SensitivityEnum.Standard => TxtStandard,
                SensitivityEnum.High => TxtHigh,
                _ => throw new NotSupportedException("sensitivity is not yet supported.")
            };
        }
        #endregion
    }
}
