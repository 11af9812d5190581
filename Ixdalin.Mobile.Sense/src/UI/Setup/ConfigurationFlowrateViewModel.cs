/*
 * Lets the user pick a room type for a ventilation device and set a flowrate on a slider. It then
 * writes both to the device and moves on to calibration. InitializeAsync must run first: it loads
 * the configuration details, unit preferences, room list, the device's current room type and its
 * default flowrates, then builds the dropdown and list cells that the commands later change.
 * Picking a room moves the dropdown selection, retitles the room cell and resets the slider to
 * that room's default. Continuing sends room type, name, icon and flowrate to the device, and goes
 * on only if all four calls succeed.
 */
using System.Windows.Input;
using Prism.Common;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Devices.Waves.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Mappers;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Models.Units;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;
using Ixdalin.Mobile.Sense.UI.Base;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

namespace Ixdalin.Mobile.Sense.UI.Setup;

internal class ConfigurationFlowrateViewModel : BaseSetupConfigurationViewModel, IInitializeAsync
{
    private readonly IUnitsManager _unitsManager;
    private readonly ICodeListManager _codeListManager;

    /// <summary>
    /// Slider bounds. The maximum depends on the user's flowrate unit and is chosen in
    /// GetFlowrateMax, while the minimum and step are the same for every unit.
    /// </summary>
    private const int FlowrateMin = 0;
    private const int FlowrateCfmMax = 63;
    private const int FlowrateM3hMax = 108;
    private const int FlowrateLsMax = 30;
    private const int FlowrateStep = 1;

    private ConfigurationDetails _configurationDetails;
    private UnitSettings _unitSettings;
    private DropDownCell _roomCell;
    private HorizontalSliderCell _flowrateCell;
    private List<WavesRoomTypesEnum> _roomTypes;
    private WavesRoomTypesEnum _selectedRoomType;
    /// <summary>
    /// Stays null when the device request for defaults fails or returns null. GetDefaultFlowRate
    /// then falls back to 0 for every room.
    /// </summary>
    private Dictionary<RoomType, int> _defaultFlowRates;

    private bool _showRoomsList;

    private CustomIxdalinObservableCollection<BaseCell> _items = new();
    private CustomIxdalinObservableCollection<SetupDropdownItemCell> _dropdownItems = new();

    public ConfigurationFlowrateViewModel(
        ISetupBaseViewModelDependencyContainer dependencyContainer,
        IUnitsManager unitsManager,
        ICodeListManager codeListManager) : base(dependencyContainer, true)
    {
        _unitsManager = unitsManager;
        _codeListManager = codeListManager;

        CommandShowRooms = new LockedCommand(OnShowRooms);
        CommandSelectRoom = new LockedCommand<SetupDropdownItemCell>(OnRoomSelected);
        CommandCalibrate = new LockedAsyncCommand(OnContinueAsync);
    }

    #region Properties
    public string TxtTitle => I18NManager.Translate("configuration_country_selection_flowrate_title");

    public string TxtMessage => I18NManager.Translate("configuration_flowrate_message");

    public string TxtDescription => I18NManager.Translate("configuration_flowrate_description");

    public string TxtCalibrate => I18NManager.Translate("configuration_flowrate_calibrate");
    public string TxtFlowrateM3h => I18NManager.Translate("configuration_country_selection_flowrate_m3h");

    public string TxtFlowrateCfm => I18NManager.Translate("configuration_country_selection_flowrate_cfm");

    public string TxtFlowrateLs => I18NManager.Translate("configuration_country_selection_flowrate_ls");

    public ICommand CommandShowRooms { get; }

    public ICommand CommandSelectRoom { get; }

    public ICommand CommandCalibrate { get; }
    public bool ShowRoomsList
    {
        get => _showRoomsList;
        set => SetProperty(ref _showRoomsList, value);
    }

    /// <summary>
    /// Reads the unit from _unitSettings, which is only loaded in InitializeAsync, so the label is
    /// meaningful only after initialization.
    /// </summary>
    public string FlowrateUnit => I18NManager.Translate(_unitSettings?.Flowrate.GetUnitTranslationKey());

    public CustomIxdalinObservableCollection<BaseCell> Items
    {
        get => _items;
        set => SetProperty(ref _items, value);
    }

