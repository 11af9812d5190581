using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Input;
using Ixdalin.Mobile.Core.Logic.IdentityProvider;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sense;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Utility.DeviceSearch.Services;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Prism.Ioc;
using Prism.Navigation;
using IPopupPageManager = Ixdalin.Mobile.Sense.Managers.IPopupPageManager;
using static Ixdalin.Mobile.Tests.Sense.Onboarding.SenseRun;

namespace Ixdalin.Mobile.Tests.Sense.Wizard;

/// <summary>
/// The app as the phone runs it, signed in as the installer, against the device, cloud and sign-in
/// stand-ins on free loopback ports; one for all wizard tests (the app's container is static).
/// </summary>
internal sealed class WizardStack
{
    /// <summary>The phone's main thread, the host's: the app, its animations and the wizard's steps run on it.</summary>
    internal static readonly SenseHost.UiThread MainThread = new();
    private static readonly Lazy<Task<WizardStack>> Shared = new(() =>
    {
        var started = new TaskCompletionSource<Task<WizardStack>>();
        MainThread.Dispatch(() => started.SetResult(StartAsync()));
        return started.Task.Unwrap();
    });
    private static readonly List<Process> Processes = [];

    /// <summary>The started stack; the test awaiting it goes on on the phone's main thread.</summary>
    public static OnMainThread<WizardStack> GetAsync() => new(Shared.Value);

    /// <summary>Device ports by family: SENSE, WAVES, HEALTHBOX_GO.</summary>
    public Dictionary<string, int> DevicePorts { get; } = [];

    public string CloudUrl { get; private set; } = "";

    /// <summary>The network the phone has joined.</summary>
    public PhoneWifi Wifi { get; } = new();

    public Window Window { get; private set; } = null!;

    public IContainerProvider Container => ContainerLocator.Container;

