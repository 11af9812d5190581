using System.Reflection;
using Bunit;
using MediatR;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Ixdalin.Link.DataAccessor.Contracts.Abstractions;
using Ixdalin.Link.DataAccessor.Contracts.Models;
using Ixdalin.Link.DeviceManager.Services.Devices.Commands.AuthorizeSenseDevice;
using Ixdalin.Link.DeviceManager.Services.Devices.Commands.SaveDeviceConfiguration;
using Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetDevicesOverview;
using Ixdalin.Link.Models;
using IndexPage = Ixdalin.Link.Pages.Index;

// The Link page keeps its model static and the REST and discovery settings are static too: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixdalin.Link.Tests;

/// <summary>
/// The device page as a user drives it, in the app's own wiring (Program.cs through WebApplicationFactory), against
/// the device and cloud stand-ins; the signed-in user's token is the one the cloud stand-in accepts for the installer.
/// </summary>
public sealed class LinkPagesTests : IDisposable
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(60);
    /// <summary>
    /// Created before the constructor body, which reads its paths, addresses, port and token;
    /// disposed last.
    /// </summary>
    private readonly LinkStandIns _standIns = new();
    private readonly Loopback _internet;
    /// <summary>
    /// Read by the internet handler on each request, so a test can switch connectivity off and on
    /// between steps.
    /// </summary>
    private bool _offline;
    private readonly WebApplicationFactory<Program> _app;
    /// <summary>
    /// Scope whose services serve the page and the direct mediator calls made outside any HTTP
    /// request.
    /// </summary>
    private readonly IServiceScope _scope;
    private readonly BunitContext _context = new();

    public LinkPagesTests()
    {
        // A null answer while offline is what makes the page's internet check fail in the retry
        // test; otherwise every request gets an empty JSON object.
        _internet = new(_ => _offline ? null : "{}");
        // Each test is a new start of Link: the page's static model starts empty (no Wi-Fi or device of an earlier wizard pass).
        typeof(IndexPage).GetProperty("PageModel", BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, new DeviceOverviewPageModel());
        Environment.SetEnvironmentVariable("LINK_WIFI_SETTINGS", _standIns.WifiSettings);
        var settings = new Dictionary<string, string>
        {
            ["CachePath"] = _standIns.CachePath,
            ["DeviceSearchService:BroadcastAddress"] = "127.0.0.1",
            ["DeviceSearchService:BroadcastPort"] = _standIns.DiscoveryPort.ToString(),
            ["SenseDeviceServiceSettings:DeviceIpAddress"] = _standIns.NewDevice,
            ["SenseDeviceServiceSettings:ApiConfigurationUrl"] = _standIns.Cloud,
            ["SenseDeviceConfiguration:DataServiceUrl"] = $"http://{_internet.Address}/",
            ["SenseDeviceConfiguration:UpdatePackageUrl"] = $"http://{_internet.Address}/package",
        };
        _app = new WebApplicationFactory<Program>().WithWebHostBuilder(host =>
        {
            foreach (var (key, value) in settings) host.UseSetting(key, value);
        });
        // Reading Services builds and starts the host, so the settings above are in force from
        // here on.
        _scope = _app.Services.CreateScope();
        // Outside a request BlazorTokenService hands out the cached token.
        _scope.ServiceProvider.GetRequiredService<ICacheAccessor>().SaveEntry(new DataDto { Key = "access_token", Value = _standIns.Token }).Wait();
        // In loose mode, script calls with no set-up return defaults instead of failing, and they
        // are still recorded for Table.
        _context.JSInterop.Mode = JSRuntimeMode.Loose;
        // Services the bUnit context lacks, such as the mediator and the caches, come from the
        // app's scope.
        _context.Services.AddFallbackServiceProvider(_scope.ServiceProvider);
    }

    [Fact]
    public async Task Grid_lists_the_account_devices_on_the_network_then_filters_and_searches()
    {
        var page = _context.Render<IndexPage>();
        // The account device on the network appears as one row: in the account, online and on the
        // Home network.
        var row = Assert.Single(Table(page));
        Assert.Equal(("W-100001", true, true, "Home"), ((string)row["WarrantyNumber"]!, (bool)row["IsInMyLio"]!, (bool)row["IsOnline"]!, (string)row["Network"]!));

        // The search text matches no row, while part of the warranty number matches the one row.
        page.Find("#logSearch").Input("kitchen");
        Assert.Empty(Table(page));
        page.Find("#logSearch").Input("100001");
        Assert.Single(Table(page));
        // The only device is online, so filtering on offline status empties the grid.
        page.Find("#statusOFFLINE").Change(true);
        Assert.Empty(Table(page));
    }

    [Fact]
    public async Task Unlinks_a_device_from_the_account_and_links_it_again()
    {
        var page = _context.Render<IndexPage>();
        // Waits until the grid has loaded, so the page model holds the device before it is chosen
        // by warranty number alone.
        Table(page);
        IndexPage.SetSingleDeviceToAct(new DeviceOverviewEntry { WarrantyNumber = "W-100001" });

        await page.Find("#btnUnLinkSingleDeviceFromMyLio").ClickAsync(new MouseEventArgs());
        page.WaitForAssertion(() => Assert.Contains("successfully unlinked", page.Markup), Wait);
        Assert.DoesNotContain("SN-SENSE-0001", await _standIns.CloudDevices());

        await page.Find("#btnLinkSingleDeviceToMyLio").ClickAsync(new MouseEventArgs());
        page.WaitForAssertion(() => Assert.Contains("successfully linked", page.Markup), Wait);
        Assert.Contains("SN-SENSE-0001", await _standIns.CloudDevices());
    }

    [Fact]
    public async Task Configures_the_selected_devices()
    {
        var page = _context.Render<IndexPage>();
        Table(page);
        IndexPage.SetMultipleDevicesToAct(["W-100001"]);
        // The modal script answers after the page has drawn the form, as in the browser.
        var reload = _context.JSInterop.SetupVoid("ReloadMainModalView");
        var click = page.Find("#btnConfigureMultipleDevices").ClickAsync(new MouseEventArgs());
        reload.SetVoidResult();
        await click;

        page.Find("#chkLedInterval").Change(true);
        page.Find("#cmbLedInterval").Change("20");
        page.Find("#pnlConfigureDevice a.next-button").Click();
        // The process table reports Done when the batch has finished, and only then is the device
        // read.
        page.WaitForAssertion(() => Assert.Contains("Done", page.Find("#tblConfigureDeviceProcess").TextContent), Wait);

        // The settings are read back from the device found on the LAN, the one listed in the grid.
        var led = await _standIns.Device(_standIns.LanDevice, "/v1/decision/led_feedback");
        Assert.Equal((true, 20), ((bool)led["display_time"]!["enable"]!, (int)led["display_time"]!["time"]!));
    }

    [Fact]
    public async Task Configuring_one_device_starts_the_form_from_the_settings_the_page_gives_it()
    {
        var page = _context.Render<IndexPage>();
        Table(page);
        IndexPage.SetMultipleDevicesToAct(["W-100001"]);
        // The modal script answers at once, before the form is drawn.
        await page.Find("#btnConfigureSingleDevice").ClickAsync(new MouseEventArgs());

        // The threshold fields start at 800 and 1200.
        Assert.Equal(("800", "1200"), (page.Find("#cmbCO2ThresholdsStart").GetAttribute("value"), page.Find("#cmbCO2ThresholdsEnd").GetAttribute("value")));
    }

    [Fact]
    public async Task Configures_a_device_it_has_authorised()
    {
        var mediator = _scope.ServiceProvider.GetRequiredService<IMediator>();
        var apiKey = (await mediator.Send(new AuthorizeSenseDeviceCommand())).Value;

        // Link calls the paired device on the home network without its key.
        var saved = await mediator.Send(new SaveDeviceConfigurationCommand { IpAddress = _standIns.NewDevice, LedIntervalChange = true, LedIntervalType = "Every", LedIntervalEvery = "20" });
        Assert.True(saved.IsSuccess);
        var led = await _standIns.Device(_standIns.NewDevice, "/v1/decision/led_feedback", apiKey);
        Assert.Equal((true, 20), ((bool)led["display_time"]!["enable"]!, (int)led["display_time"]!["time"]!));
    }

    [Fact]
    public async Task Wizard_adds_the_new_device_to_the_home_wifi_and_the_account()
    {
        var page = await AddNewDevice();

        page.WaitForAssertion(() => Assert.Contains("is connected to WiFi Home and linked to My Lio", page.Markup), Wait);
        Assert.Contains("SN-SENSE-0004", await _standIns.CloudDevices());
        // The device key the app cached under ApiKey is used to read the device's name and its
        // Wi-Fi status.
        var apiKey = _scope.ServiceProvider.GetRequiredService<IDistributedCache>().GetString("ApiKey");
        var device = await _standIns.Device(_standIns.NewDevice, "/v1/constellation/global", apiKey);
        var wifi = await _standIns.Device(_standIns.NewDevice, "/v1/wifi/client/status", apiKey);
        Assert.Equal(("Hallway", "Home"), ((string)device["device_name"]!["value"]!, (string)wifi["ssid"]!));
    }

    [Fact]
    public async Task Retry_after_a_failed_internet_check_links_the_device_just_set_up()
    {
        _offline = true;
        var page = await AddNewDevice();
        page.WaitForAssertion(() => Assert.Contains("does not reach the internet", page.Markup), Wait);

        _offline = false;
        await page.FindAll("button").First(x => x.TextContent == "Retry").ClickAsync(new MouseEventArgs());
        page.WaitForAssertion(() => Assert.Contains("linked to My Lio", page.Markup), Wait);
        var listed = (await _standIns.CloudPost("mylio/api/devices/devices-for-user-detailed", new { productFamilies = new[] { "SENSE" } }))["devices"]!
            .Single(x => (string?)x["serialNumber"] == "SN-SENSE-0004");
        // The account entry must carry the key cached during the earlier authorisation.
        Assert.Equal(_scope.ServiceProvider.GetRequiredService<IDistributedCache>().GetString("ApiKey"), (string?)listed["deviceApiKey"]);
    }

    [Fact]
    public async Task Reconfigures_the_wifi_of_a_linked_device()
    {
        // Links W-100004 in the cloud first, so the grid offers it for reconfiguring.
        await _standIns.CloudPost("mylio/api/devices/user-roles/add", new { serialNumber = "SN-SENSE-0004", warrantyNumber = "W-100004" });
        var page = _context.Render<IndexPage>();
        Assert.Contains(Table(page), x => (string?)x["WarrantyNumber"] == "W-100004");
        IndexPage.SetSingleDeviceToAct(new DeviceOverviewEntry { WarrantyNumber = "W-100004" });

        // It joins the device's set-up Wi-Fi, authorises and, the device being named, goes on to the home Wi-Fi.
        await page.Find("#btnReconfigureSingleDevice").ClickAsync(new MouseEventArgs());
        await SendHomeWifi(page);

        page.WaitForAssertion(() => Assert.Contains("The Sense device is connected to WiFi Home", page.Markup), Wait);
        var apiKey = _scope.ServiceProvider.GetRequiredService<IDistributedCache>().GetString("ApiKey");
        Assert.Equal("Home", (string)(await _standIns.Device(_standIns.NewDevice, "/v1/wifi/client/status", apiKey))["ssid"]!);
    }

    /// <summary>The wizard on the page: the new device, named Hallway, sent the home Wi-Fi.</summary>
    private async Task<IRenderedComponent<IndexPage>> AddNewDevice()
    {
        var page = _context.Render<IndexPage>();
        Table(page);
        // Opens the wizard with the first button whose text contains Add Device, picks the set-up
        // network SENSE_W-100004, then enters the name.
        await page.FindAll("button").First(x => x.TextContent.Contains("Add Device")).ClickAsync(new MouseEventArgs());
        page.WaitForElement("input[name=newDevice]", Wait).Change("SENSE_W-100004");
        await page.Find("#mainModalView .next-button").ClickAsync(new MouseEventArgs());
        page.WaitForElement("#Name", Wait).Input("Hallway");
        await page.Find("#mainModalView .next-button").ClickAsync(new MouseEventArgs());
        await SendHomeWifi(page);
        return page;
    }

    /// <summary>The wizard's last steps: on from the device's step, the home Wi-Fi chosen and its password sent.</summary>
    private static async Task SendHomeWifi(IRenderedComponent<IndexPage> page)
    {
        // WaitForElement covers steps that appear only after the page's background work; each step
        // moves on with its next button.
        await page.WaitForElement("#mainModalView .next-button", Wait).ClickAsync(new MouseEventArgs());
        page.WaitForElement("#wifi_Home", Wait).Change("Home");
        await page.Find("#mainModalView .next-button").ClickAsync(new MouseEventArgs());
        page.WaitForElement("#Password", Wait).Input("home-secret");
        await page.Find("#mainModalView .next-button").ClickAsync(new MouseEventArgs());
    }

    /// <summary>The rows the page last sent to the devices table script.</summary>
    private JArray Table(IRenderedComponent<IndexPage> page)
    {
        // Waits for at least one table call, since the page sends rows only after loading them.
        page.WaitForAssertion(() => Assert.NotEmpty(_context.JSInterop.Invocations["InitDevicesTable"]), Wait);
        // The second argument of the latest call holds the rows' JSON, so each filter or search
        // shows up as a new call.
        return JArray.Parse((string)_context.JSInterop.Invocations["InitDevicesTable"].Last().Arguments[1]!);
    }

    public void Dispose()
    {
        _context.Dispose();
        _scope.Dispose();
        _app.Dispose();
        _internet.DisposeAsync().AsTask().Wait();
        _standIns.Dispose();
    }
}
