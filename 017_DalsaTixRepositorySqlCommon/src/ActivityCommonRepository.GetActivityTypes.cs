//------------------------------------------------------------------------------
// <TITLE> ActivityCommonRepository.cs </TITLE>
// <SUMMARY>
// This class handles the Activity details for all Activity types
// </SUMMARY>
//----------------------------------------------------------------------------
#define CODE_ANALYSIS

namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Xml;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Diagnostics.CodeAnalysis;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Interfaces.Repository;

    /// <summary>
    /// <para> ActivityCommonRepository Class Description</para>
    /// <para>This class handles the Activity details for all Activity types</para>
    /// </summary>
    public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
    {
        #region IActivityRepository Members

        /// <summary>
        /// Gets the CSharp Script Activity
        /// </summary>
        public void GetCSharpScriptActivity(CSharpScriptActivity scriptActivity)
        {
            // Fills the passed-in activity in place instead of returning a new one. The second
            // check reads scriptActivity.Process, so a null Process throws a
            // NullReferenceException before the validator can report it.
            ArgumentValidator.ValidateForNotNull("CSharpScriptActivity", scriptActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", scriptActivity.Process.Identity);

            // Only DbException is caught. That covers the query below and the
            // GetStandardActivityVariables call at the end. Exceptions from the Convert calls are
            // not DbExceptions, so they pass through unchanged.
            try
            {
                ProcessIdentity processIdentity = scriptActivity.Process.Identity;

                // The accessor is local to this call and is built from MainDBConnectionString with
                // the SQL Server type. Every loader in this file that runs its own query follows
                // the same pattern.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The C# and VB.NET loaders run this same text against NET_SCRIPT_ACTIVITY_DETAIL.
                // A row is identified by process id, version, node id and activity name, and the
                // LANG value bound below decides which language's row is returned.
                string sqlCommand = @"
										SELECT SCRIPT, START_METHOD, CLASS_NAMESPACE
										FROM NET_SCRIPT_ACTIVITY_DETAIL 
										WHERE VERSION = @Version AND 
										NODE_ID = @NodeId AND 
										ACTIVITY_NAME = @ActivityName AND 
										LANG = @Language AND 
										PROCESS_ID = @ProcessId";

                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sqlCommand);
                // The process id string is converted to bytes for the binary PROCESS_ID column.
                // The version and node id are converted the same way in every query in this file.
                dbAccessor.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(cmd, "@Version", DbType.Decimal, Convert.ToDouble(processIdentity.Version));
                dbAccessor.AddInParameter(cmd, "@NodeId", DbType.Int32, Convert.ToInt32(scriptActivity.Identity.Id));
                dbAccessor.AddInParameter(cmd, "@ActivityName", DbType.String, scriptActivity.Identity.Name);
                // The enum member is cast to short for the Int16 LANG column. This is the only
                // binding that differs from GetVBDotNetScriptActivity.
                dbAccessor.AddInParameter(cmd, "@Language", DbType.Int16, (short)ScriptActivityLanguageType.CSharp);

                // The reader is disposed when this block ends, so it is already closed when the
                // variable loader runs.
                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(cmd))
                {
                    // If no row matches, Script, StartMethod and ClassNamespace keep whatever
                    // values they had. If several rows match, each row overwrites the previous
                    // one, so the last row read wins.
                    while (dataReader.Read())
                    {
                        // Convert.ToString returns an empty string for null or DBNull, so Trim
                        // does not throw when a column is empty.
                        scriptActivity.Script = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        scriptActivity.StartMethod = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        scriptActivity.ClassNamespace = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                    }
                }

                // Script, ordinary, capture and design activities load their variables through
                // this standard loader. It runs only after the detail row has been read and the
                // reader closed.
                this.GetStandardActivityVariables(processIdentity, scriptActivity);
            }
            catch (DbException exception)
            {
                // The database error is kept as the inner exception of a system exception that
                // carries ErrorCode.DbInteractionFailure.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbInteractionFailure, exception);
            }
        }

        /// <summary>
        /// Gets the VBDotNet Script Activity
        /// </summary>
        public void GetVBDotNetScriptActivity(VBDotNetScriptActivity scriptActivity)
        {
            // Follows GetCSharpScriptActivity step for step. The two differ only in the LANG value
            // bound to the query.
            ArgumentValidator.ValidateForNotNull("VBDotNetScriptActivity", scriptActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", scriptActivity.Process.Identity);

            try
            {
                ProcessIdentity processIdentity = scriptActivity.Process.Identity;

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                string sqlCommand = @"
										SELECT SCRIPT, START_METHOD, CLASS_NAMESPACE
										FROM NET_SCRIPT_ACTIVITY_DETAIL 
										WHERE VERSION = @Version AND 
										NODE_ID = @NodeId AND 
										ACTIVITY_NAME = @ActivityName AND 
										LANG = @Language AND 
										PROCESS_ID = @ProcessId";

                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(cmd, "@Version", DbType.Decimal, Convert.ToDouble(processIdentity.Version));
                dbAccessor.AddInParameter(cmd, "@NodeId", DbType.Int32, Convert.ToInt32(scriptActivity.Identity.Id));
                dbAccessor.AddInParameter(cmd, "@ActivityName", DbType.String, scriptActivity.Identity.Name);
                // VBNet selects the VB.NET rows of the table shared with the C# loader. The rest
                // of the key is the same as the C# query.
                dbAccessor.AddInParameter(cmd, "@Language", DbType.Int16, (short)ScriptActivityLanguageType.VBNet);

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(cmd))
                {
                    // As in the C# loader, no match leaves the fields unchanged and several
                    // matches leave the last row's values.
                    while (dataReader.Read())
                    {
                        scriptActivity.Script = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        scriptActivity.StartMethod = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        scriptActivity.ClassNamespace = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                    }
                }

                // Loads variables through the same standard loader as the C# script activity,
                // after the reader has been disposed.
                this.GetStandardActivityVariables(processIdentity, scriptActivity);
            }
            catch (DbException exception)
            {
                // Wrapped in the same way as the other loaders, with
                // ErrorCode.DbInteractionFailure.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbInteractionFailure, exception);
            }
        }

        /// <summary>
        /// Gets the Data Access Activity Details
        /// </summary>
        public void GetDataAccessActivity(DataAccessActivity dataAccessActivity)
        {
            ArgumentValidator.ValidateForNotNull("VBDotNetScriptActivity", dataAccessActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", dataAccessActivity.Process.Identity);

            try
            {
                ProcessIdentity processIdentity = dataAccessActivity.Process.Identity;

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // DAS_ACTIVITY_DETAILS is filtered by process id, version and node id only. The
                // activity name is not part of this key, so it is never bound.
                string sqlCommand = @"
										SELECT DAS_QUERY_STMT, DAS_ACTION_TYPE
										FROM DAS_ACTIVITY_DETAILS
										WHERE PROCESS_ID = @ProcessId AND
										VERSION = @Version AND 
										NODE_ID = @NodeId";

                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(cmd, "@Version", DbType.Decimal, Convert.ToDouble(processIdentity.Version));
                dbAccessor.AddInParameter(cmd, "@NodeId", DbType.Int32, Convert.ToInt32(dataAccessActivity.Identity.Id));

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(cmd))
                {
                    while (dataReader.Read())
                    {
                        dataAccessActivity.QueryStatement = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        // Convert.ToInt16 throws on DBNull, so DAS_ACTION_TYPE must hold a value
                        // for any row that matches. That cast exception is not a DbException and
                        // reaches the caller unwrapped.
                        dataAccessActivity.ActionType = Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }
                // Data access, web service and .NET activities use GetNonStandardActivityVariables
                // instead of the standard loader.
                this.GetNonStandardActivityVariables(processIdentity, dataAccessActivity);
            }
            catch (DbException exception)
            {
                // Only DbException reaches this handler. The conversion errors described above do
                // not.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbInteractionFailure, exception);
            }
        }

        /// <summary>
        /// Gets the WebService Activity
        /// </summary>
        public void GetWebServiceActivity(WebServiceActivity webServiceActivity)
        {
            ArgumentValidator.ValidateForNotNull("WebServiceActivity", webServiceActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", webServiceActivity.Process.Identity);

            try
            {
                ProcessIdentity processIdentity = webServiceActivity.Process.Identity;

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The inner join matches on the web service name and supplies CATEGORY_ID. A
                // detail row whose WEBSERVICE_NAME has no WEBSERVICE row is dropped, and the
                // activity is then left unfilled.
                string sqlCommand = @"SELECT WEBSERVICE_ACTIVITY_DETAIL.ACTIVITY_NAME, WEBSERVICE_ACTIVITY_DETAIL.WEBSERVICE_NAME, WEBSERVICE_ACTIVITY_DETAIL.WEBSERVICE_ID, 
										WEBSERVICE_ACTIVITY_DETAIL.CLASS_NAME, WEBSERVICE_ACTIVITY_DETAIL.METHOD_NAME, 
										WEBSERVICE_ACTIVITY_DETAIL.DUPLICATE_METHOD_NO, WEBSERVICE_ACTIVITY_DETAIL.PARAMS_MAPPING_XML,WEBSERVICE.CATEGORY_ID
							FROM WEBSERVICE_ACTIVITY_DETAIL 
                            INNER JOIN WEBSERVICE ON WEBSERVICE.NAME=WEBSERVICE_ACTIVITY_DETAIL.WEBSERVICE_NAME 
							WHERE WEBSERVICE_ACTIVITY_DETAIL.PROCESS_ID = @ProcessId AND WEBSERVICE_ACTIVITY_DETAIL.VERSION = @Version AND WEBSERVICE_ACTIVITY_DETAIL.NODE_ID = @NodeId";

                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(cmd, "@Version", DbType.Decimal, Convert.ToDouble(processIdentity.Version));
                dbAccessor.AddInParameter(cmd, "@NodeId", DbType.Int32, Convert.ToInt32(webServiceActivity.Identity.Id));

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(cmd))
                {
                    while (dataReader.Read())
                    {
                        // Replaces the caller's activity name with the stored ACTIVITY_NAME. The
                        // query filters on node id, not on name.
                        webServiceActivity.Identity.Name = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        webServiceActivity.WebServiceActivitySummary.WebServiceName = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        // The binary WEBSERVICE_ID is cast directly to byte[] and turned back into
                        // the string form that ids take elsewhere in this file, the reverse of
                        // ConvertStringToByte.
                        webServiceActivity.WebServiceActivitySummary.WebServiceId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(2));
                        webServiceActivity.WebServiceActivitySummary.ClassName = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        webServiceActivity.WebServiceActivitySummary.MethodName = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        // DuplicateMethodNo is read as Int16 with no null check, so
                        // DUPLICATE_METHOD_NO must hold a value.
                        webServiceActivity.WebServiceActivitySummary.DuplicateMethodNo = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);

                        // PARAMS_MAPPING_XML is the only guarded column in this row. When it is
                        // NULL, any earlier ParamsMappingXML is kept.
                        if (!dataReader.IsDBNull(6))
                        {
                            webServiceActivity.WebServiceActivitySummary.ParamsMappingXML = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        }
                        //Category Id for webServiceActivity
                        webServiceActivity.WebServiceActivitySummary.WebServiceCatId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(7));
                    }
                }
                // Runs after the summary is filled and the reader disposed. It uses the
                // non-standard path shared with data access and .NET activities.
                this.GetNonStandardActivityVariables(processIdentity, webServiceActivity);
            }
            catch (DbException exception)
            {
                // Wrapped like the other loaders, with ErrorCode.DbInteractionFailure.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbInteractionFailure, exception);
            }
        }

        /// <summary>
        /// Gets the DotNet Activity
        /// </summary>
        public void GetDotNetActivity(DotNetActivity dotNetActivity)
        {
            ArgumentValidator.ValidateForNotNull("DotNetActivity", dotNetActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", dotNetActivity.Process.Identity);

            try
            {
                ProcessIdentity processIdentity = dotNetActivity.Process.Identity;

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Unlike the data access and web service queries, this one also filters on
                // activity name. The key is process id, version, node id and name.
                string sqlCommand = @"
									SELECT	ASSEMBLY_ID, ASSEMBLY_LOAD_TYPE, ASSEMBLY_NAME,
										CLASS_NAME, METHOD_NAME, DUPLICATE_METHOD_NO, 
										NO_OF_PARAMS,PARAMS_MAPPING_XML, ASSEMBLY_DOTNET_VERSION
										FROM DOTNET_ACTIVITY_DETAIL
										WHERE 
										PROCESS_ID = @ProcessId AND
										VERSION = @Version AND 
										NODE_ID = @NodeId AND 
										ACTIVITY_NAME = @ActivityName";

                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(cmd, "@Version", DbType.Decimal, Convert.ToDouble(processIdentity.Version));
                dbAccessor.AddInParameter(cmd, "@NodeId", DbType.Int32, Convert.ToInt32(dotNetActivity.Identity.Id));
                // The name comes from the caller's identity as is. A name that differs from the
                // stored one returns no row and leaves every field unchanged.
                dbAccessor.AddInParameter(cmd, "@ActivityName", DbType.String, dotNetActivity.Identity.Name);

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(cmd))
                {
                    while (dataReader.Read())
                    {
                        dotNetActivity.AssemblyId = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        // ASSEMBLY_LOAD_TYPE and DUPLICATE_METHOD_NO are read as Int16 with no
                        // null check, so both must hold values.
                        dotNetActivity.AssemblyLoadType = Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        dotNetActivity.AssemblyName = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        dotNetActivity.ClassName = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        dotNetActivity.MethodName = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        dotNetActivity.DuplicateMethodNo = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // Index 7 is PARAMS_MAPPING_XML and index 8 is ASSEMBLY_DOTNET_VERSION.
                        // Both are optional, and a NULL keeps the existing property value.
                        if (!dataReader.IsDBNull(7))
                        {
                            dotNetActivity.ParamsMappingXML = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            // Read with the invariant culture, so the decimal separator does not
                            // depend on the thread's culture.
                            dotNetActivity.AssemblyDotNetVersion = Convert.ToDecimal(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        }
                    }
                }
                // Uses the non-standard variable loader, after the reader has been disposed.
                this.GetNonStandardActivityVariables(processIdentity, dotNetActivity);
            }
            catch (DbException exception)
            {
                // Wrapped like the other loaders, with ErrorCode.DbInteractionFailure.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbInteractionFailure, exception);
            }
        }

        /// <summary>
        /// Gets the Ordinary Activity
        /// </summary>
        public void GetOrdinaryActivity(OrdinaryActivity ordinaryActivity)
        {
            // An ordinary activity has no detail table, so only the standard variable loader runs.
            ArgumentValidator.ValidateForNotNull("OrdinaryActivity", ordinaryActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", ordinaryActivity.Process.Identity);

            // There is no try block here. A DbException from the loader reaches the caller as
            // raised instead of being wrapped with DbInteractionFailure.
            this.GetStandardActivityVariables(ordinaryActivity.Process.Identity, ordinaryActivity);
        }

        /// <summary>
        /// Gets the Capture Activity
        /// </summary>
        public void GetCaptureActivity(ActivityNode captureActivity)
        {
            // Takes any ActivityNode and validates only the node itself. Process.Identity is read
            // without its own check.
            ArgumentValidator.ValidateForNotNull("captureActivity", captureActivity);

            // Like the ordinary activity: only standard variables are loaded, and no try block
            // wraps database errors.
            this.GetStandardActivityVariables(captureActivity.Process.Identity, captureActivity);
        }

        /// <summary>
        /// Returns the Xml Activity Object instance and loads it with associated information
        /// </summary>
        public void GetXmlActivity(XmlActivity xmlActivity, bool getRuntimeData)
        {
            // getRuntimeData only decides whether expression variable details are fetched
            // afterwards; the detail row is always queried. This loader calls neither variable
            // loader.
            ArgumentValidator.ValidateForNotNull("XmlActivity", xmlActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", xmlActivity.Process.Identity);

            try
            {
                ProcessIdentity processIdentity = xmlActivity.Process.Identity;

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Columns do not map by name: ACTION_ON fills ValueType, NODE_TEXT fills
                // ExpressionText, NAME fills ValueName, XML_TEXT fills SourcePath, and NAMESPACE
                // fills NamespaceBindings.
                string sqlCommand = @"
									SELECT ACTION_TYPE, ACTION_ON, XML_VAR_ID,
									NODE_VAR_ID, VALUE_VAR_ID, EXPRESSION_TYPE,
									USE_SCHEMA, SCHEMA_VAR_ID, SCHEMA_TEXT, NODE_TEXT, NAME,
									XML_TEXT, VALUE_TEXT, NAMESPACE
									FROM XML_ACTIVITY_DETAILS
									WHERE PROCESS_ID = @ProcessId AND 
									VERSION = @Version AND 
									NODE_ID = @NodeId";

                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(cmd, "@Version", DbType.Decimal, Convert.ToDouble(processIdentity.Version));
                dbAccessor.AddInParameter(cmd, "@NodeId", DbType.Int32, Convert.ToInt32(xmlActivity.Identity.Id));

                // Records whether any row matched. The runtime lookup below is skipped when the
                // activity has no stored detail.
                bool recordExists = false;
                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(cmd))
                {
                    while (dataReader.Read())
                    {
                        // ACTION_TYPE and ACTION_ON are read without null checks, so both must
                        // hold values in every matching row.
                        xmlActivity.ActionType = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        xmlActivity.ValueType = Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        if (!dataReader.IsDBNull(2))
                        {
                            // Each variable column stores an id and then resolves a display name
                            // for the same process. These lookups run while this reader is still
                            // open.
                            xmlActivity.ExplicitExpression.SourceVariable.Id = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                            xmlActivity.ExplicitExpression.SourceVariable.DisplayName = this.GetDisplayName(xmlActivity.ExplicitExpression.SourceVariable.Id, processIdentity, null);
                        }

                        if (!dataReader.IsDBNull(3))
                        {
                            // NODE_VAR_ID fills the expression variable, and its id later decides
                            // whether runtime details are loaded.
                            xmlActivity.ExpressionVariable.Id = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                            xmlActivity.ExpressionVariable.DisplayName = this.GetDisplayName(xmlActivity.ExpressionVariable.Id, processIdentity, null);
                        }

                        if (!dataReader.IsDBNull(4))
                        {
                            xmlActivity.ValueVariable.Id = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                            xmlActivity.ValueVariable.DisplayName = this.GetDisplayName(xmlActivity.ValueVariable.Id, processIdentity, null);
                        }

                        xmlActivity.ExplicitExpression.ExpressionType = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // USE_SCHEMA has no null check. Convert.ToBoolean throws on DBNull, so the
                        // column must hold a value.
                        xmlActivity.ExplicitExpression.UseSchema = Convert.ToBoolean(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);

                        if (!dataReader.IsDBNull(7))
                        {
                            xmlActivity.ExplicitExpression.SchemaVariable.Id = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                            xmlActivity.ExplicitExpression.SchemaVariable.DisplayName = this.GetDisplayName(xmlActivity.ExplicitExpression.SchemaVariable.Id, processIdentity, null);
                        }

                        // From here on, each text column is optional. A NULL keeps the existing
                        // property value instead of clearing it.
                        if (!dataReader.IsDBNull(8))
                        {
                            xmlActivity.ExplicitExpression.SchemaText = Convert.ToString(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!dataReader.IsDBNull(9))
                        {
                            xmlActivity.ExplicitExpression.ExpressionText = Convert.ToString(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!dataReader.IsDBNull(10))
                        {
                            xmlActivity.ValueName = Convert.ToString(dataReader.GetColumnValue(10), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!dataReader.IsDBNull(11))
                        {
                            xmlActivity.ExplicitExpression.SourcePath = Convert.ToString(dataReader.GetColumnValue(11), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!dataReader.IsDBNull(12))
                        {
                            xmlActivity.ValueText = Convert.ToString(dataReader.GetColumnValue(12), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!dataReader.IsDBNull(13))
                        {
                            xmlActivity.ExplicitExpression.NamespaceBindings = Convert.ToString(dataReader.GetColumnValue(13), CultureInfo.InvariantCulture).Trim();
                        }

                        // Set on every row read, so a single matching row is enough to allow the
                        // runtime lookup.
                        recordExists = true;
                    }

                    // Runs inside the using block, after the loop has used up the reader but
                    // before the reader is disposed. Both a matching row and getRuntimeData true
                    // are required.
                    if (recordExists && getRuntimeData)
                    {
                        // For example, with a matching row, getRuntimeData true and NODE_VAR_ID
                        // NULL, the id stays null or empty unless the caller set it earlier, so
                        // GetXmlExpressionVariableDetails is not called.
                        if (!String.IsNullOrEmpty(xmlActivity.ExpressionVariable.Id))
                        {
                            this.GetXmlExpressionVariableDetails(xmlActivity);
                        }
                    }
                }
            }
            catch (DbException exception)
            {
                // A DbException from GetDisplayName or GetXmlExpressionVariableDetails is also
                // wrapped here, because both calls are inside the try block.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbInteractionFailure, exception);
            }
        }

        /// <summary>
        /// Gets the design Activity
        /// </summary>
        public void GetDesignActivity(DesignActivity designActivity)
        {
            ArgumentValidator.ValidateForNotNull("DesignActivity", designActivity);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", designActivity.Process.Identity);

            try
            {
                ProcessIdentity processIdentity = designActivity.Process.Identity;

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Design info comes from the ACTIVITY table, keyed by process id, version and node
                // id, not from a per-type detail table.
                string sqlCommand = @"
									SELECT DESIGN_INFO
									FROM ACTIVITY
									WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND NODE_ID = @NodeId";

                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sqlCommand);
                dbAccessor.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(cmd, "@Version", DbType.Decimal, Convert.ToDouble(processIdentity.Version));
                dbAccessor.AddInParameter(cmd, "@NodeId", DbType.Int32, Convert.ToInt32(designActivity.Identity.Id));

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(cmd))
                {
                    while (dataReader.Read())
                    {
                        // There are two guards. A NULL column is skipped, and text that is empty
                        // after trimming is also skipped; in both cases DesignInfo is unchanged.
                        if (!dataReader.IsDBNull(0))
                        {
                            string designXml = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                            if (!string.IsNullOrEmpty(designXml))
                            {
                                // The stored text is XML-serialized. ConvertFromXml turns it back
                                // into an object of type string, and the cast relies on that.
                                designActivity.DesignInfo = (string)XmlConverter.ConvertFromXml(designXml, typeof(string));
                            }
                        }

                    }
                }

                // Design activities use the standard variable loader, which runs after the reader
                // has been disposed.
                this.GetStandardActivityVariables(processIdentity, designActivity);
            }
            catch (DbException exception)
            {
                // Wrapped like the other loaders, with ErrorCode.DbInteractionFailure.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbInteractionFailure, exception);
            }
        }

        #endregion
    }
}
