/*
 * Reads variable data for business processes and session variables from the main SQL Server
 * database and turns each result row into model objects. Each query method opens its own
 * DatabaseAccessor on MainDBConnectionString, builds a parameterized SQL command, reads the
 * columns by ordinal position, and fills the collection or single object it returns. Any
 * DbException raised while querying is rethrown as a system exception carrying
 * ErrorCode.InvalidConnectionString, so callers see one error type whichever query failed.
 * GetServerVariableAssociations works differently: it calls many helper lookups in turn, and each
 * one appends to a collection the caller supplies. The methods share no state beyond the
 * connection string.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Repository.SqlCommon.SqlGenerators;


namespace DalsaTix.Repository.SqlCommon
{
    public partial class VariableCommonRepository : BaseRepository, IVariableRepository
    {
        /// <summary>
        /// Builds the XML-expression associations for the newest version of a process. Each row can
        /// yield up to two associations: one for XML_EXPRESSION.VAR_ID and one for SCHEMA_VAR_ID.
        /// Both carry the joined variable's display name and id as ParentVariable. For example, a
        /// row where both columns are non-null adds two entries, and a row where both are null adds
        /// none.
        /// </summary>
        public VariableAssociationCollection GetXmlExpressionVariableDetails(
            ProcessIdentity processIdentity)
        {
            // Validating whether the arguments are not null
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // Returned empty when the query yields no usable rows.
            var auxDataCollection = new VariableAssociationCollection();
            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // Both subqueries take the highest BUSINESS_PROCESS version for the process, with
                // no status test, so only the newest version's rows come back. Because the
                // VARIABLE.VERSION test sits in the WHERE clause, a row is kept only when a
                // matching VARIABLE row exists.
                const string sqlQuery = @"SELECT XML_EXPRESSION.VAR_ID,XML_EXPRESSION.SCHEMA_VAR_ID,
						XML_EXPRESSION.EXPRESSION_ID,VARIABLE.DISPLAY_NAME, VARIABLE.VAR_ID FROM XML_EXPRESSION
						LEFT OUTER JOIN VARIABLE ON XML_EXPRESSION.EXPRESSION_ID = VARIABLE.VAR_ID
						WHERE XML_EXPRESSION.OWNER_ID=@ProcessId 
                        AND XML_EXPRESSION.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessId)
						AND VARIABLE.VERSION=
						(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessId)";

                var dbCmd = databaseAccessor.GetSqlStringCommand(sqlQuery);

                // The process id string is turned into bytes for the binary column. This one
                // parameter serves all three @ProcessId references in the query.
                databaseAccessor.AddInParameter(
                    dbCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                using (var dataReader = databaseAccessor.ExecuteReader(dbCmd))
                {
                    while (dataReader.Read())
                    {
                        // Column 0 is XML_EXPRESSION.VAR_ID. When it is null, the row adds no
                        // entry of the XmlExpressionVariable kind.
                        if (!dataReader.IsDBNull(0))
                        {
                            // Get the xml variable association
                            var variableAssociation = InitializeVariableAssociation(processIdentity);
                            // Name is left empty for this kind of entry, so only Id identifies the
                            // variable.
                            variableAssociation.Identity.Name = string.Empty;
                            variableAssociation.Identity.Id =
                                Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            // Columns 3 and 4 come from the joined VARIABLE row (DISPLAY_NAME and
                            // VAR_ID). They describe the expression variable the association
                            // belongs to.
                            variableAssociation.ParentVariable = new VariableIdentity
                            {
                                DisplayName = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture),
                                Id = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture)
                            };

                            variableAssociation.Usage = Usage.XmlExpressionVariable;
                            auxDataCollection.Add(variableAssociation);
                        }

                        // Column 1 is SCHEMA_VAR_ID. It is tested independently of column 0, so
                        // one row can add both kinds of entry.
                        if (!dataReader.IsDBNull(1))
                        {
                            var variableAssociation2 = InitializeVariableAssociation(processIdentity);
                            variableAssociation2.Identity.Name =
                                Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            // For schema entries, the SCHEMA_VAR_ID value serves as both Name and
                            // Id.
                            variableAssociation2.Identity.Id = variableAssociation2.Identity.Name;
                            variableAssociation2.Usage = Usage.XmlExpressionXSD;

                            variableAssociation2.ParentVariable = new VariableIdentity
                            {
                                DisplayName = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture),
                                Id = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture)
                            };

                            auxDataCollection.Add(variableAssociation2);
                        }
                    }
                }
            }
            catch (DbException exception)
            {
                // Throwing a System Exception
                throw ExceptionHandler.CreateSystemException(ErrorCode.InvalidConnectionString, exception);
            }

            return auxDataCollection;
        }

        /// <summary>
        /// Returns the variable mappings for a process's highest published version. It reads
        /// ACTIVITY_VARIABLE rows for the node id bound below and fills in the type, dynamic flag,
        /// display name and data grouping for each mapped variable. The result is an empty
        /// collection when nothing matches.
        /// </summary>
        public VariableMappingCollection GetProcessInitializationVariableMappings(
            ProcessIdentity processIdentity)
        {
            // Validating whether the arguments are not null
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // Used only when a row has no joined display name, to supply the owner id for the
            // fallback name lookup.
            var serverCommonRepository = new ServerCommonRepository();

            var variableMappingCollection = new VariableMappingCollection();
            try
            {
                // Creating a new Data Accessor object
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // The join to VARIABLE matches id, owning process and version together, so a
                // variable is linked only when it is defined for that same process version. ENTITY
                // is joined to get the grouping name. The subquery picks the highest version whose
                // STATUS equals @Status.
                const string sqlQuery = @"	SELECT ACTIVITY_VARIABLE.VAR_ID, VARIABLE.VAR_TYPE,
								VARIABLE.DISPLAY_NAME,VARIABLE.ENTITY_ID,ENTITY.NAME,VARIABLE.DYNAMIC
								FROM ACTIVITY_VARIABLE 
								LEFT OUTER JOIN VARIABLE 
								ON ACTIVITY_VARIABLE.VAR_ID = VARIABLE.VAR_ID
								AND ACTIVITY_VARIABLE.PROCESS_ID = VARIABLE.OWNER_ID
								AND ACTIVITY_VARIABLE.VERSION = VARIABLE.VERSION 
								LEFT OUTER JOIN ENTITY 
								ON VARIABLE.ENTITY_ID = ENTITY.ENTITY_ID
								WHERE ACTIVITY_VARIABLE.NODE_ID = @NodeId AND 
								ACTIVITY_VARIABLE.PROCESS_ID = @ProcessID
								AND ACTIVITY_VARIABLE.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessID
								AND STATUS = @Status)";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
                // NODE_ID is compared with the value 0 bound here, so only rows for that node are
                // returned.
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Binary, 0);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // Limits the version subquery to published process versions.
                databaseAccessor.AddInParameter(dbCommand, "@Status", DbType.Binary, ProcessStatusType.Published);

                // Setting the command as SqlStringCommand
                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        // SourceVariable and its Entity are created up front so the assignments
                        // below can set nested properties directly.
                        var variableMapping = new VariableMapping
                        {
                            SourceVariable = new VariableSummary { Entity = new EntityRef() }
                        };

                        // Column 0 is ACTIVITY_VARIABLE.VAR_ID. It is trimmed so surrounding
                        // whitespace in the stored value does not reach the model.
                        variableMapping.SourceVariable.Identity.Name = Convert.ToString(
                            dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();

                        // VAR_TYPE is read as a 16-bit integer and cast to SimpleVariableType.
                        // VariableBaseType is then derived from that cast, so the two always
                        // agree.
                        variableMapping.SourceVariable.SimpleVariableType =
                            (SimpleVariableType)Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        variableMapping.SourceVariable.VariableBaseType =
                            Enums.GetVariableBaseType(variableMapping.SourceVariable.SimpleVariableType);
                        // DYNAMIC is stored as a number. Any nonzero value becomes true.
                        variableMapping.SourceVariable.Dynamic = Convert.ToBoolean(Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture));

                        // The display name comes from the joined VARIABLE row when present.
                        // Otherwise, if a variable id exists, the name is looked up as a version 0
                        // variable owned by the server id. When both columns are null, DisplayName
                        // is left unset.
                        if (!dataReader.IsDBNull(2))
                        {
                            variableMapping.SourceVariable.Identity.DisplayName =
                                Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        }
                        else if (!dataReader.IsDBNull(0))
                        {
                            var variableIdentity = new VariableIdentity
                            {
                                Name = Convert.ToString(
                                    dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim(),
                                Version = 0,
                                OwnerId = serverCommonRepository.GetServerId()
                            };

                            // Get the variable Name from the other table
                            variableMapping.SourceVariable.Identity.DisplayName = GetVariableDisplayName(variableIdentity);
                        }

                        // Column 3 is VARIABLE.ENTITY_ID. The cast expects a byte array, which is
                        // converted to its string id form.
                        variableMapping.SourceVariable.Entity.ID = BinaryConverter.ConvertByteToString(
                            (byte[])dataReader.GetColumnValue(3));
                        if (variableMapping.SourceVariable.Entity.ID == "4FEE4E069417475DAC5D2C2E5C95CA49")
                        {
                            //We don't use the entity name for the default entity
                            variableMapping.SourceVariable.Entity.Name = "Default Data Grouping";
                        }
                        else
                        {
                            // Every other entity takes its trimmed name from the joined ENTITY
                            // row.
                            variableMapping.SourceVariable.Entity.Name = Convert.ToString(dataReader.GetColumnValue(4),
                                                                                          CultureInfo.InvariantCulture).Trim();
                        }

                        variableMappingCollection.Add(variableMapping);
                    }
                }
            }
            catch (DbException exception)
            {
                // Throwing a System Exception
                throw ExceptionHandler.CreateSystemException(ErrorCode.InvalidConnectionString, exception);
            }

            return variableMappingCollection;
        }

        /// <summary>
        /// Gathers the places where a variable is used and splits them into three caller-supplied
        /// collections: map usages, node usages and internal server usages. Each helper runs its
        /// own lookup keyed by variableIdentity.Id and appends to the collection it is given. Only
        /// variableIdentity is validated here; the three collections are passed on unchecked.
        /// </summary>
        public void GetServerVariableAssociations(
            VariableIdentity variableIdentity,
            VariableAssociationCollection mapAssociations,
            VariableAssociationCollection nodeAssociations,
            VariableAssociationCollection serverVariableAssociations)
        {
            // Validating whether the arguments are not null
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);

            // The helpers run in sequence. A DbException from any of them stops the rest, and
            // entries already appended by earlier helpers stay in the caller's collections.
            try
            {
                // Getting the usages of server variables in Map
                GetMapDynamicFinishTimeAndActivityNotificationAssociation(
                    variableIdentity.Id, mapAssociations);
                // Adds to the same mapAssociations collection, so the map results of all five
                // helpers end up together in call order.
                GetMapInitialisationAssociation(variableIdentity.Id, mapAssociations);
                GetComplexVarAssociation(variableIdentity.Id, mapAssociations);
                GetXMLExpressionVarAssociation(variableIdentity.Id, mapAssociations);
                GetMapScoreRuleAssociations(variableIdentity.Id, mapAssociations);

                // Getting the usages of server variables in Node
                GetNodeDynamicDueDateAssociation(variableIdentity.Id, nodeAssociations);
                GetNodeDynamicResourceAssociation(variableIdentity.Id, nodeAssociations);
                GetNodeInputOutputAssociation(variableIdentity.Id, nodeAssociations);
                GetNodeAdvancedWorkflowRuleAssociation(variableIdentity.Id, nodeAssociations);
                GetNodeAdvancedWorkflowRuleExcludedResAssociation(variableIdentity.Id, nodeAssociations);
                GetNodeActivityNotificationAssociation(variableIdentity.Id, nodeAssociations);
                GetNodeDynamicProcessAssociation(variableIdentity.Id, nodeAssociations);
                GetNodeMappedInputAssociation(variableIdentity.Id, nodeAssociations);
                GetNodeMappedOutputAssociation(variableIdentity.Id, nodeAssociations);
                GetNodeXMLActivityAssociation(variableIdentity.Id, nodeAssociations);
                GetEPNodeDynamicProcessAssociation(variableIdentity.Id, nodeAssociations);
                // Its extra arguments here are empty strings and 0. Only the variable id comes
                // from the caller.
                GetActivityRuleInputAssociations(variableIdentity.Id, string.Empty, 0, string.Empty, nodeAssociations);

                // Getting the usages of server variables in Internal
                InternalServerVariableAssociation(
                    variableIdentity.Id, serverVariableAssociations);
            }
            catch (DbException dbException)
            {
                // Throwing a System Exception
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.InvalidConnectionString, dbException);
            }
        }


        /// <summary>
        /// Lists session variables together with their category names. A null filter returns every
        /// row, with no WHERE clause and no ORDER BY. With a filter, the generated category and
        /// search clause, an optional IS_SECURE test and ORDER BY ID ascending are appended. Each
        /// row becomes one SessionVariable, and the collection is empty when nothing matches.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public SessionVariableCollection GetSessionVariables(SessionVariableFilter sessionVariableFilter)
        {
            var sessionVariableCollection = new SessionVariableCollection();

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // CATEGORY is joined WITH (NOLOCK), so it is read without waiting on locks.
                // Because the join is a LEFT join, variables without a category row are still
                // returned, with column 8 null.
                var sb = new StringBuilder(@" SELECT SESSION_VARIABLE.ID, SESSION_VARIABLE.DESCRIPTION, SESSION_VARIABLE.DEFAULT_VALUE, SESSION_VARIABLE.UNIQUE_ID, SESSION_VARIABLE.ISLOCALIZABLE, SESSION_VARIABLE.CATEGORY_ID, SESSION_VARIABLE.LAST_MODIFIED_DATE, SESSION_VARIABLE.IS_SECURE, CATEGORY.NAME  
						FROM SESSION_VARIABLE 
                        LEFT OUTER JOIN CATEGORY WITH (NOLOCK) ON CATEGORY.CATEGORY_ID = SESSION_VARIABLE.CATEGORY_ID");

                // Starts empty. When a filter is given, the generator's out argument replaces it
                // below.
                var parameterCollection = new DatabaseParameterCollection();

                if (sessionVariableFilter != null)
                {
                    var searchTextSqlGenerator = new SearchTextSqlGenerator();

                    // Maps the session filter onto the generic search filter. It names the columns
                    // to test: category against CATEGORY_ID, and search text against ID, which
                    // holds the variable name.
                    var searchTextFilter = new SearchTextFilter
                    {
                        Category = sessionVariableFilter.Category,
                        SearchText = sessionVariableFilter.SearchText,
                        Resource = sessionVariableFilter.ResourceIdentity,
                        CategoryColumn = "SESSION_VARIABLE.CATEGORY_ID",
                        SearchColumn = "SESSION_VARIABLE.ID"
                    };

                    // The generator returns the clause text and, through the out argument, the
                    // parameters it refers to. These must be added to the command before it runs.
                    sb.Append(searchTextSqlGenerator.GetCategoryWhereClauseForSearchText(searchTextFilter, out parameterCollection));

                    if (sessionVariableFilter.UseIsSecure)
                    {
                        // The bool becomes the literal 1 or 0 in the SQL text rather than a
                        // parameter.
                        sb.Append(" AND IS_SECURE = " + (sessionVariableFilter.IsSecure ? "1" : "0"));
                    }

                    sb.Append("  ORDER BY ID ASC");

                }

                var dbCommand = databaseAccessor.GetSqlStringCommand(sb.ToString());

                // The null check covers the out value set by the generator. Parameters are added
                // only when it produced any.
                if (parameterCollection != null && parameterCollection.Count > 0)
                    databaseAccessor.AddInParameters(dbCommand, parameterCollection);

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        var sessionVariable = new SessionVariable();

                        // Ordinals follow the SELECT list: 0 ID, 1 DESCRIPTION, 2 DEFAULT_VALUE, 3
                        // UNIQUE_ID, 4 ISLOCALIZABLE, 5 CATEGORY_ID, 6 LAST_MODIFIED_DATE, 7
                        // IS_SECURE, 8 CATEGORY.NAME. Changing the query's column order means
                        // updating these indexes.
                        sessionVariable.Identity.Name = Convert.ToString(dataReader.GetColumnValue(0),
                                                                         CultureInfo.InvariantCulture);
                        sessionVariable.Description = Convert.ToString(dataReader.GetColumnValue(1),
                                                                       CultureInfo.InvariantCulture);
                        sessionVariable.Value = Convert.ToString(dataReader.GetColumnValue(2),
                                                                 CultureInfo.InvariantCulture);
                        // UNIQUE_ID is a binary key. It is cast to a byte array and converted to
                        // the string form used as Identity.Id.
                        sessionVariable.Identity.Id =
                            BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3));
                        sessionVariable.IsLocalizable = Convert.ToBoolean(dataReader.GetColumnValue(4),
                                                                          CultureInfo.InvariantCulture);
                        sessionVariable.Category.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5));
                        // The category name is read from index 8, the joined CATEGORY column. It
                        // is null when no category row matched.
                        sessionVariable.Category.Name = Convert.ToString(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        sessionVariable.LastModifiedDateTime = Convert.ToDateTime(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        sessionVariable.IsSecure = Convert.ToBoolean(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);

                        sessionVariableCollection.Add(sessionVariable);
                    }
                }
            }
            catch (DbException exception)
            {
                // Throwing a System Exception
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.InvalidConnectionString, exception);
            }

            return sessionVariableCollection;
        }

        /// <summary>
        /// Resolves a session variable's unique id from its name. The id is written into the passed
        /// object, and that same instance is returned. When no row matches, a user exception with
        /// ErrorCode.InvalidServer is thrown instead of returning.
        /// </summary>
        public SessionVariableIdentity GetSessionVariableIdentity(
            SessionVariableIdentity sessionVariableIdentity)
        {
            // Validating whether the arguments are not null
            ArgumentValidator.ValidateForNotNull("serverIdentity", sessionVariableIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(
                "serverName", sessionVariableIdentity.Name);

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // ID holds the variable name and UNIQUE_ID its binary key. If several rows share
                // the name, only the first row read is used.
                const string sqlQuery = @"SELECT UNIQUE_ID FROM SESSION_VARIABLE WHERE ID = @VariableName";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);

                databaseAccessor.AddInParameter(dbCommand, "@VariableName", DbType.String, sessionVariableIdentity.Name);

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Only one row is read. Any later matches are ignored.
                    if (dataReader.Read())
                    {
                        sessionVariableIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidServer, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Throwing a System Exception
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.InvalidConnectionString, dbException);
            }

            return sessionVariableIdentity;
        }

        /// <summary>
        /// Loads one session variable by name. It returns null when no row matches, unlike
        /// GetSessionVariableIdentity, which throws in that case. Category.Name is not filled here
        /// because CATEGORY is not joined.
        /// </summary>
        public SessionVariable GetSessionVariableByName(
            SessionVariableIdentity sessionVariableIdentity)
        {
            // Validating whether the arguments are not null
            ArgumentValidator.ValidateForNotNull("sessionVariableIdentity", sessionVariableIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionVariableIdentity", sessionVariableIdentity.Name);

            // Stays null unless the reader returns a row.
            SessionVariable sessionVariable = null;

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // Uses the same columns in the same order as the first eight of
                // GetSessionVariables, so ordinals 0 to 7 map the same way there and here.
                const string sqlQuery = @"SELECT ID, DESCRIPTION, DEFAULT_VALUE, UNIQUE_ID, ISLOCALIZABLE, CATEGORY_ID, LAST_MODIFIED_DATE, IS_SECURE
                                FROM SESSION_VARIABLE WHERE ID = @VariableName";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);

                databaseAccessor.AddInParameter(dbCommand, "@VariableName", DbType.String, sessionVariableIdentity.Name);

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first matching row is read.
                    if (dataReader.Read())
                    {
                        sessionVariable = new SessionVariable();

                        sessionVariable.Identity.Name = Convert.ToString(dataReader.GetColumnValue(0),
                                                                         CultureInfo.InvariantCulture);
                        sessionVariable.Description = Convert.ToString(dataReader.GetColumnValue(1),
                                                                       CultureInfo.InvariantCulture);
                        sessionVariable.Value = Convert.ToString(dataReader.GetColumnValue(2),
                                                                 CultureInfo.InvariantCulture);
                        sessionVariable.Identity.Id =
                            BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3));
                        sessionVariable.IsLocalizable = Convert.ToBoolean(dataReader.GetColumnValue(4),
                                                                          CultureInfo.InvariantCulture);
                        sessionVariable.Category.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5));
                        sessionVariable.LastModifiedDateTime = Convert.ToDateTime(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        sessionVariable.IsSecure = Convert.ToBoolean(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Throwing a System Exception
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.InvalidConnectionString, dbException);
            }

            return sessionVariable;
        }

        /// <summary>
        /// Loads one session variable by its unique id rather than its name. It maps fields just as
        /// GetSessionVariableByName does and returns null when no row matches. Category.Name is
        /// left unset.
        /// </summary>
        public SessionVariable GetSessionVariableById(
            SessionVariableIdentity sessionVariableIdentity)
        {
            // Validating whether the arguments are not null
            ArgumentValidator.ValidateForNotNull("sessionVariableIdentity", sessionVariableIdentity);
            // Id must be non-empty, because it is converted to bytes for the binary UNIQUE_ID
            // comparison below.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionVariableIdentity", sessionVariableIdentity.Id);

            SessionVariable sessionVariable = null;

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                const string sqlQuery = @"SELECT ID, DESCRIPTION, DEFAULT_VALUE, UNIQUE_ID, ISLOCALIZABLE, CATEGORY_ID, LAST_MODIFIED_DATE, IS_SECURE
                                FROM SESSION_VARIABLE WHERE UNIQUE_ID = @UniqueId";

                var dbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);

                // The string id is converted back to bytes, matching how UNIQUE_ID is turned into
                // a string when read.
                databaseAccessor.AddInParameter(dbCommand, "@UniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(sessionVariableIdentity.Id));

                using (var dataReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        sessionVariable = new SessionVariable();

                        sessionVariable.Identity.Name = Convert.ToString(dataReader.GetColumnValue(0),
                                                                         CultureInfo.InvariantCulture);
                        sessionVariable.Description = Convert.ToString(dataReader.GetColumnValue(1),
                                                                       CultureInfo.InvariantCulture);
                        sessionVariable.Value = Convert.ToString(dataReader.GetColumnValue(2),
                                                                 CultureInfo.InvariantCulture);
                        sessionVariable.Identity.Id =
                            BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3));
                        sessionVariable.IsLocalizable = Convert.ToBoolean(dataReader.GetColumnValue(4),
                                                                          CultureInfo.InvariantCulture);
                        sessionVariable.Category.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5));
                        sessionVariable.LastModifiedDateTime = Convert.ToDateTime(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        sessionVariable.IsSecure = Convert.ToBoolean(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Throwing a System Exception
                throw ExceptionHandler.CreateSystemException(
                    ErrorCode.InvalidConnectionString, dbException);
            }

            // Null when no session variable has this unique id.
            return sessionVariable;
        }


    }
}
