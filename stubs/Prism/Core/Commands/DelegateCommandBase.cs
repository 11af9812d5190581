// Stand-in for Prism.Commands.DelegateCommandBase.
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Prism.Commands;

/// <summary>
/// Base of the delegate commands. CanExecuteChanged is raised on the SynchronizationContext the
/// command was created on.
/// </summary>
public abstract class DelegateCommandBase : ICommand
{
    private readonly SynchronizationContext? _synchronizationContext = SynchronizationContext.Current;
    private readonly HashSet<string> _observedProperties = new();

    public event EventHandler? CanExecuteChanged;

    protected virtual void OnCanExecuteChanged()
    {
        var handler = CanExecuteChanged;
        if (handler == null)
        {
            return;
        }

        if (_synchronizationContext != null && _synchronizationContext != SynchronizationContext.Current)
        {
            _synchronizationContext.Post(_ => handler(this, EventArgs.Empty), null);
        }
        else
        {
            handler(this, EventArgs.Empty);
        }
    }

    public void RaiseCanExecuteChanged() => OnCanExecuteChanged();

    void ICommand.Execute(object? parameter) => Execute(parameter);

    bool ICommand.CanExecute(object? parameter) => CanExecute(parameter);

    protected abstract void Execute(object? parameter);

    protected abstract bool CanExecute(object? parameter);

    /// <summary>
    /// Raises CanExecuteChanged whenever the property named by <paramref name="propertyExpression"/>
    /// (e.g. () => IsBusy) raises PropertyChanged on its owner.
    /// </summary>
    protected internal void ObservesPropertyInternal<T>(Expression<Func<T>> propertyExpression)
    {
        if (propertyExpression.Body is not MemberExpression member)
        {
            throw new ArgumentException("The expression must name a property, e.g. () => IsBusy.", nameof(propertyExpression));
        }

        var name = member.Member.Name;
        if (!_observedProperties.Add(name))
        {
            throw new ArgumentException($"{name} is already being observed.", nameof(propertyExpression));
        }

        // Only the direct owner is hooked, and only once: for () => Model.Name, a change of Model
        // itself is not followed, whereas Prism's observer watches every object along the path.
        var owner = member.Expression == null ? null : Expression.Lambda(member.Expression).Compile().DynamicInvoke();
        if (owner is INotifyPropertyChanged notifier)
        {
            notifier.PropertyChanged += (_, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                {
                    RaiseCanExecuteChanged();
                }
            };
        }
    }
}
