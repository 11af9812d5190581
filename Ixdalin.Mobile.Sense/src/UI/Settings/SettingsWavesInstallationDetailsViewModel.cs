/*
 * Shows a device's installation details on a settings page and lets the user change its nominal
 * flowrate, zone name and zone icon. InitializeAsync loads unit preferences and the device by id.
 * It then fetches the device name, installation details and calibration status and builds grouped
 * list cells from them. Each editable value is kept as an original and a new copy: the slider and
 * the change-zone page's back-navigation result update the new copy, ValuesChanged compares the
 * pairs, and ExecuteUpdates writes only the differing values to the device. The cells are kept in
 * fields, so every later handler depends on InitializeAsync having built them first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Graphics;
using Prism.AppModel;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Common;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Extensions;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Units;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Controls;
using Ixdalin.Mobile.Sense.Logic.Mappers;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Devices.Waves.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Utils;

namespace Ixdalin.Mobile.Sense.UI.Settings;

/// <summary>
/// Implements Prism's navigation and page lifecycle interfaces so it receives start-up parameters,
/// back-navigation results from the change-zone page, and appear and disappear events.
/// </summary>
internal class SettingsWavesInstallationDetailsViewModel : SettingsBaseViewModelTrackChanges, INavigationAware, INavigatedAware, IInitializeAsync, IPageLifecycleAware
{
    private readonly IUnitsManager _unitsManager;
    private readonly IDeviceRepository _deviceRepository;
    private readonly ICodeListManager _codeListManager;
    
    /// <summary>
    /// Fraction of the calibrated maximum flowrate used as the slider's lowest value, e.g. 0.15 ×
    /// 120 gives 18.
    /// </summary>
    private const double MinimumFlowRatePercentage = 0.15;
    /// <summary>
    /// Treated as cubic metres per hour when the slider is built, then converted into the user's
    /// preferred flowrate unit.
    /// </summary>
    private const int MaximumFlowrateInCm3 = 90;

    /// <summary>
    /// Set in InitializeAsync. Cell building and all writes go through this device's
    /// installation-details and calibration managers.
    /// </summary>
    private IDevice _device;

    private List<BaseCell> _installationDetailsGroup;
    /// <summary>
    /// These cells are kept as fields so later handlers can update, insert or remove them after
    /// Items has been filled.
    /// </summary>
    private RoomTypeCell _roomTypeCell;
    private GroupedListButtonCell _nominalFlowrateCell;
    private HorizontalSliderCell _flowrateSliderCell;
    private GroupedListDescriptionCell _flowrateMaxValueExceededCell;

    /// <summary>
    /// Read at the start of InitializeAsync. Until then FlowrateUnit and PressureUnit pass a null
    /// key to Translate.
    /// </summary>
    private UnitSettings _unitSettings;
    /// <summary>
    /// Each original/new pair starts equal after loading. A difference between the two is what
    /// ValuesChanged reports and what ExecuteUpdates sends.
    /// </summary>
    private string _originalDeviceIcon;
    private string _newDeviceIcon;
    private string _originalDeviceName;
    private string _newDeviceName;
    private double _originalNominalFlowrate;
    private double _newNominalFlowrate;
    /// <summary>
    /// Taken from the calibration result and only displayed, never edited.
    /// </summary>
    private double _pressure;

    public SettingsWavesInstallationDetailsViewModel(
        ISettingsBaseViewModelDependencyContainer dependencyContainer,
        IUnitsManager unitsManager,
        IDeviceRepository deviceRepository,
        ICodeListManager codeListManager) : base(dependencyContainer)
    {
        _unitsManager = unitsManager;
        _deviceRepository = deviceRepository;
        _codeListManager = codeListManager;
        
        // The handlers take nullable parameters and ignore a null value, so a command fired
        // without a parameter does nothing.
        CommandPersonaliseZoneId = new LockedAsyncCommand<Guid?>(OnPersonaliseZoneIDAsync);
        CommandExpandNominalFlowrate = new LockedCommand(OnExpandNominalFlowrate);
        CommandFlowrateValueChanged = new DelegateCommand<int?>(OnFlowrateValueChanged);
        CommandMaxAchievableFlowrateExceeded = new DelegateCommand<bool?>(OnMaxAchievableFlowrateExceeded);
    }

    #region Commands

    public ICommand CommandPersonaliseZoneId { get; }
    public ICommand CommandExpandNominalFlowrate { get; }
    public ICommand CommandFlowrateValueChanged { get; }
    public ICommand CommandMaxAchievableFlowrateExceeded { get; }

    #endregion

    public string TxtTitle => I18NManager.Translate("settings_device_details_installation_details");
    public string TxtPersonaliseZoneId => I18NManager.Translate("settings_installation_details_personalise_zone_id");
    public string TxtNominalFlow => I18NManager.Translate("settings_installation_details_nominal_flow");
    public string TxtNominalFlowExceeded => I18NManager.Translate("settings_installation_details_nominal_flow_exceeded");
    public string TxtCountry => I18NManager.Translate("settings_installation_details_country");
    public string TxtRoom => I18NManager.Translate("settings_installation_details_room");
    public string TxtTotalPressure => I18NManager.Translate("settings_installation_details_total_pressure");
    public string TxtDeviceType => I18NManager.Translate("settings_installation_details_device_type");
    public string TxtWarrantyNumber => I18NManager.Translate("settings_installation_details_warranty_number");
    public string TxtFirmwareVersion => I18NManager.Translate("settings_installation_details_firmware_version");
    public string FlowrateUnit => I18NManager.Translate(_unitSettings?.Flowrate.GetUnitTranslationKey());
    public string PressureUnit => I18NManager.Translate(_unitSettings?.Pressure.GetUnitTranslationKey());
    /// <summary>
    /// "0.##" keeps up to two decimals and drops trailing zeros, so 42.50 shows as "42.5" and 42.0
    /// as "42", followed by the unit.
    /// </summary>
    public string TxtFlowrateDescription => $@"{_newNominalFlowrate:0.##} {FlowrateUnit}";
    public string TxtPressureDescription => $@"{_pressure} {PressureUnit}";
    public string TxtEmptyListMessage => I18NManager.Translate("settings_waves_installation_details_empty_list_message");

    #region INavigationServiceHandlers

    /// <summary>
    /// Unit settings are loaded before the cells because the flowrate and pressure texts built in
    /// CreateItemsAsync read them.
    /// </summary>
    public async Task InitializeAsync(INavigationParameters parameters)
    {
        _unitSettings = _unitsManager.GetUnitPreferences();

        // Get Device
        var deviceId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
        _device = _deviceRepository.GetDeviceById(deviceId);
        
        // With no device, no cells are built and every cell field stays null. The null-conditional
        // calls in the lifecycle handlers rely on that.
        if (_device is null)
        {
            HandleError(null, "E9000");
            IsEmptyList = true;
            return;
        }
        
        await ExecuteSafelyAsync(CreateItemsAsync);
    }
    
    /// <summary>
    /// The current room name is passed on so the next page can show it. It is null if the cells
    /// were never built.
    /// </summary>
    public void OnNavigatedFrom(INavigationParameters parameters) 
    {
        // Add RoomName as parameter in case navigating to change zone
        parameters.Add(NavigationUrlParameters.DeviceName, _roomTypeCell?.RoomName);
    }

    public void OnNavigatedTo(INavigationParameters parameters)
    {
        // Only a back navigation carries a change-zone result. Storing it in _newDeviceName and
        // _newDeviceIcon makes the name and icon comparisons report a pending edit.
        if (parameters.GetNavigationMode() == NavigationMode.Back && _roomTypeCell is not null)
        {
            // Gets the result from settings change zone
            _newDeviceName = parameters.GetValue<string>(NavigationUrlParameters.DeviceName);
            _roomTypeCell.RoomName = _newDeviceName;
            
            _newDeviceIcon = parameters.GetValue<string>(NavigationUrlParameters.RoomIconString);
            _roomTypeCell.RoomIconString = _newDeviceIcon;
        }
    }

    public void OnAppearing()
    {
        // The slider cell is only subscribed once CreateItemsAsync has built it.
        // It is null when the device was missing or loading failed.
        _flowrateSliderCell?.AddPropertyChanged(SliderOnPropertyChanged);
    }

    public void OnDisappearing()
    {
        _flowrateSliderCell?.RemovePropertyChanged(SliderOnPropertyChanged);
    }

    #endregion

    #region Overrides

    /// <summary>
    /// The three writes are independent: each is tried even if an earlier one failed. Only a
    /// successful write copies its new value into the original, so a later call resends just the
    /// failures. For example, if the flowrate write fails and the name write succeeds, this returns
    /// false and the next call sends only the flowrate.
    /// </summary>
    protected override async Task<bool> ExecuteUpdates()
    {
        var updateSuccess = true;

        if (NominalFlowrateChanged())
        {
            // The explicit cast throws if the device's installation-details manager is not the
            // Waves-specific one.
            var response = await ((IWavesInstallationDetailsManager)_device.InstallationDetailsManager).SetNominalFlowRate(_newNominalFlowrate);

            if (response.IsSuccess)
            {
                _originalNominalFlowrate = _newNominalFlowrate;
        
                _nominalFlowrateCell.Subtitle = TxtFlowrateDescription;    
            }
            else
            {
                updateSuccess = false;
            }
        }

        if (DeviceNameChanged())
        {
            var response = await _device.InstallationDetailsManager.UpdateDeviceNameAsync(_newDeviceName);
            
            if (response.IsSuccess)
            {
                _originalDeviceName = _newDeviceName;
            }
            else
            {
                updateSuccess = false;
            }
        }
        
        if (DeviceIconChanged())
        {
            var response = await ((IWavesInstallationDetailsManager)_device.InstallationDetailsManager).UpdateGlobalConstellationIconAsync(_newDeviceIcon);
            if (response.IsSuccess)
            {
                _originalDeviceIcon = _newDeviceIcon;
            }
            else
            {
                updateSuccess = false;
            }
        }
        
        return updateSuccess;
    }

    /// <summary>
    /// The check covers the same three comparisons that ExecuteUpdates acts on.
    /// </summary>
    protected override bool ValuesChanged()
    {
        return NominalFlowrateChanged() || DeviceNameChanged() || DeviceIconChanged();
    }

    #endregion

    #region Private
    
    /// <summary>
    /// This is an exact double comparison. If the calibration gave 42.6, the slider starts at 43.
    /// Dragging away and back to 43 then counts as a change, because 43 != 42.6.
    /// </summary>
    private bool NominalFlowrateChanged() => _originalNominalFlowrate != _newNominalFlowrate;
    
    /// <summary>
    /// A name counts as changed only if a non-empty original was loaded. An empty or missing
    /// original makes any edit invisible here. A null new name against a loaded original does count
    /// as changed.
    /// </summary>
    private bool DeviceNameChanged() => 
        !string.IsNullOrEmpty(_originalDeviceName) && !_originalDeviceName.Equals(_newDeviceName);
    
    /// <summary>
    /// Same rule as the name: with an empty original icon, icon edits are never reported or
    /// written.
    /// </summary>
    private bool DeviceIconChanged() => !string.IsNullOrEmpty(_originalDeviceIcon) 
                                        && !_originalDeviceIcon.Equals(_newDeviceIcon);

    /// <summary>
    /// The three requests are awaited one after another. Cells are built only if all three succeed
    /// with non-null results. Otherwise all three responses go to HandleError and the page switches
    /// to its empty state.
    /// </summary>
    private async Task CreateItemsAsync()
    {
        var deviceNameResponse = await _device.InstallationDetailsManager.GetDeviceNameAsync();
        var installationDetailsResponse = await ((IWavesInstallationDetailsManager)_device.InstallationDetailsManager).GetInstallationDetailsAsync();
        var calibrationResponse = await _device.CalibrationManager.GetCalibrationStatusAsync();
        
        if (deviceNameResponse.IsSuccess 
            && deviceNameResponse.Result is { } deviceName
            && installationDetailsResponse.IsSuccess 
            && installationDetailsResponse.Result is { } installationDetails
            && calibrationResponse.IsSuccess 
            && calibrationResponse.Result is { } calibrationResult)
        {
            _originalDeviceName = deviceName;
            _newDeviceName = deviceName;

            _originalDeviceIcon = installationDetails.Icon;
            _newDeviceIcon = installationDetails.Icon;
            
            var items = new List<BaseCell>();

            // A country missing from the cache leaves the country cell's subtitle null.
            var country = _codeListManager.GetCountryFromCacheByCode(installationDetails.Country);
            // The parse result is ignored. An unknown room type leaves roomType at the enum's
            // default value, and the zone cell shows that value's name.
            Enum.TryParse<WavesRoomTypesEnum>(installationDetails.RoomType, out var roomType);

            items.AddRange(CreateRoomTypeGroup(deviceName, installationDetails.Icon));
            items.AddRange(CreateInstallationDetailsGroup(roomType, calibrationResult, country?.Name));
            items.AddRange(CreateDeviceDetailsGroup(installationDetails));
            items.AddRange(CreateFirmwareVersionGroup(installationDetails));

            // All groups replace the list in one call, in a fixed order: room, installation
            // details, device details, firmware.
            Items.ReplaceWith(items);
        }
        else
        {
            HandleError(null, null, null, deviceNameResponse, installationDetailsResponse, calibrationResponse);
            IsEmptyList = true;
        }
    }
    
    /// <summary>
    /// Tapping the room cell passes the device id to CommandPersonaliseZoneId, which opens the
    /// change-zone page.
    /// </summary>
    private List<BaseCell> CreateRoomTypeGroup(string deviceName, string roomIconString)
    {
        _roomTypeCell = new RoomTypeCell
        {
            RoomName = deviceName,
            RoomSubtitle = TxtPersonaliseZoneId,
            RoomIconString = roomIconString,
            CommandOnClick = CommandPersonaliseZoneId,
            CommandOnClickParameter = _device.Id,
        };
        
        return CreateCellsGroup(cells: new List<BaseCell> { _roomTypeCell }, null, true, showHeaderSeparator: true);
    }
    
    private List<BaseCell> CreateInstallationDetailsGroup(
        WavesRoomTypesEnum roomType,
        CalibrationResult calibrationResult,
        string deviceCountry)
    {
        // The nominal flowrate starts from the measured ActualFlowrate. MaxFlowRate only sets the
        // slider's bounds.
        var maxFlowRate = calibrationResult.Result.MaxFlowRate;
        _originalNominalFlowrate = calibrationResult.ActualFlowrate;
        _newNominalFlowrate = calibrationResult.ActualFlowrate;
        _pressure = calibrationResult.Result.Pressure;
        
        _nominalFlowrateCell = new GroupedListButtonCell
        {
            Title = TxtNominalFlow,
            Subtitle = TxtFlowrateDescription,
            ShowRightArrow = false,
            CommandOnClick = CommandExpandNominalFlowrate,
            IsExpandable = true,
            IsExpanded = false,
            IconExpand = "\uE946"
        };
        
        // This unit is used only to convert the fixed upper bound. MinValue and MaxAchievableValue
        // use the calibration values as returned.
        var preferredUnit = _unitsManager.GetPreferredUnitTypeFlowrate();
        // The slider range is built from two sources. Its low end is 15% of maxFlowRate, so a
        // maxFlowRate of 200 gives 30. Its high end is a fixed 90 m³/h converted into the
        // preferred unit. MaxAchievableValue marks where the exceeded warning starts, so MaxValue
        // can sit above what the device reaches.
        _flowrateSliderCell = new HorizontalSliderCell
        {
            Value = Convert.ToInt32(_originalNominalFlowrate),
            MinValue = Convert.ToInt32(maxFlowRate * MinimumFlowRatePercentage),
            MaxValue = Convert.ToInt32(preferredUnit.Cast((Logic.Models.Units.Flowrate.CubicMeterPerHour)MaximumFlowrateInCm3)),
            MaxAchievableValue = Convert.ToInt32(maxFlowRate),
            CommandMaxAchievableValueExceeded = CommandMaxAchievableFlowrateExceeded,
            Step = 1,
            LeftIconSource = "\uE94B",
            RightText = "{0} " + FlowrateUnit,
            BackgroundColor = Colors.White,
            CommandValueChanged = CommandFlowrateValueChanged,
            ShowSeparator = true
        };
        _flowrateSliderCell.PropertyChanged += SliderOnPropertyChanged;
        
        _flowrateMaxValueExceededCell = new GroupedListDescriptionCell
        {
            FormattedDescription = TxtNominalFlowExceeded.ConvertItalicTags(Fonts.GroupedListDescriptionCellFontSize),
            TextColor = SenseColors.ErrorTextRed,
            HorizontalOptions = LayoutOptions.End,
            HorizontalTextAlignment = TextAlignment.End,
            ShowSeparator = true,
            BackgroundColor = Colors.White
        };
        
        var countryCell = new GroupedListButtonCell
        {
            Title = TxtCountry,
            Subtitle = deviceCountry,
            ShowRightArrow = false
        };

        var zoneCell = new GroupedListButtonCell
        {
            Title = TxtRoom,
            Subtitle = I18NManager.Translate(WavesRoomTypeMapper.ToRoomType(roomType).GetZoneNameTranslationKey()),
            ShowRightArrow = false
        };

        var pressureCell = new GroupedListButtonCell
        {
            Title = TxtTotalPressure,
            Subtitle = TxtPressureDescription,
            ShowRightArrow = false
        };
        
        // The slider and the exceeded warning are created above but left out of this group. They
        // enter Items only when OnExpandNominalFlowrate and OnMaxAchievableFlowrateExceeded insert
        // them.
        _installationDetailsGroup = CreateCellsGroup(
            cells: new List<BaseCell>
            {
                _nominalFlowrateCell,
                countryCell,
                zoneCell,
                pressureCell,
            },
            showHeaderSeparator: true);
        
        return _installationDetailsGroup;
    }
    
    /// <summary>
    /// Read-only rows for device type and warranty number, taken directly from the installation
    /// details.
    /// </summary>
    private List<BaseCell> CreateDeviceDetailsGroup(WavesInstallationDetails installationDetails)
    {
        var deviceTypeCell = new GroupedListButtonCell
        {
            Title = TxtDeviceType,
            Subtitle = installationDetails.DeviceType,
            ShowRightArrow = false
        };
        
        var warrantyNumberCell = new GroupedListButtonCell
        {
            Title = TxtWarrantyNumber,
            Subtitle = installationDetails.WarrantyNumber,
            ShowRightArrow = false
        };
        
        return CreateCellsGroup(
            cells: new List<BaseCell>
            {
                deviceTypeCell,
                warrantyNumberCell
            },
            showHeaderSeparator: true);
    }
    
    /// <summary>
    /// A single read-only row showing the firmware version.
    /// </summary>
    private List<BaseCell> CreateFirmwareVersionGroup(WavesInstallationDetails installationDetails)
    {
        var firmwareVersionCell = new GroupedListButtonCell
        {
            Title = TxtFirmwareVersion,
            Subtitle = installationDetails.FirmwareVersion,
            ShowRightArrow = false
        };
        
        return CreateCellsGroup(
            cells: new List<BaseCell>
            {
                firmwareVersionCell
            },
            showHeaderSeparator: true);
    }
    
    /// <summary>
    /// deviceId comes from the room cell's CommandOnClickParameter. A null id skips navigation and
    /// returns a completed task.
    /// </summary>
    private Task OnPersonaliseZoneIDAsync(Guid? deviceId)
    {
        if (deviceId.HasValue)
        {
            var param = new NavigationParameters();
            param.Add(NavigationUrlParameters.SelectedDeviceId, deviceId.Value);
            //  Add the room name because it can be changed in the change zone view and the navigation back result does not get handled
            param.Add(NavigationUrlParameters.DeviceName, _roomTypeCell.RoomName);
            
            return NavigationService.NavigateAsync(NavigationUrls.SettingsChangeRoomSettings, param);    
        }

        return Task.CompletedTask;
    }
    
    /// <summary>
    /// Toggles the slider directly below the nominal flowrate row. With the row at index 3, the
    /// slider goes in at 4. IsExpanded keeps the row's expand icon in step.
    /// </summary>
    private void OnExpandNominalFlowrate()
    {
        // Insert or remove the flowrate slider
        if (Items.Contains(_flowrateSliderCell))
        {
            Items.Remove(_flowrateSliderCell);
            _nominalFlowrateCell.IsExpanded = false;
        }
        else
        {
            var index = Items.IndexOf(_nominalFlowrateCell);
            Items.Insert(index + 1, _flowrateSliderCell);
            _nominalFlowrateCell.IsExpanded = true;
        }
    }
    
    /// <summary>
    /// Only the new value and the subtitle change here. Nothing is sent to the device until
    /// ExecuteUpdates runs.
    /// </summary>
    private void OnFlowrateValueChanged(int? newValue)
    {
        if (newValue.HasValue)
        {
            _newNominalFlowrate = newValue.Value;
            _nominalFlowrateCell.Subtitle = TxtFlowrateDescription;
        }
    }
    
    /// <summary>
    /// The warning goes directly below the slider. The Contains checks stop it from being inserted
    /// twice or removed when it is absent. The slider's separator is hidden while the warning is
    /// shown, so the two rows sit together.
    /// </summary>
    private void OnMaxAchievableFlowrateExceeded(bool? exceeded)
    {
        if (exceeded.HasValue)
        {
            // Add or remove description depending on exceeded state
            if (exceeded.Value && !Items.Contains(_flowrateMaxValueExceededCell))
            {
                var indexFlowrate = Items.IndexOf(_flowrateSliderCell);
                Items.Insert(indexFlowrate + 1, _flowrateMaxValueExceededCell);
            }
            else if (!exceeded.Value && Items.Contains(_flowrateMaxValueExceededCell))
            {
                Items.Remove(_flowrateMaxValueExceededCell);
            }
            
            _flowrateSliderCell.ShowSeparator = !exceeded.Value;
        }
    }
    
    /// <summary>
    /// Scrolling is turned off while the slider's thumb is being dragged, so a drag is not taken as
    /// a list scroll. The sender check ignores changes raised by any other cell.
    /// </summary>
    private void SliderOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Disable scrolling while the flowrate slider is moving
        if (e.PropertyName.Equals(HorizontalSlider.IsMovingProperty.PropertyName) && sender == _flowrateSliderCell)
        {
            IsScrollingAllowed = !_flowrateSliderCell.IsMoving;
        }
    }

    #endregion
}
