/*
 * Passes only exactly six ASCII digits. For example, "123456" passes, while "12345" and "12 456"
 * fail.
 */
using System.Text.RegularExpressions;

namespace Ixdalin.Mobile.Core.Ui.Validators;

public class DevicePinValidator : IValidator<string>
{
    /// <inheritdoc />
    public string Error { get; set; }

    public bool Validate(string value)
    {
        return !string.IsNullOrWhiteSpace(value) && Regex.IsMatch(value,"^[0-9]{6}$");
    }
}
