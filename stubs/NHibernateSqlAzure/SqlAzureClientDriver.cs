// Stands in for NHibernate.SqlAzure (the SQL Azure client driver package for NHibernate), which no
// registry serves: a SQL client driver whose connections come from a reliable (retrying) connection.
using System;
using System.Data.Common;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;
using NHibernate.Driver;

namespace NHibernate.SqlAzure
{
    /// <summary>SQL client driver over <see cref="ReliableSqlConnection"/>.</summary>
    public abstract class SqlAzureClientDriver : SqlClientDriver
    {
        public override DbConnection CreateConnection()
        {
            return new ReliableSqlDbConnection(CreateReliableConnection());
        }

        /// <summary>Creates the connection with its retry policies.</summary>
        protected abstract ReliableSqlConnection CreateReliableConnection();

        /// <summary>Gets the handler that traces connection retries.</summary>
        protected virtual EventHandler<RetryingEventArgs> ConnectionRetryEventHandler()
        {
            return (sender, args) => Trace.TraceWarning("Connection retry {0} after {1}: {2}", args.CurrentRetryCount, args.Delay, args.LastException);
        }

        /// <summary>Gets the handler that traces command retries.</summary>
        protected virtual EventHandler<RetryingEventArgs> CommandRetryEventHandler()
        {
            return (sender, args) => Trace.TraceWarning("Command retry {0} after {1}: {2}", args.CurrentRetryCount, args.Delay, args.LastException);
        }
    }
}
