/*
 * Extends the NHibernate SQL Azure driver so that each reliable connection it creates gets a
 * connection retry policy and a command retry policy built from a RetryPolicyConfig. Configure
 * stores that config, and CreateReliableConnection reads it each time it runs, so Configure must
 * be called before connections are opened for its values to apply.
 */
using System;
using Galtarix.CEBPM.DataLayer.Configuration;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;
using NHibernate.AdoNet;
using NHibernate.SqlAzure;

namespace Galtarix.CEBPM.DataLayer.Retry
{
    /// <summary>
    /// This is an implementation of the existing NHibernate SQL Azure driver.
    /// The only feature added to the original driver is ability to configure retry policy.
    /// </summary>
    internal class SqlAzureClientDriver : NHibernate.SqlAzure.SqlAzureClientDriver
    {
        /// <summary>
        /// Starts as a default-constructed config, so connections created before Configure use its
        /// values.
        /// </summary>
        private RetryPolicyConfig _retryPolicyConfig = new RetryPolicyConfig();

        public virtual void Configure(RetryPolicyConfig retryPolicyConfig)
        {
            _retryPolicyConfig = retryPolicyConfig;
        }

        protected override ReliableSqlConnection CreateReliableConnection()
        {
            var reliableSqlConnection = new ReliableSqlConnection(null, GetSqlConnectionRetryPolicy(), GetSqlCommandRetryPolicy());
            reliableSqlConnection.ConnectionRetryPolicy.Retrying += ConnectionRetryEventHandler();
            reliableSqlConnection.CommandRetryPolicy.Retrying += CommandRetryEventHandler();
            return reliableSqlConnection;
        }

        private RetryPolicy GetSqlCommandRetryPolicy()
        {
            // Incremental waits Timeout ms before the first retry and adds Increment ms for each
            // later one: Count 3, Timeout 100, Increment 50 gives waits of 100, 150 and 200 ms.
            var retryStrategy = new Incremental(_retryPolicyConfig.SqlCommand.Count, TimeSpan.FromMilliseconds(_retryPolicyConfig.SqlCommand.Timeout), TimeSpan.FromMilliseconds(_retryPolicyConfig.SqlCommand.Increment));
            return new RetryPolicy<SqlDatabaseTransientErrorDetectionStrategy>(retryStrategy);
        }

        private RetryPolicy GetSqlConnectionRetryPolicy()
        {
            // Backoff grows exponentially with DeltaBackoff and stays between MinBackoff and
            // MaxBackoff, and both policies use the library's SQL Database transient-error
            // detection.
            var retryStrategy = new ExponentialBackoff(_retryPolicyConfig.Connection.Count, TimeSpan.FromMilliseconds(_retryPolicyConfig.Connection.MinBackoff), TimeSpan.FromMilliseconds(_retryPolicyConfig.Connection.MaxBackoff), TimeSpan.FromMilliseconds(_retryPolicyConfig.Connection.DeltaBackoff));
            return new RetryPolicy<SqlDatabaseTransientErrorDetectionStrategy>(retryStrategy);
        }
    }
}
