/*
 * Generic validator in which Validate checks a value and Error holds a settable message.
 */
namespace Ixdalin.Mobile.Core.Ui.Validators
{
    public interface IValidator<T>
    {
        string Error { get; set; }
        bool Validate(T value);
    }
}
