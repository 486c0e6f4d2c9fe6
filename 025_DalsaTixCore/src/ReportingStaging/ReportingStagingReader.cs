using System.Linq;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Factories;
using System.Transactions;

namespace DalsaTix.Core.ReportingStaging
{
	/// <summary>
	/// Provides the ability to read data from the ReportingStaging database.
	/// </summary>
	public class ReportingStagingReader
	{
        /// <summary>
        /// Checks whether data loss in the ReportingStaging database is imminent
        /// </summary>
        /// <returns>1 if there is any issue else 0</returns>
        public int IsDataLossImminent()
        {
            int returnValue = 0;

            // Suppressing the ambient transaction keeps this status check out of any caller
            // transaction, so a rollback there cannot affect it.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                returnValue =
                    RepositoryFactory.CreateReportingStagingRepository().IsDataLossImminent();
            }
            return returnValue;
        }
    }
}
