/*
 * Prism commands that wrap an async delegate and drop any invocation arriving while a previous one
 * is still running, instead of queuing it. The non-generic and generic classes work the same way:
 * a double-checked lock sets _isExecuting, the delegate is awaited, and a finally block clears the
 * flag. The public Execute and CanExecute overloads call the delegates directly and bypass this
 * guard.
 */
using Prism.Commands;
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sense
{
    /// <summary>
    /// Command that locks spam by triggering of an command. 
    /// Command disables itself until te async function has fully completed.
    /// Not indented/tested for long running bg executions (like an api call). 
    /// use btw. for internal actions like validation/account creation etc
    /// </summary>
    public class LockedAsyncCommand : DelegateCommandBase
    {
        private readonly Func<Task> _executeMethod;
        private readonly Func<bool> _canExecuteMethod;

        /// <summary>
        /// Busy flag read only by Execute(object); CanExecute does not consult it, so the command
        /// still reports itself executable while busy.
        /// </summary>
        private bool _isExecuting;

        public LockedAsyncCommand(Func<Task> executeMethod)
            : this(executeMethod, () => true)
        {

        }

        private readonly object _lock = new object();
        public LockedAsyncCommand(Func<Task> executeMethod, Func<bool> canExecuteMethod)
        {
            if (executeMethod == null || canExecuteMethod == null)
                throw new ArgumentNullException("executeMethod", "Delegate command cannot be null");

            this._executeMethod = executeMethod;
            this._canExecuteMethod = canExecuteMethod;
        }

        public Task Execute()
        {
            return _executeMethod();
        }

        public bool CanExecute()
        {
            return _canExecuteMethod();
        }

        protected override async void Execute(object parameter)
        {
            // Cheap check before taking the lock; the second check inside the lock stops two
            // callers that both passed this one from starting together.
            if (_isExecuting) return;

            lock (_lock)
            {
                if (_isExecuting) return;
                _isExecuting = true;
            }

            try
            {
                await Execute();
            }
            finally
            {
                // Runs even when the task faults, so a failed run leaves the command usable; the
                // exception then escapes this async void method.
                _isExecuting = false;
            }
        }

        protected override bool CanExecute(object parameter)
        {
            return CanExecute();
        }
    }

    public class LockedAsyncCommand<T> : DelegateCommandBase
    {
        private readonly Func<T, Task> _executeMethod;
        private readonly Func<T, bool> _canExecuteMethod;

        private bool _isExecuting;

        public LockedAsyncCommand(Func<T, Task> executeMethod)
            : this(executeMethod, _ => true)
        {

        }

        private readonly object _lock = new object();
        public LockedAsyncCommand(Func<T, Task> executeMethod, Func<T, bool> canExecuteMethod)
        {
            if (executeMethod == null || canExecuteMethod == null)
                throw new ArgumentNullException("executeMethod", "Delegate command cannot be null");

            var typeInfo = typeof(T).GetTypeInfo();

            // Rejects non-nullable value types, because a null parameter would fail the (T) cast:
            // int throws here, while int? passes since its generic definition is Nullable<>.
            if (typeInfo.IsValueType && (!typeInfo.IsGenericType || !typeof(Nullable<>).GetTypeInfo().IsAssignableFrom(typeInfo.GetGenericTypeDefinition().GetTypeInfo())))
                throw new InvalidCastException("Delegate command invalid generic payload type");

            _executeMethod = executeMethod;
            _canExecuteMethod = canExecuteMethod;
        }

        public Task Execute(T parameter)
        {
            return _executeMethod(parameter);
        }

        public bool CanExecute(T parameter)
        {
            return _canExecuteMethod(parameter);
        }

        protected override async void Execute(object parameter)
        {
            if (_isExecuting) return;

            lock (_lock)
            {
                if (_isExecuting) return;
                _isExecuting = true;
            }

            try
            {
                // A parameter that is not of type T throws InvalidCastException inside the try, so
                // the flag is still reset.
                await Execute((T)parameter);
            }
            finally
            {
                _isExecuting = false;
            }
        }

        protected override bool CanExecute(object parameter)
        {
            // Casts the same way, so a mismatched parameter throws here too.
            return CanExecute((T)parameter);
        }
    }
}
