/*
 * Lists database objects and runs queries, non-queries and stored procedures over SQL Server, OLE
 * DB or ODBC, choosing the code path from the connectionType field. Each of the four database
 * methods calls ConnectToDB with the given connection string, branches on this.connectionType, and
 * closes the shared this.connection in its finally block, so the connection stays open for one
 * call only. Statement text is passed through HandleXmlValue to turn XML entities back into
 * characters; for Oracle OLE DB providers, square brackets are stripped first. DbExceptions are
 * passed to ExceptionHandler as EntityDataAccessFailed, except one Oracle no-data case in the
 * stored procedure path. Stored procedure output parameters are mapped to DAS types by
 * GetParamType and returned as strings.
 */
#pragma warning disable 1587
#pragma warning restore 1587
namespace DalsaTix.Repository.SqlCommon
{
    #region Using Directives
    using System;
    using System.Collections;
    using System.Data;
    using System.Data.Common;
    using System.Data.Odbc;
    using System.Data.OleDb;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Das;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.DAS;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Variables;
    using Microsoft.Data.SqlClient;
    #endregion
#pragma warning disable 1587
    /// <summary>
    /// Database Access Common Repository.
    /// </summary>
    public partial class DasCommonRepository : BaseRepository, IDASRepository
		{

		#region Methods (10) 

			#region IDASRepository Implementation (7)

