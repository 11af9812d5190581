/*
 * Holds a typed cell value and checks it against a list of validators. Setting Value raises a
 * change event that carries both the old and the new value. Later non-null assignments rerun
 * Validate, which puts the Error of each failing validator into Errors, copies the first one into
 * ErrorText and sets IsValid.
 */
using System.Collections.Generic;
using System.Linq;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Core.Ui.Validators;
using Prism.Mvvm;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels;

/// <summary>
/// Base of the list cell models: a bindable item that template selectors pick a view for by its
/// type.
/// </summary>
public abstract class BaseCell : BindableBase
{
}

public abstract class BaseCell<T> : BaseCell
{
    private T _value;
    public T Value
    {
        get
        {
            return _value;
        }
        set
        {
            var oldValue = _value;
            _value = value;
            if (!Equals(oldValue, _value))
            {
                OnPropertyChanged(new PropertyChangedExtendedEventArgs<T>(nameof(Value), oldValue, _value));
            }

            // The first assignment never validates, so a cell filled at setup shows no errors.
            // Null assignments also skip validation, while an equal non-null value still
            // revalidates.
            if (!_isInitial && value != null)
            {
                Validate();
            }

            _isInitial = false;
        }
    }
    public List<IValidator<T>> Validators { get; } = new();
    private bool _isInitial = true;
    private bool _isValid;
    public bool IsValid
    {
        get
        {
            // With no validators the cell always reads valid. With validators it reads false until
            // Validate has run, because _isValid starts false.
            if (!Validators.Any())
            {
                return true;
            }

            return _isValid;
        }
        set => SetProperty(ref _isValid, value, nameof(IsValid));
    }
    private List<string> _errors;
    public List<string> Errors
    {
        get => _errors;
        private set
        {
            SetProperty(ref _errors, value, nameof(Errors));
            ErrorText = value.FirstOrDefault();
        }
    }
    private string _errorText;

    public string ErrorText
    {
        get => _errorText;
        set => SetProperty(ref _errorText, value, nameof(ErrorText));
    }

    public void Validate()
    {
        Errors = Validators.Where(v => !v.Validate(Value)).Select(v => v.Error).ToList();
        IsValid = !Errors.Any();
    }
}
