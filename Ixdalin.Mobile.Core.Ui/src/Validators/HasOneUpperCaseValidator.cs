/*
 * Passes when a non-blank string contains a letter that char.IsUpper accepts. All-lowercase or
 * blank input fails.
 */
namespace Ixdalin.Mobile.Core.Ui.Validators;

public class HasOneUpperCaseValidator : IValidator<string>
{
    /// <inheritdoc />
	public string Error { get; set; }
	
	public bool Validate(string value)
	{
		if (string.IsNullOrWhiteSpace(value))
		{
			return false;
		}

		return value.Any(char.IsUpper);
	}
}
