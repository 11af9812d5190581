/*
 * Runs a device-management page: it loads a device list through MediatR queries, keeps summary
 * counts and a filtered view, and sends the rows as JSON to a JavaScript table. A wizard driven by
 * PageModel.CurrentWizardState takes a new or existing Sense device through its own network,
 * authorization, naming and home WiFi setup, and then on to linking to MyLio and configuration.
 * All page data lives in one static PageModel and one static CancellationTokenSource, so every
 * instance of the component shares them. The static JSInvokable methods fill
 * PageModel.DevicesToAct, and the instance actions called afterward read it. Each step sets a
 * wizard state before and after awaiting a command, then calls StateHasChanged or a JavaScript
 * modal function so the view shows that state.
 */
using Blazored.FluentValidation;
using MediatR;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using Ixdalin.Link.DeviceManager.Services.Devices.Commands.AuthorizeSenseDevice;
using Ixdalin.Link.DeviceManager.Services.Devices.Commands.ConnectToHomeWifi;
using Ixdalin.Link.DeviceManager.Services.Devices.Commands.ConnectToSenseDeviceNetwork;
using Ixdalin.Link.DeviceManager.Services.Devices.Commands.LinkDeviceToHomeWifi;
using Ixdalin.Link.DeviceManager.Services.Devices.Commands.LinkDeviceToMyLio;
using Ixdalin.Link.DeviceManager.Services.Devices.Commands.SaveDeviceConfiguration;
using Ixdalin.Link.DeviceManager.Services.Devices.Commands.SetSenseDeviceName;
using Ixdalin.Link.DeviceManager.Services.Devices.Commands.UnLinkDeviceFromMyLio;
using Ixdalin.Link.DeviceManager.Services.Devices.Queries.CheckForNetworkPrerequisites;
using Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetCurrentNetworkName;
using Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetDeviceInformationForLinkUserToDevice;
using Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetDevicesOverview;
using Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetNewSenseDevicesNetworks;
using Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetSenseDeviceWiFiNetworks;
using Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetStoredHomeWifiNetwork;
using Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetStoredWifiNetwork;
using Ixdalin.Link.DeviceManager.Services.Devices.Queries.SmartRefreshDevicesOverview;
using Ixdalin.Link.Infrastructure.Helpers;
using Ixdalin.Link.Models;
using Ixdalin.Link.Utilities.Entities;
using Ixdalin.Link.Utilities.Extensions.Result;

#pragma warning disable CS8618
namespace Ixdalin.Link.Pages;

public partial class Index : ComponentBase
{
    /// <summary>
    /// Static, so one token source is shared by every instance. CloseWindow cancels it, and several
    /// entry points replace it with a new one so that commands sent after a cancel get a live token
    /// again.
    /// </summary>
    private static CancellationTokenSource CancellationTokenSource = new();
    /// <summary>
    /// Holds all list and wizard state. Because it is static it outlives any one component
    /// instance, and the static JSInvokable methods can write to it.
    /// </summary>
    private static DeviceOverviewPageModel PageModel { get; set; } = new DeviceOverviewPageModel();

    [Inject] private IJSRuntime JS { get; set; }
    [Inject] private NavigationManager uriHelper { get; set; }
    [Inject] private IMediator Mediator { get; set; }

    #region Lifecycle Handlers

