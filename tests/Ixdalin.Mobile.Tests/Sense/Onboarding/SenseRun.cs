using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Ixdalin.Mobile.Tests.Sense.Onboarding;

/// <summary>
/// The Sense app as scripts/start-sense.sh starts it, on free loopback ports: the sign-in and cloud
/// stand-ins and the host as processes (the last two trust the sign-in's certificate; this process makes
/// no TLS connection, so it leaves the process's trusted certificates to other tests), the host driven
/// through its command loop.
/// </summary>
internal sealed class SenseRun : IAsyncDisposable
{
    private static readonly string Output = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
    private readonly string _directory = Path.Combine(Path.GetTempPath(), "sense-run-" + Guid.NewGuid().ToString("N"));
    private readonly List<Process> _signIns = [];
    private Process? _cloud;
    private string? _deviceOwner;

    public string DataDirectory => Path.Combine(_directory, "phone");
    public string SignInUrl { get; private set; } = "";
    public string CloudUrl { get; } = $"http://127.0.0.1:{FreePort()}";
    /// <summary>The system's certificates and a sign-in's (not two sign-ins': they have one subject name).</summary>
    private string Trusted(string certificate) => Path.Combine(_directory, certificate + ".trusted");

    /// <summary>MSAL's token cache, which the host keeps in the app's data.</summary>
    public string TokenCache => Path.Combine(DataDirectory, "files", "msal.cache");

    /// <param name="deviceOwner">The user (e-mail address) the cloud has the Sense device linked to, as the app's setup links it; none links it to no one.</param>
    public static async Task<SenseRun> StartAsync(bool walkthroughShown = true, string? deviceOwner = null)
    {
        var run = new SenseRun { _deviceOwner = deviceOwner };
        // A phone where location is allowed and (unless asked otherwise) the walkthrough has been seen: preferences as the host keeps them.
        Directory.CreateDirectory(run.DataDirectory);
        await File.WriteAllTextAsync(Path.Combine(run.DataDirectory, "preferences.json"),
            $$"""{ "": { "KEY_WALKTHROUGH_SHOWN": {{(walkthroughShown ? "true" : "false")}}, "host.location_permission": true } }""");
        run.SignInUrl = await run.StartSignInAsync("signin.pem");
        await run.StartCloudAsync(run.SignInUrl, "signin.pem");
        return run;
    }

    /// <summary>Another sign-in service (its own key); the cloud restarted to trust only it refuses the first one's tokens.</summary>
    public async Task TrustOtherSignInAsync() => await StartCloudAsync(await StartSignInAsync("other.pem"), "other.pem");

    /// <summary>The sign-in service stopped and started again on its port with its certificate, as each run of scripts/start-sense.sh starts it.</summary>
    public async Task RestartSignInAsync()
    {
        _signIns.ForEach(Stop);
        await StartSignInAsync("signin.pem", new Uri(SignInUrl).Port);
    }

