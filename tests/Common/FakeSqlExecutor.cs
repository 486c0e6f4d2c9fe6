using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Galtarix.ApAgility.DatabaseLib;

namespace Tests.Common
{
    /// <summary>
    /// The SQL executor an AP-Agility accessor is handed (SetExternalExecutor): it records the
    /// commands with their parameters and answers queries with the rows or value given, without
    /// SQL Server.
    /// </summary>
    public class FakeSqlExecutor : SqlExecutor
    {
        public FakeSqlExecutor() : base(null)
        {
        }

        public List<SqlCommand> Commands { get; } = new List<SqlCommand>();

        /// <summary>The rows a query returns (by default none).</summary>
        public Func<string, DataTable> Rows { get; set; } = query => new DataTable();

        public object Scalar { get; set; }

        public override void ExecuteReader(string query, Action<SqlCommand> bindParameters, Action<IDataRecord> getResults)
        {
            Record(query, bindParameters);
            using (var reader = Rows(query).CreateDataReader())
            {
                while (reader.Read())
                {
                    getResults(reader);
                }
            }
        }

        public override int ExecuteNonQuery(string query, Action<SqlCommand> bindParameters)
        {
            Record(query, bindParameters);
            return 1;
        }

        public override object ExecuteScalar(string query, Action<SqlCommand> bindParameters)
        {
            Record(query, bindParameters);
            return Scalar;
        }

        public override void InsertCollection<TItem>(string query, IEnumerable<TItem> collection, Action<SqlCommand> createParameters, Action<SqlCommand, TItem> setParameters)
        {
            foreach (var item in collection)
            {
                var command = new SqlCommand(query);
                createParameters(command);
                setParameters(command, item);
                Commands.Add(command);
            }
        }

        private void Record(string query, Action<SqlCommand> bindParameters)
        {
            var command = new SqlCommand(query);
            bindParameters(command);
            Commands.Add(command);
        }
    }
}
