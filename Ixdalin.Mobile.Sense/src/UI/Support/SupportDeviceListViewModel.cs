/*
 * Builds the support screen's list of devices linked to the user, in three headed sections:
 * HealthBox Go, Sense and Waves. Each device appears as a tappable cell with its alert count, or
 * as a greyed cell when it cannot be reached. InitializeAsync first publishes empty headed groups,
 * then LoadDevicesAsync fills them and rebuilds Items through CreateItems; coming back to the page
 * reloads the list. The group fields and the disclaimer flag are shared state: the flag is reset
 * at the start of each load, may be set while cells are built, and is read by CreateItems only
 * after all three sections are done.
 */
using System.Windows.Input;
using Microsoft.Maui.Graphics;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.UI.Settings;

namespace Ixdalin.Mobile.Sense.UI.Support;

/// <summary>
/// View model for Support Device List page.
/// </summary>
internal class SupportDeviceListViewModel : SettingsBaseViewModel, IInitializeAsync, INavigationAware
{
    /// <summary>
    /// Source of the devices linked to the user; it is read again on every load.
    /// </summary>
    private readonly IDeviceRepository _deviceRepository;

    /// <summary>
    /// These hold each section's cells as returned by CreateCellsGroup, including its header. They
    /// are null until InitializeAsync assigns them, so CreateItems must not run before that.
    /// </summary>
    private List<BaseCell> _senseDevicesGroup = null!;
    private List<BaseCell> _wavesDevicesGroup = null!;
    private List<BaseCell> _healthboxGoDevicesGroup = null!;
    /// <summary>
    /// Set to true by CreateCellWithAlerts when any device lacks local connectivity. When true,
    /// CreateItems puts an explanatory group above the device sections.
    /// </summary>
    private bool _showDevicesUnavailableDisclaimer = false;

    /// <summary>
    /// Initializes a new instance of the <see cref="SupportDeviceListViewModel"/> class.
    /// </summary>
    /// <param name="dependencyContainer">dependencyContainer of type <see cref="ISettingsBaseViewModelDependencyContainer"/>.</param>
    /// /// <param name="deviceRepository">deviceRepository of type <see cref="IDeviceRepository"/>.</param>
    public SupportDeviceListViewModel(ISettingsBaseViewModelDependencyContainer dependencyContainer, IDeviceRepository deviceRepository) : base(dependencyContainer)
    {
        _deviceRepository = deviceRepository;

        // The command takes a nullable Guid because enabled cells pass their device id through
        // CommandOnClickParameter.
        CommandNavigateToDeviceErrors = new LockedAsyncCommand<Guid?>(OnNavigateToDeviceErrorsAsync);
    }

    /// <summary>
    /// Gets the command to navigate to device errors in support device list.
    /// </summary>
    public ICommand CommandNavigateToDeviceErrors { get; }

    /// <summary>
    /// Gets the text for title.
    /// </summary>
    public string TxtTitle => I18NManager.Translate("support_device_failure_title");

    /// <summary>
    /// Gets the text for sense.
    /// </summary>
    public string TxtSense => I18NManager.Translate("settings_my_devices_sense").ToUpper();

    /// <summary>
    /// Gets the text for waves.
    /// </summary>
    public string TxtWaves => I18NManager.Translate("settings_my_devices_waves").ToUpper();

    /// <summary>
    /// Gets the text for healthbox go.
    /// </summary>
    public string TxtHealthboxGo => I18NManager.Translate("settings_my_devices_hbgo").ToUpper();

    /// <summary>
    /// Gets the translation for empty state label.
    /// </summary>
    public string TxtNoSenseDevices => I18NManager.Translate("support_no_sense_devices");

    /// <summary>
    /// Gets the translation for empty state label.
    /// </summary>
    public string TxtNoWavesDevices => I18NManager.Translate("support_no_waves_devices");

    /// <summary>
    /// Gets the translation for empty state label.
    /// </summary>
    public string TxtNoHealthboxGoDevices => I18NManager.Translate("support_no_healthbox_go_devices");

    /// <summary>
    /// Gets the translation for disclaimer label.
    /// </summary>
    public string TxtDevicesUnavailable => I18NManager.Translate("support_devices_unavailable");

