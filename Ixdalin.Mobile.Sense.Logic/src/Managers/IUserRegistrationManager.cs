/*
 * Registers an installer account and starts the forgotten-password flow for an email.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.Logic.Managers;

public interface IUserRegistrationManager
{
    Task<Response> RegisterInstallerAsync(InstallerRegistration installerRegistration);

    Task<Response> TriggerForgotPasswordAsync(string email);
}
