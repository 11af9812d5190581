/*
 * Runs fake HTTP endpoints for Link tests and builds the Link's service container. Loopback starts
 * a minimal ASP.NET Core app on a loopback port that the OS picks. It records each request in a
 * concurrent queue and answers with whatever JSON the test's reply function returns. Start puts
 * the device and MyLio host:port strings, such as a Loopback's Address, into in-memory
 * configuration. It then registers the bootstrappers' services and the given Wi-Fi adapter,
 * applies the device-manager configuration, and returns the mediator that tests send requests
 * through. Wifi writes a JSON description of the networks to a temp file and opens an adapter on
 * it.
 */
using System.Collections.Concurrent;
using MediatR;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Ixdalin.Link.DataAccessor.Infrastructure.Bootstrapper;
using Ixdalin.Link.DeviceManager.Infrastructure.Bootstrapper;
using Ixdalin.Link.SenseDeviceAccessor.Infrastructure.Bootstrapper;
using Ixdalin.Link.SenseDeviceAccessor.Infrastructure.TokenService;
using WlanApi;

namespace Ixdalin.Link.Tests;

/// <summary>
/// A loopback HTTP listener standing for the device or MyLio: answers each request with the JSON its
/// reply function gives (null: 404) and records what came in.
/// </summary>
public sealed class Loopback : IAsyncDisposable
{
    /// <summary>
    /// ApiKey is the X-API-KEY header's value, or an empty string when the request had none,
    /// because empty StringValues turn into "".
    /// </summary>
    public record Request(string Method, string Path, string Body, string ApiKey);

    private readonly WebApplication _app;

    /// <summary>
    /// This is a concurrent queue because requests are handled on server threads while the test
    /// reads the queue.
    /// </summary>
    public ConcurrentQueue<Request> Requests { get; } = new();
    public string Address { get; }

    public Loopback(Func<Request, string?> reply)
    {
        var builder = WebApplication.CreateSlimBuilder();
        // Removing the logging providers keeps the server's own log lines out of test output.
        builder.Logging.ClearProviders();
        // Port 0 lets the OS choose a free port, so several listeners can run at once; the real
        // port is only known after the app starts.
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        _app = builder.Build();
        // Run adds terminal middleware, so every method and path reaches this one handler.
        _app.Run(async context =>
        {
            // The body is read to the end before the reply function is called, so the function can
            // inspect it.
            var request = new Request(context.Request.Method, context.Request.Path.Value!,
                await new StreamReader(context.Request.Body).ReadToEndAsync(), context.Request.Headers["X-API-KEY"].ToString());
            Requests.Enqueue(request);
            var json = reply(request);
            // A null reply becomes a 404 with an empty body, still labelled as JSON.
            context.Response.StatusCode = json is null ? 404 : 200;
            context.Response.ContentType = "application/json";
            await context.Response.WriteAsync(json ?? "");
        });
        // A constructor cannot await, so the start is waited on synchronously; Urls only shows the
        // bound port once the app has started.
        _app.StartAsync().GetAwaiter().GetResult();
        Address = new Uri(_app.Urls.First()).Authority;
    }

    /// <summary>
    /// Returns the body of the newest request that matches method and path, and throws
    /// InvalidOperationException if none matched.
    /// </summary>
    public string Body(string method, string path) => Requests.Last(x => x.Method == method && x.Path == path).Body;

    public ValueTask DisposeAsync() => _app.DisposeAsync();
}

public static class LinkTestHost
{
    /// <summary>
    /// The Link wiring the handlers run in: the bootstrappers' registrations plus what the host adds
    /// (configuration, logging, a distributed cache), the PC's Wi-Fi adapter and the REST set-up.
    /// </summary>
    public static IMediator Start(string device, string myLio, WifiAdapter wifi)
    {
        // myLio feeds three URLs; only DataServiceUrl ends in a slash. The device string is used
        // as-is for the device IP address setting.
        var config = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["SenseDeviceServiceSettings:DeviceIpAddress"] = device,
            ["SenseDeviceServiceSettings:DeviceApiKeyName"] = "SenseApiKey",
            ["SenseDeviceServiceSettings:ApiConfigurationUrl"] = $"http://{myLio}",
            ["SenseDeviceServiceSettings:ApiConfigurationVersion"] = "1.0",
            ["SenseDeviceServiceSettings:ApiConfigurationLanguage"] = "en",
            ["SenseDeviceServiceSettings:ApiConfigurationKey"] = "test-key",
            ["SenseDeviceConfiguration:DeviceNetworkSignature"] = "SENSE",
            ["SenseDeviceConfiguration:DataServiceUrl"] = $"http://{myLio}/",
            ["SenseDeviceConfiguration:UpdatePackageUrl"] = $"http://{myLio}/package",
        }).Build();

        var services = new ServiceCollection()
            .AddSingleton<IConfiguration>(config)
            .AddLogging()
            .AddDistributedMemoryCache();
        services.SetUpDeviceManagerServices(config);
        services.ConfigureLocalKeyValueStore(config);
        services.AddManagerServices();
        // The caller's adapter is registered as a singleton instance, so the test still holds the
        // same object that the handlers resolve.
        services.AddSingleton(wifi);

        var provider = services.BuildServiceProvider();
        // This runs after BuildServiceProvider because it needs the resolved ITokenService.
        provider.SetDeviceManagerConfiguration(provider.GetRequiredService<ITokenService>());
        return provider.GetRequiredService<IMediator>();
    }

    /// <summary>
    /// The PC's Wi-Fi adapter with these networks in range, connected to Home.
    /// </summary>
    public static WifiAdapter Wifi(params string[] ssids)
    {
        // GetTempFileName creates an empty file with a unique name; nothing here deletes it.
        var path = Path.GetTempFileName();
        // In a $$ raw string, double braces interpolate and single braces stay as literal JSON.
        // Each extra SSID is added as ", {...}" after the Office entry, so Wifi("SENSE-1") lists
        // three networks and Wifi() lists two.
        File.WriteAllText(path, $$"""
            {
              "Connected": "Home",
              "Networks": [
                { "Ssid": "Home", "Authentication": "WPA2PSK", "Key": "home-password" },
                { "Ssid": "Office", "Authentication": "WPA2", "Username": "installer", "Key": "office-password" }
                {{string.Concat(ssids.Select(x => $$""", { "Ssid": "{{x}}", "Authentication": "open" }"""))}}
              ]
            }
            """);
        return WifiAdapter.Open(path);
    }
}
