/*
 * Runs a setup screen that lists the devices of the saved device type and lets the user pick one
 * to continue to authorisation. For Sense devices it can also start or stop an identify mode on a
 * listed device. Initialize reads the saved type, builds one cell per cached device plus a
 * trailing "can't find your device" link, and refreshes the title and subtitle. Identify taps
 * start, stop or switch identification, tracked in _currentIdentifyDevice. Each start that gets
 * past the location check launches a 30-second timer that clears every cell's active flag unless a
 * later start cancels it first, and leaving the page stops any running identification.
 */
using System.Windows.Input;
using Prism.AppModel;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Helpers;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Core.Ui.Utils;

namespace Ixdalin.Mobile.Sense.UI.Setup;

internal class SetupSelectDeviceViewModel : SetupBaseViewModel, IInitialize, IPageLifecycleAware
{
    #region Fields

    /// <summary>
    /// 30000 ms is 30 seconds, the time a started identification stays marked active before the
    /// timer resets the cells.
    /// </summary>
    private const int IdentifyDurationInMs = 30000;

    private readonly IDeviceManager _deviceManager;
    private readonly IDeviceRepository _deviceRepository;
    private readonly IDeviceLocationManager _deviceLocationManager;

    /// <summary>
    /// A single-slot gate, so only one StartIdentifyingAsync at a time can replace the cancellation
    /// source and call the device.
    /// </summary>
    private readonly SemaphoreSlim _identifyDurationSemaphore = new(1, 1);

    private DeviceType _selectedDeviceType;
    /// <summary>
    /// The device being identified, or null when none is; it is cleared by a stop or when the timer
    /// runs out.
    /// </summary>
    private IDevice? _currentIdentifyDevice;

    /// <summary>
    /// Set in Initialize; the identify handler searches it, so Initialize has to run first.
    /// </summary>
    private List<SetupDeviceCell> _devicesCells = null!;
    private CancellationTokenSource? _identifyCancellationTokenSource;

    #endregion Fields

    #region Constructors

    public SetupSelectDeviceViewModel(
        ISetupBaseViewModelDependencyContainer dependencyContainer,
        IDeviceRepository deviceRepository,
        IDeviceLocationManager deviceLocationManager)
        : base(dependencyContainer, true)
    {
        _deviceManager = dependencyContainer.DeviceManager;

        _deviceRepository = deviceRepository;
        _deviceLocationManager = deviceLocationManager;

        CommandCantFindYourDevice = new LockedAsyncCommand(OnCantFindYourDeviceAsync);
        CommandSelectDevice = new LockedAsyncCommand<Guid?>(OnSelectDeviceAsync);
        CommandIdentifyDevice = new LockedAsyncCommand<Guid?>(OnIdentifyDeviceAsync);
    }

    #endregion Constructors

    #region Properties

    public string TxtDeviceFoundTitle => I18NManager.Translate("setup_device_found_title");

    public string TxtWavesDeviceFoundSubtitle =>
        I18NManager.Translate("setup_waves_device_found_subtitle");

    public string TxtSenseDeviceFoundSubtitle =>
        I18NManager.Translate("setup_sense_device_found_subtitle");

    public string TxtHealthboxGoDeviceFoundSubtitle =>
        I18NManager.Translate("setup_hbgo_device_found_subtitle");

    public string TxtChooseDeviceTitle => I18NManager.Translate("setup_choose_device_title");

    public string TxtChooseWavesDeviceSubtitle =>
        I18NManager.Translate("setup_waves_choose_device_subtitle");

    public string TxtChooseSenseDeviceSubtitle =>
        I18NManager.Translate("setup_sense_choose_device_subtitle");

    public string TxtChooseHealthboxGoDeviceSubtitle =>
        I18NManager.Translate("setup_hbgo_choose_device_subtitle");

    public string TxtCantFindYourDevice =>
        I18NManager.Translate("setup_cant_find_your_device_title");

    public ICommand CommandCantFindYourDevice { get; }
    public ICommand CommandSelectDevice { get; }
    public ICommand CommandIdentifyDevice { get; }

    private CustomIxdalinObservableCollection<BaseCell> _items =
        new CustomIxdalinObservableCollection<BaseCell>();

    public CustomIxdalinObservableCollection<BaseCell> Items
    {
        get { return _items; }
        set { SetProperty(ref _items, value); }
    }

