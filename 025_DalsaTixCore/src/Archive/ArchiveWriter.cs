/*
 * Deletes archived jobs through the job repository, with each date bound applied only when its
 * matching flag is true.
 */
using System;
using System.Transactions;

using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;

namespace DalsaTix.Core.Archive
{
	public class ArchiveWriter
	{
		#region Methods
		#region public void PurgeArchivedJobs(bool useFromDate, DateTime fromDate, bool useToDate, DateTime toDate)
		public void PurgeArchivedJobs(bool useFromDate, DateTime fromDate, bool useToDate, DateTime toDate)
		{
			// Suppress runs the purge outside any ambient transaction, so it is neither enlisted
			// in nor rolled back with a caller's transaction.
			TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress);

			try
			{

				IJobRepository jobRepo = RepositoryFactory.CreateJobRepository();

				jobRepo.PurgeArchivedJobs(useFromDate, fromDate, useToDate, toDate, null);
				transaction.Complete();
			}
			finally
			{
				if (transaction != null)
				{
					transaction.Dispose();
				}
			}
		}
		#endregion //PurgeArchivedJobs()

		#endregion
	}
}
