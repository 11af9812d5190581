// Stand-in for Blazored.FluentValidation's FluentValidationValidator: puts a FluentValidation validator's messages into the form's EditContext.
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Blazored.FluentValidation;

/// <summary>
/// Placed inside an EditForm: validates the form's model with the IValidator registered for its type, or else the
/// validator for that type found in the model's assembly, on EditContext.Validate() and on each field change.
/// </summary>
public class FluentValidationValidator : ComponentBase
{
    [CascadingParameter] private EditContext? CurrentEditContext { get; set; }
    [Inject] private IServiceProvider ServiceProvider { get; set; } = default!;

    private EditContext? _subscribed;
    private ValidationMessageStore? _messages;
    private IValidator? _validator;

    protected override void OnParametersSet()
    {
        if (CurrentEditContext == null)
            throw new InvalidOperationException($"{nameof(FluentValidationValidator)} requires a cascading EditContext; place it inside an EditForm.");
        if (ReferenceEquals(_subscribed, CurrentEditContext)) return;

        _subscribed = CurrentEditContext;
        _messages = new ValidationMessageStore(CurrentEditContext);
        _validator = FindValidator(CurrentEditContext.Model.GetType());
        CurrentEditContext.OnValidationRequested += (_, _) => Validate(null);
        CurrentEditContext.OnFieldChanged += (_, e) => Validate(e.FieldIdentifier);
    }

    private IValidator? FindValidator(Type modelType)
    {
        var validatorType = typeof(IValidator<>).MakeGenericType(modelType);
        if (ServiceProvider.GetService(validatorType) is IValidator registered) return registered;

        var found = AssemblyScanner.FindValidatorsInAssembly(modelType.Assembly)
            .FirstOrDefault(x => x.InterfaceType == validatorType);
        return found == null ? null : (IValidator)Activator.CreateInstance(found.ValidatorType)!;
    }

    private void Validate(FieldIdentifier? field)
    {
        var editContext = _subscribed!;
        if (_validator == null) return;

        var result = _validator.Validate(new ValidationContext<object>(editContext.Model));
        if (field is { } changed)
        {
            // A field change refreshes only that field's messages.
            _messages!.Clear(changed);
            foreach (var error in result.Errors.Where(x => x.PropertyName == changed.FieldName))
                _messages.Add(changed, error.ErrorMessage);
        }
        else
        {
            _messages!.Clear();
            foreach (var error in result.Errors)
                _messages.Add(editContext.Field(error.PropertyName), error.ErrorMessage);
        }

        editContext.NotifyValidationStateChanged();
    }
}
