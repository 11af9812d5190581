// Stand-in for the vendor's cloud: the API manager on 127.0.0.1 serving the MyLio (/mylio), Data (/dataapp) and AiTips (/aitips) APIs over in-memory state seeded from cloud.json.
using Cloud;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

// dotnet run --project stubs/Cloud [-- other-settings.json] [--urls http://127.0.0.1:PORT]
var settingsPath = args.FirstOrDefault(a => a.EndsWith(".json")) ?? Path.Combine(AppContext.BaseDirectory, "cloud.json");
var state = CloudState.Load(JObject.Parse(File.ReadAllText(settingsPath)), DateTime.UtcNow);
var routes = Api.Routes();

var builder = WebApplication.CreateSlimBuilder(args.Where(a => !a.EndsWith(".json")).ToArray());
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.WebHost.UseUrls(builder.Configuration["urls"] ?? state.Url);
// Bearer tokens are the sign-in stand-in's: checked against its signing keys, the user is the token's oid.
builder.Services.AddAuthentication().AddJwtBearer(o =>
{
    o.Authority = builder.Configuration["SignInAuthority"] ?? state.SignInAuthority;
    o.MapInboundClaims = false;
    o.TokenValidationParameters.ValidateAudience = false;
});
var app = builder.Build();

app.Run(async context =>
{
    var request = context.Request;
    var text = await new StreamReader(request.Body).ReadToEndAsync();
    var signedIn = await context.AuthenticateAsync(JwtBearerDefaults.AuthenticationScheme);
    var (status, reply) = Handle(request.Method, request.Path.Value ?? "/", request.Query, request.Headers, text, signedIn.Principal?.FindFirst("oid")?.Value);
    context.Response.StatusCode = status;
    context.Response.ContentType = "application/json";
    await context.Response.WriteAsync(reply?.ToString(Formatting.None) ?? string.Empty);
});

Console.WriteLine($"Cloud stand-in listening on {string.Join(", ", builder.Configuration["urls"] ?? state.Url)}");
app.Run();

// The API manager's checks come first (subscription key, api-version), then the route's own
// bearer-token check; every handler runs under the state lock.
(int, JToken?) Handle(string method, string path, IQueryCollection query, IHeaderDictionary headers, string text, string? userId)
{
    // The API manager's front page answers anyone: the apps' internet checks ask it.
    if ((method == "GET" || method == "HEAD") && path == "/")
    {
        return (200, new JObject { ["status"] = "UP" });
    }

    if (!state.SubscriptionKeys.Contains(headers["Ocp-Apim-Subscription-Key"].ToString()))
    {
        return (401, new JObject { ["statusCode"] = 401, ["message"] = "Access denied due to missing or invalid subscription key." });
    }

    if (string.IsNullOrEmpty(headers["api-version"]))
    {
        return (400, new JObject { ["statusCode"] = 400, ["message"] = "The api-version header is required." });
    }

    var segments = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
    foreach (var route in routes)
    {
        if (route.Method != method || !route.Matches(segments, out var values))
        {
            continue;
        }

        lock (state)
        {
            var user = state.Users.FirstOrDefault(u => u.Id.ToString() == userId);
            if (user == null && !route.Anonymous)
            {
                return (401, new JObject { ["statusCode"] = 401, ["message"] = "Invalid or missing bearer token." });
            }

            JToken? body;
            try
            {
                body = text.Length > 0 ? JToken.Parse(text) : null;
            }
            catch (JsonReaderException e)
            {
                return (400, Api.Invalid("INVALID_BODY", e.Message).Body);
            }

            var reply = route.Handler(new Call(state, user!, values, query, body, DateTime.UtcNow));
            return (reply.Status, reply.Body);
        }
    }

    return (404, new JObject { ["error"] = $"No endpoint {method} {path}" });
}
