using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Events;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Microsoft.Extensions.DependencyInjection;
using Prism.Events;
using Xunit;

namespace Ixdalin.Mobile.Sdk.Tests;

/// <summary>
/// 007's cloud services as RegisterIoTDataServices wires them, through 005's RestServiceFactory,
/// against an HTTP listener on a free loopback port.
/// </summary>
[Collection("SDK static settings")] // RestServiceFactory settings are static
public class IotDataCloudServiceTests : IDisposable
{
    private readonly HttpListener _listener = new();
    private readonly string _url;
    private readonly List<(string Path, NameValueCollection Headers)> _requests = new();
    private (int Status, string Body) _reply = (200, "[]");
    private readonly EventAggregator _events = new();
    private readonly IResidenceService _residences;

    public IotDataCloudServiceTests()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        _url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        _listener.Prefixes.Add(_url);
        _listener.Start();
        _ = ServeAsync();

        RestServiceFactory.AddConfiguration(ApiConfigurationConstants.Mylio, new ApiConfiguration
        {
            Url = _url + "mylio", Key = "sub-key", Version = "1.2", Language = "nl-BE",
        });
        RestServiceFactory.SetTokenCallback(() => Task.FromResult("token-1"));
        RestServiceFactory.SetEventAggregator(_events);

        var services = new ServiceCollection();
        services.RegisterIoTDataServices();
        _residences = services.BuildServiceProvider().GetRequiredService<IResidenceService>();
    }

    private async Task ServeAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await _listener.GetContextAsync(); }
            catch (Exception) { return; }

            _requests.Add((context.Request.Url!.AbsolutePath, new NameValueCollection(context.Request.Headers)));
            var body = Encoding.UTF8.GetBytes(_reply.Body);
            context.Response.StatusCode = _reply.Status;
            context.Response.ContentType = "application/json";
            await context.Response.OutputStream.WriteAsync(body);
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        _listener.Close();
        RestServiceFactory.RemoveConfiguration(ApiConfigurationConstants.Mylio);
    }

    [Fact]
    public async Task ResidenceReplyIsMappedWithHeadersSent()
    {
        var residenceId = Guid.NewGuid();
        var lightId = Guid.NewGuid();
        var roomId = Guid.NewGuid();
        _reply = (200, $$"""
            {"id":"{{residenceId}}","name":"Home","lastModifiedDate":"2024-05-01",
             "hardwareUnits":[{"id":"{{lightId}}","name":"Lamp","type":"Light","subType":"White","key":"a1b2c3d4e5f6-3"},
                              {"id":"{{Guid.NewGuid()}}","name":"No key","type":"Light","subType":"White"}],
             "groups":[{"roomId":"{{roomId}}","name":"Kitchen","type":"Kitchen","hardwareUnitIds":["{{lightId}}"]}],
             "devices":[]}
            """);

        var residence = await _residences.GetResidenceAsync(residenceId);

        var (path, headers) = Assert.Single(_requests);
        Assert.Equal($"/mylio/api/residences/{residenceId}", path);
        Assert.Equal("nl-BE", headers["accept-language"]);
        Assert.Equal("sub-key", headers["Ocp-Apim-Subscription-Key"]);
        Assert.Equal("1.2", headers["api-version"]);
        Assert.Equal("Bearer token-1", headers["Authorization"]);

        Assert.Equal("Home", residence.Name);
        var light = Assert.IsType<Light>(Assert.Single(residence.Components));
        Assert.Equal(("A1:B2:C3:D4:E5:F6", 3), (light.MacAddress, light.Position));
        var room = Assert.Single(residence.Rooms);
        Assert.Equal((RoomType.Kitchen, "Kitchen"), (room.Type, room.Name));
        Assert.Same(light, Assert.Single(room.Components));
    }

    [Fact]
    public async Task UnauthorizedReplyPublishesEventAndThrows()
    {
        var unauthorized = 0;
        _events.GetEvent<UserUnauthorizedEvent>().Subscribe(() => unauthorized++);
        _reply = (401, "");

        var error = await Assert.ThrowsAsync<SdkException<string>>(() => _residences.GetCurrentUserResidencesAsync());

        Assert.Equal(HttpStatusCode.Unauthorized, error.StatusCode);
        Assert.Equal(1, unauthorized);
    }
}