    /// <summary>
    /// Only device cells are counted, so the trailing link cell is ignored: two or more devices
    /// give the "choose" title, while one or zero give the "found" title.
    /// </summary>
    public string TxtTitle =>
        Items.OfType<SetupDeviceCell>().Count() > 1 ? TxtChooseDeviceTitle : TxtDeviceFoundTitle;

    /// <summary>
    /// Both the device type and the device-cell count pick the subtitle; a type that matches no
    /// case shows an empty string.
    /// </summary>
    public string TxtSubtitle =>
        _selectedDeviceType switch
        {
            DeviceType.Waves =>
                Items.OfType<SetupDeviceCell>().Count() > 1
                    ? TxtChooseWavesDeviceSubtitle
                    : TxtWavesDeviceFoundSubtitle,
            DeviceType.Sense =>
                Items.OfType<SetupDeviceCell>().Count() > 1
                    ? TxtChooseSenseDeviceSubtitle
                    : TxtSenseDeviceFoundSubtitle,
            DeviceType.HealthBoxGo =>
                Items.OfType<SetupDeviceCell>().Count() > 1
                    ? TxtChooseHealthboxGoDeviceSubtitle
                    : TxtHealthboxGoDeviceFoundSubtitle,
            _ => string.Empty
        };

    #endregion Properties

    #region Public Methods

    public void OnAppearing() { }

    /// <summary>
    /// Stops any active identification when the page is left, so the device is not left identifying
    /// in the background.
    /// </summary>
    public async void OnDisappearing()
    {
        await StopCurrentDeviceIdentifyingAsync();
    }

    public void Initialize(INavigationParameters parameters)
    {
        var savedSelectedDeviceType = SettingsManager.GetSettingValue(
            PreferenceConstants.SelectedDeviceType,
            string.Empty
        );

        // If parsing fails, as with the empty default, the out parameter leaves
        // _selectedDeviceType at the enum's default value.
        Enum.TryParse(savedSelectedDeviceType, out _selectedDeviceType);

        RaisePropertyChanged(nameof(TxtSubtitle));

        // Uses the manager's cached list for the saved type rather than running a new search.
        var cachedDevices = _deviceManager.GetCachedDevicesOnNetworkByType(_selectedDeviceType);
        var cells = new List<BaseCell>();
        // Each cell is titled "<translated type> - <warranty number>", and its taps are wired to
        // the select and identify commands.
        _devicesCells = cachedDevices
            .Select(x => new SetupDeviceCell()
            {
                Device = x,
                Title = x.DeviceType.GetTranslation(I18NManager) + " - " + x.WarrantyNumber,
                CommandOnClick = CommandSelectDevice,
                CommandOnClickIdentify = CommandIdentifyDevice
            })
            .ToList();

        cells.AddRange(_devicesCells);

        // The "can't find your device" link is always added after all device cells, even when no
        // devices were found.
        cells.Add(
            new BlueLabelCell() { Title = TxtCantFindYourDevice, CommandOnClick = CommandCantFindYourDevice }
        );

        // Items is replaced before UpdateView, so TxtTitle and TxtSubtitle count the new cells.
        Items.ReplaceWith(cells);

        UpdateView();
    }

    private void UpdateView()
    {
        RaisePropertyChanged(nameof(TxtTitle));
        RaisePropertyChanged(nameof(TxtSubtitle));
    }

    #endregion Public Methods

    #region Private Methods

    private Task OnSelectDeviceAsync(Guid? selectedDeviceId)
    {
        // A null id is stored as an empty string, because ToString on an empty Guid? returns "".
        SettingsManager.SetSettingValue(
            PreferenceConstants.SelectedDeviceId,
            selectedDeviceId.ToString()
        );

        // The "../" prefix makes Prism remove this page from the stack while moving on to the
        // authorisation page.
        return NavigationService.NavigateAsync($"../{NavigationUrls.SetupStartAuthorisation}");
    }

