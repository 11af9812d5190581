// Stand-in for the phone (Android) that runs the Sense app: supplies the platform, starts the app and shows its screens as text; commands are read from standard input.
using System.Net;
using Ixdalin.Mobile.Sense;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Utility.DeviceSearch.Services;
using SenseHost;
using Serilog;

// dotnet run --project stubs/SenseHost -- [--data-dir DIR] [--cloud URL] [--signin URL] [--device HOST:PORT] [--discovery HOST:PORT] [--wifi SSID] [--android-version N]
var options = new Dictionary<string, string>();
for (var i = 0; i + 1 < args.Length; i += 2)
{
    if (!args[i].StartsWith("--"))
    {
        Console.Error.WriteLine($"unknown argument {args[i]}");
        return 2;
    }

    options[args[i][2..]] = args[i + 1];
}

var output = Console.Out;
var dataDirectory = options.GetValueOrDefault("data-dir")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ixdalin-sense");

// Settings that point the app's fixed addresses at the stand-ins.
if (options.TryGetValue("cloud", out var cloud))
{
    AuthConstants.ApiManagerBaseUrl = cloud.TrimEnd('/');
    // The internet check asks the cloud's front page.
    Ixdalin.Mobile.Sense.Logic.Managers.ConnectivityManager.InternetProbeUrl = cloud.TrimEnd('/') + "/";
}

if (options.TryGetValue("signin", out var signIn))
{
    B2CConstants.Hostname = new Uri(signIn).Authority;
}

if (options.TryGetValue("device", out var device))
{
    AuthConstants.APNetworkIP = device;
}

if (options.TryGetValue("discovery", out var discovery))
{
    var endPoint = IPEndPoint.Parse(discovery);
    DeviceSearchService.BroadcastAddress = endPoint.Address;
    if (endPoint.Port != 0)
    {
        DeviceSearchService.BroadcastPort = endPoint.Port;
    }
}

if (options.TryGetValue("android-version", out var androidVersion))
{
    HostPlatform.AndroidVersion = Version.Parse(androidVersion.Contains('.') ? androidVersion : androidVersion + ".0");
}

var ui = new UiThread();
ui.UnhandledException += e =>
{
    lock (output)
    {
        output.WriteLine($"[app] unhandled exception (on the phone the app would close): {e}");
    }
};
HostPlatform.UseSandboxHome(dataDirectory);
var platform = HostPlatform.Install(dataDirectory, typeof(App).Assembly, ui, output);
platform.Wifi.CurrentSsid = options.GetValueOrDefault("wifi") ?? string.Empty;
platform.Wifi.DeviceAddress = device;
// As MainApplication on the phone: the app's log goes to its log file before the app is built.
Log.Logger = new LoggerConfiguration().MinimumLevel.Debug()
    .WriteTo.File(Ixdalin.Mobile.Core.Ui.Constants.LoggingConstants.LogFile, outputTemplate: "{Timestamp:HH:mm:ss.fff} [{Level}] {Message:l}{NewLine}{Exception}")
    .CreateLogger();
output.WriteLine($"[host] app data in {platform.DataDirectory}; log in {Ixdalin.Mobile.Core.Ui.Constants.LoggingConstants.LogFile}; type help for the commands");

var app = await HostApp.StartAsync(ui, MauiProgram.CreateMauiApp, registry => PlatformManagers.Register(registry, platform), output);
new CommandLoop(app, platform, Console.In, output).Run();
return 0;
