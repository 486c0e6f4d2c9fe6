/*
 * Makes sure the transient-fault RetryManager has a default, building one with SetupRetryManager
 * when none is set. It then opens a retrying SQL connection with the master connection string and
 * reads UPGRADE_STAMP from SERVER_DATA. A non-null result goes to LicensingInfoAccessor. If the
 * connection cannot be opened, the method returns false and logs the error instead of throwing it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Licensing
{
    public static class LicensingUpgradeHelper
    {
        static readonly Logger Logger = Logger.GetInstance();
        
        public static bool SetupUpgradeSupport(string masterDbConnectionString)
        {
            var isSuccess = false;

            try
            {
                //Make sure retry manager is configured
                // ReSharper disable once UnusedVariable
                var dummy = RetryManager.Instance;
            }
            catch (InvalidOperationException)
            {
                try
                {
                    // An InvalidOperationException from installing this default is swallowed, so
                    // the lookup below still runs.
                    RetryManager.SetDefault(SetupRetryManager(), false);
                }
                catch (InvalidOperationException)
                {
                }
            }

            //Fetch license upgrade stamp, needed for licensing validation and grace period constraints
            //Go through initial server eg master, connect and query UPGRADE_STAMP
            var retryPolicy = RetryManager.Instance.GetDefaultSqlConnectionRetryPolicy();

            using (var conn = new ReliableSqlConnection(masterDbConnectionString, retryPolicy))
            {
                try
                {
                    conn.Open();

                    try
                    {
                        using (var sqlCommand = conn.CreateCommand())
                        {
                            sqlCommand.CommandText = "SELECT UPGRADE_STAMP FROM SERVER_DATA";
                            // ExecuteScalar returns the first column of the first row, or null
                            // when the table has no rows; in that case no stamp is initialized.
                            var rawUpgradeStamp = sqlCommand.ExecuteScalar();
                            isSuccess = true;

                            if (rawUpgradeStamp != null)
                            {
                                LicensingInfoAccessor.InitializeSystemUpgradeStamp(rawUpgradeStamp.ToString());
                            }
                        }
                    }
                    finally
                    {
                        isSuccess = true;
                    }
                }
                catch (Exception e)
                {
                    // Errors from opening or querying are logged here and not rethrown.
                    Logger.LogError("Couldn't connect to database for retrieving upgrade stamp\n{0}", e);
                }

                return isSuccess;
            }
        }

        /// <summary>
        /// Builds a manager with three named strategies, each allowing 10 retries. "fixed" waits 1
        /// s between tries. "incremental" starts at 1 s and adds 1 s per try, giving waits of 1, 2,
        /// 3 s and so on. "backoff" grows exponentially from 1 s up to 30 s with a 10 s delta. Only
        /// "fixed" is named as the default; the others can be picked by name.
        /// </summary>
        private static RetryManager SetupRetryManager()
        {
            // Just fixed interval policy with small number of retries
            var fixedInterval = TimeSpan.FromSeconds(1);
            var fixedIntervalStrategy = new FixedInterval("fixed", 10, fixedInterval);

            var incrementalInterval = TimeSpan.FromSeconds(1);
            var incrementalStrategy = new Incremental("incremental", 10, incrementalInterval, incrementalInterval);

            var exponentialBackoffMinBackoff = TimeSpan.FromSeconds(1);
            const int exponentialBackoffRetryCount = 10;
            var exponentialBackoffStrategy = new ExponentialBackoff("backoff", exponentialBackoffRetryCount,
                exponentialBackoffMinBackoff, TimeSpan.FromSeconds(30),
                TimeSpan.FromSeconds(10));

            var retryStrategies = new List<RetryStrategy>
            {
                fixedIntervalStrategy,
                incrementalStrategy,
                exponentialBackoffStrategy
            };

            var retryManager = new RetryManager(retryStrategies, "fixed");
            return retryManager;
        }
    }
}
