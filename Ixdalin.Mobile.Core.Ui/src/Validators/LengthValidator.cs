/*
 * Checks the length against an inclusive range and counts null as length zero, so null passes only
 * when the minimum is zero.
 */
namespace Ixdalin.Mobile.Core.Ui.Validators;

public class LengthValidator : IValidator<string>
{
	private readonly int _minSize;
	private readonly int _maxSize;

	/// <summary>
	/// Equal bounds are allowed. (6, 6) accepts exactly six characters.
	/// </summary>
	public LengthValidator(int minSize, int maxSize = 500)
	{
		_minSize = minSize;
		if (maxSize < minSize)
		{
			throw new InvalidOperationException("maxSize should be greater then minSize");
		}
		_maxSize = maxSize;
	}

    /// <inheritdoc />
	public string Error { get; set; }

	public bool Validate(string value)
	{
		var len = value?.Length ?? 0;
		return len >= _minSize && len <= _maxSize;
	}
}
