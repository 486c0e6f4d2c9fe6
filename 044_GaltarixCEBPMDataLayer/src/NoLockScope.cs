/*
 * Provides a synchronization scope that takes no lock: reads and writes run the callback directly
 * on the calling thread. Writes still run the base class's validate hook, read-only check and
 * onWrite notification.
 */
using System;

namespace Galtarix.CEBPM.DataLayer
{
	internal class NoLockScope : SynchronizationScope
	{
		public NoLockScope(Func<bool> isReadonlyPredicate, Action validate, Action onWrite)
			: base(isReadonlyPredicate, validate, onWrite)
		{ }

		/// <summary>
		/// Takes onWrite before validate, the reverse of the constructor, and swaps them back when
		/// it calls the constructor.
		/// </summary>
		public static NoLockScope Create(Func<bool> isReadonlyPredicate, Action onWrite, Action validate)
		{
			if (isReadonlyPredicate == null)
			{
				throw new ArgumentNullException("isReadonlyPredicate");
			}

			return new NoLockScope(isReadonlyPredicate, validate, onWrite);
		}

		public override void ExclusiveRead(Action action)
		{
			action();
		}

		public override T ExclusiveRead<T>(Func<T> func)
		{
			return func();
		}

		public override void Read(Action action)
		{
			action();
		}

		public override T Read<T>(Func<T> func)
		{
			return func();
		}

		public override void Write(Action action, Func<bool> condition = null)
		{
			CheckWritePreconditions();
			if (condition == null || condition())
			{
				action();
				NotifyAboutWriteCompletion();
			}
		}

		public override T Write<T>(Func<T> func)
		{
			CheckWritePreconditions();
			var result = func();
			NotifyAboutWriteCompletion();

			return result;
		}
	}
}