			/// <summary>
			/// Retrieve all Tables, Views or Stored Procedures defined in the physical Database File
			/// </summary>
			/// <param name="connectionString">The connection string.</param>
			/// <param name="objectType">Type of the object.</param>
			/// <returns>
			/// A DataTable of type Table, View or Procedure
			/// </returns>
			[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "merged changed")]
			public DASObjectCollection RetrieveDatabaseInfo(string connectionString, DASObjectType objectType)
			{
			    // A boxed enum value is never null, so the real guard against an unsupported
			    // objectType is the final else branch, which throws DasInvalidObjectType.
			    ArgumentValidator.ValidateForNotNull("objectType", objectType);
					
					// Create a collection of the DASObject for the type of object we want to bring back
					DASObjectCollection dasObjects = new DASObjectCollection();
					
                // Here ConnectToDB sits inside the try, unlike in the other three methods, so a
                // DbException raised while connecting is also passed on as EntityDataAccessFailed,
                // and the finally block runs for it.
                try
                {
					// Connect to the database based on the connectionString that is passed in
					ConnectToDB(connectionString);

                    // The branches below fill either sqlStatement or dataTable: SQL text for Sql,
                    // OdbcDsn and Oracle-over-OleDB connections, and a schema table for other
                    // OleDB providers. The read step at the end picks its source with the matching
                    // test.
                    string sqlStatement                                  = string.Empty;
                    DataTable dataTable                                  = null;
                    // Set only when DasHelper reports an Oracle connection string. It is consulted
                    // only for OleDB connections, where it selects the Oracle dictionary views
                    // instead of the OLE DB schema rowsets.
                    bool connectedToODBC                                 = false;

                    // Check to see if we are connected to an Oracle database, whose object views are read below
                    if (DasHelper.CheckDBConnectionType(connectionString) == DasHelper.IsDBOracleConnection)
                    {
                        connectedToODBC = true;
                    }

                    // Each object type follows the same three-way split. Non-OleDB connections
                    // query INFORMATION_SCHEMA, OleDB with Oracle queries the Oracle dictionary,
                    // and any other OleDB provider reads the provider's schema rowset.
                    if (objectType == DASObjectType.Table)
                    {
                        if (this.connectionType != DASConnectionType.OleDB)
                        {
                            // UPPER makes the TABLE_TYPE match independent of case. This result is
                            // sorted by name, while the Oracle queries below have no ORDER BY, so
                            // their rows come back in whatever order the server returns.
                            sqlStatement = @"SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE UPPER(TABLE_TYPE) = 'BASE TABLE' ORDER BY TABLE_NAME";
                        }
                        else
                        {
                            // For non-Oracle OleDB, the Tables schema rowset takes four
                            // restrictions (catalog, schema, table name, table type). Only the
                            // type is set, to "TABLE", so the other three do not filter the
                            // result.
                            if (connectedToODBC)
                            {
                                // @Object@ is a placeholder, replaced below with the dictionary
                                // view name. DISTINCT folds repeated names, since ALL_OBJECTS can
                                // list the same name under several owners.
                                sqlStatement = "SELECT DISTINCT OBJECT_NAME FROM @Object@ WHERE OBJECT_TYPE = 'TABLE'";
                                // USER_OBJECTS is the default and is kept for UIOwner and for any
                                // filter value other than AllObjects; only AllObjects widens the
                                // search. Example: with AllObjects, the final text is SELECT
                                // DISTINCT OBJECT_NAME FROM ALL_OBJECTS WHERE OBJECT_TYPE =
                                // 'TABLE'.
                                string userObject = "USER_OBJECTS";

                                // Set the object filter to use user tables, All tables or OUI tables
                                if (GlobalSettings.DASOracleObjectFilter == DASOracleObjectFilter.UIOwner)
                                {
                                    userObject = "USER_OBJECTS";
                                }
                                else if (GlobalSettings.DASOracleObjectFilter == DASOracleObjectFilter.AllObjects)
                                {
                                    userObject = "ALL_OBJECTS";
                                }

                                sqlStatement = sqlStatement.Replace("@Object@", userObject);
                            }
                            else
                            {
                                // OleDB Connection
                                dataTable = ((OleDbConnection)this.connection).GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                            }
                        }
                    }
                    else if (objectType == DASObjectType.View)
                    {
                        if (this.connectionType != DASConnectionType.OleDB)
                        {
                                sqlStatement = @"SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE UPPER(TABLE_TYPE) = 'VIEW' ORDER BY TABLE_NAME";
                        }
                        else
                        {
                            // Mirrors the table branch. Oracle gets USER_OBJECTS or ALL_OBJECTS
                            // with OBJECT_TYPE 'VIEW'; other OleDB providers get the Tables rowset
                            // restricted to the type "VIEW".
                            if (connectedToODBC)
                            {
                                sqlStatement = "SELECT DISTINCT OBJECT_NAME FROM @Object@ WHERE OBJECT_TYPE = 'VIEW'";
                                string userObject = "USER_OBJECTS";

                                // Set the object filter to use user tables, All tables or OUI tables
                                if (GlobalSettings.DASOracleObjectFilter == DASOracleObjectFilter.UIOwner)
                                {
                                    userObject = "USER_OBJECTS";
                                }
                                else if (GlobalSettings.DASOracleObjectFilter == DASOracleObjectFilter.AllObjects)
                                {
                                    userObject = "ALL_OBJECTS";
                                }

                                sqlStatement = sqlStatement.Replace("@Object@", userObject);
                            }
                            else
                            {
                                // OleDB Connection
                                dataTable = ((OleDbConnection)this.connection).GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "VIEW" });
                            }
                        }
                    }
                    else if (objectType == DASObjectType.StoredProcedure)
                    {
                        if (this.connectionType != DASConnectionType.OleDB)
                        {
                            // ROUTINE_TYPE also holds 'FUNCTION', so this filter keeps procedures
                            // only.
                            sqlStatement = @"SELECT ROUTINE_NAME FROM INFORMATION_SCHEMA.ROUTINES WHERE UPPER(ROUTINE_TYPE) = 'PROCEDURE' ORDER BY ROUTINE_NAME";
                        }
                        else
                        {
                            if (connectedToODBC)
                            {
                                // Unlike the table and view queries, this one has no DISTINCT. The
                                // placeholder becomes USER_PROCEDURES or ALL_PROCEDURES by the
                                // same filter rule, so any filter but AllObjects reads
                                // USER_PROCEDURES.
                                sqlStatement = "SELECT OBJECT_NAME FROM @Object@ WHERE OBJECT_TYPE = 'PROCEDURE'";
                                string procedureObject = "USER_PROCEDURES";

                                if (GlobalSettings.DASOracleObjectFilter == DASOracleObjectFilter.UIOwner)
                                {
                                    procedureObject = "USER_PROCEDURES";
                                }
                                else if (GlobalSettings.DASOracleObjectFilter == DASOracleObjectFilter.AllObjects)
                                {
                                    procedureObject = "ALL_PROCEDURES";
                                }

                                sqlStatement = sqlStatement.Replace("@Object@", procedureObject);
                            }
                            else
                            {     // OleDB Connection
                                // Four null restrictions leave the Procedures rowset unfiltered.
                                // Its column at index 2, read by the loop at the end, holds the
                                // procedure name.
                                dataTable = ((OleDbConnection)this.connection).GetOleDbSchemaTable(OleDbSchemaGuid.Procedures, new object[4]);
                            }
                        }
                    }
                    else
                    {
                         // Reached for any DASObjectType other than Table, View or
                         // StoredProcedure, before any query runs. The finally block still closes
                         // the connection.
                         throw ExceptionHandler.CreateUserException(ErrorCode.DasInvalidObjectType, new UserException());
                    }

