// Stand-in for the phone's browser window MSAL opens for the interactive sign-in: it sends the user name and password to the sign-in page and hands MSAL the address the page sends it back to.
using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Extensibility;

namespace SignIn;

/// <param name="askCredentials">The user's answer on the sign-in page at the given address (user name, password); null closes the page.</param>
public class SignInBrowser(Func<Uri, Task<(string UserName, string Password)?>> askCredentials) : ICustomWebUi
{
    public async Task<Uri> AcquireAuthorizationCodeAsync(Uri authorizationUri, Uri redirectUri, CancellationToken cancellationToken)
    {
        var (userName, password) = await askCredentials(authorizationUri)
            ?? throw new MsalClientException(MsalError.AuthenticationCanceledError, "The sign-in page was closed.");
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        using var reply = await http.PostAsync(authorizationUri,
            new FormUrlEncodedContent(new Dictionary<string, string> { ["username"] = userName, ["password"] = password }), cancellationToken);
        return reply.Headers.Location
            ?? throw new MsalClientException(MsalError.AccessDenied, $"The sign-in page refused the sign-in ({(int)reply.StatusCode}).");
    }
}
