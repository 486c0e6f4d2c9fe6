using System.Linq;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Factories;
using System.Transactions;

namespace DalsaTix.Core.Reporting
{
	/// <summary>
	/// Provides the ability to read data from the reporting database.
	/// </summary>
	public class ReportingReader
	{
        /// <summary>
        /// Checks whether there is an ETL processing issue
        /// </summary>
        /// <returns>1 if there is any issue else 0</returns>
        public int IsETLProcessingIssue()
        {
            // Returns whatever the repository reports, which is documented as 1 for an issue and 0
            // otherwise.
            int returnValue = 0;

            // The ambient transaction is suppressed so this read neither enlists in nor is rolled
            // back with a caller's transaction.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                returnValue =
                    RepositoryFactory.CreateReportingRepository().IsETLProcessingIssue();
            }
            return returnValue;
        }
	}
}
