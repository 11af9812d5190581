using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Ixdalin.Mobile.Sdk.Tests.VentilationControl;

/// <summary>
/// A unit's local HTTP API on a free loopback port: each request (with the API key header it
/// carried) is recorded and answered by the test's handler with a status and JSON.
/// </summary>
internal sealed class LoopbackDevice : IDisposable
{
    private readonly HttpListener _listener = new();
    private readonly Func<DeviceRequest, (int Status, string Json)> _handler;

    public LoopbackDevice(Func<DeviceRequest, (int Status, string Json)> handler)
    {
        _handler = handler;
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Address = $"127.0.0.1:{port}";
        _listener.Prefixes.Add($"http://{Address}/");
        _listener.Start();
        _ = Task.Run(ServeAsync);
    }

    /// <summary>Host and port, as the services take it for the unit's IP address.</summary>
    public string Address { get; }

    public ConcurrentQueue<DeviceRequest> Requests { get; } = new();

    private async Task ServeAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await _listener.GetContextAsync(); }
            catch (Exception) { return; }

            var request = new DeviceRequest(context.Request.HttpMethod, context.Request.Url!.AbsolutePath,
                context.Request.Headers["X-API-KEY"], await new StreamReader(context.Request.InputStream).ReadToEndAsync());
            Requests.Enqueue(request);
            var (status, json) = _handler(request);
            var bytes = Encoding.UTF8.GetBytes(json);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            await context.Response.OutputStream.WriteAsync(bytes);
            context.Response.Close();
        }
    }

    public void Dispose() => _listener.Close();
}

internal record DeviceRequest(string Method, string Path, string? ApiKey, string Body);