    public CustomIxdalinObservableCollection<SetupDropdownItemCell> DropdownItems
    {
        get => _dropdownItems;
        set => SetProperty(ref _dropdownItems, value);
    }
    #endregion

    public async Task InitializeAsync(INavigationParameters parameters)
    {
        Initialize(parameters);

        IsBusy = true;

        // If the stored role string is empty or does not parse, TryParse leaves userRoleType at
        // the enum's default value. The progress cell then receives that value.
        var roleType = SettingsManager.GetSettingValue(PreferenceConstants.SelectedRole, string.Empty);
        Enum.TryParse(roleType, out RoleTypeEnum userRoleType);

        _configurationDetails = parameters.GetValue<ConfigurationDetails>(NavigationUrlParameters.ConfigurationDetails);
        _unitSettings = _unitsManager.GetUnitPreferences();

        _roomTypes = _codeListManager.GetAllWavesRooms();

        // The device's current room type becomes the initial selection. On failure the first room
        // from the code list is used instead, which needs that list to be non-empty, since First
        // throws otherwise.
        var roomTypeResponse = await ((IWavesConfigurationManager)_configurationDetails.Device.ConfigurationManager).GetRoomTypeAsync();
        if (roomTypeResponse.IsSuccess)
        {
            _selectedRoomType = roomTypeResponse.Result;
        }
        else
        {
            _selectedRoomType = _roomTypes.First();
        }

        var defaultFlowRatesResponse = await ((IWavesConfigurationManager)_configurationDetails.Device.ConfigurationManager).GetAllDefaultFlowRates();

        // Defaults are kept only when the call succeeds and returns a dictionary, so a partial
        // failure leaves _defaultFlowRates null rather than empty.
        if (defaultFlowRatesResponse.IsSuccess && defaultFlowRatesResponse.Result != null)
        {
            _defaultFlowRates = defaultFlowRatesResponse.Result;
        }

        // One dropdown cell per room. A cell is marked selected only when it equals
        // _selectedRoomType, so at most one starts selected.
        var roomsCells = _roomTypes.Select(e => new SetupDropdownItemCell
        { 
            Title = I18NManager.Translate(e.GetZoneNameTranslationKeyForFlowRates()),
            CommandOnClick = CommandSelectRoom,
            Item = e,
            IsSelected = e == _selectedRoomType
        }).ToList();

        DropdownItems.ReplaceWith(roomsCells);

        _roomCell = new DropDownCell
        {
            Title = I18NManager.Translate(_selectedRoomType.GetZoneNameTranslationKeyForFlowRates()),
            CommandOnClick = CommandShowRooms
        };

        // A flowrate already stored in the configuration details takes priority over the room
        // default. This also guarantees the slider has a value for OnContinueAsync to read.
        _flowrateCell = new HorizontalSliderCell
        {
            Value = _configurationDetails.FlowrateValue ?? GetDefaultFlowRate(_selectedRoomType),
            MinValue = FlowrateMin,
            MaxValue = GetFlowrateMax(),
            Step = FlowrateStep,
            LeftIconSource = "\uE94B",
            RightText = FlowrateUnit,
            ShowBalloon = true
        };

        // Cell order sets screen order: room picker, unit header, slider, description, step
        // progress and the calibrate button.
        var items = new CustomIxdalinObservableCollection<BaseCell>
        {
            _roomCell,
            new SetupStyleableLabelCell
            {
                Text = $"{TxtTitle} [{FlowrateUnit}]",
                TextStyle = SetupLabelStyleEnum.Subheader,
                ShowSeparator = true,
            },
            _flowrateCell,
            new SetupStyleableLabelCell
            {
                Text = TxtDescription,
                TextStyle = SetupLabelStyleEnum.SmallCenteredDescription,
            },
            new SetupStepProgressCell
            {
                CurrentStep = ConfigurationStepsEnum.Flowrate,
                UserRole = userRoleType,
                DeviceType = _configurationDetails.Device.Device.DeviceType
            },
            new ButtonCell
            {
                Title = TxtCalibrate,
                CommandOnClick = CommandCalibrate
            },
        };
        Items.ReplaceWith(items);
        IsBusy = false;
    }

