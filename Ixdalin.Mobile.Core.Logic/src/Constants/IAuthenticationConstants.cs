/*
 * Contract for the settings an authentication flow needs: two OAuth grant type names, a scope, two
 * service URLs, a subscription key, and the client id, secret, resource and tenant, all supplied
 * by the implementing class.
 */
namespace Ixdalin.Mobile.Core.Logic.Constants
{
    public interface IAuthenticationConstants
    {
        string  GrantTypeAuthorize                 { get; }
        string  GrantTypeRefresh                   { get; }
        string  Scope                              { get; }
        string  ApiManagerUrl                      { get; }
        string  DataManagerUrl                     { get; }
        string  SubscriptionKey                    { get; }
        string  ClientSecret                       { get; }
        string  ClientId                           { get; }
        string  Resource                           { get; }
        string  Tenant                             { get; }
    }
}
