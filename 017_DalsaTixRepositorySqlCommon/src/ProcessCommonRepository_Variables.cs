/*
 * Four private helpers of the partial repository class collect the server variables that one
 * process version refers to, and add each hit as a Referral VariableAssociation to a collection
 * the caller passes in. Each helper checks its arguments, opens a DatabaseAccessor on the main
 * connection string, and binds the process id as binary and the version as decimal. It then reads
 * rows and adds associations through AddUniqueVariableAssociation. Every query keeps only
 * variables whose OWNER_ID equals GlobalSettings.ServerId. Database errors come back as a system
 * exception with ErrorCode.DatabaseAccessError. The helpers share no state beyond the passed
 * collection, and the Usage value set on each association records which activity setting made the
 * reference.
 */
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {

        /// <summary>
        /// Finds server variables referenced by new-job activities of the process version, through
        /// three columns: PROCESS_ID_VAR_ID, PROCESS_NAME_VAR_ID and VAR_ID. The first two give the
        /// usage DSJDynamicCSJClientProcessDefinitionID, and VAR_ID gives CSJClientCaseIdentifier.
        /// Node and activity columns come from BP_NODE left-joined to ACTIVITY, so they fill in
        /// AddActivityTypeAndName and the node id.
        /// </summary>
        private void GetCSJNodeDynamicProcessAndCNJCaseIdentifierAssociatedServerVariables(ProcessIdentity processIdentity, VariableAssociationCollection mapAssociations)
        {
            // The checks run before the try block, so bad arguments raise the validator's own
            // exceptions and never the wrapped DatabaseAccessError.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);

            try
            {
                // A new accessor is built on every call; nothing is cached on the repository
                // between helpers.
                DatabaseAccessor database = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);

                // The three SELECTs differ only in which ACTIVITY_NEW_JOB column is joined to
                // VARIABLE.VAR_ID and in the constant last column: 0 for the two
                // process-definition columns and 1 for VAR_ID. UNION drops rows that are identical
                // in all nine columns. The left outer join keeps BP_NODE rows that have no
                // matching ACTIVITY row.
                string strSqlCommand = @"SELECT ACTIVITY_NEW_JOB.PROCESS_ID_VAR_ID, BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM, ACTIVITY.ACTIVITY_TYPE,ACTIVITY.ACTIVITY_NAME, 
                                ACTIVITY.NODE_ID,VARIABLE.VAR_ID, VARIABLE.DISPLAY_NAME,0 FROM VARIABLE, ACTIVITY_NEW_JOB, {oj BP_NODE  LEFT OUTER JOIN ACTIVITY ON  (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID
                                 and BP_NODE.VERSION = ACTIVITY.VERSION and BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} WHERE  ACTIVITY_NEW_JOB.PROCESS_ID= BP_NODE.PROCESS_ID 
                                 AND ACTIVITY_NEW_JOB.VERSION= BP_NODE.VERSION AND ACTIVITY_NEW_JOB.NODE_ID= BP_NODE.NODE_ID AND
                                  ACTIVITY_NEW_JOB.PROCESS_ID= @ProcessId AND ACTIVITY_NEW_JOB.VERSION=@Version 
                                  AND VARIABLE.VAR_ID = ACTIVITY_NEW_JOB.PROCESS_ID_VAR_ID AND VARIABLE.OWNER_ID = @serverId
                                   UNION 
                     SELECT ACTIVITY_NEW_JOB.PROCESS_NAME_VAR_ID, BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM, ACTIVITY.ACTIVITY_TYPE,ACTIVITY.ACTIVITY_NAME, 
                                ACTIVITY.NODE_ID,VARIABLE.VAR_ID, VARIABLE.DISPLAY_NAME,0 FROM VARIABLE, ACTIVITY_NEW_JOB, {oj BP_NODE  LEFT OUTER JOIN ACTIVITY ON  (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID
                                 and BP_NODE.VERSION = ACTIVITY.VERSION and BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} WHERE  ACTIVITY_NEW_JOB.PROCESS_ID= BP_NODE.PROCESS_ID 
                                 AND ACTIVITY_NEW_JOB.VERSION= BP_NODE.VERSION AND ACTIVITY_NEW_JOB.NODE_ID= BP_NODE.NODE_ID AND
                                  ACTIVITY_NEW_JOB.PROCESS_ID= @ProcessId AND ACTIVITY_NEW_JOB.VERSION=@Version 
                                  AND VARIABLE.VAR_ID = ACTIVITY_NEW_JOB.PROCESS_NAME_VAR_ID AND VARIABLE.OWNER_ID = @serverId
                                   UNION 
                     SELECT ACTIVITY_NEW_JOB.VAR_ID, BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM, ACTIVITY.ACTIVITY_TYPE,ACTIVITY.ACTIVITY_NAME, 
                                ACTIVITY.NODE_ID,VARIABLE.VAR_ID, VARIABLE.DISPLAY_NAME,1 FROM VARIABLE, ACTIVITY_NEW_JOB, {oj BP_NODE  LEFT OUTER JOIN ACTIVITY ON  (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID
                                 and BP_NODE.VERSION = ACTIVITY.VERSION and BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} WHERE  ACTIVITY_NEW_JOB.PROCESS_ID= BP_NODE.PROCESS_ID 
                                 AND ACTIVITY_NEW_JOB.VERSION= BP_NODE.VERSION AND ACTIVITY_NEW_JOB.NODE_ID= BP_NODE.NODE_ID AND
                                  ACTIVITY_NEW_JOB.PROCESS_ID= @ProcessId AND ACTIVITY_NEW_JOB.VERSION=@Version 
                                  AND VARIABLE.VAR_ID = ACTIVITY_NEW_JOB.VAR_ID AND VARIABLE.OWNER_ID = @serverId";

                DatabaseCommand dbCommand = database.GetSqlStringCommand(strSqlCommand);
                // PROCESS_ID is compared as binary, so the string id is turned into bytes before
                // binding. Version is passed as a decimal to match the VERSION column.
                database.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                database.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // The same server id parameter serves all three union branches, so each branch
                // returns only variables owned by this server.
                database.AddInParameter(dbCommand, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

                // The using block disposes the reader even when a conversion or a DbException
                // stops the loop early.
                using (DatabaseReader dbReader = database.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        // Column 0 is the referring id from ACTIVITY_NEW_JOB. Both it and
                        // VARIABLE.VAR_ID in column 6 are trimmed, so trailing padding on either
                        // side does not break the match below.
                        string str = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        int combinedActivityType = Convert.ToInt32(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        string embeddedItem = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        short activityType = Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        string activityName = Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        short nodeId = Convert.ToInt16(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        string strId = Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        string strName = Convert.ToString(dbReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        // The union's constant column becomes the flag. For example, a row from
                        // the third SELECT carries 1, Convert.ToBoolean gives true, and the
                        // association is marked CSJClientCaseIdentifier.
                        bool isCaseIdentifier = Convert.ToBoolean(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture);

                        // SQL has already joined the two ids. This check also drops rows whose
                        // referring id is empty after trimming, and it compares ordinally without
                        // regard to case.
                        if (!string.IsNullOrEmpty(str) && string.Compare(strId, str, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            VariableAssociation objVariableAssociation = new VariableAssociation();
                            objVariableAssociation.AssociationType = AssociationType.Referral;
                            if (isCaseIdentifier)
                                objVariableAssociation.Usage = Usage.CSJClientCaseIdentifier;
                            else
                                objVariableAssociation.Usage = Usage.DSJDynamicCSJClientProcessDefinitionID;

                            // Activity details are set before node id, name and id are assigned.
                            this.AddActivityTypeAndName(objVariableAssociation, combinedActivityType, activityType, activityName, embeddedItem);

                            // The node id comes from ACTIVITY.NODE_ID, the left-joined side,
                            // rather than from BP_NODE.
                            objVariableAssociation.NodeIdentity.Id = nodeId;
                            objVariableAssociation.Name = strName;
                            objVariableAssociation.Id = strId;
                            // Duplicate handling is left to AddUniqueVariableAssociation on the
                            // collection, not to this method.
                            mapAssociations.AddUniqueVariableAssociation(objVariableAssociation);
                        }

                    }
                }
            }
            catch (DbException exDB)
            {
                // Only DbException is wrapped; conversion or validation exceptions thrown inside
                // the try propagate unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, exDB);
            }
        }

        /// <summary>
        /// Reads SETTINGS_XML of every activity in the process version and deserializes it for
        /// composite capture activities. For each action whose image-processing settings name a
        /// scan VRS profile variable, it runs a second query to look that variable up among
        /// server-owned variables and adds an AutoCaptureProfile association keyed by activity
        /// name.
        /// </summary>
        private void GetNodeCompositActivityAssociatedServerVariables(ProcessIdentity processIdentity, VariableAssociationCollection mapAssociations)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);


            try
            {
                DatabaseAccessor database = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                // The command variable is reused: it first holds the activity query and is then
                // reassigned for each inner variable lookup.
                DatabaseCommand dbCommand = null;
                // Holds the activity name of the current outer row, so the inner lookups can
                // attach it as the node name.
                string strName = null;

                // This query has no server filter; the owner check happens only in the inner
                // per-action lookup.
                string strSqlCommand = @"SELECT SETTINGS_XML, ACTIVITY_NAME, ACTIVITY_TYPE FROM Activity WHERE 
                                PROCESS_ID = @ProcessId AND VERSION = @Version";


                dbCommand = database.GetSqlStringCommand(strSqlCommand);
                database.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // This query binds no @serverId because its SQL does not use one.
                database.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);

                // Rows that are not deserialized get a fresh empty instance. Its Actions are
                // checked on every row.
                CompositeCaptureActivitySettings _objCaptureActivitySettings = new CompositeCaptureActivitySettings();

                using (DatabaseReader dbReader = database.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        // Deserialization runs only when SETTINGS_XML is present and ACTIVITY_TYPE
                        // equals ActivityType.CompositeCaptureActivity.
                        if (!dbReader.IsDBNull(0) && Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture) == (short)ActivityType.CompositeCaptureActivity)
                            _objCaptureActivitySettings = (CompositeCaptureActivitySettings)XmlConverter.ConvertFromXml(Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim(), typeof(CompositeCaptureActivitySettings));
                        else
                            _objCaptureActivitySettings = new CompositeCaptureActivitySettings();

                        // The activity name is not trimmed here, unlike the trimmed ACTIVITY_NAME
                        // in the other helpers, so any padding is carried into NodeIdentity.Name.
                        strName = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        // Rows with a null or empty action list, including every non-composite
                        // row, issue no inner queries.
                        if (_objCaptureActivitySettings.Actions != null && _objCaptureActivitySettings.Actions.Count > 0)
                        {


                            foreach (DalsaTix.Core.Model.Capture.Action _objAction in _objCaptureActivitySettings.Actions)
                            {
                                // An action leads to a database lookup only when both the profile
                                // variable and its Id are non-null; an empty-string Id still gets
                                // through this check.
                                if (_objAction.ImageProcessingActivitySettings.ScanVrsProfileVariable != null && _objAction.ImageProcessingActivitySettings.ScanVrsProfileVariable.Id != null)
                                {

                                    // VARIABLE and BUSINESS_PROCESS are not joined to each other.
                                    // The BUSINESS_PROCESS conditions only make the result empty
                                    // when that process version has no row there, and the variable
                                    // itself is chosen by VAR_ID and OWNER_ID.
                                    string strSqlCommand1 = @" SELECT VARIABLE.VAR_ID,VARIABLE.DISPLAY_NAME FROM VARIABLE, BUSINESS_PROCESS WHERE 
	                                           VARIABLE.OWNER_ID = @serverId AND VARIABLE.VAR_ID=@VarId AND
	                                         BUSINESS_PROCESS.PROCESS_ID = @ProcessId AND BUSINESS_PROCESS.VERSION = @Version";


                                    // A fresh command is built for every qualifying action, so
                                    // parameters from an earlier lookup are not carried over.
                                    dbCommand = database.GetSqlStringCommand(strSqlCommand1);
                                    database.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                                    database.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                                    database.AddInParameter(dbCommand, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                                    // Unlike the binary process and server ids, the variable id is
                                    // bound as a string, in the form it had in the deserialized
                                    // settings.
                                    database.AddInParameter(dbCommand, "@VarId", DbType.String, _objAction.ImageProcessingActivitySettings.ScanVrsProfileVariable.Id);

                                    using (DatabaseReader dbReader2 = database.ExecuteReader(dbCommand))
                                    {
                                        // Only the first returned row is used; any further rows
                                        // for the same lookup are ignored.
                                        if (dbReader2.Read())
                                        {

                                            // Column 1 is the variable's DISPLAY_NAME, which
                                            // becomes the association's Name.
                                            string strId = Convert.ToString(dbReader2.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                                            string strNodeName1 = Convert.ToString(dbReader2.GetColumnValue(1), CultureInfo.InvariantCulture);


                                            // A lookup whose VAR_ID trims to empty adds nothing.
                                            if (!string.IsNullOrEmpty(strId))
                                            {
                                                VariableAssociation objVariableAssociation = new VariableAssociation();
                                                objVariableAssociation.AssociationType = AssociationType.Referral;
                                                objVariableAssociation.Usage = Usage.AutoCaptureProfile;

                                                // This query selects no node id, so the association
                                                // names its node by activity name; other helpers set
                                                // NodeIdentity.Id.
                                                objVariableAssociation.NodeIdentity.Name = strName;
                                                objVariableAssociation.Name = strNodeName1;
                                                objVariableAssociation.Id = strId;
                                                mapAssociations.AddUniqueVariableAssociation(objVariableAssociation);
                                            }
                                        }
                                    }
                                }


                            }
                        }
                    }
                }
            }
            catch (DbException exDB)
            {
                // Errors from the outer query, the inner lookups and the reader calls are all
                // wrapped the same way; XML deserialization errors are not DbException and pass
                // through.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, exDB);
            }

        }

        /// <summary>
        /// Finds server variables referenced by XML activities through four columns of
        /// XML_ACTIVITY_DETAILS: XML, schema, value and node variable ids. Each matching column
        /// adds its own usage: XMLActivityXMLVariable, XMLActivityXSDVariable,
        /// XMLActivityExpressionVariable or XMLActivityNodeVariable.
        /// </summary>
        private void GetNodeXMLActivityAssociatedServerVariables(ProcessIdentity processIdentity, VariableAssociationCollection mapAssociations)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);

            try
            {
                DatabaseAccessor database = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);

                // The OR in the join gives one row per detail row and per variable matching any of
                // its four ids. A detail row whose four ids name three distinct server variables
                // yields three rows, and each row carries all four ids, so the C# checks decide
                // which column matched.
                string strSqlCommand = @"SELECT XML_ACTIVITY_DETAILS.XML_VAR_ID, XML_ACTIVITY_DETAILS.SCHEMA_VAR_ID, XML_ACTIVITY_DETAILS.VALUE_VAR_ID, XML_ACTIVITY_DETAILS.NODE_VAR_ID, BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM,
 	                                ACTIVITY.ACTIVITY_TYPE,	ACTIVITY.ACTIVITY_NAME, ACTIVITY.NODE_ID, VARIABLE.VAR_ID, VARIABLE.DISPLAY_NAME FROM VARIABLE, XML_ACTIVITY_DETAILS, {oj BP_NODE  LEFT OUTER JOIN ACTIVITY ON 
	                                 (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND  BP_NODE.VERSION = ACTIVITY.VERSION AND  BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} 
	                                 WHERE XML_ACTIVITY_DETAILS.PROCESS_ID= BP_NODE.PROCESS_ID AND XML_ACTIVITY_DETAILS.VERSION= BP_NODE.VERSION AND 
	                                 XML_ACTIVITY_DETAILS.NODE_ID= BP_NODE.NODE_ID AND XML_ACTIVITY_DETAILS.PROCESS_ID = @ProcessId AND
	                                  XML_ACTIVITY_DETAILS.VERSION = @Version AND  (XML_ACTIVITY_DETAILS.XML_VAR_ID = VARIABLE.VAR_ID or 
                                      XML_ACTIVITY_DETAILS.NODE_VAR_ID = VARIABLE.VAR_ID or
	                                  XML_ACTIVITY_DETAILS.SCHEMA_VAR_ID = VARIABLE.VAR_ID or XML_ACTIVITY_DETAILS.VALUE_VAR_ID = VARIABLE.VAR_ID)
	                                   AND VARIABLE.OWNER_ID = @serverId";

                DatabaseCommand dbCommand = database.GetSqlStringCommand(strSqlCommand);
                database.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                database.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                database.AddInParameter(dbCommand, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

                // Every row repeats all four referring ids, so a column that names the row's
                // variable is detected no matter which OR branch produced the row.
                using (DatabaseReader dbReader = database.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        // All four referring ids are trimmed, like VAR_ID in column 9, so padded
                        // values still compare equal below.
                        string strXmlVarID = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        string strSchemaVarID = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        string strValueVarID = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        string strNodeVarID = Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();

                        int combinedActivityType = Convert.ToInt32(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        string embeddedItem = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        short activityType = Convert.ToInt16(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        string activityName = Convert.ToString(dbReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                        // The node id is read from ACTIVITY, the left-joined side, and shared by
                        // all associations made from this row.
                        short nodeId = Convert.ToInt16(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture);

                        string strId = Convert.ToString(dbReader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
                        string strName = Convert.ToString(dbReader.GetColumnValue(10), CultureInfo.InvariantCulture);


                        // The four checks are independent ifs with no else. If XML_VAR_ID and
                        // VALUE_VAR_ID both equal variable V, the row for V adds both an
                        // XMLActivityXMLVariable and an XMLActivityExpressionVariable association.
                        if (!string.IsNullOrEmpty(strXmlVarID) && string.Compare(strId, strXmlVarID, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            VariableAssociation objVariableAssociation = new VariableAssociation();
                            objVariableAssociation.AssociationType = AssociationType.Referral;
                            objVariableAssociation.Usage = Usage.XMLActivityXMLVariable;

                            this.AddActivityTypeAndName(objVariableAssociation, combinedActivityType, activityType, activityName, embeddedItem);

                            objVariableAssociation.NodeIdentity.Id = nodeId;
                            objVariableAssociation.Name = strName;
                            objVariableAssociation.Id = strId;
                            // Each usage gets its own new VariableAssociation object; none of them
                            // are shared or reused between the checks.
                            mapAssociations.AddUniqueVariableAssociation(objVariableAssociation);
                        }

                        // The schema, value and node checks also compare case-insensitively.
                        if (!string.IsNullOrEmpty(strSchemaVarID) && string.Compare(strId, strSchemaVarID, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            VariableAssociation objVariableAssociation = new VariableAssociation();
                            objVariableAssociation.AssociationType = AssociationType.Referral;
                            objVariableAssociation.Usage = Usage.XMLActivityXSDVariable;

                            this.AddActivityTypeAndName(objVariableAssociation, combinedActivityType, activityType, activityName, embeddedItem);

                            objVariableAssociation.NodeIdentity.Id = nodeId;
                            objVariableAssociation.Name = strName;
                            objVariableAssociation.Id = strId;
                            mapAssociations.AddUniqueVariableAssociation(objVariableAssociation);
                        }
                        // Value variables are recorded with the expression usage, not a separate
                        // value usage.
                        if (!string.IsNullOrEmpty(strValueVarID) && string.Compare(strId, strValueVarID, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            VariableAssociation objVariableAssociation = new VariableAssociation();
                            objVariableAssociation.AssociationType = AssociationType.Referral;
                            objVariableAssociation.Usage = Usage.XMLActivityExpressionVariable;

                            this.AddActivityTypeAndName(objVariableAssociation, combinedActivityType, activityType, activityName, embeddedItem);

                            objVariableAssociation.NodeIdentity.Id = nodeId;
                            objVariableAssociation.Name = strName;
                            objVariableAssociation.Id = strId;
                            mapAssociations.AddUniqueVariableAssociation(objVariableAssociation);
                        }

                        // The node-variable check runs even after earlier checks matched on the
                        // same row, so a variable used in all four columns adds four associations.
                        if (!string.IsNullOrEmpty(strNodeVarID) && string.Compare(strId, strNodeVarID, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            VariableAssociation objVariableAssociation = new VariableAssociation();
                            objVariableAssociation.AssociationType = AssociationType.Referral;
                            objVariableAssociation.Usage = Usage.XMLActivityNodeVariable;

                            this.AddActivityTypeAndName(objVariableAssociation, combinedActivityType, activityType, activityName, embeddedItem);

                            objVariableAssociation.NodeIdentity.Id = nodeId;
                            objVariableAssociation.Name = strName;
                            objVariableAssociation.Id = strId;
                            mapAssociations.AddUniqueVariableAssociation(objVariableAssociation);
                        }
                    }
                }
            }
            catch (DbException exDB)
            {
                // Only DbException is mapped to DatabaseAccessError here, as in the other helpers.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, exDB);
            }

        }

        /// <summary>
        /// Finds server variables that activities of the process version name as their suspend
        /// reason, and adds SuspendReasonExpressionVariable associations keyed by activity name.
        /// </summary>
        private void GetNodeScriptSuspendReasonAssociatedServerVariables(ProcessIdentity processIdentity, VariableAssociationCollection mapAssociations)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);

            try
            {
                DatabaseAccessor database = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);

                // Unlike the other queries, this one joins only ACTIVITY and VARIABLE, with no
                // BP_NODE, so no combined activity type or embedded item is available. The
                // association therefore gets no activity type details.
                string strSqlCommand = @"SELECT ACTIVITY.SUSPEND_REASON_VARID, ACTIVITY.ACTIVITY_NAME, VARIABLE.VAR_ID, VARIABLE.DISPLAY_NAME from VARIABLE, ACTIVITY
                                 WHERE PROCESS_ID= @ProcessId and ACTIVITY.VERSION= @Version AND
                                  VARIABLE.VAR_ID = ACTIVITY.SUSPEND_REASON_VARID AND VARIABLE.OWNER_ID = @serverId";

                DatabaseCommand dbCommand = database.GetSqlStringCommand(strSqlCommand);
                database.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                database.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // The server id limits the result to suspend-reason variables owned by this
                // server.
                database.AddInParameter(dbCommand, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

                using (DatabaseReader dbReader = database.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        // The suspend-reason id and VAR_ID are both trimmed before the comparison;
                        // the activity name in column 1 is not.
                        string str = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        string strNodeName = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        string strId = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        string strName = Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        // Rows whose suspend-reason id is empty after trimming are skipped, even
                        // though SQL joined them.
                        if (!string.IsNullOrEmpty(str) && string.Compare(strId, str, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            VariableAssociation objVariableAssociation = new VariableAssociation();
                            objVariableAssociation.AssociationType = AssociationType.Referral;
                            objVariableAssociation.Usage = Usage.SuspendReasonExpressionVariable;

                            // The node is identified by activity name only; NodeIdentity.Id keeps
                            // whatever default VariableAssociation gives it.
                            objVariableAssociation.NodeIdentity.Name = strNodeName;
                            objVariableAssociation.Name = strName;
                            objVariableAssociation.Id = strId;
                            mapAssociations.AddUniqueVariableAssociation(objVariableAssociation);
                        }

                    }
                }
            }
            catch (DbException exDB)
            {
                // Failures from the query or the reader are reported as DatabaseAccessError with
                // the DbException passed as the inner cause.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, exDB);
            }

        }
    }
}
