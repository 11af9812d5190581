using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json.Linq;

namespace Ixdalin.Link.Tests;

/// <summary>
/// The device, cloud and sign-in stand-ins, each its own process on free loopback ports, with the settings of their own files:
/// the cloud installer's Sense device on the LAN (linked to the installer), and a new Sense device the cloud knows but no
/// account holds, off the LAN (it answers discovery on another port), whose set-up Wi-Fi is in the PC's range.
/// </summary>
public sealed class LinkStandIns : IDisposable
{
    /// <summary>
    /// Five levels up from the test output folder: from
    /// tests/&lt;project&gt;/bin/&lt;configuration&gt;/&lt;framework&gt;/ that is the folder
    /// holding tests, and the stubs/ paths below are resolved against it.
    /// </summary>
    private static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../.."));
    private readonly List<Process> _processes = new();
    private readonly HttpClient _http = new();
    /// <summary>
    /// Each instance gets a fresh directory for generated settings, the sign-in certificate, the
    /// logs and the Wi-Fi and cache paths below.
    /// </summary>
    private readonly string _dir = Directory.CreateTempSubdirectory("link-tests").FullName;

    public string LanDevice { get; private set; }
    public string NewDevice { get; private set; }
    public int DiscoveryPort { get; private set; }
    public string Cloud { get; private set; }
    /// <summary>The installer's access token from the sign-in stand-in.</summary>
    public string Token { get; private set; }
    public string WifiSettings => Path.Combine(_dir, "wifi.json");
    public string CachePath => Path.Combine(_dir, "cache.db");

    public LinkStandIns()
    {
        try
        {
            // If any step throws, Dispose stops the processes already started and deletes the
            // directory before rethrowing, because a failed constructor leaves the caller no
            // object to dispose.
            StartAll();
        }
        catch
        {
            Dispose();
            throw;
        }
    }

    private void StartAll()
    {
        var cloud = JObject.Parse(File.ReadAllText(Path.Combine(Root, "stubs/Cloud/cloud.json")));
        // The installer is the first cloud user whose CompanyId is a JSON string; First throws if
        // there is none.
        var installer = cloud["Users"]!.First(u => u["CompanyId"]?.Type == JTokenType.String);
        var lan = (JObject)JObject.Parse(File.ReadAllText(Path.Combine(Root, "stubs/SenseDevice/devices.json")))["Devices"]!
            .First(d => (string?)d["Type"] == "SENSE");
        lan.Remove("JoinedNetwork"); // Link's devices report no Wi-Fi joined at start (the Sense app's seed joins its Sense to Home)
        // This is the node inside cloud, not a copy, so the Roles and NetworkInfos edits below
        // reach cloud.json.
        var known = cloud["Devices"]!.First(d => (string?)d["SerialNumber"] == (string?)lan.SelectToken("State.constellation.global.serial.value"));
        known["Roles"] = new JObject { [(string)installer["Id"]!] = "owner" };
        // The clone is taken after the installer's role is set, so the role has to be cleared on
        // the copy to leave the new device without an account.
        var added = (JObject)known.DeepClone();
        added.Merge(JObject.FromObject(new { Id = Guid.NewGuid(), SerialNumber = "SN-SENSE-0004", WarrantyNumber = "W-100004", MacAddress = "24:0A:C4:00:00:04", NetworkInfos = Array.Empty<object>() }));
        added["Roles"] = new JObject();
        ((JArray)cloud["Devices"]!).Add(added);
        // This matches the Ocp-Apim-Subscription-Key header that CloudPost sends.
        cloud["SubscriptionKeys"] = new JArray("link");
        var cloudPort = FreePort();
        Cloud = $"http://127.0.0.1:{cloudPort}";
        var signIn = StartSignIn(cloud);
        // The constructor is synchronous, so sign-in is awaited by blocking; GetResult rethrows
        // the first failure unwrapped.
        Token = SignInAsync(signIn, (string)installer["EmailAddress"]!, (string)installer["Password"]!).GetAwaiter().GetResult();

        // The device-side copy gets the same MAC, serial and warranty number as the cloud's added
        // record, so both sides describe the same new device.
        var added4 = (JObject)lan.DeepClone();
        added4["Mac"] = "24:0A:C4:00:00:04";
        added4.SelectToken("State.constellation.global.serial.value")!.Replace("SN-SENSE-0004");
        added4.SelectToken("State.constellation.global.warranty.value")!.Replace("W-100004");
        DiscoveryPort = FreeUdpPort();
        // The LAN device answers discovery on DiscoveryPort, which tests use; the new device gets
        // another free UDP port, so discovery on DiscoveryPort does not reach it.
        LanDevice = StartDevice("lan", lan, DiscoveryPort);
        // The cloud knows the LAN device at the address the stand-in serves it on.
        foreach (var info in known["NetworkInfos"]!) info["ipAddress"] = LanDevice;
        NewDevice = StartDevice("new", added4, FreeUdpPort());
        // This is written after the NetworkInfos loop, so the file holds the LAN device's served
        // address.
        File.WriteAllText(Path.Combine(_dir, "cloud.json"), cloud.ToString());
        // The cloud checks tokens against the sign-in stand-in's keys, over HTTPS with the stand-in's certificate.
        Start("stubs/Cloud/bin/{0}/net10.0/Cloud.dll", Path.Combine(_dir, "cloud.json"), "--urls", Cloud, $"--SignInAuthority={signIn}");

        // The Home key is the device's own Home password, so a profile carrying it passes the
        // adapter's key check; the second network is open.
        var home = lan["Networks"]!.First(n => (string?)n["ssid"] == "Home");
        File.WriteAllText(WifiSettings, new JObject
        {
            ["Connected"] = "Home",
            ["Networks"] = new JArray(
                new JObject { ["Ssid"] = "Home", ["Authentication"] = "WPA2PSK", ["Key"] = home["password"] },
                new JObject { ["Ssid"] = "SENSE_W-100004", ["Authentication"] = "open" }),
        }.ToString());
        WaitForPort(cloudPort);
    }

