/*
 * Serializes reads and writes on one private lock object, and guards writes with a validation
 * hook, a read-only predicate and an after-write callback. Every read and write overload runs its
 * callback inside the same lock, so ExclusiveRead and Read behave the same here. A write validates
 * first, throws if the scope is read-only, runs the work, and only then notifies. Subclasses can
 * override the virtual methods to change the locking while reusing the protected checks.
 */
using System;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Properties;

namespace Galtarix.CEBPM.DataLayer
{
	internal class SynchronizationScope
	{
		private readonly Func<bool> _isReadonlyPredicate;
		private readonly Action _validate;
		private readonly Action _onWrite;
		private readonly object _syncRoot = new object();

		/// <summary>
		/// Leaves the write callback null, so NotifyAboutWriteCompletion does nothing for scopes
		/// built this way.
		/// </summary>
		protected SynchronizationScope(Func<bool> isReadonlyPredicate, Action validate)
		{
			_isReadonlyPredicate = isReadonlyPredicate;
			_validate = validate;
		}

		protected SynchronizationScope(Func<bool> isReadonlyPredicate, Action validate, Action onWrite)
		{
			_isReadonlyPredicate = isReadonlyPredicate;
			_validate = validate;
			_onWrite = onWrite;
		}

		/// <summary>
		/// The predicate is evaluated on every access, so the result can change from one write to
		/// the next.
		/// </summary>
		public bool IsReadOnly => _isReadonlyPredicate();

		public static SynchronizationScope Create(Func<bool> isReadonlyPredicate, Action validate = null)
		{
			if (isReadonlyPredicate == null)
			{
				throw new ArgumentNullException("isReadonlyPredicate");
			}

			return new SynchronizationScope(isReadonlyPredicate, validate);
		}

		public static SynchronizationScope Create(Func<bool> isReadonlyPredicate, Action onWrite, Action validate)
		{
			if (isReadonlyPredicate == null)
			{
				throw new ArgumentNullException("isReadonlyPredicate");
			}

			return new SynchronizationScope(isReadonlyPredicate, validate, onWrite);
		}

		public virtual void ExclusiveRead(Action action)
		{
			lock (_syncRoot)
			{
				action();
			}
		}

		public virtual T ExclusiveRead<T>(Func<T> func)
		{
			T result;
			lock (_syncRoot)
			{
				result = func();
			}

			return result;
		}

		public virtual void Read(Action action)
		{
			lock (_syncRoot)
			{
				action();
			}
		}

		public virtual T Read<T>(Func<T> func)
		{
			T result;
			lock (_syncRoot)
			{
				result = func();
			}

			return result;
		}

		public virtual void Write(Action action, Func<bool> condition = null)
		{
			lock (_syncRoot)
			{
				CheckWritePreconditions();
				// A false condition skips both the action and the notification, but validation and
				// the read-only check have already run and may already have thrown.
				if (condition == null || condition())
				{
					action();
					NotifyAboutWriteCompletion();
				}
			}
		}

		public virtual T Write<T>(Func<T> func)
		{
			T result;
			lock (_syncRoot)
			{
				CheckWritePreconditions();
				result = func();
				NotifyAboutWriteCompletion();
			}

			return result;
		}

		protected void CheckWritePreconditions()
		{
			if (_validate != null)
			{
				_validate();
			}

			if (IsReadOnly)
			{
				throw new RepositoryObjectLockException(Resources.ObjectReadOnly);
			}
		}

		protected void NotifyAboutWriteCompletion()
		{
			if (_onWrite != null)
			{
				_onWrite();
			}
		}
	}
}