    /// <inheritdoc />
    public Task InitializeAsync(INavigationParameters parameters)
    {
        // Empty groups give the page its three headers at once and give CreateItems non-null lists
        // before the slower device loading finishes.
        _healthboxGoDevicesGroup = CreateCellsGroup(new List<BaseCell>(), TxtHealthboxGo);
        _senseDevicesGroup = CreateCellsGroup(new List<BaseCell>(), TxtSense);
        _wavesDevicesGroup = CreateCellsGroup(new List<BaseCell>(), TxtWaves);
        CreateItems();
        // The loading task is returned rather than awaited here, so the caller decides whether to
        // wait for it.
        return LoadDevicesAsync();
    }

    /// <inheritdocs />
    public void OnNavigatedFrom(INavigationParameters parameters)
    {
    }

    /// <inheritdocs />
    public async void OnNavigatedTo(INavigationParameters parameters)
    {
        // Only back navigation triggers a reload, for example after returning from a device's
        // error page; the first arrival is loaded by InitializeAsync.
        if (parameters.GetNavigationMode() == NavigationMode.Back)
        {
            await LoadDevicesAsync();
        }
    }

    /// <summary>
    /// Creates the items for support device list collection view.
    /// </summary>
    private void CreateItems()
    {
        var items = new List<BaseCell>();

        // This flag reflects the most recent completed load, because LoadDevicesAsync calls this
        // method only after every section is built.
        if (_showDevicesUnavailableDisclaimer)
        {
            var listDescriptionCell = new GroupedListDescriptionCell
            {
                Description = TxtDevicesUnavailable,
            };

            // The disclaimer goes in a group of its own with no header, ahead of all device
            // sections.
            items.AddRange(CreateCellsGroup(new List<BaseCell> { listDescriptionCell }, null, false, false, false, false));
        }

        // Group device sections
        items.AddRange(_healthboxGoDevicesGroup);
        items.AddRange(_senseDevicesGroup);
        items.AddRange(_wavesDevicesGroup);

        // The whole collection is swapped in one call, so the order built above is the order
        // shown.
        Items.ReplaceWith(items);
    }

    private async Task LoadDevicesAsync()
    {
        IsBusy = true;
        // The flag is cleared first, so a device that was unreachable in an earlier load does not
        // keep the disclaimer visible.
        _showDevicesUnavailableDisclaimer = false;
        var devices = _deviceRepository.GetDevices(DeviceOriginEnum.LinkedToUser);

        List<BaseCell> healthboxGoDevicesSectionCells = new List<BaseCell>();
        List<BaseCell> senseDevicesSectionCells = new List<BaseCell>();
        List<BaseCell> wavesDevicesSectionCells = new List<BaseCell>();

        // With no linked devices, all three lists stay empty and each section falls through to its
        // empty-state text below.
        if (!devices.IsNullOrEmpty())
        {
            // The sections are built one after another, so each device's name and alert requests
            // run in sequence. A section whose build fails comes back empty.
            healthboxGoDevicesSectionCells = await CreateDevicesSectionAsync(devices.Where(x => x.Device.DeviceType == Sdk.Core.Models.DeviceType.HealthBoxGo));
            senseDevicesSectionCells = await CreateDevicesSectionAsync(devices.Where(x => x.Device.DeviceType == Sdk.Core.Models.DeviceType.Sense));
            wavesDevicesSectionCells = await CreateDevicesSectionAsync(devices.Where(x => x.Device.DeviceType == Sdk.Core.Models.DeviceType.Waves));
        }

        // A section that shows only its placeholder text gets no footer separator.
        var showHealthboxGoFooterSeparator = true;
        if (healthboxGoDevicesSectionCells.IsNullOrEmpty())
        {
            healthboxGoDevicesSectionCells.Add(new GroupedListDescriptionCell
            {
                Description = TxtNoHealthboxGoDevices,
                HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.Center,
                HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                HasSmallTopSpacing = true,
            });

            showHealthboxGoFooterSeparator = false;
        }

        var showSenseFooterSeparator = true;
        if (senseDevicesSectionCells.IsNullOrEmpty())
        {
            senseDevicesSectionCells.Add(new GroupedListDescriptionCell
            {
                Description = TxtNoSenseDevices,
                HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.Center,
                HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                HasSmallTopSpacing = true,
            });

            showSenseFooterSeparator = false;
        }

        var showWavesFooterSeparator = true;
        if (wavesDevicesSectionCells.IsNullOrEmpty())
        {
            wavesDevicesSectionCells.Add(new GroupedListDescriptionCell
            {
                Description = TxtNoWavesDevices,
                HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.Center,
                HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                HasSmallTopSpacing = true,
            });

            showWavesFooterSeparator = false;
        }

        // The groups are rebuilt from this load's cells and then published together by
        // CreateItems.
        _healthboxGoDevicesGroup = CreateCellsGroup(healthboxGoDevicesSectionCells, TxtHealthboxGo, showFooterSeparator: showHealthboxGoFooterSeparator);
        _senseDevicesGroup = CreateCellsGroup(senseDevicesSectionCells, TxtSense, showFooterSeparator: showSenseFooterSeparator);
        _wavesDevicesGroup = CreateCellsGroup(wavesDevicesSectionCells, TxtWaves, showFooterSeparator: showWavesFooterSeparator);

        CreateItems();

        IsBusy = false;
    }

