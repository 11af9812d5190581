/*
 * Passes when a non-blank string contains a character that char.IsDigit accepts, including
 * non-ASCII Unicode decimal digits.
 */
namespace Ixdalin.Mobile.Core.Ui.Validators;

public class HasOneDigitValidator : IValidator<string>
{
    /// <inheritdoc />
	public string Error { get; set; }
	
	public bool Validate(string value)
	{
		if (string.IsNullOrWhiteSpace(value))
		{
			return false;
		}

		return value.Any(char.IsDigit);
	}
}
