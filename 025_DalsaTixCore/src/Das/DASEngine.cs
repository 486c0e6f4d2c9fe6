// ReSharper disable once CheckNamespace
namespace DalsaTix.Core.Das
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Transactions;
    using System.Web.UI;
    using System.Xml;

    using Agility.Common.Validation;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Integration.Common.Xml;
    using DalsaTix.Core.Model.DAS;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.SecureStorage;
    using DalsaTix.Core.Model.Search;
    using SystemException = DalsaTix.Common.ErrorHandling.SystemException;

    #endregion

    #region DASEngine (Class)
    /// <summary>
    /// Contains all the Methods for the data access abstraction. This layer provides all methods that are neede to
    /// interact with the various databases. The other layer provide these methods for the system layer component
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DAS",
        Justification = "DAS is a technology platform.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:TabsMustNotBeUsed",
        Justification = "it is a proper name for us.")]
    public class DASEngine
    {
        #region Private Constants

        /// <summary>
        /// const string for connectionstringvariable
        /// </summary>
        private const string ConnectionStringVariable = "connectionstringvariable";

        /// <summary>
        /// const string for connectionstring
        /// </summary>
        private const string ConnectionString = "connectionstring";

        /// <summary>
        /// const string for  when we are using secure storage to retreive the value
        /// </summary>
        private const string ConnectionSecret = "connectionsecret";

        /// <summary>
        /// const string for  when we are using secure storage to retreive the value
        /// </summary>
        private const string ExternalStorage = "externalstorage";

        #endregion

        #region Public Methods

        /// <summary>
        /// returns DAS.DASField object Array.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes",
            Justification = "We need general exceptin here as per old code.")]
        public DASFieldCollection GetFieldInfo(string connectionString, string objectName, DASObjectType dasObjectType)
        {
            // Start with a null value.
            DASFieldCollection dasObject = null;
            try
            {
                // The three metadata reads run inside one transaction scope, and it completes only
                // if all of them succeed.
                using (TransactionScope txn = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
                {
                    DasReader reader = new DasReader();

                    //--------------------------------------------------
                    // Get Object Column Information
                    //--------------------------------------------------
                    DASFieldCollection objectList = reader.RetrieveFieldInfo(connectionString, objectName, dasObjectType);

                    // PK Column information
                    ArrayList objectPrimaryColumns = reader.RetrievePKColsInfo(connectionString, objectName, dasObjectType);

                    // Identity Column information
                    ArrayList objectIdentityColumns = reader.RetrieveIdColsInfo(connectionString, objectName, dasObjectType);

                    // return information
                    dasObject = AssignToDasFieldArray(objectList, objectPrimaryColumns, objectIdentityColumns);
                    //--------------------------------------------------
                    txn.Complete();
                }
            }
            catch (System.Exception e)
            {
                // User and system exceptions pass through unchanged. Any other exception is
                // wrapped with an error code specific to this operation.
                if (e is UserException || e is SystemException)
                {
                    throw;
                }

                throw ExceptionHandler.CreateUserException(ErrorCode.DasGetFieldInfo, e);
            }

            return dasObject;
        }

        /// <summary>
        /// returns DAS.DASParam object Array.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes",
            Justification = "We need general exceptin here as per old code.")]
        public DASParamCollection GetParameterInfo(string connectionString, string procedureName)
        {
            DASParamCollection dasParamCollection = new DASParamCollection();
            try
            {
                DasReader reader = new DasReader();
                //--------------------------------------------------
                // Get Parameter Information
                //--------------------------------------------------
                dasParamCollection = reader.RetrieveParameterInfo(connectionString, procedureName);
                //--------------------------------------------------
            }
            catch (System.Exception e)
            {
                if (e is UserException || e is SystemException)
                {
                    throw;
                }

                throw ExceptionHandler.CreateUserException(ErrorCode.DasGetParameterInfo, e);
            }

            return dasParamCollection;
        }

        /// <summary>
        /// returns array of string for given DAS.DASObjectType
        /// </summary>
        public List<string> GetDatabaseInfo(string connectionString, DASObjectType objectType)
        {
            List<string> dasObjects = null;
            try
            {
                DasReader reader = new DasReader();
                //--------------------------------------------------
                // Get Object Database Information
                //--------------------------------------------------
                DASObjectCollection dasObjectList = reader.RetrieveDatabaseInfo(connectionString, objectType);
                dasObjects = AssignToStringArray(dasObjectList, objectType);
                //--------------------------------------------------
            }
            catch (System.Exception e)
            {
                if (e is UserException || e is SystemException)
                {
                    throw;
                }

                throw ExceptionHandler.CreateUserException(ErrorCode.DasGetDatabaseInfo, e);
            }

            return dasObjects;
        }

        /// <summary>
        /// Executes the Query and give the filtered records.
        /// </summary>
        /// <param name="connectionString">Db connection string</param>
        /// <param name="queryStatement">SQl string</param>
        /// <param name="isMultipleRows">if more than 1 record expected</param>
        /// <returns>Dataset after executing the query</returns>
        public DataSet PreviewQuery(string connectionString, string queryStatement, bool isMultipleRows)
        {
            // An empty statement is rejected before any parsing or database access.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("queryStatement", queryStatement);
            DataSet datasetResults = null;
            try
            {
                // if it is a SQL xml  then get the SQl string out of that.
                DasReader reader = new DasReader();
                var dasParameterValueCollection = new DASParamValueCollection();
                // Only statements wrapped in datamanipulationstmt are parsed. Plain SQL runs as
                // given with no parameters. The connection and row flag read from the XML are not
                // used here; the method arguments are.
                if (queryStatement.Trim().StartsWith("<datamanipulationstmt>", StringComparison.OrdinalIgnoreCase))
                {
                    string connection = string.Empty;
                    bool isMultipleRowsQuery = false;

                    queryStatement = this.ParseSqlXml(queryStatement, ref isMultipleRowsQuery, ref connection, ref dasParameterValueCollection);
                    // Inline values are processed together with the placeholders so they become
                    // real parameters.
                    queryStatement = ProcessDASParameters(queryStatement, dasParameterValueCollection);
                }

                datasetResults = reader.ExecuteQuery(connectionString, isMultipleRows, queryStatement, dasParameterValueCollection);
            }
            catch (System.Exception e)
            {
                if (e is UserException || e is SystemException)
                {
                    throw;
                }

                throw ExceptionHandler.CreateUserException(ErrorCode.DasSqlException, e);
            }

            return datasetResults;
        }

        /// <summary>
        /// Xml execution method used by strored procedure and Xml Execute workflow operations.
        /// </summary>
        /// <param name="dasXml">xml eiter can be sql xml or stored procedure xml</param>
        /// <param name="parameterValueCollection">parameters can be null or value object sent.</param>
        /// <returns>returns result set xml string</returns>
        public string XmlExecute(string dasXml, DASParamValueCollection parameterValueCollection)
        {
            // A collection is required because parsing appends inline parameters to it.
            ArgumentValidator.ValidateForNotNull("parameterValueCollection", parameterValueCollection);

            string outputXml = null;
            string connectionString = string.Empty;
            string xmlSql = string.Empty;
            bool isMultipleRows = false;
            try
            {
                // figure out what type of operation we are doing
                DASOperationType operationType = ParseDasXml(dasXml);
                switch (operationType)
                {
                    case DASOperationType.Select:
                        // parse the das xml so that server can understand
                        xmlSql = this.ParseSqlXml(dasXml, ref isMultipleRows, ref connectionString, ref parameterValueCollection);

                        // make the das object
                        DasReader readerQuery = new DasReader();
                        string queryParameterIdsApplied = this.ProcessDASParameters(xmlSql, parameterValueCollection);

                        // execute query
                        outputXml = DasHelper.DataSetToResultSetXml(readerQuery.ExecuteQuery(connectionString, isMultipleRows, queryParameterIdsApplied, parameterValueCollection));
                        break;
                    case DASOperationType.Insert:
                    case DASOperationType.Update:
                    case DASOperationType.Delete:
                        xmlSql = this.ParseSqlXml(dasXml, ref isMultipleRows, ref connectionString, ref parameterValueCollection);
                        // Parameter processing for inserts, updates and deletes happens inside
                        // ExecuteNonQueryWithParameters.
                        outputXml = DasHelper.DataSetToResultSetXml(this.ExecuteNonQueryWithParameters(connectionString, xmlSql, parameterValueCollection));
                        break;
                    case DASOperationType.RunStoredProc:
                        DasReader readerSP = new DasReader();
                        string strParameters = string.Empty;
                        string strProcedureName = string.Empty;
                        // strParameters receives the procedure name here, and it is passed in the
                        // same position as strProcedureName in ExecuteStoredProcedure.
                        string spXml = this.ParseSPXml(dasXml, ref strParameters, ref strProcedureName, ref connectionString, parameterValueCollection);

                        // The collection was already validated as non-null above, so the values
                        // are always merged into the procedure XML.
                        if (parameterValueCollection != null)
                        {
                            spXml = this.ParseSPWithParameterValues(spXml, parameterValueCollection);
                        }

                        DASParamValueCollection outputCollection = null;
                        var storedProcedureResult = readerSP.ExecuteSPForResults(connectionString, spXml, strParameters, out outputCollection);
                        outputXml = DasHelper.ProcedureResultsToXml(storedProcedureResult, outputCollection);
                        break;
                }
            }
            catch (System.Exception e)
            {
                if (e is UserException || e is SystemException)
                {
                    throw;
                }

                throw ExceptionHandler.CreateUserException(ErrorCode.DasSqlException, e);
            }

            return outputXml;
        }

        /// <summary>
        /// Executes the query with the parameters to prevent the injection attack and Handles the type conversions.
        /// </summary>
        /// <param name="sqlStatementXml">SQl string with in the xml format from the designer.</param>
        /// <param name="parameterValueCollection">contains the parameters object.</param>
        /// <returns>Returns the number of records effected</returns>
        public int ExecuteNonQuery(string sqlStatementXml, DASParamValueCollection parameterValueCollection)
        {
            // -1 is returned only if no execution path assigns a count.
            int recordsAffected = -1;
            try
            {
                string connectionString = string.Empty;
                bool isMultipleRows = false;
                bool isMultipleRowsUpdate = false;
                bool isMultipleRowsInsert = false;

                // CheckLog J2:4044, - Make SQLExecution append the variables instead of raising error in case of multiple rows
                bool checkAppendVariableValue = false;

                // check for the parameters
                if (parameterValueCollection != null)
                {
                    int totalObjectArrays = 0;
                    foreach (DASParamValue paramValue in parameterValueCollection)
                    {
                        // An empty array counts as no value, so it is treated exactly like null in
                        // the checks below.
                        if (paramValue.Value is object[] && ((object[])paramValue.Value).Count() == 0)
                        {
                            paramValue.Value = null;
                        }

                        // CheckLog J2:4044 This parameter must be a Object Array
                        if (paramValue.Name.Contains(".") && paramValue.Value == null)
                        {
                            totalObjectArrays++;
                        }
                    }

                    // CheckLog J2:4044
                    if (totalObjectArrays > 0)
                    {
                        // If every dotted parameter is empty, nothing is executed and 0 rows are
                        // reported.
                        if (totalObjectArrays == parameterValueCollection.Count(item => item.Name.Contains(".")))
                        {
                            return 0;
                        }
                    }

                    // check for array values in the parameter value angject
                    if (parameterValueCollection.Count(param => param.Value is object[] && ((object[])param.Value).Count() > 0) > 0)
                    {
                        checkAppendVariableValue = true;
                    }
                }

                // get the sqqlString from the Variable
                string sqlRequestString = string.Empty;

                // Parse it back out to SQL string
                sqlRequestString = ParseSqlXml(
                    sqlStatementXml,
                    ref isMultipleRows,
                    ref isMultipleRowsUpdate,
                    ref isMultipleRowsInsert,
                    ref connectionString,
                    ref parameterValueCollection);

                if (checkAppendVariableValue)
                {
                    // The per-row path repeats rows only when the XML flags a multiple update or
                    // insert.
                    recordsAffected = ExecuteNonQueryWithMultParams(connectionString, sqlRequestString, parameterValueCollection, (isMultipleRowsUpdate || isMultipleRowsInsert));
                }
                else
                {
                    recordsAffected = ExecuteNonQueryWithParameters(connectionString, sqlRequestString, parameterValueCollection);
                }
            }
            catch (System.Exception e)
            {
                if (e is UserException || e is SystemException)
                {
                    throw;
                }

                throw ExceptionHandler.CreateUserException(ErrorCode.DasSqlException, e);
            }

            return recordsAffected;
        }

        /// <summary>
        /// Executes the Query and give the filtered records.
        /// </summary>
        /// <param name="queryXml">Db connection string</param>
        /// <param name="dasParameterValueCollection">parameter Value collection</param>
        /// <returns>Dataset after executing the query</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            Justification = "Params is valid for us.")]
        public DataSet ExecuteQueryWithParams2(string queryXml, DASParamValueCollection dasParameterValueCollection)
        {
            DataSet datasetResults = null;
            string connectionString = string.Empty;
            try
            {
                // Parse it back out to SQL string
                bool isMultipleRows = false;
                string parsedQuery = ParseSqlXml(queryXml, ref isMultipleRows, ref connectionString, ref dasParameterValueCollection);
                string queryParameterIdsApplied = ProcessDASParameters(parsedQuery, dasParameterValueCollection);

                // Execute
                DasReader reader = new DasReader();
                datasetResults = reader.ExecuteQuery(connectionString, isMultipleRows, queryParameterIdsApplied, dasParameterValueCollection);
            }
            catch (System.Exception e)
            {
                if (e is UserException || e is SystemException)
                {
                    throw;
                }

                throw ExceptionHandler.CreateUserException(ErrorCode.DasSqlException, e);
            }

            return datasetResults;
        }

        /// <summary>
        /// Execute the stored procedure statement that has be defined using the DAS Xml format on the database,
        /// using computed Parameters
        /// </summary>
        public StoredProcResults ExecuteStoredProcedure(string dasXml, DASParamValueCollection dasParameterValueCollection)
        {
            StoredProcResults storedProcedureResult = null;
            string connectionString = string.Empty;
            try
            {
                string xmlParameterTypes = string.Empty;
                string spParameterXml = string.Empty;
                string strProcedureName = string.Empty;
                string spXml = this.ParseSPXml(dasXml, ref strProcedureName, ref spParameterXml, ref connectionString, dasParameterValueCollection);

                // asserting that the stored procedure has parameters in this case
                if (dasParameterValueCollection != null)
                {
                    // Without a value collection, an empty string is passed as the parameter XML.
                    xmlParameterTypes = ParseSPWithParameterValues(spXml, dasParameterValueCollection);
                }

                DASParamValueCollection outputCollection = null;
                DasReader reader = new DasReader();
                storedProcedureResult = DasHelper.ProcedureResultsToClass(reader.ExecuteSPForResults(connectionString, xmlParameterTypes, strProcedureName, out outputCollection), outputCollection);
            }
            catch (System.Exception e)
            {
                if (e is UserException || e is SystemException)
                {
                    throw;
                }

                throw ExceptionHandler.CreateUserException(ErrorCode.DasSqlException, e);
            }

            return storedProcedureResult;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// To execute a non query statement on the database, using the parameters specified.
        /// </summary>
        private int ExecuteNonQueryWithParameters(string connectionString, string sqlStatement, DASParamValueCollection parameterValueCollection)
        {
            int recordsAffected = -1;
            string queryParameterIdsApplied = string.Empty;
            try
            {
                DasReader reader = new DasReader();

                // A null collection is replaced with an empty one, so statements without
                // parameters can still run.
                parameterValueCollection = parameterValueCollection ?? new DASParamValueCollection();
                queryParameterIdsApplied = ProcessDASParameters(sqlStatement, parameterValueCollection);
                recordsAffected = reader.ExecuteNonQuery(connectionString, queryParameterIdsApplied, parameterValueCollection);
            }
            catch (System.Exception e)
            {
                if (e is UserException || e is SystemException)
                {
                    throw;
                }

                throw ExceptionHandler.CreateUserException(ErrorCode.DasSqlException, e);
            }

            return recordsAffected;
        }

        /// <summary>
        /// To execute a non query statement on the database, using the parameters available in the parameterValueCollection
        /// parameter for all the rows.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Params is valid for us.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Mult is valid for us.")]
        private int ExecuteNonQueryWithMultParams(string connectionString, string parsedQuery, DASParamValueCollection parametersValueCollection, bool isMultipleRowsUpdate)
        {
            int recordsAffected = -1;

            try
            {
                if (parametersValueCollection != null)
                {
                    // With no collection, nothing runs and -1 is returned.
                    recordsAffected = ParseAndExecuteSqlWithMultiParamValues(connectionString, parsedQuery, parametersValueCollection, isMultipleRowsUpdate);
                }
            }
            catch (System.Exception e)
            {
                if (e is UserException || e is SystemException)
                {
                    throw;
                }

                throw ExceptionHandler.CreateUserException(ErrorCode.DasSqlException, e);
            }

            return recordsAffected;
        }

        /// <summary>
        ///  Returns AssignToDasFieldArray object.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.ToString",
            Justification = "This is Valid")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int16.ToString",
            Justification = "This is Valid")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        private DASFieldCollection AssignToDasFieldArray(DASFieldCollection objectList, ArrayList objectPrimaryColumns,
            ArrayList objectIdentityColumns)
        {
            var fields = new DASFieldCollection();
            int i = 0;

            foreach (var currField in objectList)
            {
                IDataRecord arrayListDataRecords = null;
                bool isDataRecord = false;
                if (currField is DbDataRecord)
                {
                    isDataRecord = true;
                    arrayListDataRecords = (IDataRecord)currField;
                }

                DASField dasField = new DASField();

                dasField = new DASField();
                if (isDataRecord)
                {
                    dasField.Name = arrayListDataRecords[0].ToString();
                    // The value returned by GetParameterType is formatted as its integer ("D") and
                    // cast to DASDataType, so the two enumerations must share numeric values.
                    var type = (DASDataType)int.Parse(DasHelper.GetParameterType(arrayListDataRecords[1].ToString()).ToString("D"), CultureInfo.InvariantCulture);
                    dasField.Type = type;

                    // Record columns are read by position: 0 name, 1 type, 2 length, 3 precision,
                    // 4 scale, 5 default, 6 nullable. The reader's column order must stay the
                    // same.
                    if (type == DASDataType.String || type == DASDataType.Binary)
                    {
                        // Modifying by getting rid of the short back port for character length as we
                        // changed the model to take an int now and the length of a varchar is increasing name etc.
                        dasField.Length = int.Parse(arrayListDataRecords[2].ToString(), CultureInfo.InvariantCulture);
                    }
                    else if (type == DASDataType.Decimal)
                    {
                        // For decimals the precision is stored as Length. A DBNull precision falls
                        // back to 1.
                        if (arrayListDataRecords[3].ToString() != DBNull.Value.ToString())
                        {
                            // Modifying by getting rid of the short back port for character length as we
                            // changed the model to take an int now and the length of a varchar is increasing name etc.
                            dasField.Length = int.Parse(arrayListDataRecords[3].ToString(), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            dasField.Length = 1;
                        }
                    }
                    else
                    {
                        dasField.Length = 0;
                    }

                    if (type == DASDataType.Decimal || type == DASDataType.Numeric || type == DASDataType.Float || type == DASDataType.Double || type == DASDataType.Money)
                    {
                        // Scale is left unset when the scale column is DBNull.
                        if (arrayListDataRecords[4].ToString() != DBNull.Value.ToString())
                        {
                            dasField.Scale = int.Parse(arrayListDataRecords[4].ToString(), CultureInfo.InvariantCulture);
                        }
                    }

                    dasField.Default = arrayListDataRecords[5].ToString();
                    byte property = (byte)0;
                    // Only the text "YES", in any case, marks the column nullable. Anything else
                    // counts as not null.
                    if (arrayListDataRecords[6].ToString().ToUpper(CultureInfo.InvariantCulture) == "YES")
                    {
                        dasField.IsNullable = true;
                    }
                    else
                    {
                        dasField.IsNullable = false;
                        // Property is a bit set: 1 means not nullable, 2 means primary key, 4
                        // means identity. For example, a non-null identity primary key gives 1 + 2
                        // + 4 = 7.
                        property = (byte)(++property);
                    }

                    // The primary and identity lists are matched against the column name value, so
                    // the name must be equal to an entry in those lists.
                    if (objectPrimaryColumns.Contains(arrayListDataRecords[0]))
                    {
                        property = (byte)(property + 2);
                    }

                    if (objectIdentityColumns.Contains(arrayListDataRecords[0]))
                    {
                        property = (byte)(property + 4);
                    }

                    dasField.Property = (short)property;
                }
                else
                {
                    dasField.Name = currField.Name;
                    var type = (DASDataType)currField.Type;
                    dasField.Type = type;

                    if (type == DASDataType.String || type == DASDataType.Binary)
                    {
                        // Modifying by getting rid of the short back port for character length as we
                        // changed the model to take an int now and the length of a varchar is increasing name etc.
                        if (currField.Length.ToString() != DBNull.Value.ToString())
                        {
                            dasField.Length = Convert.ToInt32(currField.Length, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            dasField.Length = 1;
                        }
                    }
                    else if (type == DASDataType.Decimal)
                    {
                        // For non-record fields, a decimal's length is taken from Property.
                        if (currField.Property.ToString() != DBNull.Value.ToString())
                        {
                            // Modifying by getting rid of the short back port for character length as we
                            // changed the model to take an int now and the length of a varchar is increasing name etc.
                            dasField.Length = Convert.ToInt32(currField.Property, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            dasField.Length = 1;
                        }
                    }
                    else
                    {
                        dasField.Length = 0;
                    }

                    if (type == DASDataType.Decimal || type == DASDataType.Numeric || type == DASDataType.Float || type == DASDataType.Double || type == DASDataType.Money)
                    {
                        if (currField.Scale.ToString() != DBNull.Value.ToString())
                        {
                            dasField.Scale = Convert.ToInt32(currField.Scale, CultureInfo.InvariantCulture);
                        }
                    }

                    dasField.Default = currField.Default;
                    byte property = (byte)0;
                    // Convert.ToBoolean throws if IsNullable holds text other than "true" or
                    // "false".
                    if (Convert.ToBoolean(currField.IsNullable, CultureInfo.InvariantCulture))
                    {
                        dasField.IsNullable = true;
                    }
                    else
                    {
                        dasField.IsNullable = false;
                        property = (byte)(++property);
                    }

                    if (objectPrimaryColumns.Contains(currField.Name))
                    {
                        property = (byte)(property + 2);
                    }

                    if (objectIdentityColumns.Contains(currField.Name))
                    {
                        property = (byte)(property + 4);
                    }

                    dasField.Property = (short)property;
                }

                fields.Add(dasField);
                ++i;
            }

            return fields;
        }

        /// <summary>
        /// To execute a non query statement on the database, using the parameters available in the parameterValueCollection
        /// parameter for all the rows.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider",
            MessageId = "System.Int32.ToString", Justification = "This is Valid")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider",
            MessageId = "System.Int16.ToString", Justification = "This is Valid")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        private int ParseAndExecuteSqlWithMultiParamValues(string connectionString, string sqlStatement, DASParamValueCollection parametersValueCollection, bool multipleRowsUpdate)
        {
            int result = 0;

            // finding which parameter has the array objects
            // and that has the maximum length is the total number of times statement needs to be executed
            int totalRecords =
                parametersValueCollection.Where(param => param.Value is object[])
                    .Max(param => ((object[])param.Value).Count());
            // When every array is empty, Max returns 0. Forcing at least one pass still runs the
            // statement once, with empty-string values.
            totalRecords = totalRecords <= 0 ? 1 : totalRecords;

            // executing statement for as many no of times as total no of records
            // this will insert, update, delete the records... one by one
            for (int currRecord = 0; currRecord < totalRecords; currRecord++)
            {
                // CheckLog J2:4044, we need to break in case of update
                if (!multipleRowsUpdate && currRecord == 1)
                {
                    break;
                }

                // making a copy of the query
                StringBuilder stringBuilderQuery = new StringBuilder(sqlStatement);

                // Create new Parameter Collection Object to execute the query
                var newparamValueCollection = new DASParamValueCollection();

                // Because of this condition <LIKE '%[@Parameter_Name]%'
                // we need to add new parameters to start with like '%' and/or ends with like '%'
                // these parameters needs to be added as string type and thow their value needs to be with previous params
                DASParamValueCollection columnNameParameters = new DASParamValueCollection();

                // for each parameter - assign the th value of the parameter
                // as per the current currRecord number
                foreach (DASParamValue paramValue in parametersValueCollection)
                {
                    string paramValueString = string.Empty;

                    // check if the parameter is an Array
                    // or else take the parameter value as it is
                    var value = paramValue.Value as object[];
                    if (value != null)
                    {
                        // Arrays shorter than the longest one give an empty string for the rows
                        // they lack. For example, with arrays of 3 and 2 values, row 2 gets "" for
                        // the shorter one.
                        if (currRecord < value.Count())
                        {
                            paramValueString = Convert.ToString(value[currRecord], CultureInfo.InvariantCulture);
                        }
                    }
                    else
                    {
                        // Scalar parameters repeat the same value on every row.
                        paramValueString = Convert.ToString(paramValue.Value, CultureInfo.InvariantCulture);
                    }

                    // add the single value parameter to the parameter value collection
                    newparamValueCollection.Add(new DASParamValue(paramValue.Name, paramValue.Type, paramValueString));

                    if (DasHelper.IsParameterString(paramValue.Type))
                    {
                        // if the parameter is string then the query can have 'like' related queries
                        // where a column name can be parameterized
                        // like wise WHERE (LIKE '%param%')
                        // like wise WHERE BEINS WITH (LIKE 'sss%')
                        // like wise WHERE ENDS WITH (LIKE '%ttt')
                        // in this case we need to do three different things
                        AddNewParameterForLikeOperator(stringBuilderQuery, paramValue, paramValueString, columnNameParameters);
                    }
                    else if (paramValue.Type != DASDataType.Boolean && !DasHelper.IsParameterNumeric(paramValue.Type)
                                && !DasHelper.IsParameterDateTime(paramValue.Type) && paramValue.Type != DASDataType.Binary
                                && paramValue.Type != DASDataType.Image && paramValue.Type != DASDataType.Timestamp
                                && paramValue.Type != DASDataType.UniqueIdentifier)
                    {
                        // Types outside string, boolean, numeric, date, binary, image, timestamp
                        // and uniqueidentifier are rejected before anything is run for this row.
                        throw ExceptionHandler.CreateUserException(ErrorCode.DasParmInvalidType, new UserException());
                    }
                }

                // add the new parameter... if the query contains like queries
                // so that those get carried along and gets added to the query
                newparamValueCollection.AddRange(columnNameParameters);

                // tooo bad we can not use variables as column names
                UpdateParameterNames(stringBuilderQuery, newparamValueCollection);

                // execute the sql in this row
                DasReader reader = new DasReader();
                // The result is the sum of affected rows across all executions of the statement.
                result += reader.ExecuteNonQuery(connectionString, stringBuilderQuery.ToString(), newparamValueCollection);
            }

            return result;
        }

        /// <summary>
        ///  return Assign To String Array.
        /// </summary>
        private List<string> AssignToStringArray(DASObjectCollection arrayListDataRecords, DASObjectType objectType)
        {
            var stringList = new List<string>();
            int i = 0;

            foreach (var dataRecord in arrayListDataRecords)
            {
                if (dataRecord is DbDataRecord)
                {
                    IDataRecord dataRecordItem = (IDataRecord)dataRecord;
                    if (objectType == DASObjectType.View)
                    {
                        // View names are cut at the first ';'. A name that starts with ';' is kept
                        // whole because index 0 is excluded.
                        int index = dataRecordItem[0].ToString().IndexOf(';');
                        if (index > 0)
                        {
                            stringList.Add(dataRecordItem[0].ToString().Substring(0, index));
                        }
                        else
                        {
                            stringList.Add(dataRecordItem[0].ToString());
                        }
                    }
                    else
                    {
                        stringList.Add(dataRecordItem[0].ToString());
                    }

                    ++i;
                }
                else
                {
                    var name = dataRecord.Name;
                    if (objectType == DASObjectType.View)
                    {
                        int index = name.IndexOf(';');
                        if (index > 0)
                        {
                            stringList.Add(name.Substring(0, index));
                        }
                        else
                        {
                            stringList.Add(name);
                        }
                    }
                    else
                    {
                        stringList.Add(name);
                    }

                    ++i;
                }
            }

            return stringList;
        }

        /// <summary>
        /// To Parse Sql dasXml and get the actual SQL.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        private string ParseSqlXml(string sqlXml, ref bool returnsMultipleRows, ref string connectionString, ref DASParamValueCollection inputParamValueCollection)
        {
            string sqlString = string.Empty;
            returnsMultipleRows = false;

            XmlDocument xmlDoc = XmlHelper.GetXmlDocument(sqlXml);
            connectionString = this.GetConnectionStringFromSqlXml(xmlDoc, inputParamValueCollection);

            // Get the parameters tags
            var nodeList = xmlDoc.GetElementsByTagName("sql");

            // Only the first sql element is used. Its absence is an error.
            if (nodeList.Count > 0)
            {
                sqlString = nodeList[0].InnerText;
            }
            else
            {
                // no parse statementfound
                throw ExceptionHandler.CreateUserException(ErrorCode.DasSqlNoStatement, new UserException());
            }

            nodeList = xmlDoc.GetElementsByTagName("queryreturnsmultiplerows");
            if (nodeList.Count > 0)
            {
                // Any text other than "0", including "false", counts as true.
                returnsMultipleRows = nodeList[0].InnerText.Trim() == "0" ? false : true;
            }

            // Inline parameters are appended to the caller's collection, which is passed by
            // reference and is therefore changed by this call.
            inputParamValueCollection.AddRange(this.GetInlineParameters(xmlDoc));

            return sqlString;
        }

        /// <summary>
        /// Gets the inline parameters from the XML
        /// </summary>
        /// <param name="xmlDoc">xml document</param>
        /// <returns>Dasparametervalue colleciton of dasparamname," " value</returns>
        private DASParamValueCollection GetInlineParameters(XmlDocument xmlDoc)
        {
            var inputParams = new DASParamValueCollection();
            // Only parameters directly under datamanipulationstmt/parameters are read.
            var parameters = xmlDoc.SelectNodes("//datamanipulationstmt/parameters/parameter");

            foreach (XmlNode xmlParameter in parameters)
            {
                XmlNode parameterName = xmlParameter.SelectSingleNode("name");
                // Only parameters whose name has the inline prefix are taken. Each needs type and
                // inlinevalue elements, and the type text must be a DASDataType name.
                if (parameterName.InnerText.StartsWith("inlinevalue_c9e68143c4564ab88930cece184181bb_", StringComparison.Ordinal))
                {
                    inputParams.Add(new DASParamValue(parameterName.InnerText, (DASDataType)Enum.Parse(typeof(DASDataType), xmlParameter.SelectSingleNode("type").InnerText), xmlParameter.SelectSingleNode("inlinevalue").InnerText));
                }
            }

            return inputParams;
        }

        /// <summary>
        ///  To Parse Sql dasXml and get the actual SQL.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return more than one return types")]
        private string ParseSqlXml(string sqlXml, ref bool returnsMultipleRows, ref bool isMultipleRowsUpdate, ref bool isMultipleRowsInsert, ref string connectionString, ref DASParamValueCollection inputParams)
        {
            string sqlString = string.Empty;
            returnsMultipleRows = false;

            XmlDocument xmlDoc = XmlHelper.GetXmlDocument(sqlXml);
            inputParams = inputParams ?? new DASParamValueCollection();
            connectionString = GetConnectionStringFromSqlXml(xmlDoc, inputParams);

            // Get the parameters tags
            XmlNodeList nodeList = xmlDoc.GetElementsByTagName("sql");

            if (nodeList.Count > 0)
            {
                sqlString = nodeList[0].InnerText;
            }
            else
            {
                // no parse statementfound
                throw ExceptionHandler.CreateUserException(ErrorCode.DasSqlNoStatement, new UserException());
            }

            nodeList = xmlDoc.GetElementsByTagName("queryreturnsmultiplerows");
            if (nodeList.Count > 0)
            {
                returnsMultipleRows = nodeList[0].InnerText.Trim() == "0" ? false : true;
            }

            nodeList = xmlDoc.GetElementsByTagName("querydoesmultipleupdate");
            if (nodeList.Count > 0)
            {
                isMultipleRowsUpdate = nodeList[0].InnerText.Trim() == "0" ? false : true;
            }

            nodeList = xmlDoc.GetElementsByTagName("querydoesmultipleinsert");
            if (nodeList.Count > 0)
            {
                isMultipleRowsInsert = nodeList[0].InnerText.Trim() == "0" ? false : true;
            }

            inputParams.AddRange(this.GetInlineParameters(xmlDoc));

            return sqlString;
        }

        /// <summary>
        ///  To Process and pass the parameter as Xml variable.
        /// </summary>
        private string ProcessDASParameters(string sqlStatement, DASParamValueCollection parameterValueCollection)
        {
            StringBuilder stringBuilderQueryGeneratedString = new StringBuilder(sqlStatement);

            // Because of this condition <LIKE '%[@Parameter_Name]%'
            // we need to add new parameters to start with like '%' and ends with like '%'
            // these parameters needs to be added as string type and thow their value needs to be with previous params
            DASParamValueCollection newParams = new DASParamValueCollection();

            foreach (DASParamValue paramValue in parameterValueCollection)
            {
                string strParamValue = Convert.ToString(paramValue.Value, CultureInfo.InvariantCulture);
                if (DasHelper.IsParameterString(paramValue.Type))
                {
                    // for String type, put the data into single quote
                    // If the value is null, then put the word 'NULL' instead.
                    // and do not put the string value into Single quote.
                    if (paramValue.Value == null)
                    {
                        // A null string is written into the statement as the word NULL. The
                        // placeholder disappears, so the parameter is later dropped from the
                        // collection.
                        stringBuilderQueryGeneratedString.Replace("[@" + paramValue.Name + "]", "NULL");
                    }
                    else
                    {
                        AddNewParameterForLikeOperator(stringBuilderQueryGeneratedString, paramValue, strParamValue, newParams);
                    }
                }
                else if (paramValue.Type == DASDataType.Boolean)
                {
                    // Booleans are only validated. The placeholder stays and is sent as a
                    // parameter.
                    ValidationHelper.ValidateBooleanValue(strParamValue);
                }
                else if (DasHelper.IsParameterDateTime(paramValue.Type))
                {
                    if (!string.IsNullOrEmpty(strParamValue))
                    {
                        ValidationHelper.ValidateDateValue(strParamValue);
                    }
                    else
                    {
                        // An empty date, and below an empty number, is also inlined as NULL rather
                        // than sent as a parameter.
                        stringBuilderQueryGeneratedString.Replace("[@" + paramValue.Name + "]", "NULL");
                    }
                }
                else if (DasHelper.IsParameterNumeric(paramValue.Type))
                {
                    if (string.IsNullOrEmpty(strParamValue))
                    {
                        stringBuilderQueryGeneratedString.Replace("[@" + paramValue.Name + "]", "NULL");
                    }
                    else
                    {
                        ValidationHelper.ValidateNumericValue(strParamValue);
                    }
                }
                else if (paramValue.Type == DASDataType.Binary || paramValue.Type == DASDataType.Image || paramValue.Type == DASDataType.Timestamp)
                {
                    if (paramValue.Value != null)
                    {
                        ValidationHelper.ValidateBinaryValue(strParamValue);
                    }
                    else
                    {
                        stringBuilderQueryGeneratedString.Replace("[@" + paramValue.Name + "]", "NULL");
                    }
                }
                else if (paramValue.Type == DASDataType.UniqueIdentifier)
                {
                    if (paramValue.Value != null)
                    {
                        ValidationHelper.ValidateGUIDValue(strParamValue);
                    }
                    else
                    {
                        stringBuilderQueryGeneratedString.Replace("[@" + paramValue.Name + "]", "NULL");
                    }
                }
                else
                {
                    // Any other type stops processing of the whole statement.
                    throw ExceptionHandler.CreateUserException(ErrorCode.DasParmInvalidType, new UserException());
                }
            }

            // add the new parameter if any exists in the query
            parameterValueCollection.AddRange(newParams);

            // to replace the paramter with which commands to send into the query
            this.UpdateParameterNames(stringBuilderQueryGeneratedString, parameterValueCollection);

            return stringBuilderQueryGeneratedString.ToString();
        }

        private void AddNewParameterForLikeOperator(StringBuilder sqlStatement, DASParamValue parameter, string paramValue, DASParamValueCollection newParams)
        {
            // [begins_operator] - Not to be used by user - very unlikely any column will start with begins_operator
            // and only set withing the method
            // if the statement has LIKE '%[[@Parameter]]%'
            // we need to add new parameter with name operator_[[@Parameter]]
            // wiith type string

            string searchKeyword = "LIKE '%[@" + parameter.Name + "]%'";
            // Only these exact texts are matched, with a single space after LIKE and single
            // quotes. Other spellings keep the original placeholder.
            if (sqlStatement.ToString().Contains(searchKeyword))
            {
                // A string compared with LIKE '%[@p]%' becomes a separate parameter whose value
                // carries the wildcards. For example, the value abc is sent as "%abc%", so the
                // quotes around the placeholder are no longer needed.
                sqlStatement.Replace(searchKeyword, "LIKE [@contains_operator_" + parameter.Name + "]");
                newParams.Add(new DASParamValue("contains_operator_" + parameter.Name, parameter.Type, "%" + paramValue + "%"));
            }

            // if the statement has LIKE '%[[@Parameter]]'
            searchKeyword = "LIKE '%[@" + parameter.Name + "]'";
            if (sqlStatement.ToString().Contains(searchKeyword))
            {
                sqlStatement.Replace(searchKeyword, "LIKE [@ends_operator_" + parameter.Name + "]");
                // For an ends-with pattern, the value abc is sent as "%abc".
                newParams.Add(new DASParamValue("ends_operator_" + parameter.Name, parameter.Type, "%" + paramValue));
            }

            // if the statement has LIKE '[[@Parameter]]%'
            searchKeyword = "LIKE '[@" + parameter.Name + "]%'";
            if (sqlStatement.ToString().Contains(searchKeyword))
            {
                sqlStatement.Replace(searchKeyword, "LIKE [@begins_operator_" + parameter.Name + "]");
                // For a begins-with pattern, the value abc is sent as "abc%".
                newParams.Add(new DASParamValue("begins_operator_" + parameter.Name, parameter.Type, paramValue + "%"));
            }
        }

        private void UpdateParameterNames(StringBuilder stringBuilderQuery, DASParamValueCollection parameterValueCollection)
        {
            // Numbering restarts at zero on each call, so generated names are unique within one
            // statement only.
            int i = 0;
            foreach (DASParamValue paramValue in parameterValueCollection)
            {
                // Inline parameters keep their names. Every other parameter gets a generated name
                // numbered in collection order, so the first two become "var_..._0_" and
                // "var_..._1_". The counter advances only for renamed parameters.
                string name = paramValue.Name.Contains("inlinevalue_c9e68143c4564ab88930cece184181bb_") ? paramValue.Name : string.Format(CultureInfo.InvariantCulture, "var_c9e68143c4564ab88930cece184181bb_{0}_", i++);
                // The placeholder must be replaced before the name is reassigned on the next line,
                // because the search text is built from the old name.
                stringBuilderQuery.Replace("[@" + paramValue.Name + "]", "@" + name);
                // The new name is written back into the collection so the sent parameter matches
                // the "@name" now in the statement.
                paramValue.Name = name;
            }

            // Drops every parameter whose "@name" no longer appears in the statement, so that only
            // referenced values are sent. This covers placeholders already replaced with NULL and
            // LIKE values whose original placeholder was rewritten. The trailing underscore in the
            // generated names keeps the check from confusing "var_..._1_" with "var_..._10_".
            parameterValueCollection.RemoveAll((x) => stringBuilderQuery.ToString().Contains("@" + x.Name) == false);
        }

        /// <summary>
        ///  To Parse Sql dasXml and get the actual SQL.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        private string ParseSPXml(string storedprocXml, ref string procedureName, ref string parametersXml, ref string connectionString, DASParamValueCollection inputParams)
        {
            string storedProcXml = string.Empty;
            XmlDocument xmlDocument = XmlHelper.GetXmlDocument(storedprocXml);
            connectionString = this.GetConnectionStringFromSqlXml(xmlDocument, inputParams);

            // Get the tags
            XmlNodeList nodeList = xmlDocument.GetElementsByTagName("procedurename");
            // A missing procedurename element is reported as missing parameters.
            if (nodeList.Count > 0 && nodeList[0].InnerText != null)
            {
                procedureName = nodeList[0].InnerText;
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DasSqlParametersMissing, new UserException());
            }

            // When the procedureparameters element is absent, an empty string is returned as the
            // procedure XML.
            XmlNode storedProcParamNode = xmlDocument.SelectSingleNode("//datamanipulationstmt/storedprocedure/procedureparameters");
            if (storedProcParamNode != null)
            {
                storedProcXml = storedProcParamNode.OuterXml;
            }

            storedProcParamNode = xmlDocument.SelectSingleNode("//datamanipulationstmt/parameters");
            if (storedProcParamNode != null)
            {
                parametersXml = storedProcParamNode.OuterXml;
            }

            return storedProcXml;
        }

        /// <summary>
        ///  To Parse the procedure with parameters.
        /// </summary>
        private string ParseSPWithParameterValues(string procedureXml, DASParamValueCollection parameterValueCollection)
        {
            // Null is rejected here even though both callers already check it.
            ArgumentValidator.ValidateForNotNull("parameterValueCollection", parameterValueCollection);

            var spXmlBuilder = new StringBuilder();
            string paramValue = "<value />";
            spXmlBuilder.Append(procedureXml);
            foreach (DASParamValue parameterValue in parameterValueCollection)
            {
                // for null values
                if (parameterValue.Value == null)
                {
                    if (parameterValue.Type == DASDataType.String ||
                        parameterValue.Type == DASDataType.Text ||
                        parameterValue.Type == DASDataType.NText ||
                        parameterValue.Type == DASDataType.NVarChar ||
                        parameterValue.Type == DASDataType.Xml ||
                        parameterValue.Type == DASDataType.VarChar ||
                        parameterValue.Type == DASDataType.VarNumeric ||
                        parameterValue.Type == DASDataType.Binary ||
                        parameterValue.Type == DASDataType.Timestamp)
                    {
                        // For the listed text and binary types, a null value empties the whole
                        // <value> element. Other types with a null value fall through and are
                        // inserted as an empty string.
                        spXmlBuilder.Replace("<value>[@" + parameterValue.Name + "]</value>", paramValue);
                        continue;
                    }
                }

                // Values are encoded before they are placed in the procedure XML, so markup
                // characters in a value cannot change the XML structure.
                string parmeterActualValue = XmlEncode(Convert.ToString(parameterValue.Value, CultureInfo.InvariantCulture));

                // parameter values can only be injected directly whereas binary values are proned to creating sql injection
                if (parameterValue.Type == DASDataType.Binary ||
                    parameterValue.Type == DASDataType.Image ||
                    parameterValue.Type == DASDataType.Timestamp)
                {
                    ValidationHelper.ValidateBinaryValue(parmeterActualValue);

                    // even single quotes are escaped in encoding of the string
                    // we need to get rid of the '0x' from the parameter value if present
                    if (parmeterActualValue.Trim().StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                    {
                        // A leading "0x" is stripped, so the binary value is inserted as bare hex
                        // digits. For example, "0x1A2B" becomes "1A2B".
                        spXmlBuilder.Replace(
                        "[@" + parameterValue.Name + "]",
                        parmeterActualValue.Remove(0, 2));
                    }
                    else
                    {
                        spXmlBuilder.Replace(
                        "[@" + parameterValue.Name + "]",
                        parmeterActualValue.Trim());
                    }
                }
                else
                {
                    spXmlBuilder.Replace(
                        "[@" + parameterValue.Name + "]",
                        parmeterActualValue);
                }
            }

            return spXmlBuilder.ToString();
        }

        /// <summary>
        ///  to Parse DasXml and return Enum DASOperationType.
        /// </summary>
        private DASOperationType ParseDasXml(string dasXml)
        {
            XmlDocument xmlDocument = XmlHelper.GetXmlDocument(dasXml);
            XmlNodeList nodeList = xmlDocument.GetElementsByTagName("sqloperationtype");

            DASOperationType operationType;
            if (nodeList.Count > 0)
            {
                // The operation type must be the integer value of DASOperationType. Non-numeric
                // text makes int.Parse throw.
                operationType = (DASOperationType)int.Parse(nodeList[0].InnerText, CultureInfo.InvariantCulture);
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DasInitializeNoSqlOperationType, new UserException());
            }

            return operationType;
        }

        private string XmlEncode(string value)
        {
            StringBuilder encoder = new StringBuilder();
            encoder.Append(value);
            // "&" must be replaced first, or the entities added by the later replacements would be
            // encoded a second time.
            return encoder.Replace("&", "&amp;")
                .Replace("<", "&lt;")
                .Replace(">", "&gt;")
                .Replace("\"", "&quot;")
                .Replace("'", "&apos;")
                .ToString();
        }

        /// <summary>
        /// Gets the ConnectionString From SQL XML.
        /// </summary>
        /// <param name="sqlXmlDoc">The SQL XML document.</param>
        /// <param name="inputParams">The input parameters.</param>
        /// <returns>
        /// connection string for the das object.
        /// </returns>
        private string GetConnectionStringFromSqlXml(XmlDocument sqlXmlDoc, DASParamValueCollection inputParams)
        {
            var connectionString = string.Empty;
            bool isconnectionfound = false;

            // 1.) check the external Storage setting to determine how we are going to retrieve the connectionString.
            XmlNodeList nodeList = sqlXmlDoc.GetElementsByTagName(ExternalStorage);
            // The connection string is resolved in this order: secure storage, then a workflow
            // variable, then raw text in the XML. The first source that matches wins. A
            // non-numeric externalstorage value makes int.Parse throw.
            if (nodeList.Count > 0 && !string.IsNullOrEmpty(nodeList[0].InnerText) && int.Parse(nodeList[0].InnerText, CultureInfo.InvariantCulture) == 1)
            {
                // grab the connection secret
                nodeList = sqlXmlDoc.GetElementsByTagName(ConnectionSecret);
                // This assumes a connectionsecret element is present whenever externalstorage is
                // 1. An empty secret falls through to the next source.
                if (!string.IsNullOrEmpty(nodeList[0].InnerText))
                {
                    // Retrieve the value for the secure storage using the helper.
                    RetrieveSecureStorageHelper helper = new RetrieveSecureStorageHelper();

                    // Get the value from secure storage
                    connectionString = helper.GetSingleValueFromExternalStorage(nodeList[0].InnerText);

                    // We are not finished but setting this to true would prevent us from not finding it by default
                    isconnectionfound = true;
                }
            }

            // 2.) If above failed lets continue on
            if (!isconnectionfound)
            {
                nodeList = sqlXmlDoc.GetElementsByTagName(ConnectionStringVariable);
                if (nodeList.Count > 0)
                {
                    var connectionStringVarId = nodeList[0].InnerText;
                    // The variable is looked up by exact name among the parameters passed in.
                    // Inline parameters are added only after this lookup in ParseSqlXml, so they
                    // cannot supply the connection.
                    var parmVal = inputParams.FirstOrDefault(x => x.Name == connectionStringVarId);
                    if (parmVal != null)
                    {
                        isconnectionfound = true;
                        connectionString = Convert.ToString(parmVal.Value, CultureInfo.InvariantCulture);
                    }
                }
            }

            // 3,) If above failed lets continue on, find it as raw xml.  For Backwards compatibility
            if (!isconnectionfound)
            {
                // An empty connectionstring element still counts as found and returns an empty
                // string.
                nodeList = sqlXmlDoc.GetElementsByTagName(ConnectionString);
                if (nodeList.Count > 0)
                {
                    isconnectionfound = true;
                    connectionString = nodeList[0].InnerText;
                }
            }

            // 4.) if all else fails throw an exception.
            if (!isconnectionfound)
            {
                // The error is raised only when none of the three sources is present.
                throw ExceptionHandler.CreateUserException(ErrorCode.DASConnectionStringNotFoundInitializing, new UserException(connectionString));
            }

            return connectionString;
        }
        #endregion
    }
    #endregion
}
