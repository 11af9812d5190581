using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace Ixdalin.Link.Components;

/// <summary>
/// A radio button bound on its own (no InputRadioGroup): it is checked while the bound value equals
/// SelectedValue, and choosing it sets the bound value to SelectedValue.
/// </summary>
public class InputRadio<TValue> : InputBase<TValue>
{
    [Parameter] public TValue SelectedValue { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddMultipleAttributes(1, AdditionalAttributes);
        builder.AddAttribute(2, "type", "radio");
        builder.AddAttribute(3, "class", CssClass);
        builder.AddAttribute(4, "value", BindConverter.FormatValue(SelectedValue?.ToString()));
        builder.AddAttribute(5, "checked", EqualityComparer<TValue>.Default.Equals(SelectedValue, CurrentValue));
        builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, _ => CurrentValue = SelectedValue));
        builder.CloseElement();
    }

    protected override bool TryParseValueFromString(string? value, [MaybeNullWhen(false)] out TValue result,
        [NotNullWhen(false)] out string? validationErrorMessage)
    {
        result = SelectedValue;
        validationErrorMessage = null;
        return true;
    }
}
