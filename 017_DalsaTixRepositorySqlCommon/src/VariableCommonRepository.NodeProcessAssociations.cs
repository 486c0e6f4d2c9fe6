/*
 * Finds every process-diagram node that uses one variable id and appends a VariableAssociation for
 * each use to a collection supplied by the caller. Five private lookups each cover one kind of
 * use: ACTIVITY_NEW_JOB process variables, BP_NODE embedded-process variables,
 * ACTIVITY_NEW_JOB_INIT inputs, ACTIVITY_NEW_JOB_OUTPUT outputs and XML_ACTIVITY_DETAILS
 * variables. Each lookup validates its arguments, runs one parameterized query against the main
 * database and reads the rows by column index. It then checks the returned variable columns
 * against varId again in C# and adds an AssociationType.NODE entry tagged with a Usage. No lookup
 * clears the collection, so calling several in turn adds up their results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// VariableCommonRepository
    /// </summary>
    public partial class VariableCommonRepository : BaseRepository, IVariableRepository
    {
        /// <summary>
        /// This function returns the node association for dynamic processs
        /// </summary>
        /// <param name="varId">Id of the variable to be get as string.</param>
        /// <param name="nodeAssociations">List of NodeVariableAssociation type..</param>
        private void GetNodeDynamicProcessAssociation(string varId, VariableAssociationCollection nodeAssociations)
        {
            // Both arguments are checked before any database work starts. varId must be non-empty
            // because it is the only filter value for all three branches of the query.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("nodeAssociations", nodeAssociations);

            // The three SELECTs differ only in their last filter: PROCESS_NAME_VAR_ID,
            // PROCESS_ID_VAR_ID or VAR_ID equal to @VarId. UNION removes rows that are identical
            // across branches, so a row matching through two columns comes back once. The {oj ...}
            // block is ODBC outer-join escape syntax. Because ACTIVITY is outer-joined, its
            // columns can be null for nodes that have no ACTIVITY row. The order of the select
            // list fixes the ordinal indexes read below.
            const string SelectSQL = @"SELECT PROCESS_ID_VAR_ID,PROCESS_NAME_VAR_ID, BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM, 
                            ACTIVITY.ACTIVITY_TYPE, ACTIVITY.ACTIVITY_NAME, ACTIVITY.NODE_ID,BUSINESS_PROCESS.PROCESS_NAME,VAR_ID FROM ACTIVITY_NEW_JOB,
                            BUSINESS_PROCESS, {oj BP_NODE LEFT OUTER JOIN ACTIVITY ON (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
                            BP_NODE.VERSION = ACTIVITY.VERSION AND  BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} WHERE ACTIVITY_NEW_JOB.PROCESS_ID = BP_NODE.PROCESS_ID 
                            AND ACTIVITY_NEW_JOB.VERSION= BP_NODE.VERSION AND ACTIVITY_NEW_JOB.NODE_ID= BP_NODE.NODE_ID AND ACTIVITY_NEW_JOB.PROCESS_ID = 
                            BP_NODE.PROCESS_ID AND BP_NODE.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID AND BP_NODE.VERSION = BUSINESS_PROCESS.VERSION AND
                            ACTIVITY_NEW_JOB.VERSION=BP_NODE.VERSION AND PROCESS_NAME_VAR_ID = @VarId 
                            UNION
                            SELECT PROCESS_ID_VAR_ID,PROCESS_NAME_VAR_ID, BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM, 
                            ACTIVITY.ACTIVITY_TYPE, ACTIVITY.ACTIVITY_NAME, ACTIVITY.NODE_ID,BUSINESS_PROCESS.PROCESS_NAME,VAR_ID FROM ACTIVITY_NEW_JOB,
                            BUSINESS_PROCESS, {oj BP_NODE LEFT OUTER JOIN ACTIVITY ON (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
                            BP_NODE.VERSION = ACTIVITY.VERSION AND  BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} WHERE ACTIVITY_NEW_JOB.PROCESS_ID = BP_NODE.PROCESS_ID 
                            AND ACTIVITY_NEW_JOB.VERSION= BP_NODE.VERSION AND ACTIVITY_NEW_JOB.NODE_ID= BP_NODE.NODE_ID AND ACTIVITY_NEW_JOB.PROCESS_ID = 
                            BP_NODE.PROCESS_ID AND BP_NODE.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID AND BP_NODE.VERSION = BUSINESS_PROCESS.VERSION AND
                            ACTIVITY_NEW_JOB.VERSION=BP_NODE.VERSION AND PROCESS_ID_VAR_ID = @VarId
                            UNION
                            SELECT PROCESS_ID_VAR_ID,PROCESS_NAME_VAR_ID, BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM, 
                            ACTIVITY.ACTIVITY_TYPE, ACTIVITY.ACTIVITY_NAME, ACTIVITY.NODE_ID,BUSINESS_PROCESS.PROCESS_NAME,VAR_ID FROM ACTIVITY_NEW_JOB,
                            BUSINESS_PROCESS, {oj BP_NODE LEFT OUTER JOIN ACTIVITY ON(BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND
                            BP_NODE.VERSION = ACTIVITY.VERSION AND  BP_NODE.NODE_ID = ACTIVITY.NODE_ID)}
                            WHERE ACTIVITY_NEW_JOB.PROCESS_ID = BP_NODE.PROCESS_ID
                            AND ACTIVITY_NEW_JOB.VERSION = BP_NODE.VERSION AND ACTIVITY_NEW_JOB.NODE_ID = BP_NODE.NODE_ID AND ACTIVITY_NEW_JOB.PROCESS_ID =
                            BP_NODE.PROCESS_ID AND BP_NODE.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID AND BP_NODE.VERSION = BUSINESS_PROCESS.VERSION AND
                            ACTIVITY_NEW_JOB.VERSION = BP_NODE.VERSION AND VAR_ID = @VarId";
            try
            {
                // A new accessor is built on each call from MainDBConnectionString, so these
                // lookups share no connection or command.
                var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = db.GetSqlStringCommand(SelectSQL);
                // varId is bound once as a parameter and serves every @VarId reference in the
                // UNION, so it is never placed into the SQL text.
                db.AddInParameter(dbCommand, "@VarId", DbType.String, varId);
                // The using block disposes the reader even when a conversion inside the loop
                // throws. The cast requires ExecuteReader to hand back a DatabaseReader.
                using (var reader = (DatabaseReader)(db.ExecuteReader(dbCommand)))
                {
                    while (reader.Read())
                    {
                        // The value starts empty so that a null PROCESS_ID_VAR_ID leaves the
                        // decision to column 1. An empty string can never equal the validated,
                        // non-empty varId.
                        var processVariable = string.Empty;
                        if (!reader.IsDBNull(0))
                        {
                            processVariable = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        }

                        // Column 1 replaces column 0 only when column 0 does not match varId.
                        // With PROCESS_ID_VAR_ID "A", PROCESS_NAME_VAR_ID "B" and varId "A",
                        // processVariable stays "A" and the DEFINE_PROCESS_NAME entry is added.
                        if (!reader.IsDBNull(1) && varId != processVariable)
                        {
                            processVariable = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        }

                        // Columns 2 to 7 are converted without null checks. Convert.ToInt16 throws
                        // OverflowException for values outside -32768 to 32767. Conversion errors
                        // are not DbException, so they pass the catch below unwrapped.
                        var activityType = Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        var embedItem = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();

                        var subProcessType = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        var activityName = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();

                        var nodeId = Convert.ToInt16(reader.GetColumnValue(6), CultureInfo.InvariantCulture);

                        var processName = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();

                        // VAR_ID is kept in its own variable because it drives a second
                        // association from the same row, independent of the process-variable
                        // check.
                        var variableIdWithAssociation = string.Empty;
                        if (!reader.IsDBNull(8))
                        {
                            variableIdWithAssociation = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
                        }

                        // The process-variable check and the VAR_ID check below are independent.
                        // One row can therefore add two entries: DEFINE_PROCESS_NAME first, then
                        // DEFINE_PROCESS_ID.
                        if (!string.IsNullOrEmpty(processVariable))
                        {
                            // String == is ordinal and case-sensitive. A row contributes only when
                            // varId equals the trimmed column value exactly, whatever the SQL
                            // filter let through.
                            if (varId == processVariable)
                            {
                                VariableAssociation nodeVariableAssociation = new VariableAssociation();
                                nodeVariableAssociation.AssociationType = AssociationType.NODE;
                                nodeVariableAssociation.Usage = Usage.DEFINE_PROCESS_NAME;
                                AddActivityTypeAndName(nodeVariableAssociation, activityType,
                                    subProcessType,
                                    embedItem,
                                    activityName);


                                // NodeIdentity is used without a null check, so a new
                                // VariableAssociation must already hold a NodeIdentity instance or
                                // this throws.
                                nodeVariableAssociation.NodeIdentity.Id = nodeId;
                                nodeVariableAssociation.Name = processName;
                                // Add is called without looking for an equal entry first. Running
                                // a lookup twice with the same collection therefore repeats its
                                // entries.
                                nodeAssociations.Add(nodeVariableAssociation);
                            }
                        }

                        if (!string.IsNullOrEmpty(variableIdWithAssociation))
                        {
                            // Example: with VAR_ID "V7" and varId "V7", DEFINE_PROCESS_ID is added
                            // even if the process-variable check above also matched, giving two
                            // entries for the row.
                            if (varId == variableIdWithAssociation)
                            {
                                VariableAssociation nodeVariableAssociation = new VariableAssociation();
                                nodeVariableAssociation.AssociationType = AssociationType.NODE;
                                nodeVariableAssociation.Usage = Usage.DEFINE_PROCESS_ID;
                                AddActivityTypeAndName(nodeVariableAssociation, activityType,
                                    subProcessType,
                                    embedItem,
                                    activityName);


                                nodeVariableAssociation.NodeIdentity.Id = nodeId;
                                nodeVariableAssociation.Name = processName;
                                nodeAssociations.Add(nodeVariableAssociation);
                            }
                        }
                    }

                }

            }
            catch (DbException exception)
            {
                // Only a DbException raised while running or reading the query is turned into a
                // system exception under SYSTEM_EXCEPTION_CODE. Entries added before the failure
                // stay in the caller's collection.
                throw ExceptionHandler.CreateSystemException(
                    CommonErrorCodes.SYSTEM_EXCEPTION_CODE, exception);
            }
        }

        /// <summary>
        /// This function returns the node association for embedded dynamic processs
        /// </summary>
        /// <param name="varId">Id of the variable to be get as string.</param>
        /// <param name="nodeAssociations">List of NodeVariableAssociation type..</param>
        private void GetEPNodeDynamicProcessAssociation(string varId, VariableAssociationCollection nodeAssociations)
        {
            // The validation matches the other lookups: a non-empty varId and a non-null
            // collection are required before the query runs.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("nodeAssociations", nodeAssociations);

            // Two SELECTs filter BP_NODE on EMBEDDED_PROCESS_NAME_VAR_ID or on
            // EMBEDDED_PROCESS_ID_VAR_ID, and UNION removes rows repeated across them. All six
            // selected columns come from BP_NODE or BUSINESS_PROCESS and are read by index 0 to 5.
            const string SelectSQL = @"SELECT BP_NODE.EMBEDDED_PROCESS_ID_VAR_ID, BP_NODE.EMBEDDED_PROCESS_NAME_VAR_ID, BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM, 
                            BP_NODE.NODE_ID,BUSINESS_PROCESS.PROCESS_NAME FROM 
                            BUSINESS_PROCESS, {oj BP_NODE LEFT OUTER JOIN ACTIVITY ON (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
                            BP_NODE.VERSION = ACTIVITY.VERSION AND  BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} WHERE
                            BP_NODE.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID AND BP_NODE.VERSION = BUSINESS_PROCESS.VERSION AND
                            BP_NODE.EMBEDDED_PROCESS_NAME_VAR_ID = @VarId 
                            UNION
                            SELECT BP_NODE.EMBEDDED_PROCESS_ID_VAR_ID, BP_NODE.EMBEDDED_PROCESS_NAME_VAR_ID, BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM, 
                            BP_NODE.NODE_ID,BUSINESS_PROCESS.PROCESS_NAME FROM 
                            BUSINESS_PROCESS, {oj BP_NODE LEFT OUTER JOIN ACTIVITY ON (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
                            BP_NODE.VERSION = ACTIVITY.VERSION AND  BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} WHERE
                            BP_NODE.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID AND BP_NODE.VERSION = BUSINESS_PROCESS.VERSION AND
                            BP_NODE.EMBEDDED_PROCESS_ID_VAR_ID = @VarId";
            try
            {
                var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = db.GetSqlStringCommand(SelectSQL);
                db.AddInParameter(dbCommand, "@VarId", DbType.String, varId);
                using (var reader = (DatabaseReader)(db.ExecuteReader(dbCommand)))
                {
                    while (reader.Read())
                    {
                        // As in the first lookup, the empty start lets a null id column fall
                        // through to the name column. An empty value never equals varId.
                        var processVariable = string.Empty;
                        if (!reader.IsDBNull(0))
                        {
                            processVariable = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        }

                        // This is the same override as in the sub-process lookup: the name
                        // variable wins unless the id variable already holds varId.
                        // DEFINE_EP_PROCESS_ID is the only usage recorded, whichever column matched.
                        if (!reader.IsDBNull(1) && varId != processVariable)
                        {
                            processVariable = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        }

                        // COMBINED_ACTIVITY_TYPE and EMBEDDED_ITEM are converted without null
                        // checks. Conversion errors propagate as they are, not as wrapped
                        // DbException.
                        var activityType = Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        var embeddedItem = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();


                        // A fixed 3 is passed to the helper in the slot where the other lookups
                        // pass ACTIVITY.ACTIVITY_TYPE, because this query selects no ACTIVITY
                        // column.
                        short novalueSpread = 3;

                        //Get process name for process_id_defined_in variable
                        var processName = RepositoryFactory.CreateProcessRepository().GetProcessNameUsingId(embeddedItem);

                        // The process-name lookup above runs for every row, before the varId match
                        // is tested. A row that adds nothing still costs one repository call.
                        // NODE_ID is taken from BP_NODE here.
                        var nodeId = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        // Column 5 is BUSINESS_PROCESS.PROCESS_NAME, despite the variable name,
                        // and it becomes the association's Name below. The name found for
                        // EMBEDDED_ITEM goes to the helper in the slot the other lookups fill with
                        // ACTIVITY_NAME.
                        var activityName = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();

                        if (!string.IsNullOrEmpty(processVariable))
                        {
                            // There is no third variable column in this query, so each row yields
                            // at most one entry.
                            if (varId == processVariable)
                            {
                                VariableAssociation nodeVariableAssociation = new VariableAssociation();
                                nodeVariableAssociation.AssociationType = AssociationType.NODE;
                                nodeVariableAssociation.Usage = Usage.DEFINE_EP_PROCESS_ID;
                                AddActivityTypeAndName(nodeVariableAssociation, activityType,
                                    novalueSpread,
                                    embeddedItem,
                                    processName);

                                nodeVariableAssociation.NodeIdentity.Id = nodeId;
                                nodeVariableAssociation.Name = activityName;
                                nodeAssociations.Add(nodeVariableAssociation);
                            }
                        }

                    }

                }

            }
            catch (DbException exception)
            {
                // The wrapping matches the other lookups. A failure partway through leaves the
                // entries already added in the collection.
                throw ExceptionHandler.CreateSystemException(
                    CommonErrorCodes.SYSTEM_EXCEPTION_CODE, exception);
            }
        }

        /// <summary>
        /// This function returns the node association for mapped input variable
        /// </summary>
        /// <param name="varId">Id of the variable to be get as string.</param>
        /// <param name="nodeAssociations">List of NodeVariableAssociation type..</param>
        private void GetNodeMappedInputAssociation(string varId, VariableAssociationCollection nodeAssociations)
        {

            // The same preconditions as the other lookups apply: varId must be non-empty and the
            // collection must exist before the query is built.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("mapAssociations", nodeAssociations);

            // Returns one row for each ACTIVITY_NEW_JOB_INIT entry whose VARIABLE_ID equals
            // @VarId. Each row is joined to its BP_NODE by process, version and node id, and to
            // BUSINESS_PROCESS for the process name. There is no UNION, so the query itself
            // removes no duplicate rows.
            const string SelectSQL = @"SELECT ACTIVITY_NEW_JOB_INIT.VARIABLE_ID,
								BP_NODE.COMBINED_ACTIVITY_TYPE,
								BP_NODE.EMBEDDED_ITEM,
								ACTIVITY.ACTIVITY_TYPE,
								ACTIVITY.ACTIVITY_NAME, 
								ACTIVITY.NODE_ID , BUSINESS_PROCESS.PROCESS_NAME 
								 FROM 
								ACTIVITY_NEW_JOB_INIT, BUSINESS_PROCESS, 
								{oj BP_NODE 
								 LEFT OUTER JOIN ACTIVITY ON  
								(BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
								 BP_NODE.VERSION = ACTIVITY.VERSION AND 
								 BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} 
								WHERE ACTIVITY_NEW_JOB_INIT.PROCESS_ID= BP_NODE.PROCESS_ID AND
									ACTIVITY_NEW_JOB_INIT.VERSION= BP_NODE.VERSION AND 
									ACTIVITY_NEW_JOB_INIT.NODE_ID= BP_NODE.NODE_ID AND 
									ACTIVITY_NEW_JOB_INIT.VARIABLE_ID = @VarId AND BP_NODE.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID AND 
								BP_NODE.VERSION = BUSINESS_PROCESS.VERSION";
            try
            {
                var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = db.GetSqlStringCommand(SelectSQL);
                db.AddInParameter(dbCommand, "@VarId", DbType.String, varId);
                using (var reader = (DatabaseReader)(db.ExecuteReader(dbCommand)))
                {
                    while (reader.Read())
                    {

                        // The WHERE clause already requires VARIABLE_ID to equal @VarId, which is
                        // why this column is read without a null check.
                        String variableId = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();

                        var activityType = Convert.ToInt32(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        var embeidItem = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();

                        var subProcessType = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        var activityName = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();

                        // NODE_ID here comes from the outer-joined ACTIVITY, not from
                        // ACTIVITY_NEW_JOB_INIT.
                        var nodeId = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        var processName = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();

                        if (!string.IsNullOrEmpty(variableId))
                        {
                            // The exact ordinal re-check means only rows whose trimmed VARIABLE_ID
                            // equals varId add a MAPPED_INPUT_VARIABLE entry, one per qualifying
                            // row.
                            if (varId == variableId)
                            {
                                VariableAssociation nodeVariableAssociation = new VariableAssociation();
                                nodeVariableAssociation.AssociationType = AssociationType.NODE;
                                nodeVariableAssociation.Usage = Usage.MAPPED_INPUT_VARIABLE;
                                AddActivityTypeAndName(nodeVariableAssociation, activityType,
                                    subProcessType,
                                    embeidItem,
                                    activityName);

                                nodeVariableAssociation.NodeIdentity.Id = nodeId;
                                nodeVariableAssociation.Name = processName;
                                // Entries go into the caller's collection in reader order, after
                                // any that earlier lookups added.
                                nodeAssociations.Add(nodeVariableAssociation);

                            }
                        }
                    }

                }

            }
            catch (DbException exception)
            {
                // Only DbException is wrapped into a system exception. Errors from the conversions
                // leave this method unchanged.
                throw ExceptionHandler.CreateSystemException(
                    CommonErrorCodes.SYSTEM_EXCEPTION_CODE, exception);
            }
        }

        /// <summary>
        /// This function returns the node association for mapped output variable
        /// </summary>
        /// <param name="varId">Id of the variable to be get as string.</param>
        /// <param name="nodeAssociations">List of NodeVariableAssociation type..</param>
        private void GetNodeMappedOutputAssociation(string varId, VariableAssociationCollection nodeAssociations)
        {
            // The checks match the input lookup and run before any database access.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("mapAssociations", nodeAssociations);

            // This query has the same shape as the input query but reads ACTIVITY_NEW_JOB_OUTPUT.
            // NODE_ID is taken from ACTIVITY_NEW_JOB_OUTPUT, which is joined by plain WHERE
            // conditions, rather than from the outer-joined ACTIVITY.
            const string SelectSQL = @"SELECT ACTIVITY_NEW_JOB_OUTPUT.VARIABLE_ID,
								BP_NODE.COMBINED_ACTIVITY_TYPE,
								BP_NODE.EMBEDDED_ITEM,
								ACTIVITY.ACTIVITY_TYPE,
								ACTIVITY.ACTIVITY_NAME, 
								ACTIVITY_NEW_JOB_OUTPUT.NODE_ID, BUSINESS_PROCESS.PROCESS_NAME 
								 FROM 
								ACTIVITY_NEW_JOB_OUTPUT, BUSINESS_PROCESS, 
								{oj BP_NODE 
								 LEFT OUTER JOIN ACTIVITY ON  
								(BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
								 BP_NODE.VERSION = ACTIVITY.VERSION AND 
								 BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} 
								WHERE  ACTIVITY_NEW_JOB_OUTPUT.PROCESS_ID= BP_NODE.PROCESS_ID AND
									ACTIVITY_NEW_JOB_OUTPUT.VERSION= BP_NODE.VERSION AND 
									ACTIVITY_NEW_JOB_OUTPUT.NODE_ID= BP_NODE.NODE_ID AND 
									ACTIVITY_NEW_JOB_OUTPUT.VARIABLE_ID = @VarId AND BP_NODE.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID AND 
								BP_NODE.VERSION = BUSINESS_PROCESS.VERSION";
            try
            {
                // Like the other lookups, each call gets its own accessor and command for the main
                // database.
                var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = db.GetSqlStringCommand(SelectSQL);
                db.AddInParameter(dbCommand, "@VarId", DbType.String, varId);
                using (var reader = (DatabaseReader)(db.ExecuteReader(dbCommand)))
                {
                    while (reader.Read())
                    {

                        String variableId = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();

                        var activityType = Convert.ToInt32(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        var embedItem = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();

                        // ACTIVITY.ACTIVITY_TYPE is null when the node has no matching ACTIVITY
                        // row. Such a row passes 0 to the helper instead of failing the
                        // conversion.
                        var subProcessType = reader.IsDBNull(3) ? (short)0 : Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        var activityName = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();

                        // Because column 5 is ACTIVITY_NEW_JOB_OUTPUT.NODE_ID, a node id is
                        // present even when no ACTIVITY row joined.
                        var nodeId = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        var processName = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();

                        if (!string.IsNullOrEmpty(variableId))
                        {
                            // Only a trimmed VARIABLE_ID that equals varId exactly yields a
                            // MAPPED_OUTPUT_VARIABLE entry, one for each such row.
                            if (varId == variableId)
                            {
                                VariableAssociation nodeVariableAssociation = new VariableAssociation();
                                nodeVariableAssociation.AssociationType = AssociationType.NODE;
                                nodeVariableAssociation.Usage = Usage.MAPPED_OUTPUT_VARIABLE;
                                AddActivityTypeAndName(nodeVariableAssociation, activityType,
                                    subProcessType,
                                    embedItem,
                                    activityName);


                                nodeVariableAssociation.NodeIdentity.Id = nodeId;
                                nodeVariableAssociation.Name = processName;
                                nodeAssociations.Add(nodeVariableAssociation);
                            }
                        }

                    }

                }

            }
            catch (DbException exception)
            {
                // A database failure is wrapped under SYSTEM_EXCEPTION_CODE. Entries already added
                // before it stay in the collection.
                throw ExceptionHandler.CreateSystemException(
                    CommonErrorCodes.SYSTEM_EXCEPTION_CODE, exception);
            }
        }

        /// <summary>
        /// This function returns the node association for XML type activity
        /// </summary>
        /// <param name="varId">Id of the variable to be get as string.</param>
        /// <param name="nodeAssociations">List of NodeVariableAssociation type..</param>
        private void GetNodeXMLActivityAssociation(string varId, VariableAssociationCollection nodeAssociations)
        {
            // The same preconditions hold here: varId must be non-empty and the collection
            // non-null.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("nodeAssociations", nodeAssociations);

            // A row comes back when any of XML_VAR_ID, SCHEMA_VAR_ID or VALUE_VAR_ID equals
            // @VarId. All three are selected so the loop can tell which of them matched.
            const string SelectSQL = @"SELECT XML_ACTIVITY_DETAILS.XML_VAR_ID,
							XML_ACTIVITY_DETAILS.SCHEMA_VAR_ID,
							XML_ACTIVITY_DETAILS.VALUE_VAR_ID,
							BP_NODE.COMBINED_ACTIVITY_TYPE,
							BP_NODE.EMBEDDED_ITEM,
							ACTIVITY.ACTIVITY_TYPE,
							ACTIVITY.ACTIVITY_NAME, 
							ACTIVITY.NODE_ID , BUSINESS_PROCESS.PROCESS_NAME 
							 FROM 
							XML_ACTIVITY_DETAILS, BUSINESS_PROCESS, 
							{oj BP_NODE 
							 LEFT OUTER JOIN ACTIVITY ON  
							(BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
							 BP_NODE.VERSION = ACTIVITY.VERSION AND 
							 BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} 
							WHERE XML_ACTIVITY_DETAILS.PROCESS_ID= BP_NODE.PROCESS_ID AND
								XML_ACTIVITY_DETAILS.VERSION= BP_NODE.VERSION AND 
								XML_ACTIVITY_DETAILS.NODE_ID= BP_NODE.NODE_ID AND 
								((XML_ACTIVITY_DETAILS.XML_VAR_ID=@VarId) OR
							(XML_ACTIVITY_DETAILS.SCHEMA_VAR_ID=@VarId) OR
							(XML_ACTIVITY_DETAILS.VALUE_VAR_ID=@VarId)) AND BP_NODE.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID AND 
								BP_NODE.VERSION = BUSINESS_PROCESS.VERSION";

            try
            {
                // A fresh accessor and command are built for this call, with varId bound as the
                // only parameter.
                var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = db.GetSqlStringCommand(SelectSQL);
                db.AddInParameter(dbCommand, "@VarId", DbType.String, varId);
                using (var reader = (DatabaseReader)(db.ExecuteReader(dbCommand)))
                {

                    while (reader.Read())
                    {
                        // The three variable columns are trimmed and compared separately. A column
                        // that does not equal varId simply adds nothing for that role.
                        string xmlVariable = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        string schemaVariable = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        string valueVariable = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        // Columns 3 to 8 are converted without null checks, even though columns 5
                        // to 7 come from the outer-joined ACTIVITY.
                        var activityType = Convert.ToInt32(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        var embedItem = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();

                        var subProcessType = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);

                        var activityName = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();

                        var nodeId = Convert.ToInt16(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        var processName = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();


                        // The three checks are independent and run in the order XML, schema,
                        // values. Example: XML_VAR_ID "V1", SCHEMA_VAR_ID "V1", VALUE_VAR_ID "V2"
                        // with varId "V1" adds MAPPED_XML, then MAPPED_XML_SCHEMA, giving two
                        // entries for one row.
                        if (!string.IsNullOrEmpty(xmlVariable))
                        {
                            if (varId == xmlVariable)
                            {
                                VariableAssociation nodeVariableAssociation = new VariableAssociation();
                                nodeVariableAssociation.AssociationType = AssociationType.NODE;
                                nodeVariableAssociation.Usage = Usage.MAPPED_XML;
                                AddActivityTypeAndName(nodeVariableAssociation, activityType,
                                    subProcessType,
                                    embedItem,
                                    activityName);


                                nodeVariableAssociation.NodeIdentity.Id = nodeId;
                                nodeVariableAssociation.Name = processName;
                                nodeAssociations.Add(nodeVariableAssociation);
                            }
                        }
                        // A schema-variable match adds MAPPED_XML_SCHEMA whether or not the XML
                        // check above also matched.
                        if (!string.IsNullOrEmpty(schemaVariable))
                        {
                            if (varId == schemaVariable)
                            {
                                VariableAssociation nodeVariableAssociation = new VariableAssociation();
                                nodeVariableAssociation.AssociationType = AssociationType.NODE;
                                nodeVariableAssociation.Usage = Usage.MAPPED_XML_SCHEMA;
                                AddActivityTypeAndName(nodeVariableAssociation, activityType,
                                    subProcessType,
                                    embedItem,
                                    activityName);


                                nodeVariableAssociation.NodeIdentity.Id = nodeId;
                                nodeVariableAssociation.Name = processName;
                                nodeAssociations.Add(nodeVariableAssociation);
                            }
                        }

                        // A value-variable match adds MAPPED_XML_VALUES. One row can give up to
                        // three entries when varId fills all three roles.
                        if (!string.IsNullOrEmpty(valueVariable))
                        {
                            if (varId == valueVariable)
                            {
                                VariableAssociation nodeVariableAssociation = new VariableAssociation();
                                nodeVariableAssociation.AssociationType = AssociationType.NODE;
                                nodeVariableAssociation.Usage = Usage.MAPPED_XML_VALUES;
                                AddActivityTypeAndName(nodeVariableAssociation, activityType,
                                    subProcessType,
                                    embedItem,
                                    activityName);


                                nodeVariableAssociation.NodeIdentity.Id = nodeId;
                                nodeVariableAssociation.Name = processName;
                                nodeAssociations.Add(nodeVariableAssociation);
                            }
                        }
                    }
                }
            }
            catch (DbException exception)
            {
                // Only DbException is wrapped. A conversion failure in the middle of a row leaves
                // the earlier entries from that row and from previous rows in the collection.
                throw ExceptionHandler.CreateSystemException(
                    CommonErrorCodes.SYSTEM_EXCEPTION_CODE, exception);
            }
        }
    }
}
