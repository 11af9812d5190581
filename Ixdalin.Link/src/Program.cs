using System.Net;
using System.Security.Claims;
using ElectronNET.API;
using Ixdalin.Link.DataAccessor.Infrastructure.Bootstrapper;
using Ixdalin.Link.DeviceManager.Infrastructure.Bootstrapper;
using Ixdalin.Link.SenseDeviceAccessor.Infrastructure.Bootstrapper;
using Ixdalin.Utility.DeviceSearch.Services;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using NeoSmart.Caching.Sqlite;

var builder = WebApplication.CreateBuilder(args);
// Inside Electron this opens the app's window; without Electron the app stays a plain web server.
builder.WebHost.UseElectron(args);
// Serves the framework's scripts from the build output in every environment.
builder.WebHost.UseStaticWebAssets();

builder.Services.AddRazorComponents().AddInteractiveServerComponents();
// The IDistributedCache behind ICacheAccessor and the device API key: a SQLite file that outlives the app.
var sqlite = new SQLitePCL.SQLite3Provider_e_sqlite3();
SQLitePCL.raw.SetProvider(sqlite);
builder.Services.AddSqliteCache(options => options.CachePath = builder.Configuration["CachePath"] ?? "link-cache.db", sqlite);
builder.Services.SetUpDeviceManagerServices(builder.Configuration);
builder.Services.AddManagerServices();
builder.Services.ConfigureLocalKeyValueStore(builder.Configuration);

// The user signs in with OpenID Connect; the access token becomes the "access_token" claim BlazorTokenService hands
// to the cloud calls.
builder.Services.AddAuthentication(options =>
    {
        options.DefaultScheme = CookieAuthenticationDefaults.AuthenticationScheme;
        options.DefaultChallengeScheme = OpenIdConnectDefaults.AuthenticationScheme;
    })
    .AddCookie()
    .AddOpenIdConnect(options =>
    {
        builder.Configuration.GetSection("SignIn").Bind(options);
        options.ResponseType = "code";
        options.Events.OnTokenValidated = context =>
        {
            var accessToken = context.TokenEndpointResponse?.AccessToken;
            if (accessToken != null)
                ((ClaimsIdentity)context.Principal!.Identity!).AddClaim(new Claim("access_token", accessToken));
            return Task.CompletedTask;
        };
    });
builder.Services.AddAuthorization();

// Where the LAN search for devices is sent (the limited broadcast address unless set).
DeviceSearchService.BroadcastAddress = IPAddress.Parse(builder.Configuration["DeviceSearchService:BroadcastAddress"] ?? "255.255.255.255");
DeviceSearchService.BroadcastPort = builder.Configuration.GetValue("DeviceSearchService:BroadcastPort", 49152);

var app = builder.Build();
// Before the first cloud client is made: the cloud addresses, the token callback and the logger.
app.SetDeviceManagerConfiguration();

app.MapStaticAssets();
app.UseAuthentication();
app.UseAuthorization();
app.UseAntiforgery();
app.MapRazorComponents<Ixdalin.Link.App>().AddInteractiveServerRenderMode().RequireAuthorization();

if (HybridSupport.IsElectronActive)
    _ = Task.Run(() => Electron.WindowManager.CreateWindowAsync());
app.Run();

public partial class Program;