    private static async Task<WizardStack> StartAsync()
    {
        var stack = new WizardStack();
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(root.FullName, "Directory.Build.props"))) root = root.Parent!;
        var output = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/'));
        string Dll(string name) => Path.Combine(root.FullName, "stubs", name, "bin", output.Parent!.Name, output.Name, name + ".dll");
        var work = Directory.CreateTempSubdirectory("sense-wizard-").FullName;

        // Sign-in in-process; its certificate is trusted by this process (OpenSSL reads SSL_CERT_FILE
        // natively) and by the cloud.
        var certificate = Path.Combine(work, "signin.pem");
        var signIn = SignIn.SignInServer.Create("--Port=0", $"--Certificate={certificate}");
        var trusted = Path.Combine(work, "trusted.pem");
        File.WriteAllText(trusted, (File.Exists("/etc/ssl/certs/ca-certificates.crt") ? File.ReadAllText("/etc/ssl/certs/ca-certificates.crt") : "") + File.ReadAllText(certificate));
        setenv("SSL_CERT_FILE", trusted, 1);
        await signIn.StartAsync();
        var signInUrl = signIn.Urls.First().Replace("localhost", "127.0.0.1");

        var devices = JObject.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(Dll("SenseDevice"))!, "devices.json")));
        devices["DiscoveryPort"] = FreePort(SocketType.Dgram, ProtocolType.Udp);
        foreach (var device in devices["Devices"]!)
        {
            device["Port"] = FreePort(SocketType.Stream, ProtocolType.Tcp);
            device["PressButtonAfterSeconds"] = 1;
            device["CalibrationSeconds"] = 2;
            ((JObject)device).Remove("JoinedNetwork"); // new devices: the wizard sets them up
            if ((string?)device["Type"] == "WAVES")
            {
                // The Waves has a fan fault to read and clear, and its first calibration ends in an error.
                ((JArray)device["State"]!["errors"]!).Add(new JObject { ["code"] = 133, ["time"] = "2026-12-12T09:00:00", ["description"] = "Fan blocked", ["severity"] = "critical" });
                device["CalibrationErrors"] = 1;
            }
            stack.DevicePorts[(string)device["Type"]!] = (int)device["Port"]!;
        }
        File.WriteAllText(Path.Combine(work, "devices.json"), devices.ToString());
        stack.Run(Dll("SenseDevice"), trusted, Path.Combine(work, "devices.json"));
        // The cloud knows the devices at the stand-in's ports (the network they report to it).
        var cloud = JObject.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(Dll("Cloud"))!, "cloud.json")));
        foreach (var device in devices["Devices"]!)
        {
            var serial = (string?)device.SelectToken("State.constellation.global.serial.value");
            var known = cloud["Devices"]!.First(d => (string?)d["SerialNumber"] == serial);
            known["NetworkInfos"]![0]!["ipAddress"] = $"127.0.0.1:{device["Port"]}";
            known["Roles"] = new JObject();
        }

        File.WriteAllText(Path.Combine(work, "cloud.json"), cloud.ToString());
        stack.CloudUrl = $"http://127.0.0.1:{FreePort(SocketType.Stream, ProtocolType.Tcp)}";
        stack.Run(Dll("Cloud"), trusted, Path.Combine(work, "cloud.json"), $"--urls={stack.CloudUrl}", $"--SignInAuthority={signInUrl}/");
        foreach (var port in stack.DevicePorts.Values.Append(new Uri(stack.CloudUrl).Port)) await WaitForPortAsync(port);

        AuthConstants.ApiManagerBaseUrl = stack.CloudUrl;
        // The internet check asks the cloud's front page, as the host points it.
        ConnectivityManager.InternetProbeUrl = stack.CloudUrl + "/";
        B2CConstants.Hostname = new Uri(signInUrl).Authority;
        AuthConstants.APNetworkIP = $"127.0.0.1:{stack.DevicePorts["SENSE"]}";
        DeviceSearchService.BroadcastAddress = IPAddress.Loopback;
        DeviceSearchService.BroadcastPort = (int)devices["DiscoveryPort"]!;

        typeof(Microsoft.Maui.Networking.Connectivity).GetMethod("SetCurrent", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, [new Online()]);
        var mauiApp = MauiProgram.CreateMauiApp();
        // As on the phone, the app's main thread runs what MAUI queues for it and the animation clock's ticks.
        typeof(Microsoft.Maui.ApplicationModel.MainThread).GetMethod("SetCustomImplementation", BindingFlags.NonPublic | BindingFlags.Static)!
            .Invoke(null, [new Func<bool>(() => MainThread.IsUiThread), new Action<Action>(action => MainThread.Dispatch(action))]);
        var ticker = mauiApp.Services.GetRequiredService<Microsoft.Maui.Animations.IAnimationManager>().Ticker;
        var fire = ticker.Fire!;
        ticker.Fire = () => MainThread.DispatchAnimationTick(fire);
        foreach (var manager in new[] { typeof(Core.Ui.Managers.IPopupPageManager), typeof(IPopupPageManager),
                     typeof(IStatusBarManager), typeof(IPdfManager), typeof(IAssetsManager), typeof(IKeyboardManager), typeof(IDialogManager) })
        {
            ContainerLocator.Current.RegisterInstance(manager, DispatchProxy.Create(manager, typeof(SenseAppTests.NoPlatform)));
        }
        ContainerLocator.Current.RegisterInstance(typeof(IParentWindowLocatorService), new SignInWindow());
        ContainerLocator.Current.RegisterInstance(typeof(IDeviceWifiSettingsManager), stack.Wifi);
        ContainerLocator.Current.RegisterInstance(typeof(IDeviceLocationManager), DispatchProxy.Create<IDeviceLocationManager, LocationGranted>());
        ContainerLocator.Container.Resolve<ISettingsManager>().WalkthroughShown = true;
        var app = mauiApp.Services.GetRequiredService<IApplication>();
        var context = new MauiContext(mauiApp.Services);
        var window = (PrismWindow)app.CreateWindow(new ActivationState(context));
        // The platform side of the window, which its animations need.
        var handler = new WindowHandler();
        handler.SetMauiContext(context);
        window.Handler = handler;
        await window.InitialNavigation;
        stack.Window = window;

        // Signed in as the installer, the app starts setup as it does on a start without devices.
        var login = await stack.Container.Resolve<IAuthenticationManager>().LoginAsync();
        Assert.True(login.IsSuccess, login.ErrorCode + " " + login.Message);
        Assert.True((await stack.Container.Resolve<IUserManager>().GetAndUpdateIsInstaller()).Result);
        // As after the sign-in: the setup's code lists are cached for the wizard.
        var codeLists = stack.Container.Resolve<ICodeListManager>();
        stack.Container.Resolve<ISetupSensorInfoManager>();
        stack.Container.Resolve<Prism.Events.IEventAggregator>().GetEvent<Ixdalin.Mobile.Sense.Logic.Events.CacheSetupValues>().Publish();
        var countries = await codeLists.GetCountriesAsync();
        Assert.True(countries.IsSuccess, countries.ErrorCode + " " + countries.Message);
        return stack;
    }

    internal static void Stop()
    {
        Processes.ForEach(p => p.Kill(true));
    }

    /// <summary>Presses the pairing button of a device again (the stand-in presses it by itself only once).</summary>
    public void PressButton(string family) => Processes[0].StandardInput.WriteLine($"press {DevicePorts[family]}");

    /// <summary>Navigates as the app does, from its navigation root.</summary>
    public Task<INavigationResult> NavigateAsync(string uri, INavigationParameters? parameters = null) =>
        Container.Resolve<INavigationService>().NavigateAsync(uri, parameters ?? new NavigationParameters());

    /// <summary>The page the user sees: the top modal page, else the current page of the flyout's navigation.</summary>
    public Page Top
    {
        get
        {
            var page = Window.Navigation.ModalStack.LastOrDefault() ?? Window.Page!;
            while (true)
            {
                page = page switch
                {
                    FlyoutPage flyout => flyout.Detail,
                    NavigationPage navigation when navigation.CurrentPage != null => navigation.CurrentPage,
                    _ => null,
                } ?? page;
                if (page is not (FlyoutPage or NavigationPage)) return page;
            }
        }
    }

    /// <summary>Waits until the page named (without "Page") is shown and returns its view model.</summary>
    public async Task<object> ShownAsync(string name, int seconds = 30)
    {
        for (var i = 0; i < seconds * 10 && Top.GetType().Name != name + "Page"; i++) await Task.Delay(100);
        Assert.Equal(name + "Page", Top.GetType().Name);
        return Top.BindingContext;
    }

    /// <summary>A view model's property, or else its field, by name.</summary>
    public static T Get<T>(object viewModel, string member)
    {
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        var property = viewModel.GetType().GetProperty(member, all);
        return (T)(property != null ? property.GetValue(viewModel) : viewModel.GetType().GetField(member, all)!.GetValue(viewModel))!;
    }

    /// <summary>Waits until the view model has finished what it does on arrival.</summary>
    public static async Task IdleAsync(object viewModel)
    {
        for (var i = 0; i < 200 && Get<bool>(viewModel, "IsBusy"); i++) await Task.Delay(100);
    }

    /// <summary>Runs a view model's command as a tap does, to its end where the command tells it.</summary>
    public static async Task TapAsync(object viewModel, string command, object? parameter = null)
    {
        var c = Get<ICommand>(viewModel, command);
        var execute = c.GetType().GetMethods().FirstOrDefault(m => m.Name == "Execute" && m.ReturnType == typeof(Task) && m.GetParameters().Length == (parameter is null ? 0 : 1));
        if (execute != null)
        {
            var task = (Task)execute.Invoke(c, parameter is null ? [] : [parameter])!;
            await task;
            // A command that ends in a navigation hands back its result.
            if (task is Task<INavigationResult> { Result: { Success: false } failed }) Assert.Fail(failed.Exception?.ToString());
        }
        else c.Execute(parameter);
    }

    /// <summary>A device stand-in's resource as the device now holds it.</summary>
    public async Task<JToken> DeviceAsync(string family, string path, Guid deviceId)
    {
        using var http = new HttpClient();
        // With the key the app got when it authorised the device.
        http.DefaultRequestHeaders.Add("X-API-KEY", Container.Resolve<Ixdalin.Mobile.Sense.Logic.Repositories.ILocalConnectionInfoRepository>().GetApiKeyById(deviceId));
        return JToken.Parse(await http.GetStringAsync($"http://127.0.0.1:{DevicePorts[family]}{path}"));
    }

    private void Run(string dll, string trusted, params string[] args)
    {
        var start = new ProcessStartInfo("dotnet", [dll, .. args]) { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.Environment["SSL_CERT_FILE"] = trusted;
        var process = Process.Start(start)!;
        process.OutputDataReceived += (_, _) => { };
        process.BeginOutputReadLine();
        Processes.Add(process);
    }

    private static int FreePort(SocketType type, ProtocolType protocol)
    {
        using var socket = new Socket(AddressFamily.InterNetwork, type, protocol);
        socket.Bind(new IPEndPoint(IPAddress.Loopback, 0));
        return ((IPEndPoint)socket.LocalEndPoint!).Port;
    }

    public sealed class PhoneWifi : IDeviceWifiSettingsManager
    {
        public string Ssid { get; set; } = "Home";
        public void JumpToWifiSettings() { }
        public Task<string> GetCurrentWifiSSID() => Task.FromResult(Ssid);
    }

    /// <summary>The phone's network: on the Internet over Wi-Fi.</summary>
    private sealed class Online : Microsoft.Maui.Networking.IConnectivity
    {
        public IEnumerable<Microsoft.Maui.Networking.ConnectionProfile> ConnectionProfiles => [Microsoft.Maui.Networking.ConnectionProfile.WiFi];
        public Microsoft.Maui.Networking.NetworkAccess NetworkAccess => Microsoft.Maui.Networking.NetworkAccess.Internet;
        public event EventHandler<Microsoft.Maui.Networking.ConnectivityChangedEventArgs>? ConnectivityChanged { add { } remove { } }
    }

    /// <summary>The phone's location services: on, and the app may use them.</summary>
    public class LocationGranted : DispatchProxy
    {
        protected override object? Invoke(MethodInfo? targetMethod, object?[]? args) =>
            targetMethod!.ReturnType == typeof(bool) ? true : targetMethod.ReturnType == typeof(Task<bool>) ? Task.FromResult(true) : null;
    }

    private sealed class WindowHandler() : Microsoft.Maui.Handlers.ElementHandler<Window, object>(Microsoft.Maui.Handlers.ElementHandler.ElementMapper)
    {
        protected override object CreatePlatformElement() => new();
    }

    [DllImport("libc")]
    private static extern int setenv(string name, string value, int overwrite);

    /// <summary>The sign-in page, answered by the installer.</summary>
    private sealed class SignInWindow : IParentWindowLocatorService
    {
        private readonly SignIn.SignInBrowser _browser = new(_ => Task.FromResult<(string, string)?>(("jan.claes@installer.test", "Install-2024!")));
        public object? GetCurrentParentWindow() => _browser;
    }
}

/// <summary>Awaited, waits for the task and goes on on the phone's main thread.</summary>
internal readonly struct OnMainThread<T>(Task<T> task) : INotifyCompletion
{
    public OnMainThread<T> GetAwaiter() => this;
    public bool IsCompleted => task.IsCompleted && WizardStack.MainThread.IsUiThread;
    public void OnCompleted(Action continuation) =>
        task.ContinueWith(_ => WizardStack.MainThread.Dispatch(continuation), TaskScheduler.Default);
    public T GetResult() => task.GetAwaiter().GetResult();
}

/// <summary>
/// The wizard's tests drive the one app whose container, settings and cache are static, so they run
/// on their own, after the tests that may run side by side.
/// </summary>
[CollectionDefinition("Sense wizard", DisableParallelization = true)]
public class SenseWizardCollection : ICollectionFixture<SenseWizardCollection.StandIns>
{
    /// <summary>Stops the stand-ins' processes when the collection's tests are done.</summary>
    public sealed class StandIns : IDisposable
    {
        public void Dispose() => WizardStack.Stop();
    }
}
