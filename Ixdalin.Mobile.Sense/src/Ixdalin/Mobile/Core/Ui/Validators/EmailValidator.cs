using System.Net.Mail;

namespace Ixdalin.Mobile.Core.Ui.Validators;

/// <summary>
/// Accepts a value that is one e-mail address (name@domain, domain with a dot) and nothing else.
/// </summary>
public class EmailValidator : IValidator<string>
{
    /// <inheritdoc />
    public string Error { get; set; }

    public bool Validate(string value)
    {
        if (string.IsNullOrWhiteSpace(value) || !MailAddress.TryCreate(value.Trim(), out var address))
        {
            return false;
        }

        return address.Address == value.Trim() && address.Host.Contains('.');
    }
}