    private void OnShowRooms()
    {
        ShowRoomsList = true;
    }

    /// <summary>
    /// Clears every dropdown cell before marking the chosen one, so exactly one stays selected. It
    /// also overwrites the slider with the new room's default, discarding any value the user set
    /// for the previous room.
    /// </summary>
    private void OnRoomSelected(SetupDropdownItemCell roomCell)
    {
        _selectedRoomType = (WavesRoomTypesEnum)roomCell.Item;

        foreach (var item in DropdownItems)
        {
            item.IsSelected = false;
        }

        roomCell.IsSelected = true;

        _roomCell.Title = roomCell.Title;

        _flowrateCell.Value = GetDefaultFlowRate(_selectedRoomType);

        ShowRoomsList = false;
    }

    /// <summary>
    /// Maps the room to a RoomType key. The dictionary indexer throws KeyNotFoundException if the
    /// device's defaults lack that room, so every offered room needs an entry once defaults load.
    /// </summary>
    private int GetDefaultFlowRate(WavesRoomTypesEnum wavesRoomType)
    {
        if (_defaultFlowRates == null)
        {
            return 0;
        }

        return _defaultFlowRates[wavesRoomType.ToRoomType()];
    }

    /// <summary>
    /// The four device calls run one after another, and each is awaited even when an earlier one
    /// failed. The screen proceeds only if all of them report success.
    /// </summary>
    private async Task OnContinueAsync()
    {
        IsBusy = true;

        // The translated room name doubles as the device name sent to the device and cached
        // locally on success.
        var deviceName = I18NManager.Translate(_selectedRoomType.GetZoneNameTranslationKeyForFlowRates());

        var setRoomTypeResponse = await ((IWavesConfigurationManager)_configurationDetails.Device.ConfigurationManager).SetRoomTypeAsync(_selectedRoomType);
        var updateDeviceNameResponse = await _configurationDetails.Device.ConfigurationManager.UpdateGlobalConstellationDeviceNameAsync(deviceName);
        var updateIconResponse = await _configurationDetails.Device.ConfigurationManager.UpdateGlobalConstellationIconAsync(_selectedRoomType.ToRoomType().ToString());
        // Reads the nullable slider value with .Value, which relies on InitializeAsync having
        // assigned it.
        var configureFlowrateResponse = await ((IWavesConfigurationManager)_configurationDetails.Device.ConfigurationManager).ConfigureFlowrateAsync(_selectedRoomType, _flowrateCell.Value.Value);

        IsBusy = false;

        if (setRoomTypeResponse.IsSuccess && updateDeviceNameResponse.IsSuccess && updateIconResponse.IsSuccess && configureFlowrateResponse.IsSuccess)
        {
            _configurationDetails.Device.CachedDeviceName = deviceName;
            // Stored back into the configuration details so later steps, and a reinitialized
            // screen, see the chosen flowrate.
            _configurationDetails.FlowrateValue = _flowrateCell.Value;
            var navigationParameters = new NavigationParameters
            {
                { NavigationUrlParameters.ConfigurationDetails, _configurationDetails }
            };
            // Each "../" in a Prism relative URI removes one page from the stack, so three setup
            // pages are dropped before calibration is pushed.
            await NavigationService.NavigateAsync($"../../../{NavigationUrls.ConfigurationCalibration}", navigationParameters);
        }
        else
        {
            // Receives all four responses, including the successful ones, together with this
            // method itself.
            HandleError(default, OnContinueAsync, default, setRoomTypeResponse, updateDeviceNameResponse, updateIconResponse, configureFlowrateResponse);
        }
    }

    /// <summary>
    /// For example, CubicMeterPerHour yields 108. An unrecognized unit yields 0, which collapses
    /// the slider range to 0–0.
    /// </summary>
    private int GetFlowrateMax()
    {
        return _unitSettings.Flowrate switch
        {
            FlowrateEnum.CubicFeetPerMinute => FlowrateCfmMax,
            FlowrateEnum.CubicMeterPerHour => FlowrateM3hMax,
            FlowrateEnum.LiterPerSecond => FlowrateLsMax,
            _ => 0
        };
    }
}
