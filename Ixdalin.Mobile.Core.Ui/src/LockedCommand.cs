using System;
using System.Linq.Expressions;
using System.Reflection;
using Prism.Commands;

namespace Ixdalin.Mobile.Core.Ui;

/// <summary>
/// A command which will not allow a new call until the last call is handled.
/// </summary>
public class LockedCommand : DelegateCommandBase
{
    private readonly Action _executeMethod;
    private readonly Func<bool> _canExecuteMethod;
    private bool _isExecuting;
    private readonly object _lock = new ();
    
    /// <summary>
    /// Instantiates a LockedCommand.
    /// </summary>
    /// <param name="executeMethod">The action to execute.</param>
    public LockedCommand(Action executeMethod)
        : this(executeMethod, () => true)
    { }

    /// <summary>
    /// Instantiates a LockedCommand.
    /// </summary>
    /// <param name="executeMethod">The action to execute.</param>
    /// <param name="canExecuteMethod">A method to check if the command can execute.</param>
    public LockedCommand(Action executeMethod, Func<bool> canExecuteMethod)
    {
        if ((executeMethod == null) || (canExecuteMethod == null))
        {
            throw new ArgumentNullException(nameof(executeMethod), "Delegate command cannot be null");
        }

        _executeMethod = executeMethod;
        _canExecuteMethod = canExecuteMethod;
    }
    
    /// <summary>
    /// Executes the command.
    /// </summary>
    public void Execute()
    {
        _executeMethod();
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
    /// Executes the action of the command.
    /// </summary>
    /// <param name="parameter">Not used</param>
    protected override void Execute(object parameter)
    {
        // The unlocked read is a quick exit; the locked check below is the one that prevents two
        // runs at once.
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
            // The action runs synchronously, so only a reentrant or cross-thread call can ever see
            // the flag set.
            Execute();
        }
        finally
        {
            // The finally clause resets the flag even if the action throws, so a failed run does
            // not disable the command.
            _isExecuting = false;
        }
    }
	
    /// <summary>
    /// Returns whether the command can be executed.
    /// </summary>
    /// <param name="parameter">Not used.</param>
    /// <returns>Returns true if the command can be executed.</returns>
    protected override bool CanExecute(object parameter)
    {
        return CanExecute();
    }
}

/// <summary>
/// A locked command.
/// </summary>
/// <typeparam name="T">Type of the command.</typeparam>
public class LockedCommand<T> : DelegateCommandBase
{
    private readonly Action<T> _executeMethod;
    private readonly Func<T, bool> _canExecuteMethod;
    private bool _isExecuting;
    private readonly object _lock = new ();
    
    /// <summary>
    /// Instantiates a LockedCommand.
    /// </summary>
    /// <param name="executeMethod">The action to execute.</param>
    public LockedCommand(Action<T> executeMethod)
        : this(executeMethod, o => true)
    { }

    /// <summary>
    /// Instantiates a LockedCommand.
    /// </summary>
    /// <param name="executeMethod">The action to execute.</param>
    /// <param name="canExecuteMethod">A method to check if the command can execute.</param>
    public LockedCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
    {
        if ((executeMethod == null) || (canExecuteMethod == null))
        {
            throw new ArgumentNullException(nameof(executeMethod), "Delegate command cannot be null");
        }
        
        // Value-type payloads are limited to Nullable<T>, because a null parameter cast to a plain
        // struct would throw.
        var typeInfo = typeof(T).GetTypeInfo();

        if (typeInfo.IsValueType)
        {
            if ((!typeInfo.IsGenericType) || (!typeof(Nullable<>).GetTypeInfo().IsAssignableFrom(typeInfo.GetGenericTypeDefinition().GetTypeInfo())))
                throw new InvalidCastException("Delegate command invalid generic payload type");
        }
        
        _executeMethod = executeMethod;
        _canExecuteMethod = canExecuteMethod;
    }
    
    /// <summary>
    /// Executes the action of the command.
    /// </summary>
    public void Execute(T parameter)
    {
        _executeMethod(parameter);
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
    /// Executes the action of the command.
    /// </summary>
    /// <param name="parameter">Parameter, used by execution method.</param>
    protected override void Execute(object parameter)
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
            // The parameter must be a T or null, or the cast throws.
            Execute((T)parameter);
        }
        finally
        {
            _isExecuting = false;
        }
    }
	
    /// <summary>
    /// Returns whether the command can be executed.
    /// </summary>
    /// <param name="parameter">Used by can execute method.</param>
    /// <returns>Returns true if the command can be executed.</returns>
    protected override bool CanExecute(object parameter)
    {
        return CanExecute((T)parameter);
    }
}
