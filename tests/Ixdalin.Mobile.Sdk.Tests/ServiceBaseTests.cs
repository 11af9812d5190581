/*
 * Checks how ServiceBase turns failed cloud calls into SDK exceptions. The test class derives from
 * ServiceBase to reach its ApiRequest wrapper and calls it on a Refit client that
 * RestServiceFactory builds. The constructor starts an HttpListener on a free loopback port and
 * registers a named configuration and a token callback in the factory's static state. Dispose
 * stops the listener and removes the configuration.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Services;
using Refit;

namespace Ixdalin.Mobile.Sdk.Tests;

public interface IStatusApi
{
    [Get("/status/{code}")]
    Task<string> GetAsync(int code);
}

/// <summary>
/// Ixdalin.Mobile.Sdk.Core's mapping of failed cloud calls to SDK exceptions, through a client that RestServiceFactory
/// builds for a small HTTP server on a loopback port.
/// </summary>
[Collection("SDK static settings")] // RestServiceFactory and DeviceSearchService settings are static
public sealed class ServiceBaseTests : ServiceBase, IDisposable
{
    private readonly HttpListener _server = new();
    private readonly IStatusApi _api;

    public ServiceBaseTests()
    {
        // The TCP probe binds port 0 to learn a free port number and releases it, so HttpListener,
        // which needs a full URL prefix, can use that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        _server.Prefixes.Add(url);
        _server.Start();
        // The serve loop runs in the background; after Stop, GetContextAsync faults and the
        // discarded task ends.
        _ = Task.Run(ServeAsync);

        // The "status-test" name links this configuration to CreateService below and to
        // RemoveConfiguration in Dispose.
        RestServiceFactory.AddConfiguration("status-test", new ApiConfiguration { Url = url, Key = "k", Version = "1", Language = "en" });
        RestServiceFactory.SetTokenCallback(() => Task.FromResult("token"));
        _api = RestServiceFactory.CreateService<IStatusApi>("status-test");
    }

    /// <summary>Answers /status/{code} with that status and, for 400, a validation body.</summary>
    private async Task ServeAsync()
    {
        while (_server.IsListening)
        {
            var context = await _server.GetContextAsync();
            // The last URL segment is the status to return, so "/status/404" answers 404.
            var code = int.Parse(context.Request.Url!.Segments[^1]);
            context.Response.StatusCode = code;
            context.Response.ContentType = "application/json";
            // Only a 400 gets a body in the validation-error shape; every other code gets "{}".
            var body = code == 400 ? "{\"errors\":[{\"code\":\"ZIP_INVALID\",\"message\":\"Zip code is invalid\"}]}" : "{}";
            await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(body));
            context.Response.Close();
        }
    }

    [Fact]
    public async Task BadRequestBecomesSdkExceptionWithValidationErrors()
    {
        // A 400 is expected to come back as SdkException<ValidationErrorResponse> with the body's
        // errors parsed.
        var ex = await Assert.ThrowsAsync<SdkException<ValidationErrorResponse>>(() => ApiRequest(() => _api.GetAsync(400)));

        Assert.Equal(HttpStatusCode.BadRequest, ex.StatusCode);
        var error = Assert.Single(ex.ResponseContent.Errors!);
        Assert.Equal(("ZIP_INVALID", "Zip code is invalid"), (error.Code, error.Message));
    }

    [Fact]
    public async Task OtherFailureBecomesSdkExceptionWithStatusMessage()
    {
        // A 404 is expected to come back as SdkException<string> whose ResponseContent is null;
        // the status appears only in the message.
        var ex = await Assert.ThrowsAsync<SdkException<string>>(() => ApiRequest(() => _api.GetAsync(404)));

        Assert.Equal("Response status code does not indicate success: 404.", ex.Message);
        Assert.Null(ex.ResponseContent);
    }

    public void Dispose()
    {
        _server.Stop();
        RestServiceFactory.RemoveConfiguration("status-test");
    }
}
