using DalsaTix.Core.Model.Package;
using System.Transactions;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Factories;
using System.Diagnostics.CodeAnalysis;


namespace DalsaTix.Core.ThreadPools
{
	/// <summary>
	///  A ThreadPoolReader reads and returns a thread pool object or retrieves a list
	///  of thread pool information.
	/// </summary>
	public class ThreadPoolReader
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ThreadPoolReader() { }
		/// <summary>
		/// Retrieves all the thread pools containing the thread pool id and the name.
		/// </summary>
		/// <returns> A thread pool collection </returns>
		public ThreadPoolCollection RetrieveThreadPools()
		{
			ThreadPoolCollection threadPoolCollection = new ThreadPoolCollection();
			// Suppress runs the read outside any ambient transaction, so a caller's open
			// transaction neither enlists this query nor is rolled back by it.
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
			{
				// The empty collection created above is replaced here; it is returned only if this
				// call throws, which cannot happen because the exception propagates.
				threadPoolCollection = RepositoryFactory.CreateThreadPoolRepository().RetrieveThreadPools();
				// Complete is still required on a suppressed scope, or disposing it counts as an
				// abort.
				scope.Complete();
			}
			return threadPoolCollection;
		}
		/// <summary>
		/// Does this thread pool exist?
		/// </summary>
		/// <param name="threadPoolIdentity">The thread pool</param>
		/// <returns>true if the thread pool does exist, false otherwise</returns>
		public bool DoesThreadPoolExist(ThreadPoolIdentity threadPoolIdentity)
		{
			bool threadPoolExists = false;

			// Same suppressed scope as the listing read, so the check sees committed data without
			// joining the caller's transaction.
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
			{
				threadPoolExists = RepositoryFactory.CreateThreadPoolRepository().DoesThreadPoolExist(threadPoolIdentity);
				scope.Complete();
			}

			return threadPoolExists;
		}

	}
}
