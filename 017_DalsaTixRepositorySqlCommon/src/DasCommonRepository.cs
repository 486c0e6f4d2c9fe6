/*
 * Reads column, primary-key, identity-column and procedure-parameter metadata for a named table,
 * view or procedure, choosing the query style from the connection string. Each public method
 * checks the name, opens the shared connection field through ConnectToDB, and then takes one of
 * two routes. Non-Oracle OLE DB providers are read from OLE DB schema rowsets in memory. Other
 * connections get a catalog SQL text that runs through GetCommand and a data reader. Names are
 * embedded as SQL literals with single quotes doubled. DbException is rethrown as a system
 * exception, and a finally block closes the connection if it is still open.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Data.Common;
    using System.Data.OleDb;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Das;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.DAS;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using Microsoft.Data.SqlClient;

    /// <summary>
    /// Class for getting Das field info.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ported class")]
    [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "WinAPI constants.")]
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public partial class DasCommonRepository : BaseRepository, IDASRepository
    {
        /// <summary>
        /// The Oracle ISO8601 date format.
        /// </summary>
        private const string OracleISO8601DateFormat = "YYYY-MM-DD\"T\"HH24:MI:SS";

        /// <summary>
        /// The Oracle to_timestamp function used in the query to insert datetime values in to the database.
        /// </summary>
        private const string OracleToTimeStampFunction = "to_timestamp('{0}', '{1}')";

        /// <summary>
        /// String value.
        /// </summary>
        private const string StringLiteral = "'{0}'";

        /// <summary>
        /// Column Identity
        /// </summary>
        private const byte ColumnIdentity = 0x80;

        /// <summary>
        /// The type of the current connection.
        /// </summary>
        private DASConnectionType connectionType;

        /// <summary>
        /// The IDbConnection used to connect to the DB.
        /// </summary>
        private IDbConnection connection;

        /// <summary>
        /// Indicates whether the connection is to a Sybase database.
        /// </summary>
        private bool isConnectedToSybase;

        /// <summary>
        /// Gathers the field information of a table or view in a database.
        /// </summary>
        /// <param name="connectionString">A valid connection string.</param>
        /// <param name="objectName">The name of the DB Object.</param>
        /// <param name="dasObjectType">One of the values of <see cref="DASObjectType" /></param>
        /// <returns>A collection containing the schema info about the request DB Object. Can not return null.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Enum.TryParse<DalsaTix.Core.Model.Enumerations.DASDataType>(System.String,DalsaTix.Core.Model.Enumerations.DASDataType@)", Justification = "This is Valid")]
        public DASFieldCollection RetrieveFieldInfo(string connectionString, string objectName, DASObjectType dasObjectType)
        {
            // Both arguments are checked before anything else, so a null name fails before any
            // connection is opened; a name that is only blank is rejected later inside the try.
            ArgumentValidator.ValidateForNotNull("dasdasObjectType", dasObjectType);
            ArgumentValidator.ValidateForNotNull("objectName", objectName);

            DASFieldCollection dasFields = new DASFieldCollection();
            try
            {
                // Trim makes an all-whitespace name count as empty, so "   " raises the
                // invalid-object-name user exception before any connection is made.
                if (string.IsNullOrEmpty(objectName.Trim()))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DAS_INVALID_OBJECT_NAME, new UserException());
                }

                // The connection must be open before the branch below, because the OLE DB
                // schema-rowset path casts this.connection and queries it directly.
                this.ConnectToDB(connectionString);
                var sql = string.Empty;
                // connType is derived from the connection string, while the execution check
                // further down reads the connectionType field; isOracle is set only when
                // CheckDBConnectionType returns zero.
                var connType = Core.Das.DasHelper.GetConnectionType(connectionString);
                bool isOracle = false;
                if (Core.Das.DasHelper.CheckDBConnectionType(connectionString) == 0)
                {
                    isOracle = true;
                }

                // Only tables and views are accepted; any other DASObjectType throws the
                // invalid-object-type user exception before a query runs.
                if (dasObjectType == DASObjectType.Table || dasObjectType == DASObjectType.View)
                {
                    if (connType == DASConnectionType.OleDb)
                    {
                        if (isOracle)
                        {
                            // Single quotes in the name are doubled so it stays one SQL literal,
                            // e.g. O'Brien becomes 'O''Brien'; the @Object@ placeholder is filled
                            // in by the switch below.
                            sql = "SELECT COLUMN_NAME, DATA_TYPE, CHAR_LENGTH, DATA_PRECISION, DATA_SCALE, DATA_DEFAULT, NULLABLE FROM @Object@ WHERE TABLE_NAME = '" + objectName.Replace("'", "''") + "'";

                            // The Schema filter reads ALL_TAB_COLUMNS; every other filter value
                            // falls to USER_TAB_COLUMNS.
                            switch (GlobalSettings.DASOracleObjectFilter)
                            {
                                case DASOracleObjectFilter.Schema:
                                    {
                                        sql = sql.Replace("@Object@", "ALL_TAB_COLUMNS");
                                        break;
                                    }

                                default:
                                    {
                                        sql = sql.Replace("@Object@", "USER_TAB_COLUMNS");
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            // Non-Oracle OLE DB providers build no SQL; fields come from the
                            // Columns schema rowset restricted by table name only, with catalog,
                            // schema and column left null. Cells are read by position, so the
                            // indexes below rely on that rowset's fixed column order.
                            DataTable dataTable = ((OleDbConnection)this.connection).GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, objectName, null });
                            foreach (DataRow row in dataTable.Rows)
                            {
                                DASField dasField = new DASField();
                                dasField.Name = Convert.ToString(row[3], CultureInfo.InvariantCulture);
                                short dataType = Convert.ToInt16(row[11], CultureInfo.InvariantCulture);
                                // The provider's numeric type code is mapped through
                                // DasHelper.GetParameterType, converted to short and then cast to
                                // DASDataType.
                                dasField.Type = (DASDataType)Convert.ToInt16(Core.Das.DasHelper.GetParameterType(dataType), CultureInfo.InvariantCulture);

                                // Length, Property, Scale and Default are assigned only when the
                                // cell is not DBNull, so a null cell leaves that DASField property
                                // as constructed.
                                if (!row.IsNull(13))
                                {
                                    dasField.Length = Convert.ToInt32(row[13], CultureInfo.InvariantCulture);
                                }

                                if (!row.IsNull(15))
                                {
                                    dasField.Property = Convert.ToInt16(row[15], CultureInfo.InvariantCulture);
                                }

                                if (!row.IsNull(16))
                                {
                                    dasField.Scale = Convert.ToInt32(row[16], CultureInfo.InvariantCulture);
                                }

                                if (!row.IsNull(8))
                                {
                                    dasField.Default = Convert.ToString(row[8], CultureInfo.InvariantCulture);
                                }

                                // The field is nullable only when the value reads "YES" or "TRUE" in any
                                // case. Anything else, including an empty value, gives false.
                                if (Convert.ToString(row[10], CultureInfo.InvariantCulture).ToUpperInvariant() == "YES" || Convert.ToString(row[10], CultureInfo.InvariantCulture).ToUpperInvariant() == "TRUE")
                                {
                                    dasField.IsNullable = true;
                                }
                                else
                                {
                                    dasField.IsNullable = false;
                                }

                                dasFields.Add(dasField);
                            }
                        }
                    }
                    else
                    {
                        // Every non-OleDb connection type reads INFORMATION_SCHEMA.COLUMNS, with
                        // the name quoted the same way; the selected column order is what
                        // PopulateDASField receives from the reader.
                        sql = "SELECT COLUMN_NAME, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE, COLUMN_DEFAULT, IS_NULLABLE FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '" + objectName.Replace("'", "''") + "'";
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DasInvalidObjectType, new UserException());
                }

                // The built SQL runs only for SqlServer, NativeOracle, or OleDb to Oracle; the
                // non-Oracle OLE DB path has already filled dasFields from the schema rowset and
                // left sql empty.
                if (this.connectionType == DASConnectionType.SqlServer ||
                    this.connectionType == DASConnectionType.NativeOracle ||
                   (this.connectionType == DASConnectionType.OleDb && isOracle))
                {
                    // CommandBehavior.CloseConnection makes closing the reader also close the
                    // connection. Each row is mapped by PopulateDASField and appended in reader
                    // order.
                    IDataReader dataReader = this.GetCommand(sql).ExecuteReader(CommandBehavior.CloseConnection);
                    while (dataReader.Read())
                    {
                        dasFields.Add(this.PopulateDASField(dataReader));
                    }

                    dataReader.Close();
                }
            }
            catch (DbException dbex)
            {
                // Only database errors are wrapped here, as a system exception carrying the
                // field-info error code; other exception types propagate unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DAS_FAILED_RETRIEVE_FIELD_INFO_FOR_OBJECT, dbex);
            }
            finally
            {
                // The close in finally covers the exception paths and the schema-rowset path,
                // where no reader closes the connection.
                if (this.connection != null && this.connection.State == ConnectionState.Open)
                {
                    this.connection.Close();
                }
            }

            return dasFields;
        }

        /// <summary>
        /// Retrieves the primary key column names of a table in a database.
        /// </summary>
        /// <param name="connectionString">A valid connection string.</param>
        /// <param name="objectName">The name of the DB Object.</param>
        /// <param name="dasObjectType">One of the values of <see cref="DASObjectType" /></param>
        /// <returns>A list containing the primary key column names of the request DB Object. Can not return null.</returns>
        public ArrayList RetrievePKColsInfo(string connectionString, string objectName, DASObjectType dasObjectType)
        {
            // Only the name is validated up front; the object type is checked further down.
            ArgumentValidator.ValidateForNotNull("objectName", objectName);

            ArrayList arrayList = new ArrayList();
            // Views return an empty list at once, without checking the name or opening a
            // connection.
            if (dasObjectType == DASObjectType.View)
            {
                return arrayList;
            }

            try
            {
                // A blank or whitespace-only table name raises the invalid-object-name user
                // exception after the view check.
                if (string.IsNullOrEmpty(objectName.Trim()))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DAS_INVALID_OBJECT_NAME, new UserException());
                }

                this.ConnectToDB(connectionString);

                var sql = string.Empty;
                if (dasObjectType == DASObjectType.Table)
                {
                    // For any non-OleDb connection, key columns come from joining
                    // INFORMATION_SCHEMA.COLUMNS, KEY_COLUMN_USAGE and TABLE_CONSTRAINTS. The join
                    // matches on table and column or constraint name, and keeps only constraints
                    // whose upper-cased type is PRIMARY KEY. Tables are matched by name alone, not
                    // by schema.
                    if (this.connectionType != DASConnectionType.OleDb)
                    {
                        sql = @"SELECT C.COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS C INNER JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE KCU ON C.TABLE_NAME = KCU.TABLE_NAME AND C.COLUMN_NAME = KCU.COLUMN_NAME INNER JOIN INFORMATION_SCHEMA.TABLE_CONSTRAINTS TC ON TC.TABLE_NAME = KCU.TABLE_NAME AND TC.CONSTRAINT_NAME = KCU.CONSTRAINT_NAME AND UPPER(TC.CONSTRAINT_TYPE) = 'PRIMARY KEY' WHERE C.TABLE_NAME = '" + objectName.Replace("'", "''") + "'";
                    }
                    else
                    {
                        // OLE DB connections read the Primary_Keys schema rowset restricted by
                        // table name and add index 3 of each row; sql stays empty and is not
                        // executed.
                        DataTable dataTable = ((OleDbConnection)this.connection).GetOleDbSchemaTable(OleDbSchemaGuid.Primary_Keys, new object[] { null, null, objectName });
                        foreach (DataRow row in dataTable.Rows)
                        {
                            arrayList.Add(row[3]);
                        }
                    }
                }
                else
                {
                    // Any type other than Table is rejected here, since views have already
                    // returned.
                    throw ExceptionHandler.CreateUserException(ErrorCode.DasInvalidObjectType, new UserException());
                }

                // The condition holds exactly when the connection is not OleDb, mirroring the SQL
                // branch above. Values are added as GetValue(0) returns them, so element types
                // follow the provider.
                if (this.connectionType == DASConnectionType.SqlServer ||
                    this.connectionType != DASConnectionType.OleDb)
                {
                    using (IDataReader dataReader = this.GetCommand(sql).ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (dataReader.Read())
                        {
                            arrayList.Add(dataReader.GetValue(0));
                        }

                        this.connection.Close();
                    }
                }
            }
            catch (DbException dbex)
            {
                // Key lookup failures reuse the field-info error code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DAS_FAILED_RETRIEVE_FIELD_INFO_FOR_OBJECT, dbex);
            }
            finally
            {
                if (this.connection != null && this.connection.State == ConnectionState.Open)
                {
                    this.connection.Close();
                }
            }

            return arrayList;
        }

        /// <summary>
        /// Retrieves a list of identity column names from the provided table.
        /// </summary>
        /// <param name="connectionString">A valid connection string.</param>
        /// <param name="objectName">The name of the DB Object.</param>
        /// <param name="dasObjectType">One of the values of <see cref="DASObjectType" /></param>
        /// <returns>A list containing the identity column names of the request DB Object. Can not return null.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "This is Valid")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "This is Valid")]
        public ArrayList RetrieveIDColsInfo(string connectionString, string objectName, DASObjectType dasObjectType)
        {
            ArgumentValidator.ValidateForNotNull("objectName", objectName);

            ArrayList arrayList = new ArrayList();

            // Check the connection string type.
            bool isOracleOrSyBase = false;
            // The connection is opened before the try, so a failure here is not wrapped by the
            // catch and no finally runs for it.
            this.ConnectToDB(connectionString);
            // Provider detection uses case-sensitive substring search. "Oracle", "oracle",
            // "MSDAORA", "msdaora" or "Sybase" match. A provider string such as "ORACLE" or
            // "sybase" alone matches none of them.
            if (this.connectionType == DASConnectionType.OleDb)
            {
                if (((OleDbConnection)this.connection).Provider.IndexOf("Oracle") != -1 ||
                    ((OleDbConnection)this.connection).Provider.IndexOf("MSDAORA") != -1 ||
                    ((OleDbConnection)this.connection).Provider.IndexOf("oracle") != -1 ||
                    ((OleDbConnection)this.connection).Provider.IndexOf("msdaora") != -1 ||
                    ((OleDbConnection)this.connection).Provider.IndexOf("Sybase") != -1)
                {
                    isOracleOrSyBase = true;
                }
            }

            // The single | evaluates both operands. A view or an Oracle/Sybase OLE DB provider
            // returns an empty list after the connection opened above is closed.
            if (dasObjectType == DASObjectType.View | isOracleOrSyBase)
            {
                // The connection opened above is closed explicitly here, because this return lies
                // outside the try/finally.
                this.connection.Close();
                return arrayList;
            }

            try
            {
                // The blank-name check comes after the early return, so a view with a blank name
                // still yields an empty list.
                if (string.IsNullOrEmpty(objectName.Trim()))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DAS_INVALID_OBJECT_NAME, new UserException());
                }

                var sql = string.Empty;
                if (dasObjectType == DASObjectType.Table)
                {
                    if (this.connectionType != DASConnectionType.OleDb)
                    {
                        // Non-OleDb connections join syscolumns to sysobjects by id for the named
                        // object, keeping rows whose status is at least 128; status is selected so
                        // each row can be masked again below.
                        sql = @"select c.name, c.status from syscolumns c inner join sysobjects o on c.id = o.id and c.status >= 128 where o.name = '" + objectName.Replace("'", "''") + "'";
                    }
                    else
                    {
                        // OLE DB providers other than Oracle or Sybase read the Columns schema
                        // rowset by table name. A row is added when its index-9 value, read as a
                        // 64-bit integer, lacks bit 4. For example, 0x6 masks to 4 and is skipped,
                        // while 0x8 masks to 0 and is added.
                        DataTable dataTable = ((OleDbConnection)this.connection).GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, objectName, null });
                        foreach (DataRow row in dataTable.Rows)
                        {
                            if ((Convert.ToInt64(row[9]) & 4L) != 4L)
                            {
                                arrayList.Add(row[3]);
                            }
                        }
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DasInvalidObjectType, new UserException());
                }

                // As in the key lookup, this is true exactly for non-OleDb connections, i.e.
                // whenever the syscolumns query was built.
                if (this.connectionType == DASConnectionType.SqlServer ||
                    this.connectionType != DASConnectionType.OleDb)
                {
                    using (IDataReader dataReader = this.GetCommand(sql).ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (dataReader.Read())
                        {
                            // The status value is unboxed as byte, so the column must arrive as a
                            // byte. It is masked with ColumnIdentity (0x80): 0x80 or 0x88 gives
                            // 0x80 and the name is added, while 0x08 gives 0 and is skipped.
                            if (((byte)dataReader.GetValue(1) & ColumnIdentity) == ColumnIdentity)
                            {
                                arrayList.Add(dataReader.GetValue(0));
                            }
                        }

                        this.connection.Close();
                    }
                }
            }
            catch (DbException dbex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DAS_FAILED_RETRIEVE_FIELD_INFO_FOR_OBJECT, dbex);
            }
            finally
            {
                if (this.connection != null && this.connection.State == ConnectionState.Open)
                {
                    this.connection.Close();
                }
            }

            return arrayList;
        }

        /// <summary>
        /// Gathers the information about the procedure available in a database.
        /// </summary>
        /// <param name="connectionString">A valid connection string.</param>
        /// <param name="procedureName">The name of the procedure.</param>
        /// <returns>A collection containing the parameter info about the request DB Object. Can not return null.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Enum.TryParse<DalsaTix.Core.Model.Enumerations.DASParamDirection>(System.String,DalsaTix.Core.Model.Enumerations.DASParamDirection@)", Justification = "This is Valid")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Enum.TryParse<DalsaTix.Core.Model.Enumerations.DASDataType>(System.String,DalsaTix.Core.Model.Enumerations.DASDataType@)", Justification = "This is Valid")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ported class")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "WinAPI constants.")]
        public DASParamCollection RetrieveParameterInfo(string connectionString, string procedureName)
        {
            // Only a null procedure name is caught here; a blank one is rejected inside the try.
            ArgumentValidator.ValidateForNotNull("procedureName", procedureName);

            DASParamCollection dasParams = new DASParamCollection();
            try
            {
                if (string.IsNullOrEmpty(procedureName.Trim()))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DAS_INVALID_OBJECT_NAME, new UserException());
                }

                this.ConnectToDB(connectionString);

                bool isOracle = false;
                // As for fields, a CheckDBConnectionType result of zero is taken as Oracle and
                // decides the OLE DB route.
                if (Core.Das.DasHelper.CheckDBConnectionType(connectionString) == 0)
                {
                    isOracle = true;
                }

                var sql = string.Empty;
                // Non-OleDb connections read INFORMATION_SCHEMA.PARAMETERS by SPECIFIC_NAME. The
                // reader loop below relies on the selected order: name, type, mode, length,
                // precision, scale. Precision at index 4 is stored in Property.
                if (this.connectionType != DASConnectionType.OleDb)
                {
                    sql = "SELECT PARAMETER_NAME, DATA_TYPE, PARAMETER_MODE, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE FROM INFORMATION_SCHEMA.PARAMETERS WHERE SPECIFIC_NAME = '" + procedureName.Replace("'", "''") + "'";
                }
                else
                {
                    if (isOracle)
                    {
                        // Oracle over OLE DB reads the argument dictionary view ordered by
                        // POSITION; the Schema filter selects ALL_ARGUMENTS, any other value
                        // USER_ARGUMENTS.
                        sql = "SELECT ARGUMENT_NAME, DATA_TYPE, IN_OUT, CHAR_LENGTH, DATA_PRECISION, DATA_SCALE FROM @Object@ WHERE OBJECT_NAME = '" + procedureName.Replace("'", "''") + "' ORDER BY POSITION";

                        switch (GlobalSettings.DASOracleObjectFilter)
                        {
                            case DASOracleObjectFilter.Schema:
                                {
                                    sql = sql.Replace("@Object@", "ALL_ARGUMENTS");
                                    break;
                                }

                            default:
                                {
                                    sql = sql.Replace("@Object@", "USER_ARGUMENTS");
                                    break;
                                }
                        }
                    }
                    else
                    {
                        // Other OLE DB providers use the Procedure_Parameters schema rowset
                        // restricted by procedure name. Sorting the DefaultView by
                        // ORDINAL_POSITION makes the loop walk parameters in declared order rather
                        // than rowset order.
                        DataTable dataTable = ((OleDbConnection)this.connection).GetOleDbSchemaTable(OleDbSchemaGuid.Procedure_Parameters, new object[] { null, null, procedureName, null });
                        dataTable.DefaultView.Sort = "ORDINAL_POSITION ASC";
                        foreach (DataRowView row in dataTable.DefaultView)
                        {
                            DASParam dasParam = new DASParam();
                            int direction = Convert.ToInt32(row[9], CultureInfo.InvariantCulture);
                            string parameterName = Convert.ToString(row[3], CultureInfo.InvariantCulture);
                            // A row is dropped when its index-9 value is 3 and its name is exactly
                            // RETURN_VALUE or @RETURN_VALUE. The same name with any other index-9
                            // value is kept.
                            if (direction == 3 && (parameterName == "RETURN_VALUE" || parameterName == "@RETURN_VALUE"))
                            {
                                continue;
                            }

                            dasParam.Name = Convert.ToString(row[3], CultureInfo.InvariantCulture);
                            // Direction is mapped from index 5 and type from index 9 through
                            // DasHelper; the length, property, scale and default below are set
                            // only for non-DBNull cells.
                            dasParam.Direction = Core.Das.DasHelper.GetParameterDirection(Convert.ToInt32(row[5], CultureInfo.InvariantCulture));
                            dasParam.Type = Core.Das.DasHelper.GetParameterType(Convert.ToInt32(row[9], CultureInfo.InvariantCulture));

                            if (!(row[10] is DBNull))
                            {
                                dasParam.Length = Convert.ToInt32(row[10], CultureInfo.InvariantCulture);
                            }

                            if (!(row[12] is DBNull))
                            {
                                dasParam.Property = Convert.ToInt16(row[12], CultureInfo.InvariantCulture);
                            }

                            if (!(row[13] is DBNull))
                            {
                                dasParam.Scale = Convert.ToInt32(row[13], CultureInfo.InvariantCulture);
                            }

                            if (!(row[15] is DBNull))
                            {
                                dasParam.Default = Convert.ToString(row[15], CultureInfo.InvariantCulture);
                            }

                            // A parameter is added only if no earlier one matches it on name and
                            // default (ordinal, ignoring case) and on type and direction. For
                            // example, "@Id" after "@ID" with the same type, direction and default
                            // is dropped. Each row is compared against every parameter already
                            // collected.
                            var isDuplicate = false;
                            foreach (DASParam param in dasParams)
                            {
                                if (string.Compare(param.Name, dasParam.Name, StringComparison.OrdinalIgnoreCase) == 0 &&
                                    param.Type == dasParam.Type &&
                                    param.Direction == dasParam.Direction &&
                                    string.Compare(param.Default, dasParam.Default, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    isDuplicate = true;
                                    break;
                                }
                            }

                            if (!isDuplicate)
                            {
                                dasParams.Add(dasParam);
                            }
                        }
                    }
                }

                // True for every non-OleDb connection and for OleDb to Oracle, which are exactly
                // the cases where sql was built above; the non-Oracle OLE DB path skips it.
                if (this.connectionType == DASConnectionType.SqlServer ||
                    this.connectionType != DASConnectionType.OleDb ||
                    (this.connectionType == DASConnectionType.OleDb && isOracle))
                {
                    // CloseConnection ties the connection to the reader, so closing the reader
                    // also closes the connection.
                    IDataReader dataReader = this.GetCommand(sql).ExecuteReader(CommandBehavior.CloseConnection);
                    while (dataReader.Read())
                    {
                        DASParam dasParam = new DASParam();
                        dasParam.Name = Convert.ToString(dataReader.GetValue(0), CultureInfo.InvariantCulture);

                        // DBNull.ToString gives an empty string, so each of these checks leaves
                        // the matching property unset when the column is null.
                        if (!string.IsNullOrEmpty(dataReader.GetValue(1).ToString()))
                        {
                            // The type name is mapped by GetParameterType, cast to int, formatted
                            // with "D" and parsed back, e.g. 8 becomes "8" and then 8, which is
                            // cast to DASDataType; the direction below takes the same round trip.
                            DASDataType paramType = (DASDataType)int.Parse(((int)Core.Das.DasHelper.GetParameterType(Convert.ToString(dataReader.GetValue(1), CultureInfo.InvariantCulture))).ToString("D"), CultureInfo.InvariantCulture);
                            dasParam.Type = paramType;
                        }

                        if (!string.IsNullOrEmpty(dataReader.GetValue(2).ToString()))
                        {
                            DASParamDirection paramDirection = (DASParamDirection)int.Parse(((int)Core.Das.DasHelper.GetParameterDirection(Convert.ToString(dataReader.GetValue(2), CultureInfo.InvariantCulture))).ToString("D"), CultureInfo.InvariantCulture);
                            dasParam.Direction = paramDirection;
                        }

                        if (!string.IsNullOrEmpty(dataReader.GetValue(3).ToString()))
                        {
                            dasParam.Length = Convert.ToInt32(dataReader.GetValue(3), CultureInfo.InvariantCulture);
                        }

                        if (!string.IsNullOrEmpty(dataReader.GetValue(4).ToString()))
                        {
                            dasParam.Property = Convert.ToInt16(dataReader.GetValue(4), CultureInfo.InvariantCulture);
                        }

                        if (!string.IsNullOrEmpty(dataReader.GetValue(5).ToString()))
                        {
                            dasParam.Scale = Convert.ToInt32(dataReader.GetValue(5), CultureInfo.InvariantCulture);
                        }

                        dasParams.Add(dasParam);
                    }
                }
            }
            catch (DbException dbex)
            {
                // Parameter lookup failures are wrapped with the same field-info error code as the
                // other methods.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DAS_FAILED_RETRIEVE_FIELD_INFO_FOR_OBJECT, dbex);
            }
            finally
            {
                // The close here covers the schema-rowset path and any exception thrown before a
                // reader took ownership of the connection.
                if (this.connection != null && this.connection.State == ConnectionState.Open)
                {
                    this.connection.Close();
                }
            }

            return dasParams;
        }
    }
}
