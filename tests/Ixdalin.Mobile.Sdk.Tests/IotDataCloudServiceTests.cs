/*
 * Checks the IoT data cloud services against an in-process HttpListener: each test sets the status
 * and body the listener sends back, calls a service and checks the parsed result, the exception or
 * the request paths recorded. The constructor registers the Mylio and Data API configurations
 * under sub-paths of the listener's URL, a fixed token callback and this test's event aggregator
 * in the static RestServiceFactory. It then resolves the user and data services from a container.
 * Dispose closes the listener and removes both configurations, since the factory's settings would
 * otherwise outlive the test.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Events;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Microsoft.Extensions.DependencyInjection;
using Prism.Events;
using Xunit;

namespace Ixdalin.Mobile.Sdk.Tests;

/// <summary>
/// Ixdalin.Mobile.Sdk.IotData's cloud services as RegisterIoTDataServices wires them, through Ixdalin.Mobile.Sdk.Core's RestServiceFactory,
/// against an HTTP listener on a free loopback port.
/// </summary>
[Collection("SDK static settings")] // RestServiceFactory settings are static
public class IotDataCloudServiceTests : IDisposable
{
    private readonly HttpListener _listener = new();
    private readonly string _url;
    private readonly List<string> _requests = new();
    /// <summary>
    /// The reply is read for each request, so a test can change it between calls.
    /// </summary>
    private (int Status, string Body) _reply = (200, "[]");
    private readonly EventAggregator _events = new();
    private readonly IUserService _user;
    private readonly IDataService _data;

    public IotDataCloudServiceTests()
    {
        // A TcpListener on port 0 yields a free port, which is released for the HttpListener to
        // take.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        _url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        _listener.Prefixes.Add(_url);
        _listener.Start();
        // The serve loop runs without being awaited until the listener is closed.
        _ = ServeAsync();

        RestServiceFactory.AddConfiguration(ApiConfigurationConstants.Mylio, new ApiConfiguration
        {
            Url = _url + "mylio", Key = "sub-key", Version = "1.2", Language = "nl-BE",
        });
        RestServiceFactory.AddConfiguration(ApiConfigurationConstants.Data, new ApiConfiguration
        {
            Url = _url + "dataapp", Key = "sub-key", Version = "1.2", Language = "nl-BE",
        });
        RestServiceFactory.SetTokenCallback(() => Task.FromResult("token-1"));
        RestServiceFactory.SetEventAggregator(_events);

        var services = new ServiceCollection();
        services.RegisterIoTDataServices();
        var provider = services.BuildServiceProvider();
        _user = provider.GetRequiredService<IUserService>();
        _data = provider.GetRequiredService<IDataService>();
    }

    private async Task ServeAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            // GetContextAsync throws once Dispose closes the listener, which ends the loop.
            try { context = await _listener.GetContextAsync(); }
            catch (Exception) { return; }

            // Only the path is recorded, not the query or the body.
            _requests.Add(context.Request.Url!.AbsolutePath);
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
        RestServiceFactory.RemoveConfiguration(ApiConfigurationConstants.Data);
    }

    [Fact]
    public async Task UnauthorizedReplyPublishesEventAndThrows()
    {
        var unauthorized = 0;
        _events.GetEvent<UserUnauthorizedEvent>().Subscribe(() => unauthorized++);
        // A 401 with an empty body stands for an expired or rejected token.
        _reply = (401, "");

        var error = await Assert.ThrowsAsync<SdkException<string>>(() => _user.GetUserAsync());

        Assert.Equal(HttpStatusCode.Unauthorized, error.StatusCode);
        // The event is expected exactly once per unauthorized reply.
        Assert.Equal(1, unauthorized);
    }

    [Fact]
    public async Task DayHistoryOfASense_GivesEachSensorItsSeriesAndBands_AndThePollutionBandsMirrorTheComfortIndex()
    {
        // Two sensors with two hourly points each; the comfort index is Low below 40 (HIGH),
        // Medium from 40 to 70 and High from 70 (NORMAL).
        _reply = (200, """
            {"sensors":["indoorTemperature","comfortIndex"],"abscis":["2024-05-01T10:00:00Z","2024-05-01T11:00:00Z"],
             "sensor":{
               "indoorTemperature":{"unit":"°C","value":[17.5,21],"axes":{"ymin":10,"ymax":35,"title":"Temperature","subtitle":"°C","ticks":[
                 {"min":null,"max":18,"label":"Too low","AP":"MEDIUM"},{"min":18,"max":25,"label":"Good","AP":"NORMAL"},{"min":25,"max":null,"label":"Too high","AP":"HIGH"}]}},
               "comfortIndex":{"unit":"%","value":[60,80],"axes":{"ymin":0,"ymax":100,"title":"Comfort index","subtitle":"%","ticks":[
                 {"min":null,"max":40,"label":"Low","AP":"HIGH"},{"min":40,"max":70,"label":"Medium","AP":"MEDIUM"},{"min":70,"max":null,"label":"High","AP":"NORMAL"}]}}}}
            """);

        var day = await _data.GetDayWeekGraphAsync(DeviceType.Sense, "SN-1", DayWeekOption.Day, "0");

        // The path is built from the device type, serial, zone "0" and the day option, and a
        // single request is made.
        Assert.Equal("/dataapp/app/SENSE/SN-1/zone/0/history/day", Assert.Single(_requests));
        var temperature = day.Data.Single(d => d.Item1 == SensorType.Temperature).Item2.Values;
        Assert.Equal(new float?[] { 17.5f, 21f }, temperature.Select(p => p.Value));
        // The timestamp is compared in UTC, since the parsed value may be in local time.
        Assert.Equal(new DateTime(2024, 5, 1, 11, 0, 0, DateTimeKind.Utc), temperature[1].DateTime.ToUniversalTime());
        Assert.Equal(new float?[] { 60f, 80f }, day.Data.Single(d => d.Item1 == SensorType.ComfortIndex).Item2.Values.Select(p => p.Value));

        // The outer temperature bands are open-ended.
        var bands = day.SensorInfo.Single(s => s.Item1 == SensorType.Temperature).Item2.SensorInfoSteps;
        Assert.Equal(new (float?, float?)[] { (null, 18f), (18f, 25f), (25f, null) }, bands.Select(b => (b.LowerMargin, b.UpperMargin)));
        // Pollution is the comfort index upside down: a low comfort is a high pollution.
        var pollution = day.SensorInfo.Single(s => s.Item1 == SensorType.Pollution).Item2;
        Assert.Equal((0f, 100f), (pollution.Ymin, pollution.Ymax));
        // The pollution margins are 100 minus the comfort margins in reverse order: 100−70 = 30
        // and 100−40 = 60. Pollution High takes comfort Low's HIGH colour, and pollution Low takes
        // comfort High's NORMAL colour.
        Assert.Equal(new (string, SensorColorType, float?, float?)[] { ("High", SensorColorType.High, 60f, null), ("Medium", SensorColorType.Medium, 30f, 60f), ("Low", SensorColorType.Normal, null, 30f) },
            pollution.SensorInfoSteps.Select(b => (b.Label, b.ColorType!.Value, b.LowerMargin, b.UpperMargin)));
    }

    [Fact]
    public async Task ATipWithoutTypeOrAction_ReadsAsUnknown()
    {
        // Type and action are JSON null.
        _reply = (200, """{"sense/SN-1":{"AI_text":"Open a window","message":{"id":"1","type":null,"action":null}}}""");

        var tip = await _data.GetAiTipsAsync(DeviceType.Sense, "SN-1");

        Assert.Equal("Open a window", tip.AiText);
        // Both nulls are read as Unknown instead of failing the parse.
        Assert.Equal((ServerTipTypeEnum.Unknown, ServerTipActionEnum.Unknown), (tip.Message.Type, tip.Message.Action));
    }

    [Fact]
    public async Task DataErrorReplies_BecomeSdkExceptionsWithTheirStatus()
    {
        // A JSON error body gives its message; a proxy's HTML page keeps the status code.
        _reply = (500, """{"error":"Data unavailable"}""");
        var userMessage = await Assert.ThrowsAsync<UserMessageSdkException>(() => _data.GetTicksAsync(new() { SensorType.Temperature }));
        Assert.Equal((HttpStatusCode.InternalServerError, "Data unavailable"), (userMessage.StatusCode, userMessage.Message));

        _reply = (502, "<html>Bad Gateway</html>");
        var request = await Assert.ThrowsAsync<HttpRequestSdkException>(() => _data.GetAiTipsAsync(DeviceType.Sense, "SN-1"));
        Assert.Equal(HttpStatusCode.BadGateway, request.StatusCode);

        // The health check reports an unavailable server as DOWN.
        _reply = (503, "");
        // A 503 reply gives status DOWN instead of an exception.
        Assert.Equal("DOWN", (await _data.GetDatabaseHealthStatusAsync()).Status);
    }
}
