// Stand-in for the B2C identity service: users of users.json sign in on its page, and it issues signed JWTs (access, id and refresh tokens) over the B2C paths MSAL uses and over plain OpenID Connect.
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.WebUtilities;

namespace SignIn;

/// <summary>
/// Runs a local HTTPS identity server for the users read from a JSON file. A GET on an authorize
/// path shows a login form. A matching post stores a one-time code with its grant and sends it to
/// the client's redirect address, either in the query or through an auto-submitted form. The token
/// path exchanges that code, checking the PKCE verifier when a challenge was sent, or a refresh
/// token, for RS256-signed access and id tokens. Everything is signed with the key of a self-signed
/// certificate that is created once and then reused from disk; its public part is published at the
/// keys path that the discovery document names. The B2C-style paths add a tenant id and a policy to
/// the claims and to client_info, and the root paths leave them out.
/// </summary>
public record User(Guid Id, string Email, string Name, string Password);

public static class SignInServer
{
    private record Grant(User User, string ClientId, string Scope, string? Nonce, string? Challenge, string? Tenant, string? Policy);

    /// <summary>
    /// Settings: Port (0 takes a free one), Users (the users file), Certificate (the PEM file the run trusts; the
    /// certificate and its key, made on first start, are kept beside it and reused), TokenLifetimeMinutes.
    /// </summary>
    public static WebApplication Create(params string[] args)
    {
        var builder = WebApplication.CreateSlimBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var settings = builder.Configuration;
        var users = JsonSerializer.Deserialize<User[]>(File.ReadAllText(settings["Users"] ?? Path.Combine(AppContext.BaseDirectory, "users.json")))!;
        var lifetime = TimeSpan.FromMinutes(settings.GetValue("TokenLifetimeMinutes", 60.0));
        var certificate = LoadOrCreateCertificate(settings["Certificate"] ?? Path.Combine(Path.GetTempPath(), "ixdalin-signin", "signin.pem"));
        var key = certificate.GetRSAPrivateKey()!;
        var keyId = certificate.Thumbprint;
        builder.WebHost.ConfigureKestrel(kestrel =>
            kestrel.Listen(IPAddress.Loopback, settings.GetValue("Port", 5443), listen => listen.UseHttps(certificate)));

        var app = builder.Build();
        // Codes are held only in memory and stay until they are redeemed, with no expiry, unlike
        // B2C, whose authorization codes are short-lived.
        var codes = new ConcurrentDictionary<string, Grant>();
        var usedRefreshTokens = new ConcurrentDictionary<string, bool>();
        string Issuer(HttpRequest request) => $"https://{request.Host}/";

        app.MapGet("/.well-known/openid-configuration", (HttpRequest request) => Results.Json(new Dictionary<string, object>
        {
            ["issuer"] = Issuer(request),
            ["authorization_endpoint"] = Issuer(request) + "oauth2/v2.0/authorize",
            ["token_endpoint"] = Issuer(request) + "oauth2/v2.0/token",
            ["jwks_uri"] = Issuer(request) + "discovery/v2.0/keys",
            ["response_types_supported"] = new[] { "code" },
            ["response_modes_supported"] = new[] { "query", "form_post" },
            ["subject_types_supported"] = new[] { "pairwise" },
            ["id_token_signing_alg_values_supported"] = new[] { "RS256" },
            ["code_challenge_methods_supported"] = new[] { "S256" },
        }));

        app.MapGet("/discovery/v2.0/keys", () =>
        {
            var parameters = key.ExportParameters(false);
            return Results.Json(new { keys = new[] { new { kty = "RSA", use = "sig", alg = "RS256", kid = keyId,
                n = WebEncoders.Base64UrlEncode(parameters.Modulus!), e = WebEncoders.Base64UrlEncode(parameters.Exponent!) } } });
        });

        // The sign-in page: a GET shows the form, which posts back to the same address with the query kept.
        async Task<IResult> Authorize(HttpRequest request, string? tenant, string? policy)
        {
            var query = request.Query;
            if (!HttpMethods.IsPost(request.Method))
                return LoginPage(null);

            var form = await request.ReadFormAsync();
            var user = users.FirstOrDefault(u => string.Equals(u.Email, form["username"], StringComparison.OrdinalIgnoreCase) && u.Password == form["password"]);
            if (user is null)
                return LoginPage("Wrong user name or password.");

            var code = WebEncoders.Base64UrlEncode(RandomNumberGenerator.GetBytes(32));
            // A tenant is named in the path by its domain; its id (utid, tid) is a GUID, here made from that name.
            var tenantId = tenant is null ? null : new Guid(MD5.HashData(Encoding.UTF8.GetBytes(tenant.ToLowerInvariant()))).ToString();
            // The redirect_uri is used as sent, without a check against a registered list, unlike
            // B2C, which refuses redirect addresses not registered for the app.
            codes[code] = new Grant(user, query["client_id"]!, query["scope"].ToString(), query["nonce"], query["code_challenge"], tenantId, policy?.ToLowerInvariant());
            var reply = new Dictionary<string, string?> { ["code"] = code, ["state"] = query["state"] };
            if (query["response_mode"] == "form_post")
                return Results.Content($"<html><body onload=\"document.forms[0].submit()\"><form method=\"post\" action=\"{WebUtility.HtmlEncode(query["redirect_uri"])}\">"
                    + string.Concat(reply.Select(p => $"<input type=\"hidden\" name=\"{p.Key}\" value=\"{WebUtility.HtmlEncode(p.Value)}\"/>"))
                    + "</form></body></html>", "text/html");
            return Results.Redirect(QueryHelpers.AddQueryString(query["redirect_uri"]!, reply));
        }

        static IResult LoginPage(string? error) => Results.Content(
            "<html><body><form method=\"post\">" + (error is null ? "" : $"<p>{error}</p>")
            + "<input name=\"username\" placeholder=\"Email\"/><input name=\"password\" type=\"password\"/><button>Sign in</button></form></body></html>",
            "text/html", statusCode: error is null ? 200 : 401);

        // A refresh token is its grant signed with the certificate's key (kept across starts), so a restarted stand-in honours it.
        string RefreshToken(Grant grant)
        {
            var body = WebEncoders.Base64UrlEncode(RandomNumberGenerator.GetBytes(16)) + "."
                + WebEncoders.Base64UrlEncode(JsonSerializer.SerializeToUtf8Bytes(grant with { User = grant.User with { Password = "" } }));
            return $"{body}.{WebEncoders.Base64UrlEncode(key.SignData(Encoding.ASCII.GetBytes(body), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))}";
        }

        bool Redeem(string token, out Grant? grant)
        {
            var parts = token.Split('.');
            var signed = parts.Length == 3 && key.VerifyData(Encoding.ASCII.GetBytes($"{parts[0]}.{parts[1]}"), WebEncoders.Base64UrlDecode(parts[2]), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                ? JsonSerializer.Deserialize<Grant>(WebEncoders.Base64UrlDecode(parts[1])) : null;
            var user = users.FirstOrDefault(u => u.Id == signed?.User.Id);
            grant = user is null ? null : signed! with { User = user };
            return grant is not null && usedRefreshTokens.TryAdd(parts[0], true);
        }

        // authorization_code (with PKCE where the client sent a challenge) and refresh_token; a refresh token is used once (while the stand-in runs).
        async Task<IResult> Token(HttpRequest request, string? tenant, string? policy)
        {
            var form = await request.ReadFormAsync();
            var clientId = form["client_id"].ToString();
            Grant? grant = null;
            var granted = form["grant_type"] == "authorization_code"
                ? codes.TryRemove(form["code"].ToString(), out grant)
                  && (grant.Challenge is null || WebEncoders.Base64UrlEncode(SHA256.HashData(Encoding.ASCII.GetBytes(form["code_verifier"].ToString()))) == grant.Challenge)
                : form["grant_type"] == "refresh_token" && Redeem(form["refresh_token"].ToString(), out grant);
            if (!granted || grant!.ClientId != clientId)
                return Results.Json(new { error = "invalid_grant", error_description = "The code or refresh token is unknown, used or not this client's." }, statusCode: 400);

            var now = DateTimeOffset.UtcNow;
            var claims = new Dictionary<string, object?>
            {
                ["iss"] = Issuer(request), ["sub"] = grant.User.Id, ["aud"] = clientId, ["oid"] = grant.User.Id,
                ["name"] = grant.User.Name, ["emails"] = new[] { grant.User.Email }, ["tid"] = grant.Tenant, ["tfp"] = grant.Policy,
                ["scp"] = grant.Scope, ["iat"] = now.ToUnixTimeSeconds(), ["nbf"] = now.ToUnixTimeSeconds(), ["exp"] = now.Add(lifetime).ToUnixTimeSeconds(),
            };
            var refreshToken = RefreshToken(grant);
            // client_info is how B2C names the account to MSAL: uid "<object id>-<policy>", utid the tenant.
            var clientInfo = JsonSerializer.SerializeToUtf8Bytes(new { uid = grant.Policy is null ? $"{grant.User.Id}" : $"{grant.User.Id}-{grant.Policy}", utid = grant.Tenant });
            return Results.Json(new Dictionary<string, object?>
            {
                ["token_type"] = "Bearer",
                ["access_token"] = Jwt(claims),
                ["id_token"] = Jwt(new Dictionary<string, object?>(claims) { ["nonce"] = grant.Nonce }),
                ["expires_in"] = (int)lifetime.TotalSeconds,
                ["refresh_token"] = refreshToken,
                ["scope"] = grant.Scope,
                ["client_info"] = form["client_info"] == "1" ? WebEncoders.Base64UrlEncode(clientInfo) : null,
            });
        }

        string Jwt(Dictionary<string, object?> claims)
        {
            var header = WebEncoders.Base64UrlEncode(JsonSerializer.SerializeToUtf8Bytes(new { alg = "RS256", typ = "JWT", kid = keyId }));
            var payload = WebEncoders.Base64UrlEncode(JsonSerializer.SerializeToUtf8Bytes(claims.Where(c => c.Value is not null).ToDictionary()));
            var signature = key.SignData(Encoding.ASCII.GetBytes($"{header}.{payload}"), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return $"{header}.{payload}.{WebEncoders.Base64UrlEncode(signature)}";
        }

        // B2C paths carry the tenant and policy (https://{host}/tfp/{tenant}/{policy}/...); plain OpenID Connect uses the root.
        app.MapMethods("/oauth2/v2.0/authorize", ["GET", "POST"], (HttpRequest request) => Authorize(request, null, null));
        app.MapMethods("/tfp/{tenant}/{policy}/oauth2/v2.0/authorize", ["GET", "POST"], Authorize);
        app.MapPost("/oauth2/v2.0/token", (HttpRequest request) => Token(request, null, null));
        app.MapPost("/tfp/{tenant}/{policy}/oauth2/v2.0/token", Token);
        return app;
    }

    /// <summary>
    /// A self-signed certificate for 127.0.0.1 and localhost, kept as PEM (certificate in path, key beside it).
    /// </summary>
    private static X509Certificate2 LoadOrCreateCertificate(string path)
    {
        var keyPath = Path.ChangeExtension(path, ".key");
        if (!File.Exists(path) || !File.Exists(keyPath))
        {
            var request = new CertificateRequest("CN=localhost", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddDnsName("localhost");
            names.AddIpAddress(IPAddress.Loopback);
            request.CertificateExtensions.Add(names.Build());
            request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension([new Oid("1.3.6.1.5.5.7.3.1")], false));
            using var created = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(5));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path))!);
            File.WriteAllText(keyPath, created.GetRSAPrivateKey()!.ExportPkcs8PrivateKeyPem());
            File.WriteAllText(path, created.ExportCertificatePem());
        }

        return X509Certificate2.CreateFromPemFile(path, keyPath);
    }
}
