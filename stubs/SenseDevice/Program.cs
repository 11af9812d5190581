// Stand-in for the Sense, Waves and HealthboxGo devices: each device of the settings file serves its local /v1 API on its own 127.0.0.1 port, and all answer the LAN discovery query on one UDP port.
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SenseDevice;

// dotnet run --project stubs/SenseDevice [-- settings.json]; typing "press" (or "press <port>") presses the device's button.
var settingsPath = args.FirstOrDefault(a => a.EndsWith(".json")) ?? Path.Combine(AppContext.BaseDirectory, "devices.json");
var settings = JObject.Parse(File.ReadAllText(settingsPath));
var listenAddress = IPAddress.Parse((string?)settings["ListenAddress"] ?? "127.0.0.1");
var devices = settings["Devices"]!.Select(d => new Device((JObject)d, listenAddress.ToString())).ToDictionary(d => d.Port);

var builder = WebApplication.CreateSlimBuilder();
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.WebHost.ConfigureKestrel(kestrel =>
{
    foreach (var port in devices.Keys)
    {
        kestrel.Listen(listenAddress, port);
    }
});
var app = builder.Build();

app.Run(async context =>
{
    var device = devices[context.Connection.LocalPort];
    var body = await new StreamReader(context.Request.Body).ReadToEndAsync();
    var (status, reply) = device.Handle(context.Request.Method, context.Request.Path.Value ?? "/",
        context.Request.Headers[Device.ApiKeyHeader].FirstOrDefault(), body);
    context.Response.StatusCode = status;
    context.Response.ContentType = "application/json";
    await context.Response.WriteAsync(reply?.ToString(Formatting.None) ?? string.Empty);
});

var discoveryPort = (int?)settings["DiscoveryPort"] ?? 49152;
var discovery = new UdpClient(new IPEndPoint(listenAddress, discoveryPort));
_ = Task.Run(async () =>
{
    while (true)
    {
        var query = await discovery.ReceiveAsync();
        if (Encoding.ASCII.GetString(query.Buffer) != "IXDALIN_DEVICE/JSON?")
        {
            continue;
        }

        foreach (var device in devices.Values)
        {
            var reply = Encoding.ASCII.GetBytes(device.DiscoveryReply().ToString(Formatting.None));
            await discovery.SendAsync(reply, reply.Length, query.RemoteEndPoint);
        }
    }
});

_ = Task.Run(() =>
{
    // Without a console (e.g. under CI) ReadLine returns null and the loop ends.
    while (Console.ReadLine() is { } line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0] != "press")
        {
            Console.WriteLine("commands: press | press <port>");
            continue;
        }

        foreach (var device in devices.Values.Where(d => words.Length == 1 || words[1] == d.Port.ToString()))
        {
            device.PressButton();
        }
    }
});

foreach (var device in devices.Values)
{
    Console.WriteLine($"{device.Describe()} on http://{listenAddress}:{device.Port}");
}
Console.WriteLine($"Discovery on udp://{listenAddress}:{discoveryPort}");
await app.RunAsync();
