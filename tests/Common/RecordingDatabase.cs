using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using HarmonyLib;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Tests.Common
{
    /// <summary>
    /// While one is open, the commands that the repositories (017, 054) hand to the database layer
    /// are recorded instead of sent to SQL Server: a query answers with the rows given for it (by
    /// default none), a write with the rows changed given for it (by default one), a scalar with the value given for it
    /// (by default null). As on SQL Server, the output parameters of a query get the values given for them
    /// only once its reader is closed.
    /// </summary>
    public sealed class RecordingDatabase : IDisposable
    {
        private static RecordingDatabase current;
        private static bool patched;
        private static readonly ConditionalWeakTable<DataTableReader, Action> onClose = new ConditionalWeakTable<DataTableReader, Action>();

        public RecordingDatabase()
        {
            if (!patched)
            {
                var harmony = new Harmony("Tests.RecordingDatabase");
                foreach (var name in new[] { "ExecuteReader", "ExecuteNonQuery", "ExecuteScalar", "ExecuteDataSet" })
                {
                    harmony.Patch(typeof(Database).GetMethod(name, new[] { typeof(DbCommand) }), new HarmonyMethod(typeof(RecordingDatabase).GetMethod(name + "Prefix")));
                }

                harmony.Patch(typeof(DataTableReader).GetMethod("Close"), postfix: new HarmonyMethod(typeof(RecordingDatabase).GetMethod("ReaderClosePostfix")));

                // 044's blob storage in the documents database speaks to SQL Server through SqlClient itself.
                harmony.Patch(typeof(SqlConnection).GetMethod("Open", Type.EmptyTypes), new HarmonyMethod(typeof(RecordingDatabase).GetMethod("OpenPrefix")));
                harmony.Patch(typeof(SqlCommand).GetMethod("ExecuteNonQuery", Type.EmptyTypes), new HarmonyMethod(typeof(RecordingDatabase).GetMethod("SqlExecuteNonQueryPrefix")));
                harmony.Patch(typeof(SqlCommand).GetMethod("ExecuteScalar", Type.EmptyTypes), new HarmonyMethod(typeof(RecordingDatabase).GetMethod("SqlExecuteScalarPrefix")));

                patched = true;
            }

            current = this;
        }

        /// <summary>The commands run, in order.</summary>
        public List<DbCommand> Commands { get; } = new List<DbCommand>();

        /// <summary>The rows a query returns.</summary>
        public Func<DbCommand, DataTable> Rows { get; set; } = command => new DataTable();

        /// <summary>The rows a write changes.</summary>
        public Func<DbCommand, int> Changed { get; set; } = command => 1;

        /// <summary>The value a scalar query returns (by default null).</summary>
        public Func<DbCommand, object> Scalar { get; set; } = command => null;

        /// <summary>The values of a query's output parameters by name, set when its reader is closed (by default none).</summary>
        public Func<DbCommand, IDictionary<string, object>> Outputs { get; set; } = command => new Dictionary<string, object>();

        /// <summary>The value of a parameter of the last command whose text holds the given text.</summary>
        public object Parameter(string sqlPart, string name) => Commands.Last(c => c.CommandText.Contains(sqlPart)).Parameters[name].Value;

        /// <summary>A table of one row of the given values, with columns of their types.</summary>
        public static DataTable Row(params object[] values)
        {
            var table = new DataTable();
            foreach (var value in values)
            {
                table.Columns.Add(string.Empty, value == DBNull.Value ? typeof(object) : value.GetType());
            }

            table.Rows.Add(values);
            return table;
        }

        public void Dispose() => current = null;

        public static bool ExecuteReaderPrefix(DbCommand command, ref IDataReader __result)
        {
            if (current == null)
            {
                return true;
            }

            current.Commands.Add(command);
            IDictionary<string, object> outputs = current.Outputs(command);
            DataTableReader reader = current.Rows(command).CreateDataReader();
            onClose.Add(reader, () =>
            {
                foreach (DbParameter parameter in command.Parameters)
                {
                    if (parameter.Direction != ParameterDirection.Input && outputs.ContainsKey(parameter.ParameterName))
                    {
                        parameter.Value = outputs[parameter.ParameterName];
                    }
                }
            });
            __result = reader;
            return false;
        }

        /// <summary>A closed (or disposed) reader fills the output parameters of its query, once.</summary>
        public static void ReaderClosePostfix(DataTableReader __instance)
        {
            if (onClose.TryGetValue(__instance, out Action fill))
            {
                onClose.Remove(__instance);
                fill();
            }
        }

        public static bool ExecuteNonQueryPrefix(DbCommand command, ref int __result)
        {
            if (current == null)
            {
                return true;
            }

            current.Commands.Add(command);
            __result = current.Changed(command);
            return false;
        }

        public static bool ExecuteScalarPrefix(DbCommand command, ref object __result)
        {
            if (current == null)
            {
                return true;
            }

            current.Commands.Add(command);
            __result = current.Scalar(command);
            return false;
        }

        public static bool OpenPrefix() => current == null;

        public static bool SqlExecuteNonQueryPrefix(SqlCommand __instance, ref int __result) => ExecuteNonQueryPrefix(__instance, ref __result);

        /// <summary>A SqlClient scalar: the first value of the rows given for it, or null.</summary>
        public static bool SqlExecuteScalarPrefix(SqlCommand __instance, ref object __result)
        {
            if (current == null)
            {
                return true;
            }

            current.Commands.Add(__instance);
            DataTable rows = current.Rows(__instance);
            __result = rows.Rows.Count > 0 ? rows.Rows[0][0] : null;
            return false;
        }

        public static bool ExecuteDataSetPrefix(DbCommand command, ref DataSet __result)
        {
            if (current == null)
            {
                return true;
            }

            current.Commands.Add(command);
            __result = new DataSet();
            __result.Tables.Add(current.Rows(command));
            return false;
        }
    }
}
