/*
 * Wraps a typed action and predicate as a Prism command that refuses to start a new run while one
 * is in progress. Command invocations made through the base class pass through a flag checked
 * before and inside a lock, and any call arriving during a run returns without executing.
 */
using System;
using System.Reflection;
using Prism.Commands;

namespace Ixdalin.Mobile.Sense
{
	public class LockedCommand<T> : DelegateCommandBase
	{
		private readonly Action<T> _executeMethod;
		private readonly Func<T, bool> _canExecuteMethod;
		private bool _isExecuting;
		readonly object _lock = new object();

		public LockedCommand(Action<T> executeMethod) : this(executeMethod, o => true) { }

		public LockedCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
		{
			if (executeMethod == null || canExecuteMethod == null)
			{
				throw new ArgumentNullException("executeMethod", "Delegate command cannot be null");
			}

			TypeInfo genericTypeInfo = typeof(T).GetTypeInfo();

			// Value types are rejected unless they are Nullable<>: int throws here, while int? is
			// accepted.
			if (genericTypeInfo.IsValueType)
			{
				if ((!genericTypeInfo.IsGenericType) || (!typeof(Nullable<>).GetTypeInfo().IsAssignableFrom(genericTypeInfo.GetGenericTypeDefinition().GetTypeInfo())))
				{
					throw new InvalidCastException("Delegate command invalid generic payload type");
				}
			}
			this._executeMethod = executeMethod;
			this._canExecuteMethod = canExecuteMethod;
		}

		public void Execute(T parameter)
		{
			_executeMethod(parameter);
		}

		public bool CanExecute(T parameter)
		{
			return _canExecuteMethod(parameter);
		}

		protected override void Execute(object parameter)
		{
			if (_isExecuting)
			{
				return;
			}

			lock (_lock)
			{
				// Checked again under the lock so that two callers who both passed the first check
				// cannot both start.
				if (_isExecuting)
				{
					return;
				}
				_isExecuting = true;
			}

			try
			{
				Execute((T)parameter);
			}
			finally
			{
				// Reset in finally, so an action that throws does not leave the command
				// permanently blocked.
				_isExecuting = false;
			}
		}

		protected override bool CanExecute(object parameter)
		{
			// A non-null parameter of another type throws InvalidCastException here.
			return CanExecute((T)parameter);
		}
	}
}
