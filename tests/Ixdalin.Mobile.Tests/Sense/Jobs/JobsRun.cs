using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Ixdalin.Mobile.Tests.Sense.Onboarding;
using static Ixdalin.Mobile.Tests.Sense.Onboarding.SenseRun;
using Newtonsoft.Json.Linq;

namespace Ixdalin.Mobile.Tests.Sense.Jobs;

/// <summary>
/// The signed-in user's app on free loopback ports: the sign-in, device and cloud stand-ins as
/// processes (the cloud's devices reachable at the device stand-in's ports and found by the LAN
/// search), the user's account with its devices linked (by default Eva's with the Sense and the
/// Waves), and the host driven through its command loop. This process serves and opens no TLS
/// connection (its trusted roots would be fixed before other tests set theirs).
/// </summary>
internal sealed class JobsRun : IAsyncDisposable
{
    public const string Email = "eva.peeters@home.test", Password = "Sense-2024!", EvaId = "c1000000-0000-4000-8000-000000000001";
    private readonly string _directory = Directory.CreateTempSubdirectory("sense-jobs-").FullName;
    private readonly List<Process> _processes = [];
    private string _signInUrl = "", _cloudUrl = "";

    /// <summary>Device port by family: SENSE, WAVES, HEALTHBOX_GO.</summary>
    public Dictionary<string, int> DevicePorts { get; } = [];

    public HostSession Host { get; private set; } = null!;

    /// <summary>
    /// Starts everything and signs <paramref name="email"/> in (Eva by default), the owner of the devices with the
    /// <paramref name="owned"/> serials (by default the Sense and the Waves); returns when the dashboard shows.
    /// <paramref name="seed"/> may change the devices' and the cloud's settings (devices.json, cloud.json) before the stand-ins start.
    /// </summary>
    public static async Task<JobsRun> StartAsync(Action<JObject, JObject>? seed = null, string email = Email, string password = Password, params string[] owned)
    {
        var run = new JobsRun();
        var trusted = Path.Combine(run._directory, "trusted.pem");
        var signInPort = FreePort();
        run._signInUrl = $"https://127.0.0.1:{signInPort}";
        run.Start("SignIn", trusted, $"--Port={signInPort}", $"--Certificate={Path.Combine(run._directory, "signin.pem")}");
        await WaitForPortAsync(signInPort);
        File.WriteAllText(trusted, File.ReadAllText("/etc/ssl/certs/ca-certificates.crt") + File.ReadAllText(Path.Combine(run._directory, "signin.pem")));

        var devices = JObject.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(StandIn("SenseDevice"))!, "devices.json")));
        var cloud = JObject.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(StandIn("Cloud"))!, "cloud.json")));
        devices["DiscoveryPort"] = FreePort();
        var userId = (string)cloud["Users"]!.First(u => (string?)u["EmailAddress"] == email)["Id"]!;
        foreach (var device in devices["Devices"]!)
        {
            device["Port"] = run.DevicePorts[(string)device["Type"]!] = FreePort();
            var serial = (string?)device.SelectToken("State.constellation.global.serial.value");
            var linked = cloud["Devices"]!.First(d => (string?)d["SerialNumber"] == serial);
            linked["NetworkInfos"]![0]!["ipAddress"] = $"127.0.0.1:{device["Port"]}";
            // The user owns them as after their setup (linked through MyLio's user-roles/add).
            linked["Roles"] = (owned.Length > 0 ? owned : ["SN-SENSE-0001", "SN-WAVES-0002"]).Contains(serial) ? new JObject { [userId] = "owner" } : new JObject();
        }

        seed?.Invoke(devices, cloud);
        File.WriteAllText(Path.Combine(run._directory, "devices.json"), devices.ToString());
        File.WriteAllText(Path.Combine(run._directory, "cloud.json"), cloud.ToString());
        run._cloudUrl = $"http://127.0.0.1:{FreePort()}";
        run.Start("SenseDevice", trusted, Path.Combine(run._directory, "devices.json"));
        run.Start("Cloud", trusted, Path.Combine(run._directory, "cloud.json"), $"--urls={run._cloudUrl}", $"--SignInAuthority={run._signInUrl}/");
        foreach (var port in run.DevicePorts.Values.Append(new Uri(run._cloudUrl).Port)) await WaitForPortAsync(port);

        var phone = Path.Combine(run._directory, "phone");
        Directory.CreateDirectory(phone);
        File.WriteAllText(Path.Combine(phone, "preferences.json"), """{ "": { "KEY_WALKTHROUGH_SHOWN": true, "host.location_permission": true } }""");
        run.Host = new HostSession(Process.Start(new ProcessStartInfo("dotnet", [StandIn("SenseHost"), "--data-dir", phone, "--cloud", run._cloudUrl,
            "--signin", run._signInUrl, "--device", $"127.0.0.1:{run.DevicePorts["SENSE"]}", "--wifi", "Home", "--discovery", $"127.0.0.1:{devices["DiscoveryPort"]}"])
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, Environment = { ["SSL_CERT_FILE"] = trusted },
        })!);
        await run.Host.WaitForAsync("Onboarding login");
        await run.Host.LoginAsync(email, password, "== (DashboardPage) ==");
        await run.Host.WaitForAsync("Current status last measurement");
        return run;
    }

    /// <summary>Sends a command; returns the screen shown after it, up to the line holding <paramref name="until"/>.</summary>
    public Task<string> Do(string command, string until) => Host.SendAsync(command, until);

    /// <summary>The number the screen gives the line matching <paramref name="pattern"/>.</summary>
    public static int Number(string screen, string pattern) => int.Parse(Regex.Matches(screen, @"\[(\d+)\] " + pattern).Last().Groups[1].Value);

    /// <summary>A device stand-in's local API, read as the app reads it.</summary>
    public async Task<JToken> DeviceAsync(string family, string path)
    {
        using var http = new HttpClient();
        return JToken.Parse(await http.GetStringAsync($"http://127.0.0.1:{DevicePorts[family]}/v1/{path}"));
    }

    private void Start(string standIn, string trusted, params string[] args)
    {
        var start = new ProcessStartInfo("dotnet", [StandIn(standIn), .. args])
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, Environment = { ["SSL_CERT_FILE"] = trusted },
        };
        _processes.Add(Process.Start(start)!);
    }

    public async ValueTask DisposeAsync()
    {
        await Host.DisposeAsync();
        foreach (var process in _processes)
        {
            process.Kill();
            process.WaitForExit();
        }

        Directory.Delete(_directory, true);
    }
}
