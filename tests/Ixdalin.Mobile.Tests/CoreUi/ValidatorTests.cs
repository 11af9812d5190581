/*
 * Runs each string validator against pairs of input and expected verdict through one data-driven
 * theory. A separate fact checks that LengthValidator refuses a maximum below its minimum as soon
 * as it is constructed.
 */
using Ixdalin.Mobile.Core.Ui.Validators;

namespace Ixdalin.Mobile.Tests.CoreUi;

public class ValidatorTests
{
    /// <summary>
    /// Each row holds a validator, an input and the verdict Validate must return, and most
    /// validators get one accepted and one rejected value. For example, LengthValidator(2, 4)
    /// accepts the four characters of "abcd" and rejects the five of "abcde".
    /// </summary>
    public static TheoryData<IValidator<string>, string?, bool> Cases => new()
    {
        { new DevicePinValidator(), "012345", true },
        { new DevicePinValidator(), "12345", false },
        { new HasOneDigitValidator(), "abc1", true },
        { new HasOneDigitValidator(), "abc", false },
        { new HasOneSymbolValidator(), "ab_c", true },
        { new HasOneSymbolValidator(), "abc", false },
        { new HasOneUpperCaseValidator(), "aBc", true },
        { new HasOneUpperCaseValidator(), "abc", false },
        { new LengthValidator(2, 4), "abcd", true },
        { new LengthValidator(2, 4), "abcde", false },
        { new LengthValidator(0), null, true },
        { new NotNullOrEmptyValidator(), " ", false },
        // A nine-digit Belgian number is padded with a leading zero.
        { new VatValidator(), "BE123456789", true },
        { new VatValidator(), "be0123456789", true },
        { new VatValidator(), "NL123456789B01", true },
        { new VatValidator(), "NL123456789", false },
        { new VatValidator(), "XX123456789", false },
        { new VatValidator(), "0123456789", false },
    };

    [Theory]
    [MemberData(nameof(Cases))]
    public void Validate_AppliesTheRuleOfTheValidator(IValidator<string> validator, string? value, bool expected)
    {
        // The null-forgiving operator lets the LengthValidator(0) row hand a real null to
        // Validate, and that row expects true.
        Assert.Equal(expected, validator.Validate(value!));
    }

    [Fact]
    public void LengthValidator_RejectsAMaximumBelowTheMinimum()
    {
        // The constructor throws by itself, so the test never calls Validate.
        Assert.Throws<InvalidOperationException>(() => new LengthValidator(5, 4));
    }
}
