/*
 * Opens a database connection for SQL Server, OLE DB or ODBC and runs queries over it, either
 * filling a DataSet through a provider-specific adapter or returning an OLE DB data reader.
 * ConnectToDB must run first: it sets the shared connection and connectionType fields, and the
 * query methods cast connection to the provider class that connectionType names. Before a query
 * runs, DASParamValue entries are bound onto its command; for SQL Server each value's text is
 * converted into the CLR type that matches its DASDataType. GetOrderedParameters rebuilds a
 * parameter list in the order the names occur in the SQL text, and PopulateDASField maps one
 * schema record onto a DASField.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.Odbc;
    using System.Data.OleDb;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Das;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.DAS;
    using DalsaTix.Core.Model.Enumerations;
    using Microsoft.Data.SqlClient;

    /// <summary>
    /// Data Access Service Repository Class . 
    /// </summary>
    public partial class DasCommonRepository : Core.Model.Interfaces.Repository.BaseRepository, Core.Model.Interfaces.Repository.IDASRepository
    {
        /// <summary>
        /// Get the DataSet from Data Adapter
        /// </summary>
        /// <param name="commandText">sql query which need to be fired.</param>
        /// <param name="isMultipleRows">bool value for muliple row</param>
        /// <param name="dasParamValues">Filter condition list.</param>
        /// <returns>Returns the Data set which contains recod for tables.</returns>
        [SuppressMessage("Microsoft.Security", "CA2100:ReviewSqlQueriesForSecurityVulnerabilities", Justification = "We want to ignore any file related IO errors.")]
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private DataSet GetDataSetFromDataAdapter(string commandText, bool isMultipleRows, DASParamValueCollection dasParamValues)
        {
            // The set starts empty, and EnforceConstraints is off so rows loaded by Fill are not
            // checked against any constraints the set holds.
            DataSet dataSet = new DataSet();
            dataSet.EnforceConstraints = false;
            // Stays null unless connectionType matches one of the three branches below; each
            // branch builds a command bound to the shared connection, adds the parameters and
            // makes that command the adapter's SelectCommand.
            DbDataAdapter dbDataAdapter = null;

            if (this.connectionType == DASConnectionType.SqlClient)
            {
                // The cast holds because ConnectToDB creates a SqlConnection whenever it sets
                // connectionType to SqlClient; the same pairing holds for the OleDb and Odbc
                // branches.
                SqlCommand sqlCommand = new SqlCommand(commandText, (SqlConnection)this.connection);
                this.AddDBParameters(sqlCommand, dasParamValues);
                dbDataAdapter = new SqlDataAdapter();
                dbDataAdapter.SelectCommand = sqlCommand;
            }
            else if (this.connectionType == DASConnectionType.OleDb)
            {
                OleDbCommand oleDbCommand = new OleDbCommand(commandText, (OleDbConnection)this.connection);
                this.AddDBParameters(oleDbCommand, dasParamValues);
                dbDataAdapter = new OleDbDataAdapter();
                dbDataAdapter.SelectCommand = oleDbCommand;
            }
            else if (this.connectionType == DASConnectionType.Odbc)
            {
                OdbcCommand odbcCommand = new OdbcCommand(commandText, (OdbcConnection)this.connection);
                this.AddDBParameters(odbcCommand, dasParamValues);
                dbDataAdapter = new OdbcDataAdapter();
                dbDataAdapter.SelectCommand = odbcCommand;
            }

            // Loads every row of every result set, one table per result set.
            if (isMultipleRows)
            {
                dbDataAdapter.Fill(dataSet);
            }
            else
            {
                // Loads at most one record, starting from record 0, into a table named "Table1";
                // for example, a query returning 50 rows yields a one-row table.
                dbDataAdapter.Fill(dataSet, 0, 1, "Table1");
            }

            // Runs after filling so the adjustment sees the loaded rows; the set is passed by ref,
            // so the helper may replace the reference that is returned below.
            Core.Das.DasHelper.SetDateTimeKindToLocal(ref dataSet);
            // Fill leaves the shared connection in the state it found it, so the connection opened
            // by ConnectToDB stays open for later calls.
            dbDataAdapter.Dispose();
            return dataSet;
        }

        /// <summary>
        /// Connect to Database
        /// </summary>
        /// <param name="connectionString">connection String.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private void ConnectToDB(string connectionString)
        {
            // Any DbException raised while opening, or while running the Sybase setup commands, is
            // turned into a user exception below; exceptions of other types propagate unchanged.
            try
            {
                // Called before type detection and before any connection object is created or
                // opened.
                Core.Server.WhitelistValidator.ValidateForConnectionStringWhitelist(connectionString);
                // The detected type is stored on the instance and decides both which connection
                // class is created here and which command class the query methods build; it keeps
                // its value even when opening fails below.
                this.connectionType = Core.Das.DasHelper.GetConnectionType(connectionString);

                if (this.connectionType == DASConnectionType.SqlClient)
                {
                    // Only the SQL Server path alters the string before opening; the OLE DB and
                    // ODBC paths open it exactly as passed in.
                    connectionString = Common.Database.DatabaseAccessor.AppendEncryptIfNotExists(connectionString);
                    this.connection = new SqlConnection(connectionString);
                    this.connection.Open();
                }
                else if (this.connectionType == DASConnectionType.OleDb)
                {
                    // The original text, spaces included, is what opens the connection; the
                    // space-free copy below is used only to find the provider entry.
                    string connString = connectionString;

                    // check SQLServer connection string
                    string correctedString = connString.Replace(" ", string.Empty);
                    // The search is case-insensitive because only the copy passed to IndexOf is
                    // upper-cased; the index still points into correctedString, which has the same
                    // length.
                    int startIndex = correctedString.ToUpperInvariant().IndexOf("PROVIDER=");
                    // Finds the first ';' at or after the keyword, which ends the provider entry.
                    int keyIndex = correctedString.IndexOf(";", startIndex);
                    // provider holds the space-free text from "Provider=" up to the next ';', or to
                    // the end when none follows. Example:
                    // "Provider=Sybase.ASEOLEDBProvider;Data Source=x" gives
                    // "Provider=Sybase.ASEOLEDBProvider".
                    string provider = keyIndex == -1 ? correctedString.Substring(startIndex) : correctedString.Substring(startIndex, keyIndex - startIndex);

                    // Only the spellings "Sybase" and "sybase" are detected; for example, "SYBASE"
                    // leaves the flag unchanged.
                    if (provider.IndexOf("Sybase") != -1 || provider.IndexOf("sybase") != -1)
                    {
                        this.isConnectedToSybase = true;
                    }

                    // Opened before the Sybase commands run, since a command can only execute on
                    // an open connection.
                    this.connection = new OleDbConnection(connString);
                    this.connection.Open();

                    // To Mannualy Turnoff Numeric_truncation exception
                    if (this.isConnectedToSybase)
                    {
                        // Both settings are sent once, right after opening, so every later command
                        // on this connection runs with numeric truncation and arithmetic overflow
                        // aborts switched off.
                        new OleDbCommand("SET ARITHABORT NUMERIC_TRUNCATION OFF", (OleDbConnection)this.connection).ExecuteNonQuery();

                        // To Mannualy Turnoff Overflow exception
                        new OleDbCommand("SET ARITHABORT ARITH_OVERFLOW OFF", (OleDbConnection)this.connection).ExecuteNonQuery();
                    }
                }
                else
                {
                    // Every type other than SqlClient and OleDb falls through to this branch, so
                    // any such type is opened as an ODBC connection.
                    this.connection = new OdbcConnection(connectionString);
                    this.connection.Open();
                }
            }
            catch (DbException exc)
            {
                // Clearing the field keeps later calls from using a connection that failed to
                // open, and the original DbException is passed along with the error code.
                this.connection = null;
                throw ExceptionHandler.CreateUserException(ErrorCode.CfgMgrInvalidDatabaseConnectionProvided, exc);
            }
        }

        /// <summary>
        /// Runs a query on an OLE DB connection and returns the open reader. For any other
        /// connection type nothing runs and null is returned. The reader is handed over unclosed,
        /// so closing it is the caller's job. Provider errors become system exceptions and any
        /// other failure becomes a user exception, both with the reader-execution error code.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Security", "CA2100:ReviewSqlQueriesForSecurityVulnerabilities", Justification = "We want to ignore any file related IO errors.")]
        private OleDbDataReader ExecuteQueryAndReturnDataReader(string queryString, bool isMultipleRows, DASParamValueCollection dasParamValues)
        {
            OleDbDataReader outputReader = null;

            try
            {
                if (this.connectionType == DASConnectionType.OleDb)
                {
                    // The provider name is matched against four exact spellings of Oracle and
                    // MSDAORA; a match triggers the removal of square brackets below.
                    if (((OleDbConnection)this.connection).Provider.IndexOf("Oracle") != -1 || ((OleDbConnection)this.connection).Provider.IndexOf("MSDAORA") != -1 || ((OleDbConnection)this.connection).Provider.IndexOf("oracle") != -1 || ((OleDbConnection)this.connection).Provider.IndexOf("msdaora") != -1)
                    {
                        // Copies every character except '[' and ']'; for example, "SELECT [Name]
                        // FROM [Orders]" becomes "SELECT Name FROM Orders".
                        CharEnumerator iterator = queryString.GetEnumerator();
                        string colName = string.Empty;
                        while (iterator.MoveNext())
                        {
                            if ((iterator.Current != '[') && (iterator.Current != ']'))
                            {
                                colName += iterator.Current.ToString();
                            }
                        }

                        queryString = colName;
                    }

                    // Parameters are attached before CommandText is set; both must be in place
                    // before ExecuteReader runs.
                    OleDbCommand command = ((OleDbConnection)this.connection).CreateCommand();
                    this.AddDBParameters(command, dasParamValues);
                    command.CommandText = queryString;

                    // SingleResult reads only the first result set. SingleRow also tells the
                    // provider that just one row is needed, which it may use to limit what it
                    // fetches.
                    if (isMultipleRows)
                    {
                        outputReader = command.ExecuteReader(CommandBehavior.SingleResult);
                    }
                    else
                    {
                        outputReader = command.ExecuteReader(CommandBehavior.SingleRow);
                    }
                }
            }
            catch (OleDbException sqlExc)
            {
                // Provider failures are raised as system exceptions, while any other exception
                // becomes a user exception with the same error code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DlmReaderExecutionFailed, sqlExc);
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DlmReaderExecutionFailed, exc);
            }

            return outputReader;
        }

        /// <summary>
        /// Get the DAS Field populated from Data Record.
        /// </summary>
        /// <param name="datRecord">data reader record</param>
        /// <returns>Returns the populated das field.</returns>
        private DASField PopulateDASField(IDataReader datRecord)
        {
            // Columns are read by the positions held in DASColumn. The name and type are always
            // read; length, property, scale and default are set only when the record holds a
            // non-null value, and otherwise DASField keeps its initial value.
            DASField dasField = new DASField();
            dasField.Name = Convert.ToString(datRecord.GetValue(DASColumn.ColName), CultureInfo.InvariantCulture);
            // The type column's text is mapped by GetParameterType, converted to a 16-bit integer
            // and then cast to DASDataType.
            dasField.Type = (DASDataType)Convert.ToInt16(Core.Das.DasHelper.GetParameterType(datRecord.GetValue(DASColumn.ColType).ToString()), CultureInfo.InvariantCulture);

            if (!datRecord.IsDBNull(DASColumn.ColLength))
            {
                dasField.Length = Convert.ToInt32(datRecord.GetValue(DASColumn.ColLength), CultureInfo.InvariantCulture);
            }

            if (!datRecord.IsDBNull(DASColumn.ColProperty))
            {
                dasField.Property = Convert.ToInt16(datRecord.GetValue(DASColumn.ColProperty), CultureInfo.InvariantCulture);
            }

            if (!datRecord.IsDBNull(DASColumn.ColScale))
            {
                dasField.Scale = Convert.ToInt32(datRecord.GetValue(DASColumn.ColScale), CultureInfo.InvariantCulture);
            }

            if (!datRecord.IsDBNull(DASColumn.ColDefault))
            {
                dasField.Default = Convert.ToString(datRecord.GetValue(DASColumn.ColDefault), CultureInfo.InvariantCulture);
            }

            // The pattern is unanchored and case-insensitive, so any text containing a Y matches:
            // "YES" and "y" give true, "NO" gives false, and a DB null converts to an empty string
            // and gives false.
            if (Regex.IsMatch(Convert.ToString(datRecord.GetValue(DASColumn.ColIsNullable), CultureInfo.InvariantCulture), "((YES|Y))", RegexOptions.IgnoreCase))
            {
                dasField.IsNullable = true;
            }
            else
            {
                dasField.IsNullable = false;
            }

            return dasField;
        }

        /// <summary>
        /// This method takes and sql query and das parameters collection and orders them
        /// and retunrs in order.
        /// </summary>
        /// <param name="sql">Sql query</param>
        /// <param name="dasParamValues">Das parameter collection</param>
        /// <returns>Returns the sorted ordered list of parameters.</returns>
        private DASParamValueCollection GetOrderedParameters(string sql, DASParamValueCollection dasParamValues)
        {
            // Each entry pairs a fresh copy of a parameter with the offset of one occurrence of
            // its name in the SQL text.
            var ps = new List<Tuple<DASParamValue, int>>();

            // Figure out all the positions the params appear in the string
            foreach (var param in dasParamValues)
            {
                // Only whole names match, as in the marker replacement: "@Id" does not match
                // inside "@IdList".
                Regex rx = new Regex("@" + Regex.Escape(param.Name) + @"(?![\w@$#])");

                // A name that occurs twice adds two entries and a name that never occurs adds
                // none, so the result can be longer or shorter than the input; the match is
                // case-sensitive.
                foreach (Match m in rx.Matches(sql))
                {
                    ps.Add(new Tuple<DASParamValue, int>(new DASParamValue(param.Name, param.Type, param.Value), m.Index));
                }
            }

            // Sort the parameters based the index they were matched
            ps.Sort((x, y) =>
            {
                // Subtracting the two indices cannot overflow, because both are non-negative
                // string offsets. List.Sort is not stable, but two distinct matches never share an
                // index.
                return x.Item2 - y.Item2;
            });

            // Return new parameters
            dasParamValues = new DASParamValueCollection();
            // For "a=@B AND b=@A OR c=@B" with input [A, B], the offsets sort to give the
            // collection B, A, B.
            ps.ForEach(x =>
            {
                dasParamValues.Add(x.Item1);
            });

            // The caller's collection is left untouched, because only the local reference was
            // reassigned.
            return dasParamValues;
        }

        /// <summary>
        /// Adds one SqlParameter per entry, named "@" plus the entry's name and typed by
        /// GetSQLDbType, and then converts the entry's value text into the CLR type that its
        /// DASDataType calls for. Empty text becomes DBNull for most numeric, date and binary
        /// types. The character, variant and user-defined types instead turn the literal text
        /// "null", in any case, into DBNull. Parse failures propagate, except in the timestamp
        /// case, which has its own fallback.
        /// </summary>
        private void AddDBParameters(SqlCommand sqlCommand, DASParamValueCollection dasParamValues)
        {
            // Entries are processed in collection order, so parameters are added to the command in
            // that same order.
            for (int i = 0; i < dasParamValues.Count; i++)
            {
                sqlCommand.Parameters.Add(new SqlParameter("@" + dasParamValues[i].Name, GetSQLDbType(dasParamValues[i].Type)));
                // The raw value is set first, so the default case and any branch that changes
                // nothing, such as unrecognised boolean text, bind the value as given.
                sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = dasParamValues[i].Value;
                switch (dasParamValues[i].Type)
                {
                    case DASDataType.adGUID:
                        // Accepts GUID text with or without a leading 0x; for example, "0x"
                        // followed by 32 hex digits is read as those 32 digits. Text that the Guid
                        // constructor rejects throws here.
                        if (!string.IsNullOrEmpty(dasParamValues[i].Value.ToString()))
                        {
                            var valString = dasParamValues[i].Value.ToString();
                            valString = valString.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? valString.Substring(2) : valString;
                            Guid val = new Guid(valString);
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = val;
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;
                    case DASDataType.adBoolean:
                        // Only "true" and "false" in any case, and "1" and "0", are converted;
                        // text such as "Yes" or " true" leaves the raw value bound.
                        if ((dasParamValues[i].Value.ToString().ToLower().CompareTo("true") == 0) || (dasParamValues[i].Value.ToString().ToLower().CompareTo("false") == 0))
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = bool.Parse(dasParamValues[i].Value.ToString());
                        }
                        else if ((dasParamValues[i].Value.ToString().ToLower().CompareTo("1") == 0) || (dasParamValues[i].Value.ToString().ToLower().CompareTo("0") == 0))
                        {
                            bool boolVal = true;

                            if (dasParamValues[i].Value.ToString().ToLower().CompareTo("0") == 0)
                            {
                                boolVal = false;
                            }

                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = boolVal;
                        }

                        break;

                    case DASDataType.adChar:
                        // Only the literal text "null" is replaced; any other text, including an
                        // empty string, stays as given.
                        if (dasParamValues[i].Value.ToString().ToLower(CultureInfo.InvariantCulture).Equals("null"))
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;

                    case DASDataType.adWChar:
                        if (dasParamValues[i].Value.ToString().ToLower(CultureInfo.InvariantCulture).Equals("null"))
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;

                    case DASDataType.adVarChar:
                        if (dasParamValues[i].Value.ToString().ToLower(CultureInfo.InvariantCulture).Equals("null"))
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;

                    case DASDataType.adBigInt:
                        if (!string.IsNullOrEmpty(dasParamValues[i].Value.ToString()))
                        {
                            // The 64-bit integer text is parsed as decimal, which holds every long
                            // value exactly; for example, "9223372036854775807" parses without
                            // loss.
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = decimal.Parse(dasParamValues[i].Value.ToString(), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;
                    case DASDataType.adDBDate:
                        // Both a null Value and empty text become DBNull; any other text is parsed
                        // as a date with the invariant culture.
                        if (dasParamValues[i].Value != null && !string.IsNullOrEmpty(dasParamValues[i].Value.ToString()))
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DateTime.Parse(dasParamValues[i].Value.ToString(), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;
                    case DASDataType.adSmallInt:
                        if (!string.IsNullOrEmpty(dasParamValues[i].Value.ToString()))
                        {
                            // short.Parse accepts whole numbers from -32768 to 32767; text outside
                            // that range or with a fraction throws.
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = short.Parse(dasParamValues[i].Value.ToString(), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;
                    case DASDataType.adInteger:
                        if (!string.IsNullOrEmpty(dasParamValues[i].Value.ToString()))
                        {
                            // int.Parse uses the default integer style, so only optional white
                            // space, a leading sign and digits are accepted.
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = int.Parse(dasParamValues[i].Value.ToString(), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;
                    case DASDataType.adSingle:
                        if (!string.IsNullOrEmpty(dasParamValues[i].Value.ToString()))
                        {
                            // float keeps about seven significant digits, so "123456789" is stored
                            // as 123456792.
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = float.Parse(dasParamValues[i].Value.ToString(), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;
                    case DASDataType.adDouble:
                    case DASDataType.adNumeric:
                        if (!string.IsNullOrEmpty(dasParamValues[i].Value.ToString()))
                        {
                            // Both double and numeric text parse to double, and an exponent is
                            // allowed; for example, "1e3" gives 1000.
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = double.Parse(dasParamValues[i].Value.ToString(), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;
                    case DASDataType.adCurrency:
                        if (!string.IsNullOrEmpty(dasParamValues[i].Value.ToString()))
                        {
                            // Uses the default number style, which allows a decimal point,
                            // thousands separators and a leading or trailing sign, but no
                            // exponent.
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = decimal.Parse(dasParamValues[i].Value.ToString(), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;
                    case DASDataType.adEmpty:
                        if (dasParamValues[i].Value.ToString().ToLower(CultureInfo.InvariantCulture).Equals("null"))
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;
                    case DASDataType.adDecimal:
                        if (!string.IsNullOrEmpty(dasParamValues[i].Value.ToString()))
                        {
                            // The explicit styles add exponent support to the usual number rules;
                            // for example, "1,234.5-" gives -1234.5 and "1.5E2" gives 150.
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = decimal.Parse(dasParamValues[i].Value.ToString(), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;
                    case DASDataType.adTinyInt:
                        if (!string.IsNullOrEmpty(dasParamValues[i].Value.ToString()))
                        {
                            // sbyte covers -128 to 127, so text such as "200" throws an overflow
                            // error.
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = sbyte.Parse(dasParamValues[i].Value.ToString(), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;
                    case DASDataType.adUnsignedTinyInt:
                        if (!string.IsNullOrEmpty(dasParamValues[i].Value.ToString()))
                        {
                            // byte covers 0 to 255, so a value above 255 or below 0 throws.
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = byte.Parse(dasParamValues[i].Value.ToString(), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;
                    case DASDataType.adUnsignedSmallInt:
                        if (!string.IsNullOrEmpty(dasParamValues[i].Value.ToString()))
                        {
                            // ushort covers 0 to 65535; text outside that range throws.
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = ushort.Parse(dasParamValues[i].Value.ToString(), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;
                    case DASDataType.adUnsignedInt:
                        if (!string.IsNullOrEmpty(dasParamValues[i].Value.ToString()))
                        {
                            // uint covers 0 to 4294967295; text outside that range throws.
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = uint.Parse(dasParamValues[i].Value.ToString(), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;
                    case DASDataType.adBigUnSignedInt:
                        if (!string.IsNullOrEmpty(dasParamValues[i].Value.ToString()))
                        {
                            // NumberStyles.Float allows an exponent and a decimal point, so "1E3"
                            // gives 1000, while text whose fractional part is not zero fails to
                            // parse.
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = long.Parse(dasParamValues[i].Value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;
                    case DASDataType.adBigUnSignedDecInt:
                        if (!string.IsNullOrEmpty(dasParamValues[i].Value.ToString()))
                        {
                            // The same Float rules apply, parsed into ulong, so any negative value
                            // other than zero fails to parse.
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = ulong.Parse(dasParamValues[i].Value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;
                    case DASDataType.adVarNumeric:
                        if (dasParamValues[i].Value.ToString().ToLower(CultureInfo.InvariantCulture).Equals("null"))
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }
                        else
                        {
                            // Any text other than "null" is bound unchanged.
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = dasParamValues[i].Value;
                        }

                        break;
                    case DASDataType.adDate:
                        if (!string.IsNullOrEmpty(dasParamValues[i].Value.ToString()))
                        {
                            // Non-empty text is parsed with the invariant culture, so "2020-01-31"
                            // reads the same on every machine.
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DateTime.Parse(dasParamValues[i].Value.ToString(), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;
                    case DASDataType.adTime:
                        if (!string.IsNullOrEmpty(dasParamValues[i].Value.ToString()))
                        {
                            // Invariant TimeSpan text such as "01:30:00" gives 1 hour 30 minutes.
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = TimeSpan.Parse(dasParamValues[i].Value.ToString(), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;
                    case DASDataType.adDBTimeStamp:
                        // Text that parses as a date is bound as a DateTime. Any exception in that
                        // attempt, a format error included, switches the parameter to
                        // SqlDbType.Timestamp and binds the bytes that
                        // BinaryConverter.ConvertStringToByte produces from the same text. Empty
                        // text becomes DBNull and needs no fallback.
                        try
                        {
                            if (!string.IsNullOrEmpty(dasParamValues[i].Value.ToString()))
                            {
                                sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DateTime.Parse(dasParamValues[i].Value.ToString(), CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                            }
                        }
                        catch
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].SqlDbType = SqlDbType.Timestamp;
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = BinaryConverter.ConvertStringToByte(dasParamValues[i].Value.ToString());
                        }

                        break;
                    case DASDataType.adVarBinary:
                        if (!string.IsNullOrEmpty(dasParamValues[i].Value.ToString()))
                        {
                            // Non-empty text is parsed as a decimal number with the default number
                            // style.
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = decimal.Parse(dasParamValues[i].Value.ToString(), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;
                    case DASDataType.adUserDefined:
                        // The literal "null" in any case becomes DBNull; any other value, empty
                        // text included, is bound unchanged.
                        if (dasParamValues[i].Value.ToString().ToLower(CultureInfo.InvariantCulture).Equals("null"))
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = dasParamValues[i].Value;
                        }

                        break;
                    case DASDataType.adVariant:
                        if (dasParamValues[i].Value.ToString().ToLower(CultureInfo.InvariantCulture).Equals("null"))
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = dasParamValues[i].Value;
                        }

                        break;
                    case DASDataType.adVarWChar:
                        if (dasParamValues[i].Value.ToString().ToLower(CultureInfo.InvariantCulture).Equals("null"))
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = dasParamValues[i].Value;
                        }

                        break;
                    case DASDataType.adBinary:
                    case DASDataType.adLongVarBinary:
                    case DASDataType.adLongVarChar:
                        // Both binary types and long character text are read as hex after any 0x
                        // prefix is dropped; for example, "0x0A1B" is passed on as "0A1B".
                        if (!string.IsNullOrEmpty(dasParamValues[i].Value.ToString()))
                        {
                            var hex = dasParamValues[i].Value.ToString();
                            hex = hex.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? hex.Substring(2) : hex;
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = BinaryConverter.ConvertHexStringToByteArray(hex);
                        }
                        else
                        {
                            sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = DBNull.Value;
                        }

                        break;
                    default:
                        // Types without a case of their own keep the raw value, the same value
                        // that was set before the switch.
                        sqlCommand.Parameters["@" + dasParamValues[i].Name].Value = dasParamValues[i].Value;
                        break;
                }
            }
        }
    }
}
