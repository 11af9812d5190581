/*
 * Builds the Sense logic container the way the app does: app services, then the SDK registrations,
 * then the logic's own. Every cloud API is aimed at one loopback HttpListener that also serves as
 * a device's local API. Each request is recorded in Calls before the test's handler chooses its
 * status and JSON. Tests then assert on the recorded traffic, polling with WaitForCallsAsync for
 * work the logic does in the background. Disposing closes the listener, which ends the serving
 * loop.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Logic.MonkeyCache.FileStore;
using Ixdalin.Mobile.Core.Ui.Utils.Loggers;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.IotData;
using Ixdalin.Mobile.Sdk.VentilationControl;
using Ixdalin.Mobile.Sense.Logic;
using Ixdalin.Utility.DeviceSearch.Services;
using Prism.DryIoc;
using Prism.Events;
using Prism.Ioc;

namespace Ixdalin.Mobile.Tests.SenseLogic;

/// <summary>
/// The Sense logic as the app's container builds it (SDK registrations, then the logic's), with
/// every cloud API pointed at one loopback listener that also serves a device's local API.
/// </summary>
internal sealed class SenseLogicHost : IDisposable
{
    private readonly HttpListener _listener = new();
    private readonly Func<Call, (int Status, string Json)> _handler;

    public SenseLogicHost(Func<Call, (int Status, string Json)> handler)
    {
        _handler = handler;
        // Binding to port 0 lets the OS pick a free port, which is read and released for the
        // HttpListener to claim.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Address = $"127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
        probe.Stop();
        _listener.Prefixes.Add($"http://{Address}/");
        _listener.Start();
        // The serving loop runs in the background for the life of the host.
        _ = Task.Run(ServeAsync);

        // ??= sets the file store's id only once, so every host in the run shares one file cache.
        LazyBarrel.ApplicationId ??= "Tests.Barrel";
        foreach (var api in new[] { ApiConfigurationConstants.DeviceControl, ApiConfigurationConstants.Data, ApiConfigurationConstants.Mylio, ApiConfigurationConstants.AiTips })
        {
            // Each API's base URL is the listener plus the API name as the first path segment,
            // with a fixed key and version.
            RestServiceFactory.AddConfiguration(api, new ApiConfiguration { Url = $"http://{Address}/{api}", Key = "key", Version = "1.2" });
        }
        RestServiceFactory.SetTokenCallback(() => Task.FromResult("token"));

        var container = new DryIocContainerExtension();
        container.RegisterSingleton<IEventAggregator, EventAggregator>();
        container.RegisterSingleton<ILogger, TraceLogger>();
        container.RegisterSingleton<IAnalyticsLogger, NoAnalytics>();
        container.RegisterSingleton<ISettingsManager, SettingsManager>();
        container.RegisterSingleton<IDeviceSearchService, DeviceSearchService>();
        container.RegisterIoTDataServices();
        container.RegisterVentilationControlServices();
        container.RegisterSenseLogicServices();
        Container = container;
    }

    /// <summary>Host and port, as the managers take it for a device's IP address.</summary>
    public string Address { get; }

    public IContainerProvider Container { get; }

    public ConcurrentQueue<Call> Calls { get; } = new();

    public T Resolve<T>() => Container.Resolve<T>();

    /// <summary>Waits until the listener has had the given number of calls to a path.</summary>
    public async Task<bool> WaitForCallsAsync(string path, int count, Action? repeat = null, int tries = 100)
    {
        // Polls every 100 ms, running repeat before each wait, so the default 100 tries give about
        // 10 s. If the count is already reached, repeat never runs.
        for (var i = 0; i < tries && Calls.Count(c => c.Path == path) < count; i++)
        {
            repeat?.Invoke();
            await Task.Delay(100);
        }

        // Counted again after the loop, so reaching the count on the last try still returns true.
        return Calls.Count(c => c.Path == path) >= count;
    }

    private async Task ServeAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await _listener.GetContextAsync(); }
            catch (Exception) { return; }

            var call = new Call(context.Request.HttpMethod, context.Request.Url!.AbsolutePath,
                context.Request.Headers["X-API-KEY"], await new StreamReader(context.Request.InputStream).ReadToEndAsync());
            // The call is queued before the handler runs, so it is recorded even if the handler
            // throws.
            Calls.Enqueue(call);
            var (status, json) = _handler(call);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(json));
            context.Response.Close();
        }
    }

    public void Dispose() => _listener.Close();

    /// <summary>
    /// Analytics calls are discarded.
    /// </summary>
    private sealed class NoAnalytics : IAnalyticsLogger
    {
        public void SetUserId(string id) { }
        public void TrackError(Exception e) { }
        public void TrackError(Exception e, Dictionary<string, object> extraKeysAndValues) { }
        public void TrackEvent(string eventName) { }
        public void TrackEvent(string eventName, Dictionary<string, object> parameters) { }
    }
}

internal record Call(string Method, string Path, string? ApiKey, string Body);

/// <summary>The logic's settings (RestServiceFactory, AuthConstants) are static.</summary>
[CollectionDefinition("Sense logic")]
public class SenseLogicCollection;
