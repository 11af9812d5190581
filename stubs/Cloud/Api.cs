using Newtonsoft.Json.Linq;

namespace Cloud;

/// <summary>One request as a handler sees it; User is null only on anonymous routes.</summary>
internal sealed record Call(CloudState State, User User, Dictionary<string, string> Route, IQueryCollection Query, JToken? Body, DateTime Now)
{
    public string this[string name] => Route[name];

    /// <summary>A body property, found whatever its casing (the SDK sends camelCase and PascalCase bodies).</summary>
    public JToken? Field(string name) => (Body as JObject)?.GetValue(name, StringComparison.OrdinalIgnoreCase);

    public string? Text(string name) => Field(name)?.Type == JTokenType.Null ? null : (string?)Field(name);
}

internal sealed record Reply(int Status, JToken? Body);

/// <summary>A path template such as "mylio/api/devices/{deviceId}/user-details".</summary>
internal sealed record Route(string Method, string Template, bool Anonymous, Func<Call, Reply> Handler)
{
    private readonly string[] _parts = Template.Split('/', StringSplitOptions.RemoveEmptyEntries);

    public bool Matches(string[] segments, out Dictionary<string, string> values)
    {
        values = new Dictionary<string, string>();
        if (segments.Length != _parts.Length)
        {
            return false;
        }

        for (var i = 0; i < _parts.Length; i++)
        {
            if (_parts[i].StartsWith('{'))
            {
                values[_parts[i].Trim('{', '}')] = Uri.UnescapeDataString(segments[i]);
            }
            else if (!string.Equals(_parts[i], segments[i], StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
        }

        return true;
    }
}

internal static partial class Api
{
    public static List<Route> Routes() => MyLioRoutes().Concat(DataRoutes()).Concat(AiTipsRoutes()).ToList();

    private static Route Get(string template, Func<Call, Reply> handler, bool anonymous = false) => new("GET", template, anonymous, handler);
    private static Route Post(string template, Func<Call, Reply> handler, bool anonymous = false) => new("POST", template, anonymous, handler);
    private static Route Delete(string template, Func<Call, Reply> handler) => new("DELETE", template, false, handler);

    private static Reply Ok(object body) => new(200, body as JToken ?? JToken.FromObject(body));
    private static Reply Success(string? message = null) => Ok(new { success = true, message });
    private static Reply Failure(string message) => Ok(new { success = false, message });
    private static Reply NotFound(string message) => new(404, new JObject { ["error"] = message, ["message"] = message });
    private static Reply Forbidden(string message) => new(403, new JObject { ["error"] = message, ["message"] = message });

    /// <summary>A 400 with the ValidationErrorResponse body the SDK reads.</summary>
    public static Reply Invalid(string code, string message) =>
        new(400, JToken.FromObject(new { errors = new[] { new { code, message } }, warnings = Array.Empty<object>() }));

    private static Guid? ParseGuid(string? text) => Guid.TryParse(text, out var id) ? id : null;
}
