// Stands in for NHibernate.SqlAzure (see SqlAzureClientDriver.cs): the DbConnection that NHibernate
// sessions get, over a reliable (retrying) SQL connection.
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;

namespace NHibernate.SqlAzure
{
    /// <summary>A <see cref="DbConnection"/> that opens its SQL connection under retry policies.</summary>
    public class ReliableSqlDbConnection : DbConnection
    {
        /// <summary>
        /// Every member forwards to the wrapped reliable connection, or to its current
        /// SqlConnection for the data source, version, transactions and commands. Commands created
        /// that way run without the reliable connection's command retry policy.
        /// </summary>
        public ReliableSqlDbConnection(ReliableSqlConnection connection)
        {
            ReliableConnection = connection;
        }

        /// <summary>Gets the wrapped reliable connection.</summary>
        public ReliableSqlConnection ReliableConnection { get; private set; }

        public override string ConnectionString
        {
            get { return ReliableConnection.ConnectionString; }
            set { ReliableConnection.ConnectionString = value; }
        }

        public override string Database
        {
            get { return ReliableConnection.Database; }
        }

        public override string DataSource
        {
            get { return ReliableConnection.Current.DataSource; }
        }

        public override string ServerVersion
        {
            get { return ReliableConnection.Current.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return ReliableConnection.State; }
        }

        public override void ChangeDatabase(string databaseName)
        {
            ReliableConnection.ChangeDatabase(databaseName);
        }

        public override void Close()
        {
            ReliableConnection.Close();
        }

        public override void Open()
        {
            ReliableConnection.Open();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return ReliableConnection.Current.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return ReliableConnection.Current.CreateCommand();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReliableConnection.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
