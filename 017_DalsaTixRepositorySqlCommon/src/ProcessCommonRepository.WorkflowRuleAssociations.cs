/*
 * Finds where one process variable is used by the nodes of a single process version, and records
 * each use as a VariableAssociation appended to a collection the caller supplies. Each private
 * method covers one kind of use: advanced workflow rule resource counts, excluded dynamic
 * resources, job-creation process and case identifiers, notification e-mail fields, and
 * job-creation input mappings. Every method follows the same path: validate the arguments, run one
 * parameterised query keyed on the process's binary id and version, convert each row's columns,
 * match the stored variable id against varId, and fill each association through
 * AddActivityTypeAndName. The methods share no state except the main connection string and the
 * collection passed in, so they can be called in any order and their results build up in one
 * collection.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Attachments;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Enumerations;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.BusinessRules;
namespace DalsaTix.Repository.SqlCommon
{
    public partial class ProcessCommonRepository:BaseRepository, IProcessRepository
    {
        #region AdvanceWorkflowRule
         /// <summary>
         /// Adds an association for each node whose advanced workflow rule takes its number of
         /// usable resources from varId. Associations are appended to nodeAssociations, which is
         /// never cleared, so callers can collect results from several lookups into one collection.
         /// </summary>
         private void GetNodeAdvancedWorkflowRuleAssociation(ProcessIdentity processIdentity, string varId, 
             VariableAssociationCollection nodeAssociations)
         {
            // These checks run before the try block, so a failed check leaves the method before
            // any database work. The process name is required because it is copied into the Name
            // of every association added. The collection is reported under the argument name
            // mapAssociations.
            ArgumentValidator.ValidateForNotNull( "processIdentity", processIdentity );
            ArgumentValidator.ValidateStringForNotNullOrEmpty( "processId", processIdentity.Id );
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("mapAssociations", nodeAssociations);

            try
            {
                // Each call builds its own accessor from the main connection string, so no
                // accessor object is shared between these methods or between calls.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.None);

                // varId is not a query parameter here. The query returns every rule row that has a
                // resource variable or an exit condition, and the match on varId is made in code
                // below.
                string getQuery = @"SELECT ACTIVITY_INFO.NO_OF_USABLE_RES_REQ_VARID, ACTIVITY_INFO.EXIT_CONDITION, BP_NODE.COMBINED_ACTIVITY_TYPE, 
 BP_NODE.EMBEDDED_ITEM, ACTIVITY.ACTIVITY_TYPE, ACTIVITY.ACTIVITY_NAME, ACTIVITY.NODE_ID FROM ACTIVITY_INFO, {oj BP_NODE LEFT OUTER JOIN ACTIVITY ON  (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
 BP_NODE.VERSION = ACTIVITY.VERSION AND BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} WHERE ACTIVITY_INFO.PROCESS_ID= 
BP_NODE.PROCESS_ID AND	ACTIVITY_INFO.VERSION= BP_NODE.VERSION AND ACTIVITY_INFO.NODE_ID= BP_NODE.NODE_ID AND
 ACTIVITY_INFO.PROCESS_ID= @ProcessId AND	ACTIVITY_INFO.VERSION=@Version AND 
(ACTIVITY_INFO.NO_OF_USABLE_RES_REQ_VARID <> '' OR ACTIVITY_INFO.EXIT_CONDITION IS NOT NULL)";

                // ACTIVITY_INFO is inner-joined to BP_NODE on process id, version and node id.
                // ACTIVITY is attached with the ODBC {oj ...} outer-join escape, so a BP_NODE row
                // with no ACTIVITY row is still returned, with the ACTIVITY columns null.
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(getQuery);

                // The process id is held as a string but stored as binary, so it is converted
                // before it is bound. The version is bound as a decimal.
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // The using block disposes the reader when the loop ends and also when a
                // conversion or database error is thrown mid-loop.
                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        // Convert.ToString returns an empty string for null or DBNull, so Trim is
                        // safe here. Trimming also removes padding that would make the comparison
                        // below fail.
                        string dbVarId = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        string exitCondition = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        // The coupling type is read as an int, while the activity type and node id
                        // are read as short. Convert.ToInt16 throws an OverflowException for any
                        // value outside -32768 to 32767.
                        int nodeCouplingType = Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        string nodeEmbeddedItem = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        short nodeType = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        string nodeName = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        // The node id comes from ACTIVITY.NODE_ID, which is the outer-joined side
                        // of the query, not from BP_NODE.
                        short nodeId = Convert.ToInt16(reader.GetColumnValue(6), CultureInfo.InvariantCulture);

                        // A row can be returned only because of its exit condition, leaving
                        // dbVarId empty. The empty check skips such rows. The comparison ignores
                        // case, so it does not depend on the database collation.
                        if (!string.IsNullOrEmpty(dbVarId) && string.Compare(varId, dbVarId, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // Nothing here checks nodeAssociations for an existing entry, so every
                            // matching row adds a new association, including a second one for a
                            // node already added by an earlier call.
                            var objAssociation = new VariableAssociation()
                            {
                                AssociationType = AssociationType.BusinessProcess,
                                Usage = Usage.AdvancedWorkflowRule_NoOfUsableResources
                            };
                            // Fills in the activity type and name from the node's coupling type,
                            // its embedded item, the activity type and the activity name.
                            AddActivityTypeAndName( objAssociation, nodeCouplingType, nodeType, nodeEmbeddedItem, nodeName);
                            // NodeIdentity is dereferenced without a null check, so a newly
                            // created VariableAssociation must already carry a NodeIdentity
                            // object.
                            objAssociation.NodeIdentity.Id = nodeId;
                            // Name holds the process name, not the node name. The node's own name
                            // reaches the association only through AddActivityTypeAndName.
                            objAssociation.Name = processIdentity.Name;
                            nodeAssociations.Add(objAssociation);
                        }
                    }
                }

            }
            catch (DbException dbException)
            {
                // Only database errors are wrapped as a system exception. Argument and conversion
                // errors are passed on unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetProcessVariableAssociation,dbException);
            }
         }
        /// <summary>
        /// Adds an association for each node of this process version that lists varId among its
        /// excluded dynamic resources.
        /// </summary>
        private void GetNodeAdvancedWorkflowRuleExcludedResAssociation(ProcessIdentity processIdentity, string varId, 
             VariableAssociationCollection nodeAssociations)
         {
             // These are the same checks as in the other lookups. They run outside the try block,
             // so their exceptions are not turned into a system exception.
             ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
             ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
             ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
             ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
             ArgumentValidator.ValidateForNotNull("mapAssociations", nodeAssociations);

             try
             {
                 // Unlike the workflow rule lookup, this query binds varId and filters on it in
                 // SQL. Its case sensitivity therefore follows the database's collation, because
                 // there is no second comparison in code that ignores case.
                 DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.None);

                 // Only rows with EXCLUDED = 1 for this variable are returned, so the check in the
                 // loop holds for every row.
                 string getQuery = @"SELECT DYN_RES_ACTIVITY_VARIABLE.EXCLUDED, BP_NODE.COMBINED_ACTIVITY_TYPE, 
BP_NODE.EMBEDDED_ITEM, ACTIVITY.ACTIVITY_TYPE, ACTIVITY.ACTIVITY_NAME, ACTIVITY.NODE_ID FROM 
DYN_RES_ACTIVITY_VARIABLE, {oj BP_NODE LEFT OUTER JOIN ACTIVITY ON  (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
BP_NODE.VERSION = ACTIVITY.VERSION AND  BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} WHERE DYN_RES_ACTIVITY_VARIABLE.PROCESS_ID= 
BP_NODE.PROCESS_ID AND DYN_RES_ACTIVITY_VARIABLE.VERSION= BP_NODE.VERSION AND DYN_RES_ACTIVITY_VARIABLE.NODE_ID= 
BP_NODE.NODE_ID AND	DYN_RES_ACTIVITY_VARIABLE.PROCESS_ID= @ProcessId AND DYN_RES_ACTIVITY_VARIABLE.VERSION=@Version AND DYN_RES_ACTIVITY_VARIABLE.VAR_ID=@VarId AND DYN_RES_ACTIVITY_VARIABLE.EXCLUDED = 1";

                 // The join shape is the same as in the other lookups: an inner join of the rule
                 // table to BP_NODE, plus an outer join to ACTIVITY, so ACTIVITY columns can come
                 // back null.
                 DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(getQuery);

                 dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                 dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                 // varId is bound as given, without trimming. A stored VAR_ID with different
                 // spacing would therefore not be returned.
                 dbAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, varId);
                 using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                 {
                     while (reader.Read())
                     {
                         // EXCLUDED is read as a short so it can be compared with 1 below.
                         short excluded = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                         int nodeCouplingType = Convert.ToInt32(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                         string nodeEmbeddedItem = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                         short nodeType = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                         string nodeName = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                         short nodeId = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);

                         // Because of the EXCLUDED = 1 filter in the query, this branch is taken
                         // for every row read.
                         if (excluded == 1)
                         {
                             // Only Usage is set. AssociationType is not assigned in this method,
                             // so it keeps whatever value a new VariableAssociation starts with,
                             // whereas the other four lookups set it to BusinessProcess.
                             var objAssociation = new VariableAssociation()
                             {
                                 Usage = Usage.AdvancedWorkflowRule_ExcludedRes
                             };
                             AddActivityTypeAndName(objAssociation, nodeCouplingType, nodeType, nodeEmbeddedItem, nodeName);
                             objAssociation.Name = processIdentity.Name;
                             objAssociation.NodeIdentity.Id = nodeId;
                             nodeAssociations.Add(objAssociation);
                         }                         
                     }
                 }

             }
             catch (DbException dbException)
             {
                 // Every lookup in this file wraps its database errors with the same error code,
                 // GetProcessVariableAssociation.
                 throw ExceptionHandler.CreateSystemException(ErrorCode.GetProcessVariableAssociation, dbException);
             }
         }
        #endregion AdvanceWorkflowRule

        #region JobCreation Activity

         /// <summary>
         /// Adds associations for job-creation nodes that use varId for the new job's process (name
         /// or id column) or for its case identifier.
         /// </summary>
         private void GetMappedNodeDynamicProcessAndCaseIdentifierAssociation(ProcessIdentity processIdentity, string varId, 
             VariableAssociationCollection nodeAssociations)
         {
             // The process name is required because it becomes the Name of each association added
             // below.
             ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
             ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
             ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
             ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
             ArgumentValidator.ValidateForNotNull("mapAssociations", nodeAssociations);

             try
             {
                  // A fresh accessor is built for this lookup alone.
                  DatabaseAccessor dbAccessor = new DatabaseAccessor( this.MainDBConnectionString, DatabaseType.None);


                  // The OR filter returns a row when any of the three columns matches. The code
                  // below then decides which usages to record.
                  string getQuery = @" SELECT PROCESS_ID_VAR_ID,PROCESS_NAME_VAR_ID, BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM, ACTIVITY.ACTIVITY_TYPE, 
                                ACTIVITY.ACTIVITY_NAME, ACTIVITY.NODE_ID,VAR_ID FROM ACTIVITY_NEW_JOB, {oj BP_NODE LEFT OUTER JOIN ACTIVITY ON  
                                (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND BP_NODE.VERSION = ACTIVITY.VERSION AND  BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} WHERE
                                ACTIVITY_NEW_JOB.PROCESS_ID= BP_NODE.PROCESS_ID AND ACTIVITY_NEW_JOB.VERSION= BP_NODE.VERSION AND 
                                ACTIVITY_NEW_JOB.NODE_ID= BP_NODE.NODE_ID AND ACTIVITY_NEW_JOB.PROCESS_ID= @ProcessId AND 
                                ACTIVITY_NEW_JOB.VERSION=@Version AND (PROCESS_NAME_VAR_ID = @VarId OR  PROCESS_ID_VAR_ID = @VarId OR VAR_ID = @VarId)";

                  // The query matches varId against three columns of ACTIVITY_NEW_JOB. Column 7
                  // (VAR_ID) is the case-identifier variable, and columns 0 and 1 hold the process
                  // id and process name variables.
                  DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(getQuery);

                  dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                  dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                  // The same varId value is used three times in the OR filter through the single
                  // @VarId parameter.
                  dbAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, varId);
                  using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                  {
                      while (reader.Read())
                      {
                          // When both process columns are set, column 1 (PROCESS_NAME_VAR_ID)
                          // replaces column 0 (PROCESS_ID_VAR_ID) only when column 0 does not match
                          // varId. Either column gives the usage NewJob_ProcessName.
                          string dbVarId = string.Empty;
                          // Example with varId "v2": if PROCESS_ID_VAR_ID is "V1" and
                          // PROCESS_NAME_VAR_ID is "V2", then dbVarId is first "V1". That does not
                          // match, so it becomes "V2", which matches. If PROCESS_ID_VAR_ID is
                          // null, dbVarId stays empty, and the comparison with "v2" also fails, so
                          // column 1 is read.
                          if (!reader.IsDBNull(0))
                          {
                              dbVarId = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                          }
                          if (!reader.IsDBNull(1) && string.Compare(varId, dbVarId, StringComparison.OrdinalIgnoreCase) != 0)
                          {
                              dbVarId = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                          }
                          
                          // These columns are read after dbVarId is settled but before any
                          // association is built, because both branches below need them.
                          int nodeCouplingType = Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                          string nodeEmbeddedItem = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                          short nodeType = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                          string nodeName = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                          short nodeId = Convert.ToInt16(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                          // If VAR_ID is null, dbCaseIdVarId stays empty, and the IsNullOrEmpty
                          // check below skips the case-identifier branch.
                          string dbCaseIdVarId = string.Empty;

                          // VAR_ID is checked on its own, so a single row can produce both a
                          // process-name association and a case-identifier association for the
                          // same node.
                          if (!reader.IsDBNull(7))
                          {
                              dbCaseIdVarId = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                          }

                          // dbVarId holds only one of the two process columns. If both
                          // PROCESS_ID_VAR_ID and PROCESS_NAME_VAR_ID equal varId, the row still
                          // yields just one NewJob_ProcessName association.
                          if (!string.IsNullOrEmpty(dbVarId) && string.Compare(varId, dbVarId, StringComparison.OrdinalIgnoreCase) == 0)
                          {
                              var objAssociation = new VariableAssociation()
                              {
                                  Usage = Usage.NewJob_ProcessName,
                                  AssociationType = AssociationType.BusinessProcess
                              };
                              AddActivityTypeAndName(objAssociation, nodeCouplingType, nodeType, nodeEmbeddedItem, nodeName);
                              objAssociation.Name = processIdentity.Name;
                              objAssociation.NodeIdentity.Id = nodeId;
                              nodeAssociations.Add(objAssociation);
                          }
                          // This check is independent of the one above. When VAR_ID also matches,
                          // the same node is added a second time, with the usage
                          // NewJob_CaseIdentifier.
                          if (!string.IsNullOrEmpty(dbCaseIdVarId) && string.Compare(varId, dbCaseIdVarId, StringComparison.OrdinalIgnoreCase) == 0)
                          {
                              var objAssociation = new VariableAssociation()
                              {
                                  Usage = Usage.NewJob_CaseIdentifier,
                                  AssociationType = AssociationType.BusinessProcess
                              };
                              AddActivityTypeAndName(objAssociation, nodeCouplingType, nodeType, nodeEmbeddedItem, nodeName);
                              objAssociation.Name = processIdentity.Name;
                              objAssociation.NodeIdentity.Id = nodeId;
                              nodeAssociations.Add(objAssociation);
                          }
                      }
                  }

             }
             catch (DbException dbException)
             {
                 // Database errors become a system exception with the shared error code.
                 // Conversion errors raised while reading a row propagate unchanged.
                 throw ExceptionHandler.CreateSystemException(ErrorCode.GetProcessVariableAssociation,dbException);
             }
         }
        #endregion

        #region Notification Activity
        /// <summary>
        /// Adds an association for each use of varId in a node's notification e-mail subject,
        /// contents or URL.
        /// </summary>
        private void GetNodeActivityNotificationAssociation(ProcessIdentity processIdentity, string varId, VariableAssociationCollection nodeAssociations)
        {
            // The argument checks match those of the other lookups and run before any database
            // access.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("mapAssociations", nodeAssociations);

            try
            {
                 // The accessor is local to this call and is not reused afterwards.
                 DatabaseAccessor dbAccessor = new DatabaseAccessor( this.MainDBConnectionString, DatabaseType.None);

                 string getQuery = @"SELECT ACTIVITY_EMAIL.EMAIL_SUBJECT_VAR_ID, ACTIVITY_EMAIL.EMAIL_CONTENTS_VAR_ID, ACTIVITY_EMAIL.EMAIL_URL_VAR_ID, 
BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM, ACTIVITY.ACTIVITY_TYPE,	ACTIVITY.ACTIVITY_NAME, ACTIVITY.NODE_ID FROM ACTIVITY_EMAIL, 
{oj BP_NODE LEFT OUTER JOIN ACTIVITY ON  (BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND BP_NODE.VERSION = ACTIVITY.VERSION AND BP_NODE.NODE_ID = 
ACTIVITY.NODE_ID)} WHERE ACTIVITY_EMAIL.PROCESS_ID= BP_NODE.PROCESS_ID AND ACTIVITY_EMAIL.VERSION= BP_NODE.VERSION AND ACTIVITY_EMAIL.NODE_ID= 
BP_NODE.NODE_ID AND ACTIVITY_EMAIL.PROCESS_ID= @ProcessId AND ACTIVITY_EMAIL.VERSION=@Version AND ((ACTIVITY_EMAIL.EMAIL_SUBJECT_VAR_ID = @VarId) OR 
(ACTIVITY_EMAIL.EMAIL_CONTENTS_VAR_ID = @VarId) OR (ACTIVITY_EMAIL.EMAIL_URL_VAR_ID = @VarId))";

                 // The OR filter returns a row when any one of the subject, contents or URL
                 // columns equals varId in SQL. Each column is then re-checked on its own in code,
                 // ignoring case.
                 DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(getQuery);

                 dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                 dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                 // varId is bound once and reused for all three comparisons in the query.
                 dbAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, varId);
                 using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                 {
                     while (reader.Read())
                     {
                         // Since a row may match on only one of the three columns, the other two
                         // can be null. Convert.ToString turns those into empty strings, which the
                         // IsNullOrEmpty checks below then skip.
                         string emailSubjectVarId = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                         string emailContentsVarId = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                         string emailUrlVarId = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                         int nodeCouplingType = Convert.ToInt32(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                         string nodeEmbeddedItem = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                         short nodeType = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                         string nodeName = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                         // The node id is taken from the ACTIVITY side of the outer join, as in
                         // the other lookups.
                         short nodeId = Convert.ToInt16(reader.GetColumnValue(7), CultureInfo.InvariantCulture);

                         // The three checks are independent. A node that uses the same variable in
                         // all three fields gives three associations with different usages.
                         if (!string.IsNullOrEmpty(emailSubjectVarId) && string.Compare(varId, emailSubjectVarId, StringComparison.OrdinalIgnoreCase) == 0)
                         {
                             // Example: with varId "Var_A", subject "VAR_A", contents "var_a" and
                             // a null URL, this branch and the contents branch each add an
                             // association, and the URL branch is skipped. The row gives two
                             // associations.
                             var objAssociation = new VariableAssociation()
                             {
                                 AssociationType = AssociationType.BusinessProcess,
                                 Usage = Usage.ActivityNotification_Subject
                             };
                             AddActivityTypeAndName(objAssociation, nodeCouplingType, nodeType, nodeEmbeddedItem, nodeName);
                             objAssociation.NodeIdentity.Id = nodeId;
                             objAssociation.Name = processIdentity.Name;
                             nodeAssociations.Add(objAssociation);
                         }

                         // The contents check runs whether or not the subject matched.
                         if (!string.IsNullOrEmpty(emailContentsVarId) && string.Compare(varId, emailContentsVarId, StringComparison.OrdinalIgnoreCase) == 0)
                         {
                             var objAssociation = new VariableAssociation()
                             {
                                 AssociationType = AssociationType.BusinessProcess,
                                 Usage = Usage.ActivityNotification_Content
                             };
                             AddActivityTypeAndName(objAssociation, nodeCouplingType, nodeType, nodeEmbeddedItem, nodeName);
                             objAssociation.NodeIdentity.Id = nodeId;
                             objAssociation.Name = processIdentity.Name;
                             nodeAssociations.Add(objAssociation);
                         }

                         // The URL check likewise runs on its own, so its association is added in
                         // addition to any subject or contents match.
                         if (!string.IsNullOrEmpty(emailUrlVarId) && string.Compare(varId, emailUrlVarId, StringComparison.OrdinalIgnoreCase) == 0)
                         {
                             var objAssociation = new VariableAssociation()
                             {
                                 AssociationType = AssociationType.BusinessProcess,
                                 Usage = Usage.ActivityNotification_Url
                             };
                             AddActivityTypeAndName(objAssociation, nodeCouplingType, nodeType, nodeEmbeddedItem, nodeName);
                             objAssociation.NodeIdentity.Id = nodeId;
                             objAssociation.Name = processIdentity.Name;
                             nodeAssociations.Add(objAssociation);
                         }
                     }
                 }

            }
            catch (DbException dbException)
            {
                // A DbException raised here is wrapped with the same error code as in the other
                // lookups, so that code alone does not show which lookup failed.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetProcessVariableAssociation,dbException);
            }
        }
        #endregion        

        #region JobCreation RequiredInput mapping
        /// <summary>
        /// Adds an association for each job-creation node that maps varId as an input to the job it
        /// creates.
        /// </summary>
        private void GetNodeMappedInputAssociation(ProcessIdentity processIdentity, string varId, VariableAssociationCollection nodeAssociations)
        {
            // The checks run before the try block, so an empty varId or a missing process name
            // raises the validator's exception, not a wrapped system exception.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("mapAssociations", nodeAssociations);

            try
            {
                 // A new accessor is created for this lookup only.
                 DatabaseAccessor dbAccessor = new DatabaseAccessor( this.MainDBConnectionString, DatabaseType.None);

                
                // ACTIVITY_NEW_JOB_INIT can hold one row per mapped variable of a node, and the
                // query keeps only rows whose VARIABLE_ID equals varId.
                string getQuery = @"SELECT ACTIVITY_NEW_JOB_INIT.VARIABLE_ID, BP_NODE.COMBINED_ACTIVITY_TYPE,BP_NODE.EMBEDDED_ITEM,ACTIVITY.ACTIVITY_TYPE,
ACTIVITY.ACTIVITY_NAME, ACTIVITY.NODE_ID FROM ACTIVITY_NEW_JOB_INIT, {oj BP_NODE LEFT OUTER JOIN ACTIVITY ON  
(BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND BP_NODE.VERSION = ACTIVITY.VERSION AND BP_NODE.NODE_ID = ACTIVITY.NODE_ID)}
WHERE ACTIVITY_NEW_JOB_INIT.PROCESS_ID= BP_NODE.PROCESS_ID AND ACTIVITY_NEW_JOB_INIT.VERSION= BP_NODE.VERSION AND 
ACTIVITY_NEW_JOB_INIT.NODE_ID= BP_NODE.NODE_ID AND ACTIVITY_NEW_JOB_INIT.PROCESS_ID= @ProcessId AND ACTIVITY_NEW_JOB_INIT.VERSION=@Version AND 
ACTIVITY_NEW_JOB_INIT.VARIABLE_ID = @VarId";

                 // The query joins the same way as the other lookups, with ACTIVITY outer-joined
                 // so its columns may be null.
                 DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(getQuery);

                 dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                 dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                 // varId is bound untrimmed as a string, while the comparison in code below trims
                 // the stored value first.
                 dbAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, varId);
                 using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                 {
                     // Each row returned is one mapping of varId at one node. If a node maps the
                     // same variable more than once, it is added once per row.
                     while (reader.Read())
                     {
                         string dbVarId = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                         int nodeCouplingType = Convert.ToInt32(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                         string nodeEmbeddedItem = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                         short nodeType = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                         string nodeName = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                         short nodeId = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);

                         // The query already filters on VARIABLE_ID. This check repeats the match
                         // in code, ignoring case and trailing spaces, so a row is added only when
                         // both agree.
                         if (!string.IsNullOrEmpty(dbVarId) && string.Compare(varId, dbVarId, StringComparison.OrdinalIgnoreCase) == 0)
                         {
                             // These associations are set to the BusinessProcess type and the
                             // NewJob_MappedInput usage, which sets them apart from the
                             // process-name and case-identifier associations that come from
                             // ACTIVITY_NEW_JOB.
                             var objAssociation = new VariableAssociation()
                             {
                                 AssociationType = AssociationType.BusinessProcess,
                                 Usage = Usage.NewJob_MappedInput
                             };
                             AddActivityTypeAndName(objAssociation, nodeCouplingType, nodeType, nodeEmbeddedItem, nodeName);
                             objAssociation.NodeIdentity.Id = nodeId;
                             objAssociation.Name = processIdentity.Name;
                             nodeAssociations.Add(objAssociation);
                         }
                     }
                 }

            }
            catch (DbException dbException)
            {
                // Database errors are rethrown as a system exception under the shared
                // GetProcessVariableAssociation error code, with the original DbException passed
                // along.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GetProcessVariableAssociation,dbException);
            }
        }
        #endregion
    }
}
