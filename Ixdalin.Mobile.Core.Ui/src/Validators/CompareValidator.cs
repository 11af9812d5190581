/*
 * Validates a string only through the predicate given to the constructor, so the result is
 * whatever that function returns for the value.
 */
namespace Ixdalin.Mobile.Core.Ui.Validators;

public class CompareValidator<T> : IValidator<string>
{
	private readonly Func<string, bool> _compareTo;

    public CompareValidator(Func<string, bool> compareTo)
    {
        _compareTo = compareTo;
    }

    /// <inheritdoc />
	public string Error { get; set; }
	
	public bool Validate(string value)
	{
		return _compareTo.Invoke(value);
	}
}
