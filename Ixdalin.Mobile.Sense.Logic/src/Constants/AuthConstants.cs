using Ixdalin.Mobile.Core.Logic.Constants;

namespace Ixdalin.Mobile.Sense.Logic.Constants;

/// <summary>
/// Holds the token grant types, scope, endpoints and client settings read through
/// IAuthenticationConstants.
/// </summary>
public class AuthConstants : IAuthenticationConstants
{
    public const string ApiVersionControl = "1.0";
    public const string ApiVersionIotData = "1.2";
    public const string ApiVersionVentilationControl = "1.0";
    /// <summary>
    /// Address the phone talks to while joined to the device's own access point (a setting, so
    /// runs on one machine can point it at 127.0.0.1 and a port).
    /// </summary>
    public static string APNetworkIP { get; set; } = "192.168.4.1";

    /// <summary>
    /// Base address of the cloud APIs read through ApiManagerUrl (a setting, like APNetworkIP).
    /// </summary>
    public static string ApiManagerBaseUrl { get; set; } = "https://api.vendor.example";

    public string GrantTypeAuthorize
    {
        get => "password";
    }

    public string GrantTypeRefresh
    {
        get => "refresh_token";
    }

    public string Scope
    {
        get => "openid";
    }

    public string ApiManagerUrl
    {
        get => ApiManagerBaseUrl;
    }

    /// <summary>
    /// Empty data manager URL; nothing here builds a request from it.
    /// </summary>
    public string DataManagerUrl
    {
        get => "";
    }

    public string SubscriptionKey
    {
        get => "YOUR_SUBSCRIPTION_KEY";
    }

    public string ClientSecret
    {
        get => "YOUR_CLIENT_SECRET";
    }

    public string ClientId
    {
        get => "YOUR_CLIENT_ID";
    }

    public string Resource
    {
        get => "YOUR_CLIENT_ID";
    }


    public string Tenant
    {
        get => "publictenant.example";
    }
}
