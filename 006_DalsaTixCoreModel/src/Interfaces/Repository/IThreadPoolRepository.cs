using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
  /// <summary>
  /// Thread Pool Repository
	/// </summary>
	public interface IThreadPoolRepository
	{
        /// <summary>
        /// Get existing thread pool Ids
        /// </summary>
        /// <param name="threadPoolDetails"></param>
        /// <returns></returns>
        Dictionary<short, short> GetExistingThreadPoolIds(ThreadPoolCollection threadPoolDetails);

        /// <summary>
        /// Adds a threadpool
        /// </summary>
        /// <param name="threadPool"></param>
        /// <param name="raisePrimaryKeyError"></param>
        /// <param name="isImport"></param>
        /// <param name="rollbackLog"></param>
        /// <param name="overwrite"></param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        void AddThreadPool(ThreadPool threadPool, bool raisePrimaryKeyError, bool isImport, ref RollbackLog rollbackLog, bool overwrite= false);

        /// <summary>
        /// Modifies a TopologyThreadPool
        /// </summary>
        /// <param name="threadPool"></param>
        /// <param name="getRollbackLogData"></param>
        /// <returns></returns>
        ThreadPool ModifyThreadPool(ThreadPool threadPool, bool getRollbackLogData = false);

        /// <summary>
        /// Updates the specified collection of Thread Pool objects
        /// </summary>
        /// <param name="threadPools">Thread Pool collection</param>
        void AddThreadPools(ThreadPoolCollection threadPools);

        /// <summary>
        /// Deletes the specified thread pool
        /// </summary>
        /// <param name="poolId">Thread Pool Id</param>
        void DeleteThreadPool(int poolId);

        /// <summary>
        /// Retrieves all the list of thread pools
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        ThreadPoolCollection RetrieveThreadPools();

        /// <summary>
        /// Retrieves whether the threadPool exists in the Database
        /// </summary>
        /// <param name="threadPoolIdentity">thread Pool Identity</param>
        /// <returns>True if the thread pool exists</returns>
        bool DoesThreadPoolExist(ThreadPoolIdentity threadPoolIdentity);
	}
}
