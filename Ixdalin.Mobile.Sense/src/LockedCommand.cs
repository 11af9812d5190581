using Prism.Commands;
using System;
using System.Runtime.CompilerServices;

namespace Ixdalin.Mobile.Sense
{
    /// <summary>
    /// Command that locks spam by triggering of an command. 
    /// Command disables itself until the action has fully completed.
    /// Not indented/tested for long running bg executions (like an api call). 
    /// use btw. for internal actions like validation/account creation etc
    /// </summary>
    public class LockedCommand : DelegateCommandBase
    {
        /// <summary>
        /// Only the constructor sets these, and null is rejected, so they are never null
        /// afterwards.
        /// </summary>
        private readonly Action _executeMethod;
        private readonly Func<bool> _canExecuteMethod;

        private bool _isExecuting;

        public LockedCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {

        }

        private readonly object _lock = new object();
        /// <summary>
        /// Either delegate being null throws. The exception always names executeMethod.
        /// </summary>
        public LockedCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            if (executeMethod == null || canExecuteMethod == null)
                throw new ArgumentNullException("executeMethod", "Delegate command cannot be null");

            this._executeMethod = executeMethod;
            this._canExecuteMethod = canExecuteMethod;
        }

        /// <summary>
        /// Direct call with no tap guard around the action.
        /// </summary>
        public void Execute()
        {
            _executeMethod();
        }

        public bool CanExecute()
        {
            return _canExecuteMethod();
        }

        /// <summary>
        /// The action runs synchronously, so the flag mainly blocks re-entry while it runs. If the
        /// action triggers this command again on the same thread, the lock lets that thread back
        /// in, but the flag is already set, so the nested call returns.
        /// </summary>
        protected override void Execute(object parameter)
        {
            if (_isExecuting) return;

            lock (_lock)
            {
                if (_isExecuting) return;
                _isExecuting = true;
            }

            try
            {
                Execute();
            }
            finally
            {
                // Reset even if the action throws. The exception still propagates to the caller.
                _isExecuting = false;
            }
        }

        protected override bool CanExecute(object parameter)
        {
            return CanExecute();
        }
    }
}
