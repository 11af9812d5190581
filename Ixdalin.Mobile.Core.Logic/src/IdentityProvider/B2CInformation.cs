/*
 * Settings for B2C sign-in: the settable parts (tenant, host, client id and two base URLs) feed
 * computed properties that build the authority, the scopes and the registration and reset links.
 * Computed values are rebuilt on every read, so they follow later changes to the settable ones.
 */
namespace Ixdalin.Mobile.Core.Logic.IdentityProvider
{
    public interface IB2CInformation
    {
        string Tenant               { get; set; }
        string Hostname             { get; set; }
        string ClientID             { get; set; }
        string IxdalinOneBaseURL     { get; set; }
        string MyLioUserBaseURL     { get; set; }
        string SignInPolicy         { get; }
        string[] Scopes             { get; }
        string AuthorityBase        { get; }
        string AuthoritySignIn      { get; }
        string RegistrationURL      { get; }
        string PasswordResetURL     { get; }
    }

    public class B2CInformation : IB2CInformation
    {
        public string Tenant               { get; set; }
        public string Hostname             { get; set; }
        public string ClientID             { get; set; }
        public string IxdalinOneBaseURL     { get; set; }
        public string MyLioUserBaseURL     { get; set; }
        public string SignInPolicy         => "b2c_1a_smart_hrd_si_r1";
        /// <summary>
        /// A single scope string holding offline_access and the client id separated by a space;
        /// client id abc gives "offline_access abc".
        /// </summary>
        public string[] Scopes             => new[] { $"offline_access {ClientID}" };
        public string AuthorityBase        => $"https://{Hostname}/tfp/{Tenant}/";
        public string AuthoritySignIn      => AuthorityBase + SignInPolicy;
        /// <summary>
        /// The application URL uses the same msal&lt;ClientID&gt;://auth scheme that AuthService
        /// sets as the MSAL redirect URI; the email parameter is left empty.
        /// </summary>
        public string RegistrationURL      => $"{IxdalinOneBaseURL}/users/register?applicationurl=msal{ClientID}://auth&email=&clientId={ClientID}";
        public string PasswordResetURL     => $"{MyLioUserBaseURL}/public/registrations/forgotpassword";
    }
}