    private async Task OnIdentifyDeviceAsync(Guid? selectedDeviceId)
    {
        // Taps are ignored unless the saved type is Sense and an id was given.
        if (_selectedDeviceType == DeviceType.Sense && selectedDeviceId.HasValue)
        {
            var device = _deviceRepository.GetDeviceById(selectedDeviceId.Value);
            // First throws if no cell in _devicesCells has this id.
            var cell = _devicesCells.First(x => x.Device.DeviceId.Equals(selectedDeviceId));

            // Three cases: nothing active starts this device; tapping the active device stops it;
            // tapping another device stops the old one, starts the new one and moves the active
            // flag.
            if (_currentIdentifyDevice is null)
            {
                await StartIdentifyingAsync(device);

                // The flag is set once StartIdentifyingAsync returns, including when it returned
                // early because location was not accessible.
                cell.IsIdentifyActive = true;
                _currentIdentifyDevice = device;
            }
            else
            {
                if (device.Id.Equals(_currentIdentifyDevice.Id))
                {
                    await StopCurrentDeviceIdentifyingAsync();
                    cell.IsIdentifyActive = false;
                }
                else
                {
                    await StopCurrentDeviceIdentifyingAsync();
                    await StartIdentifyingAsync(device);

                    // Clears every flag first so that only the newly started cell shows as active.
                    _devicesCells.ForEach(x => x.IsIdentifyActive = false);

                    cell.IsIdentifyActive = true;
                    _currentIdentifyDevice = device;
                }
            }
        }
    }

    private Task OnCantFindYourDeviceAsync()
    {
        return NavigationService.NavigateAsync(NavigationUrls.SetupCantFindYourDevice);
    }

    private async Task StartIdentifyingAsync(IDevice device)
    {
        // When location access is unavailable, the method returns at once, without calling the
        // device and without starting a timer.
        var isLocationAccessible = await IsLocationAccessible(_deviceLocationManager);
        if (!isLocationAccessible)
        {
            return;
        }

        await _identifyDurationSemaphore.WaitAsync();

        try
        {
            // Cancelling the previous source makes its pending timer return early, so it cannot
            // reset the cells of the new identification.
            _identifyCancellationTokenSource?.Cancel();
            _identifyCancellationTokenSource?.Dispose();
            _identifyCancellationTokenSource = null;

            // The device's warranty number is used to check the phone's connection, and the result
            // is passed on to the identification manager.
            var isPhoneConnectedToDevice = await WifiConnectionHelper.IsPhoneConnectedToDeviceAsync(
                device.Device.WarrantyNumber
            );
            await device.IdentificationManager.StartIdentifyingAsync(isPhoneConnectedToDevice);

            // Locked during operation to avoid creation of multiple CancellationToken
            _identifyCancellationTokenSource ??= new CancellationTokenSource();
        }
        finally
        {
            _identifyDurationSemaphore.Release();
        }

        // The timer runs fire-and-forget after the gate is released, so this method does not wait
        // the 30 seconds.
        DisableIdentifyButtonAfterDurationAsync().Forget();
    }

    private async Task StopCurrentDeviceIdentifyingAsync()
    {
        // Does nothing when no device is active; if location is not accessible, it also returns
        // and leaves _currentIdentifyDevice set.
        if (_currentIdentifyDevice == null || !await IsLocationAccessible(_deviceLocationManager))
        {
            return;
        }

        var isPhoneConnectedToDevice = await WifiConnectionHelper.IsPhoneConnectedToDeviceAsync(
            _currentIdentifyDevice.Device.WarrantyNumber
        );
        await _currentIdentifyDevice.IdentificationManager.StopIdentifyingAsync(
            isPhoneConnectedToDevice
        );

        // Cleared only after the stop call has completed.
        _currentIdentifyDevice = null;
    }

    private async Task DisableIdentifyButtonAfterDurationAsync()
    {
        // Keeps the source that was current when the timer started, so replacing the field later
        // does not change which token this timer checks.
        var cancellationTokenSource = _identifyCancellationTokenSource;

        try
        {
            await Task.Delay(IdentifyDurationInMs, cancellationTokenSource.Token);
        }
        catch (TaskCanceledException) { }

        // Happens if a new timer is started
        if (cancellationTokenSource.IsCancellationRequested)
        {
            return;
        }

        // Reached only after the full 30 seconds without cancellation: all cells are shown
        // inactive and the device is forgotten without calling its stop method.
        _devicesCells.ForEach(x => x.IsIdentifyActive = false);

        _currentIdentifyDevice = null;
        _identifyCancellationTokenSource = null;
    }
    #endregion Private Methods
}
