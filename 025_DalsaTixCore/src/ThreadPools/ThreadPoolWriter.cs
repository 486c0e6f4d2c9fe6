using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Processes;
using System.Transactions;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Factories;

namespace DalsaTix.Core.ThreadPools
{
	/// <summary>  
	/// A thread pool writer writes thread pool objects to the database.  
	/// </summary>  
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public class ThreadPoolWriter
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ThreadPoolWriter() { }

		/// <summary>
		/// Adds a thread pool
		/// </summary>
		/// <param name="threadPool">The thread pool</param>
		/// <param name="raisePrimaryKeyError">True to raisePrimaryKeyError</param>
		public void AddThreadPool(ThreadPool threadPool, bool raisePrimaryKeyError)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ThreadPool", threadPool);

			IThreadPoolRepository ThreadPool = RepositoryFactory.CreateThreadPoolRepository();

			// Required joins the caller's ambient transaction when there is one, so this insert
			// commits or rolls back with the caller's work.
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
			{
                // The repository takes the log by reference and may assign it; this method never
                // reads it afterwards.
                RollbackLog RollbackLog = null;
                // The two false flags are passed unchanged to the repository; raisePrimaryKeyError
                // comes straight from the caller.
                ThreadPool.AddThreadPool(threadPool, raisePrimaryKeyError, false, ref RollbackLog, false);
				scope.Complete();
			}
		}

		/// <summary>
		/// Deletes a thread pool given a thread pool id
		/// </summary>
		/// <param name="threadPoolIdentity">Thread pool identity</param>
		public void DeleteThreadPool(ThreadPoolIdentity threadPoolIdentity)
		{
			// The identity is checked for null before its Id is cast below.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ThreadPoolIdentity", threadPoolIdentity);

			IThreadPoolRepository ThreadPool = RepositoryFactory.CreateThreadPoolRepository();

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
			{
				// The identity's Id is cast to int because the repository delete takes an int key.
				ThreadPool.DeleteThreadPool((int)threadPoolIdentity.Id);
				scope.Complete();
			}
		}

		/// <summary>
		/// Modify a thread pool
		/// </summary>
		/// <param name="threadPool">The thread pool to modify</param>
		public void ModifyThreadPool(ThreadPool threadPool)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ThreadPool", threadPool);

			IThreadPoolRepository ThreadPool = RepositoryFactory.CreateThreadPoolRepository();

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, null))
			{
				// Leaving the scope without reaching Complete, for example on an exception, rolls
				// the change back with any joined transaction.
				ThreadPool.ModifyThreadPool(threadPool, false);
				scope.Complete();
			}
		}
    }
}