    private async Task<List<BaseCell>> CreateDevicesSectionAsync(IEnumerable<Sense.Logic.Managers.Devices.Interfaces.IDevice> devices)
    {
        // Returning early on empty input also guarantees that the list has at least one cell when
        // its last item's separator is hidden below.
        if (devices.IsNullOrEmpty())
        {
            return new List<BaseCell>();
        }

        List<BaseCell> devicesSectionCells = new List<BaseCell>();

        foreach (var device in devices)
        {
            // Every device needs a name before its cell can be built. A failed or null name stops
            // the whole section.
            var nameResponse = await device.InstallationDetailsManager.GetDeviceNameAsync();

            if (nameResponse.IsSuccess && nameResponse.Result != null)
            {
                var cell = await CreateCellWithAlerts(device, nameResponse.Result);
                devicesSectionCells.Add(cell);
            }
            else
            {
                // Any cells already built are discarded. For example, if the second of three Sense
                // devices fails, the Sense section shows its no-devices text instead of one
                // device.
                HandleError(null, null, null, nameResponse);
                return new List<BaseCell>();
            }
        }

        // hide the separator for the last item.
        (devicesSectionCells.Last() as GroupedListButtonCell)!.ShowSeparator = false;

        return devicesSectionCells;
    }

    private async Task<GroupedListButtonCell> CreateCellWithAlerts(Sense.Logic.Managers.Devices.Interfaces.IDevice device, string deviceName)
    {
        // A device that cannot be reached locally is shown disabled without asking for its alerts,
        // and it turns on the page disclaimer.
        var isLocalApiAvailable = device.LocalConnectivity == LocalConnectivityEnum.Available;

        if (!isLocalApiAvailable)
        {
            _showDevicesUnavailableDisclaimer = true;
            return CreateDisabledCell(deviceName);
        }

        // If the alert count cannot be fetched, the device is also shown disabled, but the
        // disclaimer is left unchanged.
        var alertCountResponse = await device.ErrorManager.GetAlertCountAsync();

        if (alertCountResponse.IsSuccess)
        {
            return CreateEnabledCell(device.Id, deviceName, alertCountResponse.Result);
        }
        else
        {
            return CreateDisabledCell(deviceName);
        }
    }

    /// <summary>
    /// The disabled cell has no click command, a grey title and no arrow, so tapping it does
    /// nothing.
    /// </summary>
    private GroupedListButtonCell CreateDisabledCell(string deviceName)
    {
        return new GroupedListButtonCell
        {
            Title = deviceName,
            TitleColor = SenseColors.LightGreyBackground,
            ShowRightArrow = false,
        };
    }

    /// <summary>
    /// Every enabled cell shares one command and tells it which device was tapped through the id
    /// passed as its parameter.
    /// </summary>
    private GroupedListButtonCell CreateEnabledCell(Guid deviceId, string deviceName, int alertCount)
    {
        return new GroupedListButtonCell
        {
            Title = deviceName,
            TitleColor = Colors.Black,
            CommandOnClick = CommandNavigateToDeviceErrors,
            CommandOnClickParameter = deviceId,
            AlertCount = alertCount,
            ShowRightArrow = true,
        };
    }

    private Task OnNavigateToDeviceErrorsAsync(Guid? deviceId)
    {
        // A null id leads nowhere and gives back an already completed task.
        if (deviceId.HasValue)
        {
            NavigationParameters navigationParameters = new NavigationParameters
            {
                { NavigationUrlParameters.SelectedDeviceId, deviceId!.Value },
            };

            // The device id is passed under the selected-device key so that the error page knows
            // which device to show.
            return NavigationService.NavigateAsync(NavigationUrls.SupportDeviceErrors, navigationParameters);
        }

        return Task.CompletedTask;
    }
}
