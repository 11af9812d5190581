/*
 * Drives the host process through onboarding as a user would, sending text commands and waiting
 * for expected lines in what the host prints. Each test starts its own SenseRun, with a sign-in
 * service, a cloud and a fresh phone data directory. Tests that span app starts dispose the first
 * HostSession before starting the next. The second start then reads the preferences and token
 * cache that the first start left in the same data directory.
 */
namespace Ixdalin.Mobile.Tests.Sense.Onboarding;

/// <summary>Start routing, walkthrough, login, links, registration and logout, used in the host as a user does.</summary>
public class OnboardingJobTests
{
    /// <summary>
    /// The end-user account most tests sign in with. Passing it as deviceOwner links the cloud's
    /// device to it.
    /// </summary>
    private const string Eva = "eva.peeters@home.test", EvaPassword = "Sense-2024!";

    /// <summary>
    /// The expected screens per case: the owner of a device reaches the dashboard both times; the
    /// same user without a device reaches device-type setup after login but onboarding on the next
    /// start; the second account reaches device-type setup both times.
    /// </summary>
    [Theory]
    [InlineData(Eva, EvaPassword, true, "(DashboardPage)", "(DashboardPage)")]
    [InlineData(Eva, EvaPassword, false, "(SetupSelectDeviceTypePage)", "(OnboardingPage)")]
    [InlineData("jan.claes@installer.test", "Install-2024!", false, "(SetupSelectDeviceTypePage)", "(SetupSelectDeviceTypePage)")]
    public async Task NextStart_OfASignedInUser_GoesToTheDashboard_OrByAccountType(string email, string password, bool device, string afterLogin, string nextStart)
    {
        // A null owner leaves the device's roles empty, so only the first case can show a
        // dashboard.
        await using var run = await SenseRun.StartAsync(deviceOwner: device ? email : null);
        // The block disposes this host, sending it quit, before the restart, so the next start is
        // a separate process on the same data directory.
        await using (var host = await run.StartHostAsync())
        {
            // LoginAsync returns only once afterLogin is shown, so the sign-in has finished before
            // the host quits.
            await host.LoginAsync(email, password, afterLogin);
        }

        // As scripts/start-sense.sh does on each start: the app signs in silently with a refresh token the last sign-in process issued.
        await run.RestartSignInAsync();

        await using var next = await run.StartHostAsync();
        // FirstScreen is the output up to the first line containing "== ", which names the first
        // page.
        Assert.Contains(nextStart, next.FirstScreen);
    }

    [Fact]
    public async Task Login_RefusesAWrongPassword_AndSignsInWithTheRightOne()
    {
        await using var run = await SenseRun.StartAsync();
        await using var host = await run.StartHostAsync();

        // A wrong password ends in an alert, not a page, so the wait is on the alert's text.
        await host.LoginAsync(Eva, "wrong", "alert: Error general title");
        // Dismissing the alert returns to the onboarding page, where the login button works again.
        Assert.Contains("(OnboardingPage)", await host.SendAsync("tap General ok", "(OnboardingPage)"));
        // This run links no device owner, so the right password leads to device-type setup.
        await host.LoginAsync(Eva, EvaPassword, "(SetupSelectDeviceTypePage)");
    }

    [Fact]
    public async Task Walkthrough_IsShownOnTheFirstStartOnly()
    {
        // The preferences written before the first start mark the walkthrough as not yet seen.
        await using var run = await SenseRun.StartAsync(walkthroughShown: false);
        await using (var host = await run.StartHostAsync())
        {
            Assert.Contains("(WalkthroughPage)", host.FirstScreen);
            // Each wait searches only the output after the previous match, so every swipe's screen
            // must print the start button again.
            for (var i = 0; i < 4; i++) await host.SendAsync("swipe left", "button \"Walkthrough start\"");
            await host.SendAsync("tap Walkthrough start", "(OnboardingPage)");
        }

        await using var next = await run.StartHostAsync();
        // The second start reads the same preferences, which tapping start has updated, and skips
        // the walkthrough.
        Assert.Contains("(OnboardingPage)", next.FirstScreen);
    }

    [Fact]
    public async Task ForgotPasswordAndRegistration_OpenTheirPagesInTheBrowser()
    {
        await using var run = await SenseRun.StartAsync();
        await using var host = await run.StartHostAsync();

        // The returned text runs up to the line naming the page, so it must contain the browser
        // line: the page opens outside the app.
        Assert.Contains("[browser] opens https://", await host.SendAsync("tap Onboarding forgot password", "forgotpassword"));
        await host.SendAsync("tap Onboarding register", "(RegistrationSelectionPage)");
        Assert.Contains("[browser] opens https://", await host.SendAsync("tap Register end", "users/register"));
    }