    public async Task<HostSession> StartHostAsync()
    {
        var start = new ProcessStartInfo("dotnet", [StandIn("SenseHost"), "--data-dir", DataDirectory, "--cloud", CloudUrl, "--signin", SignInUrl])
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, Environment = { ["SSL_CERT_FILE"] = Trusted("signin.pem") },
        };
        var session = new HostSession(Process.Start(start)!);
        session.FirstScreen = await session.WaitForAsync("== ");
        return session;
    }

    private async Task<string> StartSignInAsync(string certificate, int? onPort = null)
    {
        var certificatePath = Path.Combine(_directory, certificate);
        var port = onPort ?? FreePort();
        _signIns.Add(Process.Start(new ProcessStartInfo("dotnet", [StandIn("SignIn"), $"--Port={port}", $"--Certificate={certificatePath}"])
            { RedirectStandardOutput = true, RedirectStandardError = true })!);
        await WaitForPortAsync(port);
        await File.WriteAllTextAsync(Trusted(certificate), await File.ReadAllTextAsync("/etc/ssl/certs/ca-certificates.crt") + await File.ReadAllTextAsync(certificatePath));
        return $"https://127.0.0.1:{port}";
    }

    private async Task StartCloudAsync(string signInAuthority, string certificate)
    {
        StopCloud();
        var settings = JObject.Parse(await File.ReadAllTextAsync(Path.Combine(Path.GetDirectoryName(StandIn("Cloud"))!, "cloud.json")));
        var owner = (string?)settings["Users"]!.FirstOrDefault(u => (string?)u["EmailAddress"] == _deviceOwner)?["Id"];
        settings["Devices"]!.First(d => (string?)d["SerialNumber"] == "SN-SENSE-0001")["Roles"] = owner is null ? new JObject() : new JObject { [owner] = "owner" };

        var settingsPath = Path.Combine(_directory, "cloud.json");
        await File.WriteAllTextAsync(settingsPath, settings.ToString());
        var start = new ProcessStartInfo("dotnet", [StandIn("Cloud"), settingsPath, $"--urls={CloudUrl}", $"--SignInAuthority={signInAuthority}/"])
        {
            RedirectStandardOutput = true, RedirectStandardError = true, Environment = { ["SSL_CERT_FILE"] = Trusted(certificate) },
        };
        _cloud = Process.Start(start)!;
        await WaitForPortAsync(new Uri(CloudUrl).Port);
    }

    internal static async Task WaitForPortAsync(int port)
    {
        for (var i = 0; i < 300; i++)
        {
            try
            {
                using var client = new TcpClient();
                await client.ConnectAsync(IPAddress.Loopback, port);
                return;
            }
            catch (SocketException)
            {
                await Task.Delay(100);
            }
        }
    }

    private void StopCloud() => Stop(_cloud);

    private static void Stop(Process? process)
    {
        if (process is { HasExited: false })
        {
            process.Kill();
            process.WaitForExit();
        }
    }

    /// <summary>A stand-in's build output: stubs/NAME/bin/CONFIGURATION/TFM/NAME.dll, beside this project's.</summary>
    internal static string StandIn(string name)
    {
        var root = new DirectoryInfo(Output);
        while (!File.Exists(Path.Combine(root.FullName, "Directory.Build.props")))
        {
            root = root.Parent!;
        }

        var output = new DirectoryInfo(Output);
        return Path.Combine(root.FullName, "stubs", name, "bin", output.Parent!.Name, output.Name, name + ".dll");
    }

    internal static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public ValueTask DisposeAsync()
    {
        StopCloud();
        _signIns.ForEach(Stop);
        Directory.Delete(_directory, true);
        return ValueTask.CompletedTask;
    }
}

/// <summary>One start of the host: commands go to its standard input, the screens it shows are read back.</summary>
internal sealed class HostSession : IAsyncDisposable
{
    private readonly Process _process;
    private readonly StringBuilder _shown = new();
    private int _read;

    /// <summary>The first screen the app showed (its title line).</summary>
    public string FirstScreen { get; set; } = "";

    public HostSession(Process process)
    {
        _process = process;
        process.OutputDataReceived += (_, line) =>
        {
            lock (_shown) _shown.AppendLine(line.Data);
        };
        process.BeginOutputReadLine();
    }

    /// <summary>Sends a command and returns what was shown after it, up to and including the line with <paramref name="until"/>.</summary>
    public async Task<string> SendAsync(string command, string until)
    {
        await _process.StandardInput.WriteLineAsync(command);
        return await WaitForAsync(until);
    }

    public async Task<string> WaitForAsync(string until)
    {
        for (var waited = Stopwatch.StartNew(); waited.Elapsed < TimeSpan.FromSeconds(90); await Task.Delay(100))
        {
            lock (_shown)
            {
                var found = _shown.ToString().IndexOf(until, _read, StringComparison.Ordinal);
                if (found >= 0)
                {
                    var end = _shown.ToString().IndexOf('\n', found);
                    var shown = _shown.ToString(_read, (end < 0 ? _shown.Length : end) - _read);
                    _read = end < 0 ? _shown.Length : end;
                    return shown;
                }
            }
        }

        lock (_shown) Assert.Fail($"\"{until}\" never shown; the host showed:\n{_shown.ToString(_read, _shown.Length - _read)}");
        return "";
    }

    /// <summary>Signs in on the sign-in window the login button opens.</summary>
    public async Task<string> LoginAsync(string email, string password, string until)
    {
        await SendAsync("tap Onboarding login", "button \"Cancel\"");
        await SendAsync($"type Email = {email}", "button \"Cancel\"");
        await SendAsync($"type Password = {password}", "button \"Cancel\"");
        return await SendAsync("tap Sign in", until);
    }

    public async ValueTask DisposeAsync()
    {
        if (!_process.HasExited)
        {
            await _process.StandardInput.WriteLineAsync("quit");
            if (!_process.WaitForExit(20000)) _process.Kill();
        }

        _process.Dispose();
    }
}
