/*
 * Rejects null, empty and whitespace-only strings. Anything else passes.
 */
namespace Ixdalin.Mobile.Core.Ui.Validators;

public class NotNullOrEmptyValidator : IValidator<string>
{
    /// <inheritdoc />
	public string Error { get; set; }

	public bool Validate(string value)
	{
		return !string.IsNullOrWhiteSpace(value);
	}
}