    /// <summary>
    /// The second address is the account the first theory signs in with, so registering it is
    /// refused.
    /// </summary>
    [Theory]
    [InlineData("piet@bouw.test", "(AccountCreatedPage)")]
    [InlineData("jan.claes@installer.test", "An account already uses this e-mail address.")]
    public async Task InstallerRegistration_RefusesAnEmptyRequiredField_AndCreatesTheAccount_OrShowsTheEmailInUse(string email, string shown)
    {
        await using var run = await SenseRun.StartAsync();
        await using var host = await run.StartHostAsync();
        await host.SendAsync("tap Onboarding register", "(RegistrationSelectionPage)");
        await host.SendAsync("tap Register professional", "(RegisterPage)");
        foreach (var (field, value) in new[] { ("email", email), ("password", "Bouw-2024!"), ("repeat password", "Bouw-2024!"),
                     ("first name", "Piet"), ("last name", "Maes"), ("company name", "Maes Bouw"), ("company email", "info@maesbouw.test"), ("company vat", "BE0123456749"),
                 })
        {
            // Every screen refresh prints the register button, so its line marks that the typed
            // value was taken.
            await host.SendAsync($"type Register {field} = {value}", "button \"Onboarding register\"");
        }

        await host.SendAsync("tap Register country select", "(CountrySelectionPage)");
        await host.SendAsync("tap Belgium", "(RegisterPage)");
        // A partial postcode is enough; the wait ends when a line with the matching town appears.
        await host.SendAsync("type Register company zip = 900", "\"Gent\"");
        foreach (var command in new[] { "type Register company street = Dorpstraat", "type Register company no = 5", "type Register company phone = +32470112233", "tap 19", "tap 21" })
        {
            await host.SendAsync(command, "button \"Onboarding register\"");
        }

        // The register button is disabled while a required field is empty.
        await host.SendAsync("type Register company name = ", "button \"Onboarding register\" (disabled)");
        // The trailing newline matches only the enabled button, because a disabled one continues
        // with " (disabled)" before its newline.
        await host.SendAsync("type Register company name = Maes Bouw", "button \"Onboarding register\"\n");
        // A new address creates the account; one in use is refused on the e-mail field, not in a general alert.
        Assert.DoesNotContain("alert:", await host.SendAsync("tap Onboarding register", shown));
        // "show" prints the current screen again, which must still contain the address.
        await host.SendAsync("show", email);
    }

    [Fact]
    public async Task Logout_FromTheProfile_ForgetsTheSignIn()
    {
        await using var run = await SenseRun.StartAsync(deviceOwner: Eva);
        await using var host = await run.StartHostAsync();
        await host.LoginAsync(Eva, EvaPassword, "(DashboardPage)");
        // After sign-in the cache file holds a non-empty Account object.
        Assert.Contains("\"Account\":{\"", await File.ReadAllTextAsync(run.TokenCache));

        await host.SendAsync("menu", "Eva Peeters");
        await host.SendAsync("tap Eva Peeters", "Account settings log out");
        // The first tap asks for confirmation in an alert.
        await host.SendAsync("tap Account settings log out", "alert:");
        // Sending the same command while the alert is shown confirms it and leads back to
        // onboarding.
        await host.SendAsync("tap Account settings log out", "(OnboardingPage)");
        // Logout leaves Account as an empty object in the cache.
        Assert.Contains("\"Account\":{}", await File.ReadAllTextAsync(run.TokenCache));
    }

    [Fact]
    public async Task CloudRefusingTheToken_LogsTheUserOut()
    {
        await using var run = await SenseRun.StartAsync();
        await using (var host = await run.StartHostAsync())
        {
            await host.LoginAsync(Eva, EvaPassword, "(SetupSelectDeviceTypePage)");
        }

        // Starts a second sign-in service with its own key and restarts the cloud to trust only
        // that one. The host is still given the first service's address, so its cached token is
        // refused.
        await run.TrustOtherSignInAsync();
        await using var next = await run.StartHostAsync();
        // This waits for a message line rather than a page.
        await next.WaitForAsync("Logged out automatically message");
        Assert.Contains("\"Account\":{}", await File.ReadAllTextAsync(run.TokenCache));
    }
}
