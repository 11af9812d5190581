using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Prism.Commands;

namespace Ixdalin.Mobile.Core.Ui;

/// <summary>
/// An async command which will not allow a new call until the last call is handled.
/// </summary>
public class LockedAsyncCommand : DelegateCommandBase
{
    private readonly Func<Task> _executeMethod;
    private readonly Func<bool> _canExecuteMethod;
    private bool _isExecuting;

    private readonly object _lock = new();
    
    /// <summary>
    /// Instantiates a LockedAsyncCommand.
    /// </summary>
    /// <param name="executeMethod">The task to execute.</param>
    public LockedAsyncCommand(Func<Task> executeMethod)
        : this(executeMethod, () => true)
    { }

    /// <summary>
    /// Instantiates an LockedAsyncCommand.
    /// </summary>
    /// <param name="executeMethod">The task to execute.</param>
    /// <param name="canExecuteMethod">A method to check if the command can execute.</param>
    public LockedAsyncCommand(Func<Task> executeMethod, Func<bool> canExecuteMethod)
    {
        if ((executeMethod == null) || (canExecuteMethod == null))
        {
            throw new ArgumentNullException(nameof(executeMethod), "Delegate command cannot be null");
        }
        
        _executeMethod = executeMethod;
        _canExecuteMethod = canExecuteMethod;
    }
    
    /// <summary>
    /// Executes the task of the command.
    /// </summary>
    /// <returns>Task</returns>
    public Task Execute()
    {
        return _executeMethod();
    }
 
    /// <summary>
    /// Evaluates the can execute to see if this command can be executed.
    /// </summary>
    /// <returns>true if command can be executed.</returns>
    public bool CanExecute()
    {
        return _canExecuteMethod();
    }
    
    /// <summary>
    /// Observe property to trigger the CanExecuteChanged event.
    /// </summary>
    /// <typeparam name="T">Type used in ObservesProperty.</typeparam>
    /// <param name="propertyExpression">Expression to observe.</param>
    /// <returns>The current LockedCommand instance.</returns>
    public LockedAsyncCommand ObservesProperty<T>(Expression<Func<T>> propertyExpression)
    {
        ObservesPropertyInternal(propertyExpression);
        return this;
    }
    
    /// <summary>
    /// Wrapper to convert the method to void.
    /// </summary>
    /// <param name="parameter">Parameter, not used.</param>
    protected override async void Execute(object parameter)
    {
        // This check is made without the lock so repeat taps return cheaply; the locked check
        // below decides the race.
        if (_isExecuting)
        {
            return;
        }
        
        lock (_lock)
        {
            if (_isExecuting)
            {
                return;
            }
 
            // While the flag is set, further Execute calls are dropped, not queued.
            _isExecuting = true;
        }
        
        try
        {
            // The flag stays set until the returned task finishes, so a second tap during an
            // awaited run is ignored.
            await Execute();
        }
        finally
        {
            // The finally clause clears the flag even when the task faults, so the command is not
            // stuck; the exception still escapes this async void method.
            _isExecuting = false;
        }
    }
	
    /// <summary>
    /// Returns whether the task can be executed
    /// </summary>
    /// <param name="parameter">Not used.</param>
    /// <returns>Returns true if the command can be executed.</returns>
    protected override bool CanExecute(object parameter)
    {
        return CanExecute();
    }
}

/// <summary>
/// An async command which will not allow a new call until the last call is handled.
/// </summary>
public class LockedAsyncCommand<T> : DelegateCommandBase
{
    private readonly Func<T, Task> _executeMethod;
    private readonly Func<T, bool> _canExecuteMethod;
    private bool _isExecuting;

    private readonly object _lock = new();
    
    /// <summary>
    /// Instantiates a LockedAsyncCommand.
    /// </summary>
    /// <param name="executeMethod">The task to execute.</param>
    public LockedAsyncCommand(Func<T, Task> executeMethod)
        : this(executeMethod, o => true)
    { }

    /// <summary>
    /// Instantiates an LockedAsyncCommand.
    /// </summary>
    /// <param name="executeMethod">The task to execute.</param>
    /// <param name="canExecuteMethod">A method to check if the command can execute.</param>
    public LockedAsyncCommand(Func<T, Task> executeMethod, Func<T, bool> canExecuteMethod)
    {
        if ((executeMethod == null) || (canExecuteMethod == null))
        {
            throw new ArgumentNullException(nameof(executeMethod), "Delegate command cannot be null");
        }

        // Value-type payloads must be Nullable<T>, because a command parameter can be null and a
        // cast of null to a plain struct throws.
        var typeInfo = typeof(T).GetTypeInfo();

        if (typeInfo.IsValueType)
        {
            // For example, int is rejected here, but int? is accepted.
            if ((!typeInfo.IsGenericType) || (!typeof(Nullable<>).GetTypeInfo().IsAssignableFrom(typeInfo.GetGenericTypeDefinition().GetTypeInfo())))
                throw new InvalidCastException("Delegate command invalid generic payload type");
        }
        
        _executeMethod = executeMethod;
        _canExecuteMethod = canExecuteMethod;
    }
    
    /// <summary>
    /// Executes the task of the command.
    /// </summary>
    /// <param name="parameter">Parameter, used by command execution.</param>
    /// <returns>Task</returns>
    public Task Execute(T parameter)
    {
        return _executeMethod(parameter);
    }
 
    /// <summary>
    /// Evaluates the can execute to see if this command can be executed.
    /// </summary>
    /// <returns>true if command can be executed.</returns>
    public bool CanExecute(T parameter)
    {
        return _canExecuteMethod(parameter);
    }
    
    /// <summary>
    /// Observe property to trigger the CanExecuteChanged event.
    /// </summary>
    /// <typeparam name="TType">Type used in ObservesProperty.</typeparam>
    /// <param name="propertyExpression">Expression to observe.</param>
    /// <returns>The current LockedCommand instance.</returns>
    public LockedAsyncCommand<T> ObservesProperty<TType>(Expression<Func<TType>> propertyExpression)
    {
        ObservesPropertyInternal(propertyExpression);
        return this;
    }
    
    /// <summary>
    /// Wrapper to convert the method to void.
    /// </summary>
    /// <param name="parameter">Parameter, used by command execution.</param>
    protected override async void Execute(object parameter)
    {
        if (_isExecuting)
        {
            return;
        }
        
        lock (_lock)
        {
            if (_isExecuting)
            {
                return;
            }
 
            _isExecuting = true;
        }
        
        try
        {
            // The object parameter is cast directly, so a parameter of the wrong type throws
            // InvalidCastException.
            await Execute((T)parameter);
        }
        finally
        {
            _isExecuting = false;
        }
    }
	
    /// <summary>
    /// Returns whether the task can be executed
    /// </summary>
    /// <param name="parameter">Used by can execute method.</param>
    /// <returns>Returns true if the command can be executed.</returns>
    protected override bool CanExecute(object parameter)
    {
        // CanExecute casts the parameter in the same way, so a binding must pass a value of type T
        // or null.
        return CanExecute((T)parameter);
    }
}
