/*
 * Passes when a non-blank string has a non-word character or an underscore. For example, "a b",
 * "abc!" and "a_b" pass, but "abc1" fails.
 */
using System.Text.RegularExpressions;

namespace Ixdalin.Mobile.Core.Ui.Validators;

public class HasOneSymbolValidator : IValidator<string>
{
    /// <inheritdoc />
	public string Error { get; set; }
	
	public bool Validate(string value)
	{
		return !string.IsNullOrWhiteSpace(value) && Regex.IsMatch(value,"\\W|_");
	}
}