    /// <summary>
    /// Start sets SSL_CERT_FILE only when this file already exists at launch, so the processes
    /// started after sign-in get it.
    /// </summary>
    private string SignInCertificate => Path.Combine(_dir, "signin.pem");

    /// <summary>The sign-in stand-in with the cloud's users; its address.</summary>
    private string StartSignIn(JObject cloud)
    {
        var users = new JArray(cloud["Users"]!.Select(u => new JObject
        {
            ["Id"] = u["Id"], ["Email"] = u["EmailAddress"], ["Name"] = u["FirstName"], ["Password"] = u["Password"],
        }));
        File.WriteAllText(Path.Combine(_dir, "users.json"), users.ToString());
        var port = FreePort();
        Start("stubs/SignIn/bin/{0}/net10.0/SignIn.dll", $"--Port={port}", $"--Users={Path.Combine(_dir, "users.json")}", $"--Certificate={SignInCertificate}");
        WaitForPort(port);
        // The trailing slash lets SignInAsync append its paths directly.
        return $"https://127.0.0.1:{port}/";
    }

    /// <summary>Signs the user in as a browser would (sign-in form, then the code for tokens); the access token.</summary>
    private async Task<string> SignInAsync(string signIn, string email, string password)
    {
        // The sign-in's HTTPS certificate is accepted only if its thumbprint equals that of the
        // PEM file.
        var certificate = X509Certificate2.CreateFromPem(File.ReadAllText(SignInCertificate));
        // Redirects are not followed, so the Location header that carries the authorization code
        // can be read.
        using var http = new HttpClient(new HttpClientHandler
        {
            AllowAutoRedirect = false,
            ServerCertificateCustomValidationCallback = (_, presented, _, _) => presented?.Thumbprint == certificate.Thumbprint,
        });
        var login = await http.PostAsync($"{signIn}oauth2/v2.0/authorize?client_id=link&redirect_uri=http%3A%2F%2F127.0.0.1%2F&response_type=code&scope=openid",
            new FormUrlEncodedContent(new Dictionary<string, string> { ["username"] = email, ["password"] = password }));
        // This throws if the form post returned no Location header.
        var code = QueryHelpers.ParseQuery(login.Headers.Location!.Query)["code"].ToString();
        var tokens = await http.PostAsync($"{signIn}oauth2/v2.0/token", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["grant_type"] = "authorization_code", ["code"] = code, ["client_id"] = "link",
        }));
        return (string)JObject.Parse(await tokens.Content.ReadAsStringAsync())["access_token"]!;
    }

    private string StartDevice(string name, JObject device, int discoveryPort)
    {
        var port = FreePort();
        device["Port"] = port;
        var path = Path.Combine(_dir, $"device-{name}.json");
        File.WriteAllText(path, new JObject { ["ListenAddress"] = "127.0.0.1", ["DiscoveryPort"] = discoveryPort, ["Devices"] = new JArray(device) }.ToString());
        Start("stubs/SenseDevice/bin/{0}/net10.0/SenseDevice.dll", path);
        WaitForPort(port);
        return $"127.0.0.1:{port}";
    }

    private void Start(string dll, params string[] args)
    {
        // The configuration is the parent of the framework folder: for .../bin/Release/net10.0/ it
        // is Release, and it replaces {0} in the dll path.
        var configuration = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/')).Parent!.Name;
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        if (File.Exists(SignInCertificate)) start.Environment["SSL_CERT_FILE"] = SignInCertificate;
        start.ArgumentList.Add(Path.Combine(Root, string.Format(dll, configuration)));
        args.ToList().ForEach(start.ArgumentList.Add);
        var process = Process.Start(start)!;
        // Output and error lines go to <dll name>.log in the temporary directory; the lock keeps
        // lines from the two handlers apart.
        var log = File.AppendText(Path.Combine(_dir, Path.GetFileNameWithoutExtension(start.ArgumentList[0]) + ".log"));
        log.AutoFlush = true;
        process.OutputDataReceived += (_, e) => { lock (log) log.WriteLine(e.Data); };
        process.ErrorDataReceived += (_, e) => { lock (log) log.WriteLine(e.Data); };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        // The process is tracked so that Dispose can stop it.
        _processes.Add(process);
    }

    /// <summary>The serial numbers of the Sense devices the cloud lists for the installer.</summary>
    public async Task<List<string>> CloudDevices() =>
        (await CloudPost("mylio/api/devices/devices-for-user-detailed", new { productFamilies = new[] { "SENSE" } }))["devices"]!
        .Select(d => (string)d["serialNumber"]!).ToList();

    /// <summary>A MyLio call as the installer.</summary>
    public async Task<JObject> CloudPost(string path, object body)
    {
        using var request = new HttpRequestMessage(HttpMethod.Post, $"{Cloud}/{path}") { Content = JsonContent.Create(body) };
        request.Headers.Add("Ocp-Apim-Subscription-Key", "link");
        request.Headers.Add("api-version", "1.0");
        request.Headers.Authorization = new("Bearer", Token);
        // The body is parsed as JSON whatever the status; a non-JSON body throws.
        return JObject.Parse(await (await _http.SendAsync(request)).Content.ReadAsStringAsync());
    }

    /// <summary>A GET on a device with the API key it handed out (the last key the Link cache holds is passed in).</summary>
    public async Task<JObject> Device(string device, string path, string? apiKey = null)
    {
        using var request = new HttpRequestMessage(HttpMethod.Get, $"http://{device}{path}");
        // The key header is sent only when a key is given, so calls without a key can be checked
        // too.
        if (apiKey != null) request.Headers.Add("X-API-KEY", apiKey);
        return JObject.Parse(await (await _http.SendAsync(request)).Content.ReadAsStringAsync());
    }

    private static int FreePort()
    {
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    private static int FreeUdpPort()
    {
        // A UDP socket is used here, since discovery ports are UDP.
        using var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        return ((IPEndPoint)udp.Client.LocalEndPoint!).Port;
    }

    private static void WaitForPort(int port)
    {
        // This retries up to 300 times with 100 ms pauses, about 30 seconds, but only on refused
        // connections; other exceptions propagate.
        for (var i = 0; i < 300; i++)
        {
            try
            {
                using var client = new TcpClient();
                client.Connect(IPAddress.Loopback, port);
                return;
            }
            catch (SocketException)
            {
                Thread.Sleep(100);
            }
        }

        throw new TimeoutException($"No stand-in listens on 127.0.0.1:{port}.");
    }

    public void Dispose()
    {
        foreach (var process in _processes)
        {
            // Kill(true) also ends child processes, and each exit is awaited before the directory
            // the processes read from is deleted.
            process.Kill(true);
            process.WaitForExit();
        }

        _http.Dispose();
        Directory.Delete(_dir, true);
    }
}
