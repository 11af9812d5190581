/*
 * Builds a settings screen where the user picks units for flow rate, pressure, area, temperature
 * and clock format, and saves each choice as soon as it is tapped. Initialize reads the stored
 * preferences and the registered devices, then builds one group of selectable cells per unit kind.
 * The flow rate and pressure groups appear only when a Waves device exists, and the area group
 * only when a Sense device exists; temperature and clock always appear. Each cell carries its enum
 * value as a command parameter, and the group's command passes that value with the matching group
 * list to OnChangeUnit, which moves the selection mark, updates the shared _unitSettings and saves
 * it. Initialize must run before any command fires, since the cell factories and OnChangeUnit read
 * the state it fills.
 */
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Extensions;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Models.Units;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sdk.Core.Models;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Input;

namespace Ixdalin.Mobile.Sense.UI.Settings
{
    /// <summary>
    /// Implements Prism's IInitialize, so Initialize receives the navigation parameters when the
    /// page is navigated to; the parameters themselves are not read.
    /// </summary>
    internal class SettingsChangeUnitsViewModel : SettingsBaseViewModel, IInitialize
    {
        public SettingsChangeUnitsViewModel(ISettingsBaseViewModelDependencyContainer dependencyContainer,
                                            IUnitsManager unitsManager,
                                            IDeviceRepository deviceRepository) : base(dependencyContainer)
        {
            _unitsManager = unitsManager;
            _deviceRepository = deviceRepository;

            // Each lambda reads its group field when the command runs, not when it is built here,
            // so it sees the list Initialize assigns later. If a group was never built, for
            // example _flowrateGroup when no Waves device exists, the field is still null and
            // OnChangeUnit returns without changing anything.
            CommandChangeFlowrate = new LockedCommand<object>((x) => OnChangeUnit(x, _flowrateGroup));
            CommandChangePressure = new LockedCommand<object>((x) => OnChangeUnit(x, _pressureGroup));
            CommandChangeTemperature = new LockedCommand<object>((x) => OnChangeUnit(x, _temperatureGroup));
            CommandChangeClock = new LockedCommand<object>((x) => OnChangeUnit(x, _clockGroup));
            CommandChangeArea = new LockedCommand<object>((x) => OnChangeUnit(x, _areaGroup));
        }

        #region Commands

        public ICommand CommandChangeFlowrate { get; }
        public ICommand CommandChangePressure { get; }
        public ICommand CommandChangeTemperature { get; }
        public ICommand CommandChangeClock { get; }
        public ICommand CommandChangeArea { get; }

        #endregion

        #region Strings

        /// <summary>
        /// Every getter translates again on each read. The group header titles are upper-cased,
        /// while the option labels keep the casing of their translation.
        /// </summary>
        public string TxtTitle => I18NManager.Translate("settings_app_units_title");
        public string TxtFlowrateTitle => I18NManager.Translate("settings_app_units_flowrate_title").ToUpper();
        public string TxtPressureTitle => I18NManager.Translate("settings_app_units_pressure_title").ToUpper();
        public string TxtTemperatureTitle => I18NManager.Translate("settings_app_units_temperature_title").ToUpper();
        public string TxtClockTitle => I18NManager.Translate("settings_app_units_clock_title").ToUpper();
        public string TxtAreaTitle => I18NManager.Translate("settings_app_units_area_title").ToUpper();
        public string TxtFlowrateCubicMeters => I18NManager.Translate("settings_app_units_flowrate_cubic_meters");
        public string TxtFlowrateLiters => I18NManager.Translate("settings_app_units_flowrate_liters");
        public string TxtFlowrateCubicFeet => I18NManager.Translate("settings_app_units_flowrate_cubic_feet");
        public string TxtPressurePascal => I18NManager.Translate("settings_app_units_pressure_pascal");
        public string TxtPressureWaterColumn => I18NManager.Translate("settings_app_units_pressure_inch_water_column");
        public string TxtTemperatureCelsius => I18NManager.Translate("settings_app_units_temperature_celsius");
        public string TxtTemperatureFahrenheit => I18NManager.Translate("settings_app_units_temperature_fahrenheit");
        public string TxtClock24Hours => I18NManager.Translate("settings_app_units_clock_24_hours");
        public string TxtClockAmPm => I18NManager.Translate("settings_app_units_clock_am_pm");
        public string TxtAreaSquareMeters => I18NManager.Translate("settings_app_units_square_meters");
        public string TxtAreaSquareFeet => I18NManager.Translate("settings_app_units_square_feet");

        #endregion

        #region Public Methods

