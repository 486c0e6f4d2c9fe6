/*
 * Answers read-only questions about workflow definitions: it lists a filtered set of .NET activity
 * details, looks up a static-data id, collects distinct process, version and node combinations
 * from finished job history, and checks whether a web service reference, a server variable or a
 * business rule is still referenced. Each method builds its own DatabaseAccessor from the
 * inherited connection string and database type, runs inline SQL, and maps the rows into model
 * objects. Binary identifiers move between string and byte form through BinaryConverter, both for
 * parameters and for results. Database exceptions are rethrown as system exceptions carrying
 * ErrorCode.DatabaseError, and no state is kept between calls.
 */
#region using

using System;
using System.Data.Common;
using System.Globalization;
using System.Xml;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;

#endregion using

namespace DalsaTix.Repository.SqlCommon
{
	#region Server

	/// <summary>
	/// A sql representation of a generic server repository gateway.
	/// </summary>
	public partial class ServerCommonRepository : BaseRepository, IServerRepository
	{
        /// <summary>
        /// Gets the list of Activity History Records to Update the Processed Flag to Y From N
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public IntegrationActivityDetailsCollection GetIntegrationDotNetActivitiesToUpdate()
        {
            // Created before the try so that a query with no matching rows still returns an empty
            // collection rather than null.
            IntegrationActivityDetailsCollection integrationActivityData = new IntegrationActivityDetailsCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                // Only reads rows and changes nothing. The filter keeps rows for one fixed
                // assembly name and a fixed set of class and method pairs: four methods on the
                // first class, one on the second and two on the third. WITH (NOLOCK) reads without
                // taking shared locks, so rows from uncommitted transactions can appear.
                string queryString = "	SELECT	ASSEMBLY_ID, ASSEMBLY_LOAD_TYPE, ASSEMBLY_NAME,\r\n" +
                                                 "CLASS_NAME, METHOD_NAME, DUPLICATE_METHOD_NO, NO_OF_PARAMS,PARAMS_MAPPING_XML, NODE_ID, " +
                                                " PROCESS_ID,VERSION FROM DOTNET_ACTIVITY_DETAIL WITH (NOLOCK) WHERE " +
                                                "ASSEMBLY_NAME = 'Singularity.Spp.RuntimeManager, Version=3.6.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948' " +
                                                "AND ((CLASS_NAME = 'Singularity.Spp.RuntimeManager.TrimManager' AND ( METHOD_NAME = 'CheckoutDocumentFromTRIM' OR METHOD_NAME = 'CheckIn' OR METHOD_NAME = 'AddDocument' OR METHOD_NAME = 'CreateFolder')) " +
                                                "OR (CLASS_NAME = 'Singularity.Spp.RuntimeManager.SPPRuntimeManager' AND METHOD_NAME = 'CreateFolder')" +
                                                "OR (CLASS_NAME = 'Singularity.Spp.RuntimeManager.DynamicsCRMManager' AND (METHOD_NAME = 'RetrieveCRMRecord' OR METHOD_NAME = 'ProcessCRM')))";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // One IntegrationActivityDetails is built per row, and the column positions
                    // used below must match the SELECT list order given in the inline comment.
                    while (dataReader.Read())
                    {//0-ASSEMBLY_ID,1-ASSEMBLY_LOAD_TYPE,2-ASSEMBLY_NAME,3-CLASS_NAME,4-METHOD_NAME,5-DUPLICATE_METHOD_NO,6-NO_OF_PARAMS,7-PARAMS_MAPPING_XML,8-NODE_ID,9-PROCESS_ID,10-VERSION
                        IntegrationActivityDetails integrationActivityDetails = new IntegrationActivityDetails();
                        integrationActivityDetails.DotNetActivity = new DotNetActivity();
                        // The string columns are trimmed because the stored values may be padded.
                        // AssemblyLoadType and DuplicateMethodNo are converted to Int16, so their
                        // stored values must fit in a short.
                        integrationActivityDetails.DotNetActivity.AssemblyId = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        integrationActivityDetails.DotNetActivity.AssemblyLoadType = Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        integrationActivityDetails.DotNetActivity.AssemblyName = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        integrationActivityDetails.DotNetActivity.ClassName = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        integrationActivityDetails.DotNetActivity.MethodName = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        integrationActivityDetails.DotNetActivity.DuplicateMethodNo = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // Only PARAMS_MAPPING_XML is checked for database null. When it is null,
                        // ParamsMappingXML keeps whatever default DotNetActivity gives it.
                        if (!dataReader.IsDBNull(7))
                        {
                            integrationActivityDetails.DotNetActivity.ParamsMappingXML = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        }
                        integrationActivityDetails.DotNetActivity.Identity = new NodeIdentity();
                        // NODE_ID is narrowed to Int16, so a stored node id outside the short
                        // range makes Convert throw, and that exception is not a DbException.
                        integrationActivityDetails.DotNetActivity.Identity.Id = Convert.ToInt16(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        integrationActivityDetails.ProcessIdentity = new ProcessIdentity();
                        // PROCESS_ID is stored as binary. It is cast to byte[] and turned into the
                        // string form that ProcessIdentity.Id uses, which is the reverse of the
                        // ConvertStringToByte calls used for parameters elsewhere.
                        integrationActivityDetails.ProcessIdentity.Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(9));
                        integrationActivityDetails.ProcessIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        integrationActivityData.Add(integrationActivityDetails);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is translated into a DatabaseError system exception. Conversion
                // or cast errors raised while mapping rows propagate as they are.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return integrationActivityData;
        }

        /// <summary>
        /// Gets the LookupId from Activity Category
        /// </summary>
        /// <param name="lookupName">Name of the Activity.</param>
        /// <param name="categoryId">Activity Category ID</param>
        /// <returns></returns>
        public string GetLookupId(string lookupName, string categoryId)
        {
            // Declared outside the try but only assigned inside it, so it plays no part in error
            // handling.
            string queryString = string.Empty;
            // Stays empty when no STATIC_DATA_LIST row matches, so callers get an empty string
            // instead of null for an unknown name or category.
            string lookupId = string.Empty;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                // Both values are passed as parameters rather than concatenated into the SQL text.
                queryString = "SELECT ID FROM STATIC_DATA_LIST\r\n" +
                            "WHERE NAME = @LookupName AND CATEGORY_ID = @CategoryID";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(databaseCommand, "@LookupName", System.Data.DbType.String, lookupName);
                // CATEGORY_ID is a binary column, so the string id is converted to bytes to match
                // it.
                databaseAccessor.AddInParameter(databaseCommand, "@CategoryID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first matching row is read. If several rows share the name and
                    // category, whichever the database returns first wins.
                    if (reader.Read())
                    {
                        lookupId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    }
                }

                // The ID bytes are converted back to their string form before being returned.
                return lookupId;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

        }

        /// <summary>
        /// Get unique record by distinct processid, version and nodeId
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ActivityVariableEntityCollection GetProcessActivityVariables()
        {
            // The result collection only receives entries for which the follow-up lookup produced
            // a ProcessId.
            ActivityVariableEntityCollection activityVariableEntityCollection = new ActivityVariableEntityCollection();
            try
            {
                ActivityVariableEntityCollection ActivityVariableEntityProcessDetails = new ActivityVariableEntityCollection();
                // This is the only method here that reads from the archive database instead of the
                // main database.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType);
                // DISTINCT yields one row per process, version and node combination. Rows with
                // NODE_ID -1 are excluded. NOLOCK reads without shared locks.
                string queryString = "SELECT DISTINCT PROCESS_ID, VERSION, NODE_ID FROM FINISHED_JOB_HISTORY WITH (NOLOCK) WHERE NODE_ID<>-1";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // All rows are read into a temporary collection first, so the reader is fully
                    // consumed and disposed before any per-row lookup runs.
                    while (databaseReader.Read())
                    {
                        ActivityVariable activityVariableEntity = new ActivityVariable();
                        // PROCESS_ID arrives as binary and is converted to its string form.
                        // NODE_ID is narrowed to Int16.
                        activityVariableEntity.ProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        activityVariableEntity.Version = Convert.ToDouble(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        activityVariableEntity.NodeId = Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        ActivityVariableEntityProcessDetails.Add(activityVariableEntity);
                    }
                }

                // get the distinct activityvariables.  No need to iterate over all returned rows for each process activity.  Results are distinct.
                ActivityVariable activityVariable = new ActivityVariable();
                // Each distinct combination is passed to
                // GetExpectedCostForProcessActivityVariables once, in the order the rows were
                // read.
                foreach (ActivityVariable activityVariableEntity in ActivityVariableEntityProcessDetails)
                {
                    activityVariable = GetExpectedCostForProcessActivityVariables(activityVariableEntity);
                    // A returned ActivityVariable whose ProcessId is null is dropped, so the
                    // output can be shorter than the list of distinct combinations.
                    if (activityVariable.ProcessId != null)
                    {
                        activityVariableEntityCollection.Add(activityVariable);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException raised in this method or in the per-row lookups is translated
                // here.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return activityVariableEntityCollection;
        }

		/// <summary>
		/// Function to get reference count of Webservice reference  .
		/// </summary>
		/// <param name="webService">The object containing Webservice reference details.</param>
		/// <returns><c>True</c> if job count of Webservice reference is available , <c>false</c> otherwise.</returns>
		public bool IsWebServiceReferenceInUse(WebServiceIdentity webService)
		{
			// A null identity fails validation before any database work is done.
			ArgumentValidator.ValidateForNotNull("WebServiceIdentity", webService);

			string queryString = string.Empty;
			// Despite the name, this is a flag meaning at least one referencing row was found. It
			// is not a count.
			bool jobCount = false;

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
				// Any WEBSERVICE_ACTIVITY_DETAIL row for the web service id counts as a use.
				// WebService.Id is converted to bytes to match the binary column.
				queryString = "SELECT PROCESS_ID FROM WEBSERVICE_ACTIVITY_DETAIL WHERE WEBSERVICE_ID=@WebServiceID";
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@WebServiceID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(webService.Id));
				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					// Only the first row is inspected. A second or later row never changes the
					// result.
					if (databaseReader.Read())
					{
						// The result becomes true only when the reader returns a non-null value
						// for PROCESS_ID in that first row.
						if (databaseReader.GetColumnValue(0) != null)
						{
							jobCount = true;
						}
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}

			return jobCount;
		}

		/// <summary>
		/// Function to check if variable is used in form  .
		/// </summary>
		/// <param name="variableIdentity">variable identity details.</param>
		/// <returns><c>True</c> if variable is used in form , <c>false</c> otherwise.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "No need to avoid excessive locals")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "ok")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid excessive complexity", Scope = "class", Justification = "No need to avoid excessive complexity")]
		public bool IsServerVariableInUse(VariableIdentity variableIdentity)
		{
			// Rejects a null identity before any query runs. The name passed to the validator is
			// only the label used in its message.
			ArgumentValidator.ValidateForNotNull("VarRefEntity", variableIdentity);
			string queryString = string.Empty;

			try
			{
				// A single accessor is reused for every check, and each check builds a new command
				// with its own @Var_ID parameter. The method returns true at the first check whose
				// count is above zero, so the later queries run only when every earlier one found
				// nothing.
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
				// Each COUNT(*) query returns exactly one row, so Read succeeds, and the first
				// column holds the number of referencing rows.
				queryString = "SELECT COUNT(*) FROM DYN_DUEDATE_ACTIVITY_VARIABLE WHERE VAR_ID = @Var_ID";
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				// The variable id is sent as a string parameter in every check, unlike the binary
				// ids used elsewhere in this class.
				databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", System.Data.DbType.String, variableIdentity.Id);
				using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (dbRead.Read() && Convert.ToInt32(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
					{
						return true;
					}
				}

				// 8.2 CR - To Check Initialization variable is used in Initialise activity
				queryString = "SELECT COUNT(*) FROM ACTIVITY_NEW_JOB_INIT WHERE INITIALISATION_VAR_ID = @Var_ID\r\n" +
							"or VARIABLE_ID = @Var_ID";
				// One parameter can match either of two columns, so the variable counts as used
				// whether it is the initialisation variable or the target variable.
				databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", System.Data.DbType.String, variableIdentity.Id);
				using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (dbRead.Read() && Convert.ToInt32(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
					{
						return true;
					}
				}

				// 8.3 CR - To Check Output variable is used in Initialise activity
				queryString = "SELECT COUNT(*) FROM ACTIVITY_NEW_JOB_OUTPUT WHERE OUTPUT_VAR_ID = @Var_ID\r\n" +
							"OR VARIABLE_ID = @Var_ID";
				databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", System.Data.DbType.String, variableIdentity.Id);
				using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (dbRead.Read() && Convert.ToInt32(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
					{
						return true;
					}
				}

				// 8.3 CR - To Check LOOP variable is used in Initialise activity
				queryString = "SELECT COUNT(*) FROM JOB_CREATION_SCHEDULE_PARAM WHERE VAR_ID_TO_USE = @Var_ID";
				databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", System.Data.DbType.String, variableIdentity.Id);
				using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (dbRead.Read() && Convert.ToInt32(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
					{
						return true;
					}
				}

				// 8.3 CR - To check whether USER DEFINED VARIABLES ARE SELECTED
				queryString = "SELECT COUNT(*) FROM VARIABLE_MEMBERS WHERE MEM_VAR_ID = @Var_ID";
				databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", System.Data.DbType.String, variableIdentity.Id);
				using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (dbRead.Read() && Convert.ToInt32(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
					{
						return true;
					}
				}

				// 8.3 CR - To Check Email Subject variable is used in SendEmail activity
				queryString = "SELECT COUNT(*) FROM ACTIVITY_EMAIL WHERE EMAIL_SUBJECT_VAR_ID = @Var_ID\r\n" +
							"OR EMAIL_CONTENTS_VAR_ID = @Var_ID or EMAIL_URL_VAR_ID = @Var_ID";
				databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", System.Data.DbType.String, variableIdentity.Id);
				using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (dbRead.Read() && Convert.ToInt32(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
					{
						return true;
					}
				}

				// Checks the process-level columns: the finish-time variable and the email subject
				// and URL variables.
				queryString = "SELECT COUNT(*) FROM BUSINESS_PROCESS WHERE FINISH_TIME_VARID = @Var_ID\r\n" +
							"OR EMAIL_SUBJECT_VAR_ID = @Var_ID or EMAIL_URL_VAR_ID = @Var_ID";
				databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", System.Data.DbType.String, variableIdentity.Id);
				using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (dbRead.Read() && Convert.ToInt32(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
					{
						return true;
					}
				}

				// 8.3 CR - To Check USER DEFINED  variable is used in XML EXPRESSION
				queryString = "SELECT COUNT(*) FROM XML_EXPRESSION WHERE VAR_ID = @Var_ID\r\n" +
							"OR SCHEMA_VAR_ID = @Var_ID";
				databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", System.Data.DbType.String, variableIdentity.Id);
				using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (dbRead.Read() && Convert.ToInt32(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
					{
						return true;
					}
				}

				// The variable counts as used when it supplies the required number of usable
				// resources for an activity.
				queryString = "SELECT COUNT(*) FROM ACTIVITY_INFO where NO_OF_USABLE_RES_REQ_VARID = @Var_ID";
				databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", System.Data.DbType.String, variableIdentity.Id);
				using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (dbRead.Read() && Convert.ToInt32(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
					{
						return true;
					}
				}

                // 8.3 CR - To Check whether start process id variable is used in nonpersistant processes
                queryString = "SELECT COUNT(*) FROM ACTIVITY_NEW_JOB where (PROCESS_NAME_VAR_ID = @Var_ID OR  PROCESS_ID_VAR_ID = @Var_ID OR VAR_ID = @Var_ID)";
                databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", System.Data.DbType.String, variableIdentity.Id);
                using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (dbRead.Read() && Convert.ToInt32(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                    {
                        return true;
                    }
                }

                // 8.3 CR - To Check whether process/activity name variable is used in embedded process nodes
                queryString = "SELECT COUNT(*) FROM BP_NODE where (EMBEDDED_PROCESS_ID_VAR_ID = @Var_ID OR  EMBEDDED_PROCESS_NAME_VAR_ID = @Var_ID)";
                databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", System.Data.DbType.String, variableIdentity.Id);
                using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (dbRead.Read() && Convert.ToInt32(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                    {
                        return true;
                    }
                }

                // A match in ACTIVITY_VARIABLE is not enough by itself. It only sets a flag that
                // the next ownership check decides on.
                queryString = "SELECT COUNT(*) FROM ACTIVITY_VARIABLE WHERE VAR_ID = @Var_ID";
                databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", System.Data.DbType.String, variableIdentity.Id);
                bool isActivityVariable = false;
                using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (dbRead.Read() && Convert.ToInt32(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                    {
                        isActivityVariable = true;
                    }
                }

                // The ownership check runs only when the variable is attached to an activity.
                // Otherwise the method goes on to the rule checks.
                if (isActivityVariable)
                {
                    // Counts VARIABLE rows for this id whose owner is a different server. A zero
                    // count means every such row belongs to this server, and then the activity
                    // attachment counts as a use.
                    queryString = "SELECT COUNT(*) FROM VARIABLE WHERE VAR_ID = @Var_ID AND OWNER_ID <> @SERVER_ID";
                    databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                    databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", System.Data.DbType.String, variableIdentity.Id);
                    // The current server id comes from GlobalSettings and is converted to bytes to
                    // match the binary OWNER_ID column.
                    databaseAccessor.AddInParameter(databaseCommand, "@SERVER_ID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                    using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(databaseCommand))
                    {
                        // A count of zero gives true. When another owner is found, the method does
                        // not return false here; it falls through to the remaining checks.
                        if (dbRead.Read() && Convert.ToInt32(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture) <= 0)
                        {
                            return true;
                        }
                    }
                }

                //Checks for varaibles used in the rule. Ref #54553.1
                queryString = "SELECT COUNT(*) FROM ACTIVITY_RULE_INPUT ARI\r\n" +
                                 "     						WHERE ARI.RULE_INPUT_ID = @Var_ID";
                // Counts rule inputs that refer to the variable by id.
                databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", System.Data.DbType.String, variableIdentity.Id);
                using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (dbRead.Read() && Convert.ToInt32(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                    {
                        return true;
                    }
                }

                //Checks for variables used in WORKMANAGER
                queryString = "SELECT COUNT(*) FROM XML_ACTIVITY_DETAILS WHERE XML_VAR_ID = @Var_ID";
                // XML_ACTIVITY_DETAILS is checked in four separate queries, one for each of
                // XML_VAR_ID, NODE_VAR_ID, VALUE_VAR_ID and SCHEMA_VAR_ID. Each returns as soon as
                // its count is above zero.
                databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", System.Data.DbType.String, variableIdentity.Id);
                using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (dbRead.Read() && Convert.ToInt32(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                    {
                        return true;
                    }
                }

                queryString = "SELECT COUNT(*) FROM XML_ACTIVITY_DETAILS WHERE NODE_VAR_ID = @Var_ID";
                databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", System.Data.DbType.String, variableIdentity.Id);
                using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (dbRead.Read() && Convert.ToInt32(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                    {
                        return true;
                    }
                }

                queryString = "SELECT COUNT(*) FROM XML_ACTIVITY_DETAILS WHERE VALUE_VAR_ID = @Var_ID";
                databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", System.Data.DbType.String, variableIdentity.Id);
                using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (dbRead.Read() && Convert.ToInt32(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                    {
                        return true;
                    }
                }

                queryString = "SELECT COUNT(*) FROM XML_ACTIVITY_DETAILS WHERE SCHEMA_VAR_ID = @Var_ID";
                databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", System.Data.DbType.String, variableIdentity.Id);
                using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (dbRead.Read() && Convert.ToInt32(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                    {
                        return true;
                    }
                }


                // Branching rules keep their inputs inside XML text, so every row of
                // NODE_BRANCHING_RULES is read and parsed in code instead of being filtered in
                // SQL. The cost of this check grows with the total number of branching rules.
                queryString = "SELECT CONDITION_TEXT FROM NODE_BRANCHING_RULES";
                databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (dbRead.Read())
                    {
                        // Each CONDITION_TEXT is deserialized into a Rule, so text that cannot be
                        // deserialized to that type causes XmlConverter to fail.
                        string conditionText = Convert.ToString(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture);
                        Rule conditionRule = (Rule)XmlConverter.ConvertFromXml(conditionText, typeof(Rule));
                        foreach (RuleInput ruleInput in conditionRule.RuleInputs)
                        {
                            // The ids are compared with the string == operator, which is ordinal
                            // and case-sensitive. The first matching input in any rule ends the
                            // scan with true.
                            if (ruleInput.Id == variableIdentity.Id)
                            {
                                return true;
                            }
                        }
                    }
                }

                // Looks for the id inside the stored VAR_VALUE text of variables with the type
                // code shown, using a LIKE pattern instead of parsing the XML.
                queryString = "SELECT COUNT(*) FROM VARIABLE WHERE VAR_TYPE = 32749 and VAR_VALUE like @Var_ID";
                databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                // Builds a pattern that matches an exact Id element anywhere in the text. For
                // example, id abc gives %<Id>abc</Id>%, which matches <Id>abc</Id> but not
                // <Id>abcd</Id>.
                string variableId = "%<Id>" + variableIdentity.Id + "</Id>%";
                databaseAccessor.AddInParameter(databaseCommand, "@Var_ID", System.Data.DbType.String, variableId);
                using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (dbRead.Read() && Convert.ToInt32(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                    {
                        return true;
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            // Reached only when every check found nothing. A DbException from any query is thrown
            // instead of returning false.
            return false;
		}


		/// <summary>
		/// Function to check if Business Rule is in Use
		/// </summary>
		/// <param name="businessRuleIdentity">The object containing Business Rule details.</param>
		/// <returns><c>True</c> if Business Rule Is In use, <c>false</c> otherwise.</returns>
		public bool IsBusinessRuleInUse(Core.Model.BusinessRules.BusinessRuleIdentity businessRuleIdentity)
		{
			// Rejects a null identity before opening any connection.
			ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);

			// Also serves as the loop's stop condition, so reading rows ends as soon as a match is
			// found.
			bool isBusinessRuleInUse = false;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType);

				// Joins each .NET activity detail to its ACTIVITY row by process id, version, node
				// id and activity name. Only activities with the design-time type passed in the
				// parameter are returned.
				string queryString = @"SELECT DOTNET_ACTIVITY_DETAIL.PARAMS_MAPPING_XML
 FROM DOTNET_ACTIVITY_DETAIL INNER JOIN ACTIVITY 
 ON DOTNET_ACTIVITY_DETAIL.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
 DOTNET_ACTIVITY_DETAIL.VERSION = ACTIVITY.VERSION AND
 DOTNET_ACTIVITY_DETAIL.NODE_ID = ACTIVITY.NODE_ID AND 
 DOTNET_ACTIVITY_DETAIL.ACTIVITY_NAME = ACTIVITY.ACTIVITY_NAME     
 WHERE ACTIVITY.DESIGN_TIME_TYPE = @designTimeType ";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(queryString);
				// The design-time type is a fixed value given as a short and bound as an Int32
				// parameter.
				databaseAccessor.AddInParameter(dbCommand, "@designTimeType", System.Data.DbType.Int32, (short)101);

				using (DatabaseReader dbRead = databaseAccessor.ExecuteReader(dbCommand))
				{
					// Rows are read one by one and inspected in code because the business rule id
					// is held in the mapping XML, not in a column that SQL could filter on.
					while (dbRead.Read() && !isBusinessRuleInUse)
					{
						// Rows with a null or empty mapping are skipped without being parsed.
						if (!dbRead.IsDBNull(0))
						{
							string strParamMapping = Convert.ToString(dbRead.GetColumnValue(0), CultureInfo.InvariantCulture);
							if (!string.IsNullOrEmpty(strParamMapping))
							{
								// The mapping text is parsed with XmlHelper using a null second
								// argument. A parse failure is caught by the general handler
								// below.
								XmlDocument xmlDoc = DalsaTix.Integration.Common.Xml.XmlHelper.GetXmlDocument(strParamMapping, null);
								// Every element named member anywhere in the document is examined,
								// in document order.
								XmlNodeList memberNodes = xmlDoc.GetElementsByTagName("member");
								if (memberNodes != null)
								{
									foreach (XmlNode memberNode in memberNodes)
									{
										// Only the first member whose name attribute is Id matters
										// in each row. Its value attribute is then compared, and
										// either way the loop over that row's members ends.
										if (memberNode.Attributes["name"].Value == "Id")
										{
											XmlAttribute valueAttrib = memberNode.Attributes["value"];
											// Compares the rule id's invariant string form with
											// the attribute value, ignoring case. For example, an
											// id ABC matches an attribute value of abc. A mismatch
											// moves on to the next row.
											if (!Convert.ToString(businessRuleIdentity.Id, CultureInfo.InvariantCulture).Equals(valueAttrib.Value, StringComparison.OrdinalIgnoreCase))
												break;

											// A match sets the flag, which also stops the outer
											// row loop at its next condition check.
											isBusinessRuleInUse = true;
											break;
										}
									}
								}
							}
						}
					}
				}

				// IsBusinessRuleUsedInFormatter is called only when no .NET activity mapping
				// referenced the rule, so the return value is true if either source reports a use.
				if (!isBusinessRuleInUse)
				{
					isBusinessRuleInUse = IsBusinessRuleUsedInFormatter(businessRuleIdentity);
				}
			}
			catch (Exception ex)
			{
				// Unlike the other methods, this one catches every exception, including XML
				// parsing and formatter-check failures, and reports each of them as a
				// DatabaseError.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
			}

			return isBusinessRuleInUse;
		}
	}

	#endregion Server
}