    /// <summary>
    /// Loads the full device list first, then resets Filters, so the first grid sent to JavaScript
    /// is unfiltered. Passing false makes RefreshGrid run the full devices query instead of the
    /// smart refresh.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await RefreshGrid(false);
        PageModel.Filters = new();
        await base.OnInitializedAsync();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The firstRender check shows the loading modal once, not on every later render. It runs
        // from OnAfterRenderAsync, after the component has rendered.
        if (firstRender)
        {
            await JS.InvokeVoidAsync("ShowLoadingModal");
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    #endregion

    #region Dev Details Window Behaviour

    /// <summary>
    /// Cancels the shared token so commands still awaiting it can stop, then hides the modal. The
    /// cancelled source stays in place until an entry point such as AddNewDevice or a JSInvokable
    /// setter replaces it.
    /// </summary>
    private async Task CloseWindow()
    {
        CancellationTokenSource.Cancel();
        await JS.InvokeVoidAsync("HideMainModalView");
    }

    #endregion
    
    #region Javascript Integration

    /// <summary>
    /// Called from JavaScript with a table row. The device is looked up in UnFilteredDevices by
    /// WarrantyNumber, so the stored entry is used, with fields the table JSON does not carry, such
    /// as IpAddress, MacAddress and Configuration. If nothing matches, FirstOrDefault yields null
    /// and the list holds that single null entry.
    /// </summary>
    [JSInvokable]
    public static void SetSingleDeviceToAct(DeviceOverviewEntry device)
    {
        CancellationTokenSource = new();
        PageModel.DevicesToAct = new();
        PageModel.DevicesToAct.Add(PageModel.UnFilteredDevices.FirstOrDefault(x => x.WarrantyNumber == device.WarrantyNumber));
    }

    /// <summary>
    /// Adds every cached device whose WarrantyNumber is in keys and ignores unknown keys. An empty
    /// keys list leaves DevicesToAct empty, which the multi-device link, unlink and configure
    /// actions each report as their no-devices state.
    /// </summary>
    [JSInvokable]
    public static void SetMultipleDevicesToAct(List<string> keys)
    {
        CancellationTokenSource = new();
        PageModel.DevicesToAct = new();
        var devices = PageModel.UnFilteredDevices.Where(x => keys.Contains(x.WarrantyNumber));
        PageModel.DevicesToAct.AddRange(devices);
    }

    #endregion

    #region UI Actions

    /// <summary>
    /// Leaves the refresh to the JavaScript ReloadPage function instead of calling RefreshGrid
    /// here.
    /// </summary>
    protected async Task RefreshResults()
    {
        await JS.InvokeVoidAsync("ReloadPage");
    }

    /// <summary>
    /// Updates one entry in the Filters dictionary, then rebuilds FilteredDevices from
    /// UnFilteredDevices by applying every active filter together and resends the table. Toggle
    /// filters expect a bool in value. SEARCH takes any object and uses its string form.
    /// </summary>
    private void FilterByParams(string filter, object value)
    {
        switch (filter)
        {
            // Toggle filters store the key as its own value. The ContainsKey check keeps Add from
            // running twice for one key, and unchecking removes the key.
            case "ONLINE":
            case "OFFLINE":
                // The cast needs value to be a boxed bool, the checkbox state, for these keys.
                if ((bool)value)
                {
                    if (!PageModel.Filters.ContainsKey(filter))
                    {
                        PageModel.Filters.Add(filter, filter);
                    }
                }
                else
                {
                    PageModel.Filters.Remove(filter);
                }

                break;
            // Same toggle handling as the online pair, for the linked/unlinked pair.
            case "LINKED":
            case "UNLINKED":
                if ((bool)value)
                {
                    if (!PageModel.Filters.ContainsKey(filter))
                    {
                        PageModel.Filters.Add(filter, filter);
                    }
                }
                else
                {
                    PageModel.Filters.Remove(filter);
                }

                break;
            // Same toggle handling, for the local/other network pair.
            case "LOCAL_NETWORK":
            case "OTHER_NETWORK":
                if ((bool)value)
                {
                    if (!PageModel.Filters.ContainsKey(filter))
                    {
                        PageModel.Filters.Add(filter, filter);
                    }
                }
                else
                {
                    PageModel.Filters.Remove(filter);
                }

                break;
            // A blank or whitespace-only search removes the filter. Otherwise the text is stored
            // lower-cased, so the match below only has to lower-case the device fields.
            case "SEARCH":
                if (string.IsNullOrWhiteSpace(value.ToString()))
                {
                    PageModel.Filters.Remove(filter);
                }
                else
                {
                    if (PageModel.Filters.ContainsKey("SEARCH"))
                    {
                        PageModel.Filters["SEARCH"] = value.ToString().ToLower();
                    }
                    else
                    {
                        PageModel.Filters.Add(filter, value.ToString().ToLower());
                    }
                }

                break;
        }
    
        // Each Where handles one pair of toggles. A device passes if it matches either selected
        // key of the pair, or if neither key is set, so checking both ONLINE and OFFLINE shows the
        // same rows as checking neither. IsOnline null counts as offline, and a blank Network
        // counts as OTHER_NETWORK. Example: Filters {LINKED, SEARCH:"ab"} keeps only devices with
        // IsInMyLio true whose Description or WarrantyNumber contains "ab" in any letter case.
        PageModel.FilteredDevices = PageModel.UnFilteredDevices.Where(x =>
            (PageModel.Filters.ContainsKey("ONLINE") && (x.IsOnline.HasValue && x.IsOnline.Value)) ||
            (PageModel.Filters.ContainsKey("OFFLINE") && (x.IsOnline.HasValue && x.IsOnline.Value) == false) ||
            PageModel.Filters.ContainsKey("ONLINE") == false && PageModel.Filters.ContainsKey("OFFLINE") == false).Where(
            x => (PageModel.Filters.ContainsKey("LINKED") && x.IsInMyLio) ||
                 (PageModel.Filters.ContainsKey("UNLINKED") && x.IsInMyLio == false) ||
                 PageModel.Filters.ContainsKey("LINKED") == false && PageModel.Filters.ContainsKey("UNLINKED") == false)
            .Where(x => (PageModel.Filters.ContainsKey("LOCAL_NETWORK") && string.IsNullOrWhiteSpace(x.Network) == false) ||
                        (PageModel.Filters.ContainsKey("OTHER_NETWORK") && string.IsNullOrWhiteSpace(x.Network)) ||
                        PageModel.Filters.ContainsKey("LOCAL_NETWORK") == false && PageModel.Filters.ContainsKey("OTHER_NETWORK") == false)
            .Where(x => PageModel.Filters.ContainsKey("SEARCH") && (x.Description.ToLower().Contains(PageModel.Filters["SEARCH"])
                        || x.WarrantyNumber.ToLower().Contains(PageModel.Filters["SEARCH"])) 
                        || !PageModel.Filters.ContainsKey("SEARCH")).ToList();

        // Sends only six columns to the table with id devicesTable. The JSInvokable setters later
        // map rows back to full entries by WarrantyNumber.
        JS.InvokeVoidAsync("InitDevicesTable", "devicesTable",
            JsonConvert.SerializeObject(PageModel.FilteredDevices.Select(x => new
            {
                x.WarrantyNumber,
                x.Description,
                x.IsOnline,
                x.IsInMyLio,
                x.ConfigurationStr,
                x.Network
            })));
    }

    /// <summary>
    /// Starts the add-device wizard. It refreshes local network info, resets the per-run wizard
    /// fields, shows the modal in the scanning state, then scans for new device networks.
    /// </summary>
    private async Task AddNewDevice()
    {
        var networkInfoResult = await Mediator.Send(new GetCurrentNetworkNameQuery(), CancellationTokenSource.Token);
        if (networkInfoResult.IsSuccess)
        {
            // If the query fails, the previous LocalNetworkInfo is kept.
            PageModel.LocalNetworkInfo = networkInfoResult.Value;
        }

        PageModel.CurrentWizardState = WizardStates.ScanningNewSenseDevices;
        // Cleared so the modal shown next holds no networks from an earlier run.
        PageModel.NewDevicesNetworks = null;
        PageModel.HomeWiFi = new HomeWifiModel();
        // False marks this run as a new device. ConnectToSenseDeviceNetwork then goes to
        // SetSenseDeviceName, and ConnectSenseDeviceToWiFi goes on to linking instead of stopping
        // after WiFi.
        PageModel.IsReconfigureWiFi = false;
        // A new source made after the network-name query, so an earlier CloseWindow cancel does
        // not cancel the scan below.
        CancellationTokenSource = new();

        await JS.InvokeVoidAsync("ShowMainModalView");
   
        var getNewDevicesAvailableResult = await Mediator.Send(new GetNewSenseDevicesNetworksQuery(), CancellationTokenSource.Token);
        PageModel.NewDevicesNetworks = getNewDevicesAvailableResult.Value;

        // The number of networks found picks the next state: zero gives NoNewSenseDevicesFound,
        // and one or more gives FoundNewSenseDevices.
        if (PageModel.NewDevicesNetworks.Count == 0)
        {
            PageModel.CurrentWizardState = WizardStates.NoNewSenseDevicesFound;
        }
        else
        {
            PageModel.CurrentWizardState = WizardStates.FoundNewSenseDevices;
        }
    }

    /// <summary>
    /// Refreshes local network info and the device list, recomputes the six summary counts, shows
    /// the whole list, and sends it to the JavaScript table. With smartRefresh false it runs the
    /// full devices query. With true it passes the current list and the device just set up to the
    /// smart refresh query.
    /// </summary>
    private async Task RefreshGrid(bool smartRefresh, DeviceInformationForLinkUserToDeviceEntry deviceToUpdate = null)
    {
        var networkInfoResult = await Mediator.Send(new GetCurrentNetworkNameQuery(), CancellationTokenSource.Token);
        if (networkInfoResult.IsSuccess)
        {
            PageModel.LocalNetworkInfo = networkInfoResult.Value;
        }

        Result<List<DeviceOverviewEntry>> devicesListResult = Result.Ok(PageModel.UnFilteredDevices);
        if (smartRefresh == false)
        {
            devicesListResult = await Mediator.Send(new GetDevicesQuery(), CancellationTokenSource.Token);
        }
        else
        {
            devicesListResult = await Mediator.Send(new SmartRefreshDevicesOverviewQuery { InitialList = PageModel.UnFilteredDevices, DeviceToUpdate = deviceToUpdate}, CancellationTokenSource.Token);
        }

        // The result replaces the whole cached list. The counts below, FilterByParams and the
        // JSInvokable lookups all read this list afterward.
        PageModel.UnFilteredDevices = devicesListResult.Value;

        PageModel.OnlineCount = PageModel.UnFilteredDevices.Count(x => x.IsOnline.HasValue && x.IsOnline.Value);
        // Offline counts devices whose IsOnline is null or false, which matches the OFFLINE
        // filter, so OnlineCount plus OfflineCount equals the total. The linked and network pairs
        // split the list the same way.
        PageModel.OfflineCount = PageModel.UnFilteredDevices.Count(x => x.IsOnline.HasValue == false || x.IsOnline.Value == false);
        PageModel.LinkedCount = PageModel.UnFilteredDevices.Count(x => x.IsInMyLio);
        PageModel.UnLinkedCount = PageModel.UnFilteredDevices.Count(x => x.IsInMyLio == false);
        PageModel.LocalNetworkCount = PageModel.UnFilteredDevices.Count(x => string.IsNullOrWhiteSpace(x.Network) == false);
        PageModel.OtherNetworkCount = PageModel.UnFilteredDevices.Count(x => string.IsNullOrWhiteSpace(x.Network));
        // FilteredDevices is set to the full list, so the table shows every device after a
        // refresh.
        PageModel.FilteredDevices = PageModel.UnFilteredDevices;

        await JS.InvokeVoidAsync("InitDevicesTable", "devicesTable",
            JsonConvert.SerializeObject(PageModel.FilteredDevices.Select(x => new
            {
                x.WarrantyNumber,
                x.Description,
                x.IsOnline,
                x.IsInMyLio,
                x.ConfigurationStr,
                x.Network
            })));
    }

    #endregion

    #region Connect Sense Device To Device Network

    /// <summary>
    /// Joins the device's own WiFi network named by ssid, authorizes against the device to get its
    /// API key, and loads any stored home WiFi into HomeWiFi for the next step. The two if blocks
    /// run in order, and the second runs only if the first reached SenseDeviceAuthorization.
    /// </summary>
    private async Task ConnectToSenseDeviceNetwork(string ssid)
    {
        PageModel.CurrentWizardState = WizardStates.ConnectingToSenseDevice;
        PageModel.ConnectedSSID = ssid;

        await JS.InvokeVoidAsync("ShowMainModalView");
     
        // The state was set just above, so this block runs on every call.
        if (PageModel.CurrentWizardState == WizardStates.ConnectingToSenseDevice)
        {
            Result connectToSenseDeviceNetwork =
                await Mediator.Send(new ConnectToSenseDeviceNetworkCommand { SSID = PageModel.ConnectedSSID },
                    CancellationTokenSource.Token);
            
            if (connectToSenseDeviceNetwork.IsSuccess)
            {
                PageModel.CurrentWizardState = WizardStates.SenseDeviceAuthorization;
            }
            else
            {
                PageModel.CurrentWizardState = WizardStates.ConnectionToSenseDeviceFail;
            }

            // The modal is shown again and the view re-rendered, so the connected or failed state
            // appears before the authorization command is awaited.
            await JS.InvokeVoidAsync("ShowMainModalView");
            
            StateHasChanged();
        }

        if (PageModel.CurrentWizardState == WizardStates.SenseDeviceAuthorization)
        {
            // A successful result carries the device API key. It is kept in
            // PageModel.DeviceApiKey, which the link commands for selected devices reuse.
            var authorizeSenseDeviceResult = await Mediator.Send(new AuthorizeSenseDeviceCommand(), CancellationTokenSource.Token);
            if (authorizeSenseDeviceResult.IsSuccess)
            {
                PageModel.DeviceApiKey = authorizeSenseDeviceResult.Value;
                
                // A new device is asked for a name next. A reconfigure run skips naming and goes
                // straight to SenseDeviceSuccessfullyAuthorized.
                if (PageModel.IsReconfigureWiFi == false)
                {
                    PageModel.CurrentWizardState = WizardStates.SetSenseDeviceName;
                }
                else
                {
                    PageModel.CurrentWizardState = WizardStates.SenseDeviceSuccessfullyAuthorized;
                }

                //Get Last SSID User choosed
                var getHomeWifiNetworkResult =
                    await Mediator.Send(new GetStoredHomeWifiNetworkQuery(), CancellationTokenSource.Token);
                // Stored values are copied into HomeWiFi only on success. In
                // SenseDeviceSuccessfullyAuthorized they decide whether the user must pick a
                // network, enter a password, or neither.
                if (getHomeWifiNetworkResult.IsSuccess)
                {
                    PageModel.HomeWiFi.SSID = getHomeWifiNetworkResult.Value.SSID;
                    PageModel.HomeWiFi.UserName = getHomeWifiNetworkResult.Value.UserName;
                    PageModel.HomeWiFi.Password = getHomeWifiNetworkResult.Value.Password;
                    PageModel.HomeWiFi.WifiSecurity = getHomeWifiNetworkResult.Value.WifiSecurity;;
                }
            }
            else
            {
                // Failed authorization uses the same failure state as a failed network join.
                PageModel.CurrentWizardState = WizardStates.ConnectionToSenseDeviceFail;
                StateHasChanged();
            }
        }
    }

    #endregion

    #region Setup Sense Device Name

    /// <summary>
    /// Sends the chosen name to the device. Success moves to SenseDeviceSuccessfullyAuthorized,
    /// failure to ConnectionToSenseDeviceFail.
    /// </summary>
    private async Task SetSenseDeviceName(string deviceName)
    {
        var setSenseDeviceNameResult = await Mediator.Send(
            new SetSenseDeviceNameCommand
            {
                SenseDeviceName = deviceName
            }, CancellationTokenSource.Token);
        
        if (setSenseDeviceNameResult.IsSuccess)
        {
            PageModel.CurrentWizardState = WizardStates.SenseDeviceSuccessfullyAuthorized;
            PageModel.DeviceName = setSenseDeviceNameResult.Value;
            StateHasChanged();
        }
        else
        {
            PageModel.CurrentWizardState = WizardStates.ConnectionToSenseDeviceFail;
        }

        // This runs after either branch, so DeviceName ends as the name passed in, replacing the
        // value set from the result.
        PageModel.DeviceName = deviceName;
    }

    #endregion

    #region Choose Another WiFi Network

    /// <summary>
    /// Rescans the networks the device can see so the user can pick a different one. Success moves
    /// to the selection state, failure to ConnectionToSenseDeviceFail.
    /// </summary>
    private async Task ChooseAnotherWiFiNetwork()
    {
        PageModel.CurrentWizardState = WizardStates.ScanningSenseDeviceWiFiNetworks;

        var getSenseDeviceWiFiNetworks =
            await Mediator.Send(new GetSenseDeviceWiFiNetworksQuery(), CancellationTokenSource.Token);
        if (getSenseDeviceWiFiNetworks.IsSuccess)
        {
            PageModel.SenseDeviceNetworks = getSenseDeviceWiFiNetworks.Value;
            PageModel.CurrentWizardState = WizardStates.SelectWiFiToConnectSenseDevice;
        }
        else
        {
            PageModel.CurrentWizardState = WizardStates.ConnectionToSenseDeviceFail;
        }
    }

    #endregion

    #region Connect Sense Device To User Home WiFi

    /// <summary>
    /// Picks the next step from the HomeWiFi values loaded after authorization. With an SSID but no
    /// password it goes through SelectWiFiToConnectSenseDevice, which looks up a stored password.
    /// With both set it connects at once with both remember flags on. With no SSID it scans so the
    /// user can pick a network.
    /// </summary>
    private async Task SenseDeviceSuccessfullyAuthorized()
    {
        if (string.IsNullOrWhiteSpace(PageModel.HomeWiFi.SSID) == false &&
            string.IsNullOrWhiteSpace(PageModel.HomeWiFi.Password))
        {
            // The true in the tuple becomes HomeWiFi.RememberNetwork.
            await SelectWiFiToConnectSenseDevice((PageModel.HomeWiFi.SSID, true));            
        }
        else if (string.IsNullOrWhiteSpace(PageModel.HomeWiFi.SSID) == false &&
                 string.IsNullOrWhiteSpace(PageModel.HomeWiFi.Password) == false)
        {
            PageModel.HomeWiFi.RememberNetwork = true;
            PageModel.HomeWiFi.RememberPassword = true;
            await ConnectSenseDeviceToWiFi(PageModel.HomeWiFi);
        }
        else
        {
            // Same scan and state changes as ChooseAnotherWiFiNetwork.
            PageModel.CurrentWizardState = WizardStates.ScanningSenseDeviceWiFiNetworks;

            var getSenseDeviceWiFiNetworks =
                await Mediator.Send(new GetSenseDeviceWiFiNetworksQuery(), CancellationTokenSource.Token);
            if (getSenseDeviceWiFiNetworks.IsSuccess)
            {
                PageModel.SenseDeviceNetworks = getSenseDeviceWiFiNetworks.Value;
                PageModel.CurrentWizardState = WizardStates.SelectWiFiToConnectSenseDevice;
            }
            else
            {
                PageModel.CurrentWizardState = WizardStates.ConnectionToSenseDeviceFail;
            }
        }
    }

    /// <summary>
    /// Records the chosen SSID and, if the last scan listed it, that network's security type, then
    /// asks for a stored password for the SSID. A stored non-blank password connects at once.
    /// Otherwise the wizard waits in EnterWiFiPassword.
    /// </summary>
    private async Task SelectWiFiToConnectSenseDevice((string SSID, bool RememberHomeWiFi) homeWiFi)
    {
        PageModel.HomeWiFi.SSID = homeWiFi.SSID;

        // If SenseDeviceNetworks is null or does not list this SSID, the WifiSecurity already in
        // HomeWiFi is kept.
        if (PageModel.SenseDeviceNetworks != null &&
            PageModel.SenseDeviceNetworks.Any(x => x.Name == homeWiFi.SSID))
        {
            PageModel.HomeWiFi.WifiSecurity =
                PageModel.SenseDeviceNetworks.FirstOrDefault(x => x.Name == homeWiFi.SSID).WifiSecurity;
        }

        PageModel.HomeWiFi.RememberNetwork = homeWiFi.RememberHomeWiFi;

        //Check For Password of User Home WiFi
        var password = await Mediator.Send(
            new GetStoredWifiNetworkQuery { SSID = PageModel.HomeWiFi.SSID },
            CancellationTokenSource.Token);

        // Item2 of the returned value holds the password. A failed or blank lookup leaves
        // HomeWiFi.Password as it was.
        if (password.IsSuccess && string.IsNullOrWhiteSpace(password.Value.Item2) == false)
        {
            PageModel.HomeWiFi.Password = password.Value.Item2;
            PageModel.HomeWiFi.RememberPassword = true;
            await ConnectSenseDeviceToWiFi(PageModel.HomeWiFi);
        }
        else
        {
            PageModel.CurrentWizardState = WizardStates.EnterWiFiPassword;   
        }
    }

    /// <summary>
    /// Reuses HomeWiFi from the failed attempt. If the state is ConnectingMyLioFail or
    /// NetworkDoesNotMeetPrerequisites, ConnectSenseDeviceToWiFi skips the device WiFi setup and
    /// resumes at reconnecting and linking.
    /// </summary>
    private async Task RetryConnectMyLio()
    {
        await ConnectSenseDeviceToWiFi(PageModel.HomeWiFi);
    }

    /// <summary>
    /// Runs in phases chosen by CurrentWizardState. A normal run sends the home WiFi settings to
    /// the device, reads device info, rejoins home WiFi and checks network prerequisites, and a
    /// reconfigure run stops there. In a retry state it only rejoins home WiFi and rechecks
    /// prerequisites. Both paths then link the device using DeviceInfo, refresh the grid with the
    /// smart query and place the device in DevicesToAct. Each failure sets its failure state, shows
    /// the modal and returns.
    /// </summary>
    private async Task ConnectSenseDeviceToWiFi(HomeWifiModel wiFiCredentials)
    {
        if (PageModel.CurrentWizardState != WizardStates.ConnectingMyLioFail &&
            PageModel.CurrentWizardState != WizardStates.NetworkDoesNotMeetPrerequisites)
        {
            // Every caller here passes PageModel.HomeWiFi itself, so for them this line and the
            // HomeWiFi assignment below leave the object as it was. For another object they carry
            // RememberNetwork over and make it the new HomeWiFi.
            wiFiCredentials.RememberNetwork = PageModel.HomeWiFi.RememberNetwork;
            PageModel.CurrentWizardState = WizardStates.ConnectingSenseDeviceToWiFi;
            // Renders the connecting state before the device command is awaited.
            StateHasChanged();
            PageModel.HomeWiFi = wiFiCredentials;

            var resultLinkDeviceToHomeWifi = await Mediator.Send(
                new LinkDeviceToHomeWifiCommand
                {
                    SSID = wiFiCredentials.SSID,
                    UserName = wiFiCredentials.UserName,
                    Password = wiFiCredentials.Password,
                    WifiSecurity = wiFiCredentials.WifiSecurity,
                    RememberPassword = wiFiCredentials.RememberPassword,
                    RememberNetwork = wiFiCredentials.RememberNetwork
                }, CancellationTokenSource.Token);

            // A failure ends the run before device info is read or home WiFi is rejoined.
            if (resultLinkDeviceToHomeWifi.IsFailure)
            {
                PageModel.CurrentWizardState = WizardStates.ConnectingSenseDeviceToWiFiFail;
                StateHasChanged();
                await JS.InvokeVoidAsync("ShowMainModalView");
                return;
            }

            //Get Device Info from Sense Device using local link
            //First try to get it after configuring home WiFi since our application can only reach the device only in the local network
            var deviceInfoResult =
                await Mediator.Send(new GetDeviceInformationForLinkUserToDeviceQuery());

            // Unlike the device command above, this one carries only SSID, UserName, Password and
            // WifiSecurity, without the remember flags.
            var resultConnectToHomeWifi = await Mediator.Send(
                new ConnectToHomeWifiCommand
                {
                    SSID = PageModel.HomeWiFi.SSID,
                    UserName = PageModel.HomeWiFi.UserName,
                    Password = PageModel.HomeWiFi.Password,
                    WifiSecurity = PageModel.HomeWiFi.WifiSecurity
                }, CancellationTokenSource.Token);

            if (resultConnectToHomeWifi.IsFailure)
            {
                PageModel.CurrentWizardState = WizardStates.ConnectingSenseDeviceToWiFiFail;
                StateHasChanged();
                await JS.InvokeVoidAsync("ShowMainModalView");
                return;
            }

            // DeviceInfo is set only when the info query succeeded, and its Description and
            // Network are replaced by the wizard's name and the local network name. Otherwise it
            // keeps what it held, and linking below is skipped if that is null.
            if (deviceInfoResult.IsSuccess && resultConnectToHomeWifi.IsSuccess)
            {
                PageModel.DeviceInfo = deviceInfoResult.Value;
                PageModel.DeviceInfo.Description = PageModel.DeviceName;
                PageModel.DeviceInfo.Network = PageModel.LocalNetworkInfo.Name;
            }

            var resultNetworkPrerequisites =
                await Mediator.Send(new CheckForNetworkPrerequisitesQuery(), CancellationTokenSource.Token);

            // A failed prerequisite check becomes a retry state, so RetryConnectMyLio later takes
            // the second path below.
            if (resultNetworkPrerequisites.IsFailure)
            {
                PageModel.CurrentWizardState = WizardStates.NetworkDoesNotMeetPrerequisites;
                StateHasChanged();
                await JS.InvokeVoidAsync("ShowMainModalView");
                return;
            }

            // A reconfigure only changes WiFi, so it ends in ConnectedSenseDeviceToWiFi without
            // linking or refreshing the grid.
            if (PageModel.IsReconfigureWiFi)
            {
                PageModel.CurrentWizardState = WizardStates.ConnectedSenseDeviceToWiFi;
                StateHasChanged();
                await JS.InvokeVoidAsync("ShowMainModalView");
                return;
            }
        }

        // Retry path: it skips LinkDeviceToHomeWifiCommand and the device info query and reuses
        // the DeviceInfo from the earlier attempt.
        if (PageModel.CurrentWizardState == WizardStates.ConnectingMyLioFail ||
            PageModel.CurrentWizardState == WizardStates.NetworkDoesNotMeetPrerequisites)
        {
            PageModel.CurrentWizardState = WizardStates.ConnectingSenseDeviceToMyLio;
            await JS.InvokeVoidAsync("ShowMainModalView");
            StateHasChanged();

            var resultConnectToHomeWifi = await Mediator.Send(
                new ConnectToHomeWifiCommand
                {
                    SSID = PageModel.HomeWiFi.SSID,
                    UserName = PageModel.HomeWiFi.UserName,
                    Password = PageModel.HomeWiFi.Password,
                    WifiSecurity = PageModel.HomeWiFi.WifiSecurity
                }, CancellationTokenSource.Token);

            // The retry path fails the same way as the normal path, so the user lands back in
            // ConnectingSenseDeviceToWiFiFail.
            if (resultConnectToHomeWifi.IsFailure)
            {
                PageModel.CurrentWizardState = WizardStates.ConnectingSenseDeviceToWiFiFail;
                StateHasChanged();
                await JS.InvokeVoidAsync("ShowMainModalView");
                return;
            }

            var resultNetworkPrerequisites =
                await Mediator.Send(new CheckForNetworkPrerequisitesQuery(), CancellationTokenSource.Token);

            if (resultNetworkPrerequisites.IsFailure)
            {
                PageModel.CurrentWizardState = WizardStates.NetworkDoesNotMeetPrerequisites;
                StateHasChanged();
                await JS.InvokeVoidAsync("ShowMainModalView");
                return;
            }
        }
        else
        {
            // Normal path after every check passed: moves to the linking state.
            PageModel.CurrentWizardState = WizardStates.ConnectingSenseDeviceToMyLio;
            StateHasChanged();
        }

        // Linking uses the API key, addresses and numbers read from the device. Without DeviceInfo
        // this step is skipped and the wizard still ends in the connected state.
        if (PageModel.DeviceInfo != null)
        {
            var linkDeviceToMyLio = await Mediator.Send(new LinkDeviceToMyLioCommand
            {
                DeviceApiKey = PageModel.DeviceInfo.DeviceApiKey,
                IpAddress = PageModel.DeviceInfo.IpAddress,
                MacAddress = PageModel.DeviceInfo.MacAddress,
                ProductFamily = PageModel.DeviceInfo.ProductFamily,
                WarrantyNumber = PageModel.DeviceInfo.WarrantyNumber,
                SerialNumber = PageModel.DeviceInfo.SerialNumber,
                DeviceName = PageModel.DeviceName,
            }, CancellationTokenSource.Token);

            if (linkDeviceToMyLio.IsFailure)
            {
                // A link failure sets ConnectingMyLioFail, which lets RetryConnectMyLio resume
                // from the retry path.
                PageModel.CurrentWizardState = WizardStates.ConnectingMyLioFail;
                StateHasChanged();
                await JS.InvokeVoidAsync("ShowMainModalView");
                return;
            }

            // The returned id is stored on DeviceInfo and copied into the DevicesToAct entry
            // below, so configuration can address the device by DeviceId.
            PageModel.DeviceInfo.DeviceId = linkDeviceToMyLio.Value;
        }

        // The smart refresh gets the current list and the new device's info instead of reloading
        // every device.
        await RefreshGrid(true, PageModel.DeviceInfo);

        // Set after the refresh, even when linking was skipped for lack of DeviceInfo.
        PageModel.CurrentWizardState = WizardStates.ConnectedSenseDeviceToWiFiAndMyLio;

        // Puts only the new device into DevicesToAct so a following ConfigureSingleDevice acts on
        // it. Network is set to "Local", which is non-blank, so ConfigureDeviceProcess does not
        // skip it.
        if (PageModel.DeviceInfo != null)
        {
            PageModel.DevicesToAct = new();
            var deviceOverviewEntry = new DeviceOverviewEntry
            {
                Description = PageModel.DeviceName,
                IpAddress = PageModel.DeviceInfo.IpAddress,
                Network = "Local",
                DeviceId = PageModel.DeviceInfo.DeviceId
            };

            // Configuration is copied field by field when present. Without it,
            // ConfigureSingleDevice falls back to its default values.
            if (PageModel.DeviceInfo.Configuration != null)
            {
                deviceOverviewEntry.Configuration = new DeviceConfigurationEntry
                {
                    LedIntervalType = PageModel.DeviceInfo.Configuration.LedIntervalType,
                    LedIntervalEvery = PageModel.DeviceInfo.Configuration.LedIntervalEvery,
                    LedIntensity = PageModel.DeviceInfo.Configuration.LedIntensity,
                    SensorType = PageModel.DeviceInfo.Configuration.SensorType,
                    Temperature = PageModel.DeviceInfo.Configuration.Temperature,
                    H2o = PageModel.DeviceInfo.Configuration.H2o,
                    Voc = PageModel.DeviceInfo.Configuration.Voc,
                    Co2 = PageModel.DeviceInfo.Configuration.Co2,
                    Lux = PageModel.DeviceInfo.Configuration.Lux,
                    Noise = PageModel.DeviceInfo.Configuration.Noise,
                    CO2ThresholdsStart = PageModel.DeviceInfo.Configuration.CO2ThresholdsStart,
                    CO2ThresholdsEnd = PageModel.DeviceInfo.Configuration.CO2ThresholdsEnd,
                    Name = PageModel.DeviceInfo.Configuration.Name
                };
            }

            PageModel.DevicesToAct.Add(deviceOverviewEntry);
        }
    }

    #endregion

    #region Public Callable Action

    //Call From JavaScript
    public async Task ReconfigureSingleDevice()
    {
        // Re-runs the device connection for the first selected device. The SSID is SENSE_ followed
        // by its WarrantyNumber, so WarrantyNumber "W1" gives "SENSE_W1". IsReconfigureWiFi is set
        // so the flow stops after WiFi.
        CancellationTokenSource = new();
        PageModel.CurrentWizardState = WizardStates.ConnectingToSenseDevice;
        var deviceOverviewEntry = PageModel.DevicesToAct.FirstOrDefault();
        PageModel.IsReconfigureWiFi = true;
        await ConnectToSenseDeviceNetwork($"SENSE_{deviceOverviewEntry.WarrantyNumber}");
    }

    //Call From JavaScript
    public async Task LinkSingleDeviceToMyLio()
    {
        // Links the first selected device. The state is set before the Any check, so with no
        // selection it stays LinkingDeviceToMyLio. DeviceApiKey comes from the last authorization,
        // not from the entry.
        PageModel.CurrentWizardState = WizardStates.LinkingDeviceToMyLio;
        if (PageModel.DevicesToAct.Any())
        {
            var deviceOverviewEntry = PageModel.DevicesToAct.FirstOrDefault();
            PageModel.DeviceName = deviceOverviewEntry.Description;
            var resultLinkDeviceToMyLio = await Mediator.Send(new LinkDeviceToMyLioCommand
            {
                DeviceApiKey = PageModel.DeviceApiKey,
                IpAddress = deviceOverviewEntry.IpAddress,
                MacAddress = deviceOverviewEntry.MacAddress,
                ProductFamily = deviceOverviewEntry.ProductFamily,
                WarrantyNumber = deviceOverviewEntry.WarrantyNumber,
                SerialNumber = deviceOverviewEntry.SerialNumber,
                DeviceName = deviceOverviewEntry.Description,
            });

            // A failure ends in LinkingDeviceToMyLioFail without refreshing the grid.
            if (resultLinkDeviceToMyLio.IsFailure)
            {
                PageModel.CurrentWizardState = WizardStates.LinkingDeviceToMyLioFail;
                StateHasChanged();
                return;
            }

            PageModel.CurrentWizardState = WizardStates.LinkingDeviceToMyLioSuccess;
            StateHasChanged();
        }
    }

    //Call From JavaScript
    public async Task LinkMultipleDevicesToMyLio()
    {
        // Only devices not yet linked are sent. The query is lazy, so Any and foreach each
        // evaluate the filter over DevicesToAct.
        var devicesToLinkToMyLio = PageModel.DevicesToAct.Where(x => x.IsInMyLio == false);
        if (devicesToLinkToMyLio.Any())
        {
            PageModel.CurrentWizardState = WizardStates.LinkingDeviceToMyLio;

            foreach (var device in devicesToLinkToMyLio)
            {
                // Shows which device is being linked as description plus warranty number, so
                // "Hall" with "W1" shows "Hall (W1)".
                PageModel.DeviceName = $"{device.Description} ({device.WarrantyNumber})";
                StateHasChanged();
                var resultLinkDeviceToMyLio = await Mediator.Send(new LinkDeviceToMyLioCommand
                {
                    DeviceApiKey = PageModel.DeviceApiKey,
                    IpAddress = device.IpAddress,
                    MacAddress = device.MacAddress,
                    ProductFamily = device.ProductFamily,
                    WarrantyNumber = device.WarrantyNumber,
                    SerialNumber = device.SerialNumber,
                    DeviceName = device.Description,
                });

                // The first failure stops the loop, and later devices are not tried.
                if (resultLinkDeviceToMyLio.IsFailure)
                {
                    PageModel.CurrentWizardState = WizardStates.LinkingDeviceToMyLioFail;
                    StateHasChanged();
                    return;
                }
            }

            PageModel.CurrentWizardState = WizardStates.LinkingDeviceToMyLioSuccess;
            StateHasChanged();
        }
        else
        {
            // Reached when every selected device is already linked or none is selected.
            PageModel.CurrentWizardState = WizardStates.LinkingDeviceToMyLioFailNoDevices;
        }
    }

    //Call From JavaScript
    public async Task UnLinkSingleDeviceFromMyLio()
    {
        // Unlinks the first selected device by SerialNumber alone. As with linking, the state is
        // set before the selection is checked.
        PageModel.CurrentWizardState = WizardStates.UnLinkFromMyLio;
        if (PageModel.DevicesToAct.Any())
        {
            var deviceOverviewEntry = PageModel.DevicesToAct.FirstOrDefault();
            PageModel.DeviceName = deviceOverviewEntry.Description;
            var resultUnLinkDeviceFromMyLio = await Mediator.Send(new UnLinkDeviceFromMyLioCommand
            {
                SerialNumber = deviceOverviewEntry.SerialNumber
            });

            if (resultUnLinkDeviceFromMyLio.IsFailure)
            {
                PageModel.CurrentWizardState = WizardStates.UnLinkFromMyLioFail;
                StateHasChanged();
                return;
            }

            PageModel.CurrentWizardState = WizardStates.UnLinkFromMyLioSuccess;
            StateHasChanged();
        }
    }

    //Call From JavaScript
    public async Task UnLinkMultipleDevicesFromMyLio()
    {
        // Only devices currently linked are sent, one at a time, stopping at the first failure. An
        // empty match gives UnLinkFromMyLioFailNoDevices.
        var devicesToUnLinkToMyLio = PageModel.DevicesToAct.Where(x => x.IsInMyLio);
        if (devicesToUnLinkToMyLio.Any())
        {
            PageModel.CurrentWizardState = WizardStates.UnLinkFromMyLio;
            foreach (var device in devicesToUnLinkToMyLio)
            {
                PageModel.DeviceName = $"{device.Description} ({device.WarrantyNumber})";
                StateHasChanged();
                var resultUnLinkDeviceToMyLio = await Mediator.Send(new UnLinkDeviceFromMyLioCommand
                {
                    SerialNumber = device.SerialNumber
                });

                if (resultUnLinkDeviceToMyLio.IsFailure)
                {
                    PageModel.CurrentWizardState = WizardStates.UnLinkFromMyLioFail;
                    StateHasChanged();
                    return;
                }
            }

            PageModel.CurrentWizardState = WizardStates.UnLinkFromMyLioSuccess;
            StateHasChanged();
        }
        else
        {
            PageModel.CurrentWizardState = WizardStates.UnLinkFromMyLioFailNoDevices;
        }
    }

    #endregion

    #region Device Configuration

    /// <summary>
    /// Fills the configuration form from the first selected device's Configuration, or with fixed
    /// defaults when there is no device or no Configuration. ReloadMainModalView is awaited before
    /// the model is replaced, and StateHasChanged then renders the filled form.
    /// </summary>
    public async Task ConfigureSingleDevice()
    {
        PageModel.CurrentWizardState = WizardStates.ConfigureDevice;
        await JS.InvokeVoidAsync("ReloadMainModalView");
        var deviceOverviewEntry = PageModel.DevicesToAct.FirstOrDefault();

        if (deviceOverviewEntry != null && deviceOverviewEntry.Configuration != null)
        {
            PageModel.ConfigureDeviceModel = new ConfigureDeviceViewModel
            {
                LedIntervalType = deviceOverviewEntry.Configuration.LedIntervalType,
                LedIntervalEvery = deviceOverviewEntry.Configuration.LedIntervalEvery,
                LedIntensity = deviceOverviewEntry.Configuration.LedIntensity,
                SensorType = deviceOverviewEntry.Configuration.SensorType,
                Temperature = deviceOverviewEntry.Configuration.Temperature,
                H2o = deviceOverviewEntry.Configuration.H2o,
                Voc = deviceOverviewEntry.Configuration.Voc,
                Co2 = deviceOverviewEntry.Configuration.Co2,
                Lux = deviceOverviewEntry.Configuration.Lux,
                Noise = deviceOverviewEntry.Configuration.Noise,
                CO2ThresholdsStart = deviceOverviewEntry.Configuration.CO2ThresholdsStart,
                CO2ThresholdsEnd = deviceOverviewEntry.Configuration.CO2ThresholdsEnd,
                Name = deviceOverviewEntry.Configuration.Name
            };
        }
        else
        {
            // Defaults, all as strings: LED "Every" "5" at intensity "50", sensor type "OnlyCO2"
            // with Co2 on, and CO2 thresholds "800" to "1200".
            PageModel.ConfigureDeviceModel = new ConfigureDeviceViewModel
            {
                LedIntervalType = "Every",
                LedIntervalEvery = "5",
                LedIntensity = "50",
                SensorType = "OnlyCO2",
                Co2 = true,
                CO2ThresholdsStart = "800",
                CO2ThresholdsEnd = "1200"
            };   
        }

        StateHasChanged();
    }

    /// <summary>
    /// Only selected devices with a non-blank Network count. If there are none, the no-devices
    /// state is set and the modal is not reloaded. Otherwise the form always starts from the same
    /// defaults as ConfigureSingleDevice.
    /// </summary>
    public async Task ConfigureMultipleDevices()
    {
        var devicesOverviewEntries = PageModel.DevicesToAct.Where(x => string.IsNullOrWhiteSpace(x.Network) == false);
        if (devicesOverviewEntries.Any() == false)
        {
            PageModel.CurrentWizardState = WizardStates.ConfigureDeviceFailNoDevices;
            return;
        }
        
        PageModel.CurrentWizardState = WizardStates.ConfigureDevice;
        await JS.InvokeVoidAsync("ReloadMainModalView");
        
        PageModel.ConfigureDeviceModel = new ConfigureDeviceViewModel
        {
            LedIntervalType = "Every",
            LedIntervalEvery = "5",
            LedIntensity = "50",
            SensorType = "OnlyCO2",
            Co2 = true,
            CO2ThresholdsStart = "800",
            CO2ThresholdsEnd = "1200"
        };
        StateHasChanged();
    }

    /// <summary>
    /// Applies ConfigureDeviceModel to every selected device in order. Each device's Status and
    /// Error are tracked in DevicesForConfiguration so the view can show progress and
    /// ConfigureDeviceProcessRetry can redo failures. DevicesConfigurationFinished is false for the
    /// whole run.
    /// </summary>
    private async Task ConfigureDeviceProcess()
    {
        PageModel.DevicesConfigurationFinished = false;

        // Built from all of DevicesToAct, including devices without a Network, so those still
        // appear in the list, marked as skipped.
        PageModel.DevicesForConfiguration = PageModel.DevicesToAct.Select(x => new DeviceForConfigurationViewModel
        {
            Name = x.Description,
            IpAddress = x.IpAddress,
            Network = x.Network,
            DeviceId = x.DeviceId
        }).ToList();

        PageModel.CurrentWizardState = WizardStates.ConfigureDeviceProcess;
        await JS.InvokeVoidAsync("ShowMainModalView");
        
        foreach (var deviceToConfigure in PageModel.DevicesForConfiguration)
        {
            // A blank Network marks the device Skipped with an explanatory Error and sends no
            // command. Retry only picks up Error entries, so Skipped ones are never retried.
            if (string.IsNullOrWhiteSpace(deviceToConfigure.Network))
            {
                deviceToConfigure.Status = "Skipped";
                deviceToConfigure.Error = "Device is not in the connected local network";
                continue;
            }
            
            // Each entry's status is rendered before its command is awaited, so the list shows
            // which device is in progress.
            deviceToConfigure.Status = "Saving Configuration";
            StateHasChanged();

            // Every device receives the same form values. Only IpAddress and DeviceId come from
            // the entry.
            var resultSaveDeviceConfiguration = await Mediator.Send(
                new SaveDeviceConfigurationCommand
                {
                    IpAddress = deviceToConfigure.IpAddress,
                    Name = PageModel.ConfigureDeviceModel.Name,
                    NameChange = PageModel.ConfigureDeviceModel.NameChange,
                    LedIntervalChange = PageModel.ConfigureDeviceModel.LedIntervalChange,
                    SensorsChange = PageModel.ConfigureDeviceModel.SensorsChange,
                    CO2ThresholdsChange = PageModel.ConfigureDeviceModel.CO2ThresholdsChange,
                    LedIntervalType = PageModel.ConfigureDeviceModel.LedIntervalType,
                    LedIntervalEvery = PageModel.ConfigureDeviceModel.LedIntervalEvery,
                    SensorType = PageModel.ConfigureDeviceModel.SensorType,
                    Temperature = PageModel.ConfigureDeviceModel.Temperature,
                    H2o = PageModel.ConfigureDeviceModel.H2o,
                    Voc = PageModel.ConfigureDeviceModel.Voc,
                    Co2 = PageModel.ConfigureDeviceModel.Co2,
                    Lux = PageModel.ConfigureDeviceModel.Lux,
                    Noise = PageModel.ConfigureDeviceModel.Noise,
                    CO2ThresholdsStart = PageModel.ConfigureDeviceModel.CO2ThresholdsStart,
                    CO2ThresholdsEnd = PageModel.ConfigureDeviceModel.CO2ThresholdsEnd,
                    LedIntensityChange = PageModel.ConfigureDeviceModel.LedIntensityChange,
                    LedIntensity = PageModel.ConfigureDeviceModel.LedIntensity,
                    DeviceId = deviceToConfigure.DeviceId
                });

            // An error keeps the result's message for display and leaves the entry with Status
            // "Error" for retry.
            if (resultSaveDeviceConfiguration.IsSuccess)
            {
                deviceToConfigure.Status = "Done";
            }
            else
            {
                deviceToConfigure.Status = "Error";
                deviceToConfigure.Error = resultSaveDeviceConfiguration.Error;
            }

            StateHasChanged();
        }

        PageModel.DevicesConfigurationFinished = true;
    }

    /// <summary>
    /// Resends the current form values only to entries whose Status is "Error", clearing their old
    /// message first. Done and Skipped entries are left as they are, and DevicesForConfiguration is
    /// not rebuilt from DevicesToAct.
    /// </summary>
    private async Task ConfigureDeviceProcessRetry()
    {
        PageModel.DevicesConfigurationFinished = false;
        PageModel.CurrentWizardState = WizardStates.ConfigureDeviceProcess;
        await JS.InvokeVoidAsync("ShowMainModalView");
        
        foreach (var deviceToConfigure in PageModel.DevicesForConfiguration.Where(s => s.Status == "Error"))
        {
            deviceToConfigure.Status = "Saving Configuration";
            deviceToConfigure.Error = "";
            StateHasChanged();

            var resultSaveDeviceConfiguration = await Mediator.Send(
                new SaveDeviceConfigurationCommand
                {
                    IpAddress = deviceToConfigure.IpAddress,
                    Name = PageModel.ConfigureDeviceModel.Name,
                    NameChange = PageModel.ConfigureDeviceModel.NameChange,
                    LedIntervalChange = PageModel.ConfigureDeviceModel.LedIntervalChange,
                    SensorsChange = PageModel.ConfigureDeviceModel.SensorsChange,
                    CO2ThresholdsChange = PageModel.ConfigureDeviceModel.CO2ThresholdsChange,
                    LedIntervalType = PageModel.ConfigureDeviceModel.LedIntervalType,
                    LedIntervalEvery = PageModel.ConfigureDeviceModel.LedIntervalEvery,
                    SensorType = PageModel.ConfigureDeviceModel.SensorType,
                    Temperature = PageModel.ConfigureDeviceModel.Temperature,
                    H2o = PageModel.ConfigureDeviceModel.H2o,
                    Voc = PageModel.ConfigureDeviceModel.Voc,
                    Co2 = PageModel.ConfigureDeviceModel.Co2,
                    Lux = PageModel.ConfigureDeviceModel.Lux,
                    Noise = PageModel.ConfigureDeviceModel.Noise,
                    CO2ThresholdsStart = PageModel.ConfigureDeviceModel.CO2ThresholdsStart,
                    CO2ThresholdsEnd = PageModel.ConfigureDeviceModel.CO2ThresholdsEnd,
                    LedIntensityChange = PageModel.ConfigureDeviceModel.LedIntensityChange,
                    LedIntensity = PageModel.ConfigureDeviceModel.LedIntensity,
                    DeviceId = deviceToConfigure.DeviceId
                });

            if (resultSaveDeviceConfiguration.IsSuccess)
            {
                deviceToConfigure.Status = "Done";
            }
            else
            {
                deviceToConfigure.Status = "Error";
                deviceToConfigure.Error = resultSaveDeviceConfiguration.Error;
            }

            StateHasChanged();
        }

        // Set only after every retried entry has reached Done or Error again.
        PageModel.DevicesConfigurationFinished = true;
    }


    #endregion
}