        public void Initialize(INavigationParameters parameters)
        {
            // Must be loaded before any Create*Items call, because each cell's initial IsSelected
            // is compared against these stored preferences.
            _unitSettings = _unitsManager.GetUnitPreferences();

            var devices = _deviceRepository.GetAllDevices();

            List<BaseCell> cells = new();

            // Groups are shown only for device types that are present. Example: with only Sense
            // devices the list holds area, temperature and clock; with no devices it holds only
            // temperature and clock.
            if (devices.Any(x => x.Device.DeviceType == DeviceType.Waves))
            {
                // Each group list is kept in a field as well as added to cells, because the
                // matching command later needs the same cell instances to move the selection mark.
                _flowrateGroup = CreateCellsGroup(CreateFlowrateItems(), TxtFlowrateTitle, showHeaderSeparator: false);
                cells.AddRange(_flowrateGroup);

                _pressureGroup = CreateCellsGroup(CreatePressureItems(), TxtPressureTitle, showHeaderSeparator: false);
                cells.AddRange(_pressureGroup);
            }

            if(devices.Any(x => x.Device.DeviceType == DeviceType.Sense))
            {
                _areaGroup = CreateCellsGroup(CreateAreaItems(), TxtAreaTitle, showHeaderSeparator: false);
                cells.AddRange(_areaGroup);
            }

            // The order of the AddRange calls sets the on-screen order: flow rate, pressure, area,
            // temperature, then clock.
            _temperatureGroup = CreateCellsGroup(CreateTemperatureItems(), TxtTemperatureTitle, showHeaderSeparator: false);
            cells.AddRange(_temperatureGroup);


            _clockGroup = CreateCellsGroup(CreateClockItems(), TxtClockTitle, showHeaderSeparator: false);
            cells.AddRange(_clockGroup);

            // The whole list is swapped in one call. Calling Initialize again rebuilds every group
            // from the saved preferences and reassigns the group fields.
            Items.ReplaceWith(cells);
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Each option cell stores its enum value as CommandOnClickParameter, which OnChangeUnit
        /// later uses to find the tapped cell and to pick which setting to update. A cell is
        /// preselected when its value equals the stored setting. Only the last cell in the group
        /// turns its separator off, so no line is drawn after the group's final row.
        /// </summary>
        private List<BaseCell> CreateFlowrateItems()
        {
            GroupedListButtonCell cellFlowrateCubicMeters = new()
            {
                Title = TxtFlowrateCubicMeters,
                CommandOnClick = CommandChangeFlowrate,
                CommandOnClickParameter = FlowrateEnum.CubicMeterPerHour,
                ShowSeparator = true,
                ShowRightArrow = false,
                IsSelected = _unitSettings.Flowrate == FlowrateEnum.CubicMeterPerHour
            };

            GroupedListButtonCell cellFlowrateLiters = new()
            {
                Title = TxtFlowrateLiters,
                CommandOnClick = CommandChangeFlowrate,
                CommandOnClickParameter = FlowrateEnum.LiterPerSecond,
                ShowSeparator = true,
                ShowRightArrow = false,
                IsSelected = _unitSettings.Flowrate == FlowrateEnum.LiterPerSecond
            };

            GroupedListButtonCell cellFlowrateCubicFeet = new()
            {
                Title = TxtFlowrateCubicFeet,
                CommandOnClick = CommandChangeFlowrate,
                CommandOnClickParameter = FlowrateEnum.CubicFeetPerMinute,
                ShowSeparator = false,
                ShowRightArrow = false,
                IsSelected = _unitSettings.Flowrate == FlowrateEnum.CubicFeetPerMinute
            };

            return new List<BaseCell>() { cellFlowrateCubicMeters, cellFlowrateLiters, cellFlowrateCubicFeet};
        }

        /// <summary>
        /// Same pattern as the flow rate group with two options; the water column cell is last and
        /// hides its separator.
        /// </summary>
        private List<BaseCell> CreatePressureItems()
        {
            GroupedListButtonCell cellPressurePascal = new()
            {
                Title = TxtPressurePascal,
                CommandOnClick = CommandChangePressure,
                CommandOnClickParameter = PressureEnum.Pascal,
                ShowSeparator = true,
                ShowRightArrow = false,
                IsSelected = _unitSettings.Pressure == PressureEnum.Pascal
            };

            GroupedListButtonCell cellPressureInchWaterColumn = new()
            {
                Title = TxtPressureWaterColumn,
                CommandOnClick = CommandChangePressure,
                CommandOnClickParameter = PressureEnum.WaterColumn,
                ShowSeparator = false,
                ShowRightArrow = false,
                IsSelected = _unitSettings.Pressure == PressureEnum.WaterColumn
            };

            return new List<BaseCell>() { cellPressurePascal, cellPressureInchWaterColumn };
        }

        /// <summary>
        /// Two options, Celsius and Fahrenheit, both routed through CommandChangeTemperature so a
        /// tap reaches OnChangeUnit with _temperatureGroup.
        /// </summary>
        private List<BaseCell> CreateTemperatureItems()
        {
            GroupedListButtonCell cellTemperatureCelsius = new()
            {
                Title = TxtTemperatureCelsius,
                CommandOnClick = CommandChangeTemperature,
                CommandOnClickParameter = TemperatureEnum.Celsius,
                ShowSeparator = true,
                ShowRightArrow = false,
                IsSelected = _unitSettings.Temperature == TemperatureEnum.Celsius
            };

            GroupedListButtonCell cellTemperatureFahrenheit = new()
            {
                Title = TxtTemperatureFahrenheit,
                CommandOnClick = CommandChangeTemperature,
                CommandOnClickParameter = TemperatureEnum.Fahrenheit,
                ShowSeparator = false,
                ShowRightArrow = false,
                IsSelected = _unitSettings.Temperature == TemperatureEnum.Fahrenheit
            };

            return new List<BaseCell>() { cellTemperatureCelsius, cellTemperatureFahrenheit };
        }

        /// <summary>
        /// Two options for area; both cells are bound to CommandChangeArea and _unitSettings.Area.
        /// </summary>
        private List<BaseCell> CreateAreaItems()
        {
            GroupedListButtonCell cellAreaSquareMeters = new()
            {
                Title = TxtAreaSquareMeters,
                CommandOnClick = CommandChangeArea,
                CommandOnClickParameter = AreaEnum.SquareMeters,
                ShowSeparator = true,
                ShowRightArrow = false,
                IsSelected = _unitSettings.Area == AreaEnum.SquareMeters
            };

            GroupedListButtonCell cellAreaSquareFeet = new()
            {
                Title = TxtAreaSquareFeet,
                CommandOnClick = CommandChangeArea,
                CommandOnClickParameter = AreaEnum.SquareFeet,
                ShowSeparator = true,
                ShowRightArrow = false,
                IsSelected = _unitSettings.Area == AreaEnum.SquareFeet
            };

            return new List<BaseCell>() { cellAreaSquareMeters, cellAreaSquareFeet };
        }

        /// <summary>
        /// Two clock formats; the 24-hour cell comes first and the AM/PM cell is last in the group.
        /// </summary>
        private List<BaseCell> CreateClockItems()
        {
            GroupedListButtonCell cellClock24Hours = new()
            {
                Title = TxtClock24Hours,
                CommandOnClick = CommandChangeClock,
                CommandOnClickParameter = ClockEnum.Hour24,
                ShowSeparator = true,
                ShowRightArrow = false,
                IsSelected = _unitSettings.Clock == ClockEnum.Hour24
            };

            GroupedListButtonCell cellClockAmPm = new()
            {
                Title = TxtClockAmPm,
                CommandOnClick = CommandChangeClock,
                CommandOnClickParameter = ClockEnum.AM_PM,
                ShowSeparator = false,
                ShowRightArrow = false,
                IsSelected = _unitSettings.Clock == ClockEnum.AM_PM
            };

            return new List<BaseCell>() { cellClock24Hours, cellClockAmPm };
        }

        /// <summary>
        /// Handles a tap on any unit option. First it clears IsSelected on every button cell of the
        /// given group, then sets it on the cell whose parameter matches newValue, so the group
        /// ends with a single mark. OfType restricts both steps to button cells, leaving any other
        /// cell in the list untouched. A null value or a group that was never built ends the call
        /// with no change.
        /// </summary>
        private void OnChangeUnit(object newValue, List<BaseCell> unitGroup)
        {
            if (newValue == null || unitGroup == null)
                return;

            unitGroup.OfType<GroupedListButtonCell>().ForEach((x) => x.IsSelected = false);
            unitGroup.OfType<GroupedListButtonCell>().First(x => x.CommandOnClickParameter == newValue).IsSelected = true;

            // The runtime type of the enum value decides which property of the settings to
            // overwrite. Example: a tap on the Fahrenheit cell passes TemperatureEnum.Fahrenheit,
            // which matches the temperature case. A value of any other type throws
            // NotSupportedException, and because this switch runs after the selection marks were
            // moved, the on-screen mark has already changed by then.
            switch (newValue)
            {
                case FlowrateEnum flowrate:
                    _unitSettings.Flowrate = flowrate;
                    break;

                case PressureEnum pressure:
                    _unitSettings.Pressure = pressure;
                    break;

                case TemperatureEnum temperature:
                    _unitSettings.Temperature = temperature;
                    break;

                case ClockEnum clock:
                    _unitSettings.Clock = clock;
                    break;
                case AreaEnum area:
                    _unitSettings.Area = area;
                    break;

                default:
                    throw new NotSupportedException();
            }

            // The whole settings object is saved after every single change, so each tap takes
            // effect at once and leaving the page needs no separate save step.
            _unitsManager.SaveUnitPreferences(_unitSettings);
        }

        #endregion

        #region Private fields

        private readonly IUnitsManager _unitsManager;
        private readonly IDeviceRepository _deviceRepository;
        /// <summary>
        /// Read from the units manager in Initialize and then changed in place by OnChangeUnit
        /// before each save, so the factories and later taps all work on this one object.
        /// </summary>
        private UnitSettings _unitSettings;
        /// <summary>
        /// The group fields stay null for the groups whose device type is absent; each one is
        /// reassigned on every Initialize call.
        /// </summary>
        private List<BaseCell> _flowrateGroup;
        private List<BaseCell> _pressureGroup;
        private List<BaseCell> _temperatureGroup;
        private List<BaseCell> _clockGroup;
        private List<BaseCell> _areaGroup;

        #endregion
    }
}