                    // For Sql, OdbcDsn and Oracle OleDB connections, the branches above filled
                    // sqlStatement; for other OleDB providers they filled dataTable. This test
                    // picks the matching source, so it must change together with those branches.
                    if (this.connectionType == DASConnectionType.Sql || this.connectionType == DASConnectionType.OdbcDsn || (this.connectionType == DASConnectionType.OleDB && connectedToODBC))
                    {
                        // CommandBehavior.CloseConnection closes the connection when the reader is
                        // closed. The finally block still closes the connection if it is open when
                        // the method ends.
                        IDataReader datareader = this.GetCommand(sqlStatement).ExecuteReader(CommandBehavior.CloseConnection);
                        while (datareader.Read())
                        {
                            DASObject dasObject = new DASObject();
                            // Only the first column is read, and every query above selects the
                            // object name there. Convert.ToString turns a DBNull into an empty
                            // string.
                            dasObject.Name = Convert.ToString(datareader.GetValue(0), CultureInfo.InvariantCulture);
                            dasObjects.Add(dasObject);
                        }
                   }
                   else
                   {
                       foreach (DataRow dataRow in dataTable.Rows)
                       {
                           DASObject dasObject = new DASObject();
                           // Index 2 is TABLE_NAME in the Tables rowset and PROCEDURE_NAME in the
                           // Procedures rowset, so the same index serves tables, views and
                           // procedures.
                           dasObject.Name = Convert.ToString(dataRow[2], CultureInfo.InvariantCulture);
                           dasObjects.Add(dasObject);
                       }
                   }
					}
				catch (DbException dataBaseException)
				{
					// Provider errors from connecting, querying or reading leave the method as an
					// EntityDataAccessFailed system exception built from the original DbException.
					throw ExceptionHandler.CreateSystemException(ErrorCode.EntityDataAccessFailed, dataBaseException);
					}
                finally
                {
					// Cleans up connections.
					if ((this.connection != null) && (this.connection.State == ConnectionState.Open))
					{
						this.connection.Close();
						}
					}

					// Returns an empty collection when the query or rowset yields no rows.
					return dasObjects;
			}

			/// <summary>
			/// Executes the query.
			/// </summary>
			/// <param name="connectionString">Connection string for DB.</param>
			/// <param name="isMultipleRows">multiple rows return.</param>
			/// <param name="queryStatement">Query in string format.</param>
			/// <param name="dasParamValues">das param values list.</param>
			/// <returns>Dataset of Query execution.</returns>
			[SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "This is fine")]
			[SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
			[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
			[SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", Justification = "we need to port Old code as it is, Hence no changes required.")]
			public DataSet ExecuteQuery(string connectionString, bool isMultipleRows, string queryStatement, DASParamValueCollection dasParamValues)
			{
				// Null is rejected here. A statement that is only whitespace is rejected just
				// below with DasInvalidExecuteQuery, before any connection is made.
				ArgumentValidator.ValidateForNotNull("queryStatement", queryStatement);

				if (string.IsNullOrEmpty(queryStatement.Trim()))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.DasInvalidExecuteQuery, new UserException());
				}

				// Set Dataset to blank
				DataSet dataSet = new DataSet();

				// Connect to the database based on the connectionString that is passed in
				this.ConnectToDB(connectionString);
				
				// ConnectToDB runs before this try, so an exception while connecting is not passed
				// through ExceptionHandler here and does not reach the finally block.
				try
				{
                    // For Sql and OdbcDsn, the text is only entity-decoded; the Oracle bracket
                    // stripping and TOP 1 removal apply to OleDB connections only. For any other
                    // connection type, the result is the empty DataSet created above.
                    if (this.connectionType == DASConnectionType.Sql || this.connectionType == DASConnectionType.OdbcDsn)
					{
                        queryStatement = this.HandleXmlValue(queryStatement);
					    // isMultipleRows and the parameter values go to GetDataSetFromDataAdapter
					    // unchanged; this method reads neither.
					    dataSet = this.GetDataSetFromDataAdapter(queryStatement, isMultipleRows, dasParamValues);
				    }
                    else if (this.connectionType == DASConnectionType.OleDB)
				    {
                        // The provider name is matched with case-sensitive IndexOf, hence the four
                        // spellings. A provider string such as "OraOLEDB.Oracle" matches the first
                        // test.
                        if (((OleDbConnection)connection).Provider.IndexOf("Oracle") != -1 ||
                            ((OleDbConnection)connection).Provider.IndexOf("MSDAORA") != -1 ||
                            ((OleDbConnection)connection).Provider.IndexOf("oracle") != -1 ||
                            ((OleDbConnection)connection).Provider.IndexOf("msdaora") != -1)
                        {
                            // Removes the square brackets from the SQL Statement.
                            CharEnumerator enumerator = queryStatement.GetEnumerator();
                            // Built one character at a time by string concatenation, so each kept
                            // character copies the string so far. Example: SELECT [Name] FROM
                            // [Users] becomes SELECT Name FROM Users. Brackets inside string
                            // literals are removed too.
                            string sqlWithoutSquareBrackets = string.Empty;
                            while (enumerator.MoveNext())
                            {
                                if (enumerator.Current != '[' && enumerator.Current != ']')
                                {
                                    sqlWithoutSquareBrackets += enumerator.Current.ToString();
                                }
                            }

                            queryStatement = sqlWithoutSquareBrackets;
                        }

                        // Applied to every OleDB provider, not only Oracle. The match is ordinal
                        // and case-sensitive, so "top 1" stays as written. Example: SELECT TOP 1
                        // Name FROM T becomes SELECT  Name FROM T, which no longer limits the row
                        // count.
                        queryStatement = queryStatement.Replace("TOP 1", string.Empty);
				    
                        // Entities are decoded after the Oracle and TOP 1 edits, so those edits
                        // see the encoded text. Example: &lt; reaches the provider as <.
                        queryStatement = this.HandleXmlValue(queryStatement);
				    
                        // isConnectedToSybase is a field of this class and is not set in this
                        // method. When it is true, rows are read through an OleDbDataReader and
                        // copied into a DataSet by DasHelper; otherwise a data adapter fills the
                        // DataSet.
                        if (!this.isConnectedToSybase)
                        {
                            dataSet = this.GetDataSetFromDataAdapter(queryStatement, isMultipleRows, dasParamValues);
                        }
                        else
                        {
                            OleDbDataReader sybaseDatareader = this.ExecuteQueryAndReturnDataReader(queryStatement, isMultipleRows, dasParamValues);
                            dataSet = DasHelper.DataReaderToDataSet(sybaseDatareader);
                            // The reader is closed after DataReaderToDataSet has copied its rows.
                            // If that conversion throws, the finally block still closes the
                            // connection.
                            sybaseDatareader.Close();  
                        }
				    }
				}
				catch (DbException dataBaseException)
				{
					throw ExceptionHandler.CreateSystemException(ErrorCode.EntityDataAccessFailed, dataBaseException);
				}
                finally
                {
					// Cleans up connections.
					if ((this.connection != null) && (this.connection.State == ConnectionState.Open))
					{
						this.connection.Close();
					}
				}

				// Return our Dataset
				return dataSet;
			}

			/// <summary>
			/// Executes the SP for results.
			/// </summary>
			/// <param name="connectionString">Path to connection file.</param>
			/// <param name="procedureXml">Param xml.</param>
			/// <param name="procedureName">The procedure name.</param>
			/// <param name="outputParametersList">Result stream.</param>
			/// <returns>
			/// Dataset from the SP execution
			/// </returns>
			[SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "ported code as it is")]
			[SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "This is Valid")]
			[SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "This is Valid")]
			[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
			[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ported class")]
			[SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "WinAPI constants.")]
			public ArrayList ExecuteSPForResults(string connectionString, string procedureXml, string procedureName, ref DASParamValueCollection outputParametersList)
			{
				// Null is rejected here, and a whitespace-only name throws DasInvalidProcedure
				// below.
				ArgumentValidator.ValidateForNotNull("procedureName", procedureName);

                // The ref argument is replaced with a new empty collection before the blank-name
                // check, so the caller's previous collection is dropped even when that check
                // throws. Every Output or InputOutput parameter found later is appended to this
                // new collection.
                outputParametersList = new DASParamValueCollection();
                ArrayList arrayList = null;
                // Both counts are filled by GetSPCommand through ref. Only outParamsCount is read
                // here, to skip the parameter scan when the procedure has no outputs.
                int inParamsCount = 0;
                int outParamsCount = 0;

			    if (string.IsNullOrEmpty(procedureName.Trim()))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.DasInvalidProcedure, new UserException());
				}

				// Connect to the database based on the connectionString that is passed in
				this.ConnectToDB(connectionString);
				
				try
				{
					// Created inside the try, so the Oracle no-data path below returns this list,
					// either empty or holding the rows read before the failure.
					arrayList = new ArrayList();

					// The three branches differ mainly in provider types and in how values are
					// rendered. Sql converts dates through VariableConverter, OleDB and ODBC
					// format dates with DateTime, and only OleDB trims string values.
					if (this.connectionType == DASConnectionType.Sql)
					{
						// This cast must agree with connectionType. GetSPCommand builds the Sql
						// command for Sql and also for any connection type it does not list.
						using (SqlCommand command = (SqlCommand)this.GetSPCommand(connectionString, procedureXml, procedureName, ref inParamsCount, ref outParamsCount))
						{
						    // command.ExecuteReader returns a DataReader that has DbDataRecords.  These DbDataRecords are streamed as we obtain them here.
						    using (SqlDataReader resultStream = command.ExecuteReader())
						    {
                                // Each row of the reader is added as a DbDataRecord in the order
                                // read. A procedure that returns no rows leaves the list empty.
                                foreach (DbDataRecord record in resultStream)
						        {
						            arrayList.Add(record);
						        }
						    }

						    // This scan comes after the reader's using block because ADO.NET fills
						    // output parameter values only once the reader is closed.
						    if (outParamsCount > 0)
						    {
						        foreach (SqlParameter parameter in command.Parameters)
						        {
						            if (parameter.Direction == System.Data.ParameterDirection.Output || parameter.Direction == System.Data.ParameterDirection.InputOutput)
						            {
						                DASParamValue outputParameter = new DASParamValue();
						                outputParameter = new DASParamValue();
						                outputParameter.Name = parameter.ParameterName;

						                // The SqlDbType name is mapped by its lowercase text.
						                // Example: NVarChar becomes nvarchar and yields VarChar;
						                // DateTime yields Date.
						                outputParameter.Type = this.GetParamType(parameter.SqlDbType.ToString());

						                // Parameters typed Object or holding DBNull are still
						                // added with Name and Type set, but their Value is not
						                // assigned here.
						                if (outputParameter.Type != DASDataType.Object && parameter.Value != System.DBNull.Value)
						                {
						                    if (outputParameter.Type == DASDataType.Binary || outputParameter.Type == DASDataType.VarBinary || outputParameter.Type == DASDataType.Image)
						                    {
						                        // Binary outputs are returned as hex text. The cast
						                        // expects the provider to have returned a byte array
						                        // for these types.
						                        outputParameter.Value = BinaryConverter.ConvertByteToHexString((Byte[])parameter.Value);
						                    }
						                    else if (outputParameter.Type == DASDataType.Date || outputParameter.Type == DASDataType.DateTime)
						                    {
						                        // Dates go through VariableConverter with the System
						                        // format, not the fixed pattern used by the OleDB
						                        // and ODBC branches, so the text for the same value
						                        // differs by provider.
						                        outputParameter.Value = VariableConverter.ConvertToUniversalTime(parameter.Value, VariableDateFormat.System).ToString();
						                    }
						                    else
						                    {
						                        outputParameter.Value = parameter.Value.ToString();
						                    }
						                }

						                if (outputParametersList != null)
						                {
						                    outputParametersList.Add(outputParameter);
						                }
						            }
						        }
						    }
						}
					}
					else if (this.connectionType == DASConnectionType.OleDB)
					{
						using (OleDbCommand command = (OleDbCommand)this.GetSPCommand(connectionString, procedureXml, procedureName, ref inParamsCount, ref outParamsCount))
						{
						    // command.ExecuteReader returns a DataReader that has DbDataRecords.  These DbDataRecords are streamed as we obtain them here.
						    using (OleDbDataReader resultStream = command.ExecuteReader())
						    {
                                foreach (DbDataRecord record in resultStream)
						        {
						            arrayList.Add(record);
						        }
						    }

						    if (outParamsCount > 0)
						    {
						        foreach (OleDbParameter parameter in command.Parameters)
						        {
						            if (parameter.Direction == System.Data.ParameterDirection.Output || parameter.Direction == System.Data.ParameterDirection.InputOutput)
						            {
						                DASParamValue outputParameter = new DASParamValue();
						                outputParameter = new DASParamValue();
						                outputParameter.Name = parameter.ParameterName;

						                // Example: OleDbType.VarChar lowercases to varchar and
						                // maps to Char. A name with no case in GetParamType maps
						                // to Object, and its value is then not copied.
						                outputParameter.Type = this.GetParamType(parameter.OleDbType.ToString());

						                if (outputParameter.Type != DASDataType.Object && parameter.Value != System.DBNull.Value)
						                {
						                    if (outputParameter.Type == DASDataType.Binary || outputParameter.Type == DASDataType.VarBinary || outputParameter.Type == DASDataType.Image)
						                    {
						                        outputParameter.Value = BinaryConverter.ConvertByteToHexString((byte[])parameter.Value);
						                    }
						                    else if (outputParameter.Type == DASDataType.Date || outputParameter.Type == DASDataType.DateTime)
						                    {
						                        // Parses the value's current-culture text and writes
						                        // it back with a 12-hour clock and an AM/PM
						                        // designator, so 14:05 becomes 02:05:00 PM. The
						                        // designator text also comes from the current
						                        // culture.
						                        outputParameter.Value = DateTime.Parse(parameter.Value.ToString()).ToString("yyyy-MM-dd hh:mm:ss tt");
						                    }
						                    else
						                    {
						                        // This is the only branch that trims, which removes
						                        // padding such as that of fixed-width character
						                        // outputs.
						                        outputParameter.Value = parameter.Value.ToString().Trim();
						                    }
						                }

						                if (outputParametersList != null)
						                {
						                    outputParametersList.Add(outputParameter);
						                }
						            }
						        }
						    }
						}
					}
					else if (this.connectionType == DASConnectionType.OdbcDsn)
					{
						using (OdbcCommand command = (OdbcCommand)this.GetSPCommand(connectionString, procedureXml, procedureName, ref inParamsCount, ref outParamsCount))
						{
						    // command.ExecuteReader returns a DataReader that has DbDataRecords.  These DbDataRecords are streamed as we obtain them here.
						    using (OdbcDataReader resultStream = command.ExecuteReader())
						    {
                                foreach (DbDataRecord record in resultStream)
						        {
						            arrayList.Add(record);
						        }
						    }

						    if (outParamsCount > 0)
						    {
						        foreach (OdbcParameter parameter in command.Parameters)
						        {
						            if (parameter.Direction == System.Data.ParameterDirection.Output || parameter.Direction == System.Data.ParameterDirection.InputOutput)
						            {
						                DASParamValue outputParameter = new DASParamValue();
						                outputParameter.Name = parameter.ParameterName;

						                outputParameter.Type = this.GetParamType(parameter.OdbcType.ToString());

						                if (outputParameter.Type != DASDataType.Object && parameter.Value != System.DBNull.Value)
						                {
						                    if (outputParameter.Type == DASDataType.Binary || outputParameter.Type == DASDataType.VarBinary || outputParameter.Type == DASDataType.Image)
						                    {
						                        outputParameter.Value = BinaryConverter.ConvertByteToHexString((byte[])parameter.Value);
						                    }
						                    else if (outputParameter.Type == DASDataType.Date || outputParameter.Type == DASDataType.DateTime)
						                    {
						                        // Same 12-hour current-culture date format as the
						                        // OleDB branch; other values here are not trimmed.
						                        outputParameter.Value = DateTime.Parse(parameter.Value.ToString()).ToString("yyyy-MM-dd hh:mm:ss tt");
						                    }
						                    else
						                    {
						                        outputParameter.Value = parameter.Value.ToString();
						                    }
						                }

						                if (outputParametersList != null)
						                {
						                    outputParametersList.Add(outputParameter);
						                }
						            }
						        }
						    }
						}
					}
				}
				catch (OleDbException oleDBException)
				{
					// When you get an exception that states that you should be expecting zero or one records
					// return, but you end up with no records we are just going to return a blank arraylist
					// otherwise rethrow the exception to the calling method.
					if (oleDBException.ErrorCode != -2147217900 || (!oleDBException.Message.StartsWith("ORA-01403:", StringComparison.Ordinal)))
					{
						// The exception is rethrown unless it has this ErrorCode and its message
						// also starts with ORA-01403:. When both match, it is absorbed: the
						// records collected so far are returned, and outputParametersList keeps
						// only the outputs added before the failure. This catch must stay above
						// the DbException one, because OleDbException derives from DbException and
						// C# rejects a derived catch placed after its base.
						throw ExceptionHandler.CreateSystemException(ErrorCode.EntityDataAccessFailed, oleDBException);
					}
				}
				catch (DbException dataBaseException)
				{
					throw ExceptionHandler.CreateSystemException(ErrorCode.EntityDataAccessFailed, dataBaseException);
				}
                finally
                {
					if (this.connection != null && this.connection.State == ConnectionState.Open)
					{
						// Cleans up connections.
						this.connection.Close();
					}
				}

				// Holds one DbDataRecord for each row read.
				return arrayList;
			}

			/// <summary>
			/// Executes the non query.
			/// </summary>
			/// <param name="connectionString">Connection String.</param>
			/// <param name="sqlStatement">The SQL statement.</param>
			/// <param name="dasParamValues">Das param values.</param>
			/// <returns>Int denoting records affected.</returns>
			[SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "This is fine")]
			[SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
			[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
			[SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", Justification = "we need to port Old code as it is, Hence no changes required.")]
			[SuppressMessage("Microsoft.Security", "CA2100:ReviewSqlQueriesForSecurityVulnerabilities", Justification = "We want to ignore any file related IO errors.")]
			public int ExecuteNonQuery(string connectionString, string sqlStatement, DASParamValueCollection dasParamValues)
			{
				// Null and whitespace-only statements are rejected before any connection is made;
				// whitespace-only ones get DasInvalidExecuteQuery.
				ArgumentValidator.ValidateForNotNull("sqlStatement", sqlStatement);

				if (string.IsNullOrEmpty(sqlStatement.Trim()))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.DasInvalidExecuteQuery, new UserException());
				}

				int rowsAffected = 0;
				
				// Connect to the database based on the connectionString that is passed in
				this.ConnectToDB(connectionString);
				
				try
				{
					// Unlike ExecuteQuery, this branch excludes OdbcDsn, and the final else
					// handles every remaining connection type with ODBC types. TOP 1 is not
					// removed on this path.
					if (this.connectionType == DASConnectionType.Sql)
					{
					    sqlStatement = this.HandleXmlValue(sqlStatement);
                        SqlCommand command = new SqlCommand(sqlStatement, (SqlConnection)this.connection);
                        this.AddDBParameters(command, dasParamValues);
					    // Returns the provider's affected-row count. ADO.NET providers report -1
					    // for statements other than INSERT, UPDATE and DELETE, and that value is
					    // passed back unchanged.
					    rowsAffected = command.ExecuteNonQuery();
                        command.Dispose();
					}
				    else if (this.connectionType == DASConnectionType.OleDB)
				    {
                        // Same Oracle provider test and bracket stripping as in ExecuteQuery, so a
                        // change to one should be made to both.
                        if (((OleDbConnection)connection).Provider.IndexOf("Oracle") != -1 ||
                            ((OleDbConnection)connection).Provider.IndexOf("MSDAORA") != -1 ||
                            ((OleDbConnection)connection).Provider.IndexOf("oracle") != -1 ||
                            ((OleDbConnection)connection).Provider.IndexOf("msdaora") != -1)
                        {
                            // Removes the square brackets from the SQL Statement.
                            CharEnumerator enumerator = sqlStatement.GetEnumerator();
                            string sqlWithoutSquareBrackets = string.Empty;
                            while (enumerator.MoveNext())
                            {
                                if (enumerator.Current != '[' && enumerator.Current != ']')
                                {
                                    sqlWithoutSquareBrackets += enumerator.Current.ToString();
                                }
                            }

                            sqlStatement = sqlWithoutSquareBrackets;
                        }

                        sqlStatement = this.HandleXmlValue(sqlStatement);
					    OleDbCommand command = new OleDbCommand(sqlStatement, (OleDbConnection)this.connection);
                        this.AddDBParameters(command, dasParamValues);
					    rowsAffected = command.ExecuteNonQuery();
                        command.Dispose();
				    }
					else
					{
					    sqlStatement = this.HandleXmlValue(sqlStatement);
					    OdbcCommand command = new OdbcCommand(sqlStatement, (OdbcConnection)this.connection);
                        this.AddDBParameters(command, dasParamValues);
					    rowsAffected = command.ExecuteNonQuery();
                        command.Dispose();
				    }
				}
				catch (DbException dataBaseException)
				{
					throw ExceptionHandler.CreateSystemException(ErrorCode.EntityDataAccessFailed, dataBaseException);
				}
                finally
                {
					// Cleans up connections.
					if (this.connection != null && this.connection.State == ConnectionState.Open)
					{
						this.connection.Close();
					}
				}

				return rowsAffected;
			}

		/// <summary>
		/// Called by ExecuteQuery and ExecuteNonQuery to turn entity-encoded statement text back
		/// into SQL before it reaches the provider. Example: WHERE a &amp;gt; 5 AND b =
		/// &amp;apos;x&amp;apos; becomes WHERE a &gt; 5 AND b = 'x'.
		/// </summary>
		public string HandleXmlValue(string xmlValue)
		{
			// Null input throws, and the reported argument name is xmlString.
			ArgumentValidator.ValidateForNotNull("xmlString", xmlValue);
			// The order matters: "&amp;" is decoded last, so "&amp;lt;" turns into "&lt;" and
			// stops there. Changing the order changes what double-encoded input turns into.
			return xmlValue.Replace("&gt;", ">").Replace("&lt;", "<").Replace("&apos;", "'").Replace("&amp;", "&");
			}

		#endregion

		#region Private Mehods (2)

		/// <summary>
		/// Gets the type of the param.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns>The DAS data Type</returns>
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "ToLowerInvariant should be used for literals.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
		[SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
		private DASDataType GetParamType(string type)
		{
			// The text is a provider enum name (SqlDbType, OleDbType or OdbcType) produced by
			// ToString, alongside Oracle-style names such as varchar2, number and raw. Lowercasing
			// lets one table serve all of them. Example: BigInt becomes bigint and maps to BigInt.
			switch (type.ToLowerInvariant())
			{
				// char, varchar and varchar2 give Char, while the n-prefixed forms give VarChar.
				case "char":
				case "varchar":
				case "varchar2":
					return DASDataType.Char;
				case "nvarchar":
				case "nchar":
				case "nvarchar2":
					return DASDataType.VarChar;
				// date, datetime and smalldatetime all map to Date.
				case "date":
				case "datetime":
				case "smalldatetime":
					return DASDataType.Date;
				case "binary":
				case "raw":
					return DASDataType.Binary;
				case "varbinary":
					return DASDataType.VarBinary;
				case "timestamp":
					return DASDataType.Timestamp;
				case "uniqueidentifier":
					return DASDataType.Guid;
				// image, sql_variant and ref cursor map to Object, which ExecuteSPForResults
				// leaves without a value.
				case "image":
				case "sql_variant":
					return DASDataType.Object;
				case "ref cursor":
					return DASDataType.Object;
				case "text":
					return DASDataType.Text;
				case "ntext":
					return DASDataType.NText;
				case "int":
					return DASDataType.Int;
				case "smallint":
					return DASDataType.SmallInt;
				case "numeric":
				case "number":
					return DASDataType.Numeric;
				case "decimal":
					return DASDataType.Decimal;
				case "bigint":
					return DASDataType.BigInt;
				case "bit":
					return DASDataType.Bit;
				// float, double and real all map to Float, and long maps to BigInt like bigint.
				case "float":
				case "double":
					return DASDataType.Float;
				case "tinyint":
					return DASDataType.TinyInt;
				case "real":
					return DASDataType.Float;
				case "long":
					return DASDataType.BigInt;
				case "money":
				case "smallmoney":
					return DASDataType.Money;
				case "xml":
					return DASDataType.Xml;
				// Any name not listed, such as another provider-specific enum member, falls back
				// to Object.
				default:
					return DASDataType.Object;
			}
			}

		/// <summary>
		/// Gets the procedure command.
		/// </summary>
		/// <param name="connectionString">Connection String</param>
		/// <param name="procedureXml">The procedure XML.</param>
		/// <param name="procedureName">Name of the procedure.</param>
		/// <param name="inParamsCount">update input paarmeters count</param>
		/// <param name="outParamsCount">Update output parameters count</param>
		/// <returns>
		/// The IDB command
		/// </returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmantainableCode", Justification = "we need to port Old code as it is, Hence no changes required.")]
		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
		[SuppressMessage("Microsoft.Security", "CA2100:ReviewSqlQueriesForSecurityVulnerabilities", Justification = "We want to ignore any file related IO errors.")]
		[SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
		[SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "we need to port Old code as it is, Hence no changes required.")]
		[SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "we need to port Old code as it is, Hence no changes required.")]
		private IDbCommand GetSPCommand(string connectionString, string procedureXml, string procedureName, ref int inParamsCount, ref int outParamsCount)
		{
			// Both counts are zeroed before delegating, so the builders start from zero whatever
			// the caller passed in.
			outParamsCount = 0;
			inParamsCount = 0;
			// This fixed marker text is passed unchanged to whichever builder is chosen.
			string newLineCharacter = "<value />";

            // Each case returns a command whose concrete type the caller casts back: SqlCommand,
            // OleDbCommand or OdbcCommand.
            switch (this.connectionType)
			{
				case DASConnectionType.Sql:
					return this.GetSPSqlCommand(connectionString, procedureXml, procedureName, ref inParamsCount, ref outParamsCount, newLineCharacter);
				case DASConnectionType.OleDB:
					return this.GetSPOledbCommand(connectionString, procedureXml, procedureName, ref inParamsCount, ref outParamsCount, newLineCharacter);
				case DASConnectionType.OdbcDsn:
					return this.GetSPOdbcCommand(connectionString, procedureXml, procedureName, ref inParamsCount, ref outParamsCount, newLineCharacter);
				default:
					// Any connection type not listed above is built as a SQL Server command.
					return this.GetSPSqlCommand(connectionString, procedureXml, procedureName, ref inParamsCount, ref outParamsCount, newLineCharacter);
			}
		}

		#endregion

        #endregion Methods
    }
#pragma warning restore 1587
}
