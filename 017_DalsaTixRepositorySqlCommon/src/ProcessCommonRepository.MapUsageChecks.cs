/*
 * Checks whether a business process map is still referenced elsewhere, and loads data tied to a
 * map's or template's latest version. Every method except the document-type check builds its own
 * DatabaseAccessor on MainDBConnectionString and runs one SQL query. The existence checks return
 * true once any row or match is found and false otherwise. The loaders turn each row into a model
 * object or string. Ids travel as strings and pass through BinaryConverter to and from the binary
 * id columns. Where a try block is present, DbException is rethrown as a DatabaseFailure system
 * exception; GetSkinIds and GetMaxTemplateVersion let it propagate as is.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Security;
using DalsaTix.Integration.Model;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
	{
        /// <summary>
        /// Returns true when at least one BUSINESS_PROCESS row holds this process id in
        /// COMPLETION_EVENT_MAP_ID. The row's version and status are not filtered, so any stored
        /// version counts.
        /// </summary>
        private bool IsMapInCloseCaseEvent(ProcessIdentity processIdentity)
        {
            // Validation runs before the try block, so a null identity or empty Id fails in the
            // validator and is not reported as a database failure; the other methods here follow
            // the same order.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            bool isMappedForCaseClosure = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Transactional);
                string queryString = @"SELECT PROCESS_ID FROM BUSINESS_PROCESS WHERE COMPLETION_EVENT_MAP_ID = @ProcessId";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                // The id columns are bound as DbType.Binary, so the string id is converted to
                // bytes first. Every id parameter in these methods uses this same conversion, so a
                // change to the id format must be applied to all of them.
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // A single Read is enough because only the existence of a row matters; an
                    // empty result leaves the flag false.
                    if (databaseReader.Read())
                    {
                        isMappedForCaseClosure = true;
                    }
                }
            }
            catch (System.Data.Common.DbException dbEx)
            {
                // Only DbException is translated; any other exception raised in the try block
                // passes through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, dbEx);
            }
            return isMappedForCaseClosure;
        }

        /// <summary>
        /// Returns true when any JOB_VARIABLE_NODE_DETAILS row names this process in BPMAP_ID,
        /// whatever process owns that row. IsCaseOrFragmentInJobVariableNode runs the same lookup
        /// but also excludes rows owned by processes of a given case.
        /// </summary>
        private bool IsMapInJobVariableNode(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            bool isMappedForJobMonitoring = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Transactional);
                string queryString = @"SELECT PROCESS_ID FROM JOB_VARIABLE_NODE_DETAILS WHERE BPMAP_ID = @ProcessId";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        isMappedForJobMonitoring = true;
                    }
                }
            }
            catch (System.Data.Common.DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, dbEx);
            }
            return isMappedForJobMonitoring;
        }

        /// <summary>
        /// Unlike its neighbours, this check runs no SQL. It walks the capture configuration and
        /// returns true when a document type's post-validation handler points at this process.
        /// </summary>
        private bool IsMapInDocumentTypePostValidation(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            bool isMappedInDocumentType = false;
            try
            {
                // A fresh capture configuration repository is obtained from the factory on each
                // call.
                ITransConfigRepository captureConfigRepos = RepositoryFactory.CreateCaptureConfigurationRepository();
                Core.Model.Capture.DocumentGroupFilter filter = new DalsaTix.Core.Model.Capture.DocumentGroupFilter();
                // Only Released document groups are searched, so a map referenced only by a
                // document type in a group with another status yields false.
                filter.Status = CaptureItemStatus.Released;
                // A null result is treated as no groups and leaves the flag false.
                var retVal = captureConfigRepos.GetDocumentGroups(filter); 
                if (retVal != null)
                {
                    // Each summary costs one more GetDocumentGroup call to load its DocumentTypes,
                    // so the work grows with the number of released groups.
                    foreach (Core.Model.Capture.DocumentGroupSummary dgs in retVal)
                    {
                        // Get each document type and check if process is same as PostValidationHandler
                        foreach (Core.Model.Capture.DocumentType doctype in captureConfigRepos.GetDocumentGroup(dgs.Identity).DocumentTypes)
                        {
                            // check to avoid null reference exception
                            if (doctype.PostValidationHandler != null && doctype.PostValidationHandler.ProcessIdentity != null)
                            {
                                // Ids are compared with string ==, which is ordinal and
                                // case-sensitive, so "ab" and "AB" do not match.
                                if (doctype.PostValidationHandler.ProcessIdentity.Id == processIdentity.Id)
                                {
                                    isMappedInDocumentType = true;
                                    // The break leaves only the inner loop. The outer loop goes on
                                    // through the remaining groups, but once the flag is true
                                    // nothing sets it back to false.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Data.Common.DbException dbEx)
            {
                // Only DbException is wrapped here; failures the capture repository raises in any
                // other form propagate as thrown.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, dbEx);
            }
            return isMappedInDocumentType;
        }   

        /// <summary>
        /// Returns true when some other process has a new-job activity that bases its job on this
        /// process, and that other process is not part of the given case.
        /// </summary>
        private bool IsCaseOrFragmentInCreateNewJobActivity(ProcessIdentity processIdentity, string associatedCaseId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            // associatedCaseId must be non-empty, because it is converted to bytes and bound as
            // @caseId.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("associatedCaseId", associatedCaseId);
            bool isCaseOrFragmentMapped = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Transactional);
                // Rows where a process bases a job on itself are excluded. With the LEFT OUTER
                // JOIN, an activity whose process has no BUSINESS_PROCESS row gets a NULL
                // ASSOCIATED_CASE_PROCESS_ID. "NOT NULL = @caseId" is unknown in SQL, so the IS
                // NULL branch is what admits such rows and processes with no case. Example:
                // activity in process P, P's case C; if associatedCaseId is C the row is dropped,
                // if it is D the row counts.
                string queryString = @"SELECT ACTIVITY_NEW_JOB.PROCESS_ID FROM ACTIVITY_NEW_JOB LEFT OUTER JOIN 
                             BUSINESS_PROCESS ON BUSINESS_PROCESS.PROCESS_ID = ACTIVITY_NEW_JOB.PROCESS_ID 
                            WHERE ACTIVITY_NEW_JOB.PROCESS_TO_BASE_JOB_ON = @ProcessId AND NOT  ACTIVITY_NEW_JOB.PROCESS_TO_BASE_JOB_ON = ACTIVITY_NEW_JOB.PROCESS_ID
							AND (NOT BUSINESS_PROCESS.ASSOCIATED_CASE_PROCESS_ID = @caseId OR BUSINESS_PROCESS.ASSOCIATED_CASE_PROCESS_ID IS NULL)";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@caseId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(associatedCaseId));
                // The join matches on PROCESS_ID only, so a process with several stored versions
                // can return several rows; only the existence of a first row is used.
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        isCaseOrFragmentMapped = true;
                    }
                }
            }
            catch (System.Data.Common.DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, dbEx);
            }
            return isCaseOrFragmentMapped;
        }   
        
        /// <summary>
        /// Returns true when a state in a process outside the given case uses this process as its
        /// action (ACTION_PROCESS_ID). Unlike the new-job check, this query has no self-reference
        /// exclusion.
        /// </summary>
        private bool IsCaseOrFragmentInCreateJobStateAction(ProcessIdentity processIdentity, string associatedCaseId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("associatedCaseId", associatedCaseId);
            bool isCaseOrFragmentMapped = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Transactional);
                // The case filter works as in IsCaseOrFragmentInCreateNewJobActivity. States whose
                // process has no BUSINESS_PROCESS row, or whose process has no associated case,
                // reach the result through the IS NULL branch.
                string queryString = @"SELECT BUSINESS_PROCESS_STATE.PROCESS_ID FROM BUSINESS_PROCESS_STATE LEFT OUTER JOIN BUSINESS_PROCESS ON
							BUSINESS_PROCESS_STATE.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID WHERE BUSINESS_PROCESS_STATE.ACTION_PROCESS_ID = @ProcessId
							AND (NOT BUSINESS_PROCESS.ASSOCIATED_CASE_PROCESS_ID = @caseId OR BUSINESS_PROCESS.ASSOCIATED_CASE_PROCESS_ID IS NULL)";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@caseId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(associatedCaseId));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        isCaseOrFragmentMapped = true;
                    }
                }
            }
            catch (System.Data.Common.DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, dbEx);
            }
            return isCaseOrFragmentMapped;
        }   

        /// <summary>
        /// Returns true when a job variable node that references this map (BPMAP_ID) belongs to a
        /// process outside the given case. It applies the same LEFT OUTER JOIN and NULL-aware case
        /// filter as the other case-scoped checks.
        /// </summary>
        private bool IsCaseOrFragmentInJobVariableNode(ProcessIdentity processIdentity, string associatedCaseId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("associatedCaseId", associatedCaseId);
            bool isCaseOrFragmentMapped = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Transactional);
                string queryString = @"SELECT JOB_VARIABLE_NODE_DETAILS.PROCESS_ID FROM JOB_VARIABLE_NODE_DETAILS LEFT OUTER JOIN BUSINESS_PROCESS ON
							JOB_VARIABLE_NODE_DETAILS.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID WHERE JOB_VARIABLE_NODE_DETAILS.BPMAP_ID = @ProcessId
							AND (NOT BUSINESS_PROCESS.ASSOCIATED_CASE_PROCESS_ID = @CaseId OR BUSINESS_PROCESS.ASSOCIATED_CASE_PROCESS_ID IS NULL)";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // The parameter is named @CaseId here, with a capital C, and the name passed to
                // AddInParameter matches the query text exactly.
                databaseAccessor.AddInParameter(databaseCommand, "@CaseId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(associatedCaseId));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        isCaseOrFragmentMapped = true;
                    }
                }
            }
            catch (System.Data.Common.DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, dbEx);
            }
            return isCaseOrFragmentMapped;
        } 

        /// <summary>
        /// Returns the stored PROCESS_TYPE of the highest version of this process that has the
        /// given status. It falls back to ProcessType.Generic when no row matches.
        /// </summary>
        private ProcessType GetMapType(ProcessIdentity processIdentity, ProcessStatusType status)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ProcessType processType = ProcessType.Generic;
            try
            {
                // get the max version for the given status
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Transactional);
                // Example: the process has versions 1 and 2 and only version 1 has the requested
                // status. The subquery yields 1, so the type of version 1 is returned even though
                // version 2 exists.
                string queryString = @"SELECT PROCESS_TYPE FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId and STATUS = @Status) ";
                // All applies no status filter: the latest version, whatever its status.
                if (status == ProcessStatusType.All)
                {
                    // The Replace depends on the exact text " and STATUS = @Status", including the
                    // lowercase "and" and the single spaces. If the query is edited without this
                    // string, the status filter silently stays in place.
                    queryString = queryString.Replace(" and STATUS = @Status", string.Empty);
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // @Status is bound as Int16 from the enum value in both cases. When All is
                // requested, the query text no longer refers to it.
                databaseAccessor.AddInParameter(databaseCommand, "@Status", System.Data.DbType.Int16, status);
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        // The stored number is converted to Int16 and cast to ProcessType. A
                        // number with no matching enum member still casts without an error.
                        processType = (ProcessType)Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (System.Data.Common.DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, dbEx);
            }
            return processType;
        }
       
        /// <summary>
        /// Returns every SKIN_ID linked to the template, converted back to strings, in the order
        /// the reader yields them. When there are none the list is empty, not null. There is no try
        /// block, so a DbException reaches the caller unwrapped.
        /// </summary>
        private List<string> GetSkinIds(ProcessTemplate processTemplate)
        {
            ArgumentValidator.ValidateForNotNull("processTemplate", processTemplate);
            List<string> skinIds = new List<string>();
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Transactional);
            string queryString = @"SELECT SKIN_ID FROM PROCESS_SKIN WHERE TEMPLATE_PROCESS_ID = @TemplateId";
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
            databaseAccessor.AddInParameter(databaseCommand, "@TemplateId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processTemplate.Id));
            using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (databaseReader.Read())
                {
                    // BinaryConverter.ConvertByteToString reverses the conversion used for
                    // parameters. The column must be non-null, because DBNull does not cast to
                    // byte[].
                    skinIds.Add(BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0)));
                }
            }
            return skinIds;
        }
        
		/// <summary>
		/// Returns the highest VERSION stored for this id across all statuses, or 0.0 when the id
		/// has no rows. There is no try block, so a DbException propagates unwrapped.
		/// </summary>
		private double GetMaxTemplateVersion(string templateId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("templateId", templateId);
            double maxVersion = 0.0;
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Transactional);
            string queryString = @"SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @TemplateId";
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
            databaseAccessor.AddInParameter(databaseCommand, "@TemplateId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(templateId));
            using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // MAX always returns exactly one row. Over no matching rows that row holds NULL,
                // which the IsDBNull check skips, so 0.0 stays. Example: versions 1.0 and 2.5 give
                // 2.5.
                while (databaseReader.Read())
                {
                    if (!databaseReader.IsDBNull(0))
                    {
                        maxVersion = Convert.ToDouble(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            return maxVersion;
        }
        
        /// <summary>
        /// Runs a caller-supplied SELECT with no parameters, so the text must be complete. It
        /// appends each new pool to threadPoolCollection and its name to threadPoolNames. Columns
        /// must come in order: id, name, size, max, min, urgency, type. Passing the same
        /// collections to several calls merges pools from several queries without duplicate names.
        /// </summary>
        private void GetThreadpoolsForMap(string selectQueryString, ThreadPoolCollection threadPoolCollection, StringCollection threadPoolNames)
		{
            ArgumentValidator.ValidateStringForNotNullOrEmpty("selectQueryString", selectQueryString);
            ArgumentValidator.ValidateForNotNull("threadPoolCollection", threadPoolCollection);
            ArgumentValidator.ValidateForNotNull("threadpoolNames", threadPoolNames);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Transactional);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(selectQueryString);                
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {

                    while (databaseReader.Read())
                    {
						ThreadPool threadPool = new DalsaTix.Core.Model.Processes.ThreadPool();
                        // Each numeric column goes through Convert.ToInt16. A value outside
                        // -32768..32767 throws OverflowException, which the DbException handler
                        // does not catch.
                        threadPool.Identity.Id = Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // The name is trimmed, so padded "Pool A   " is stored and compared for
                        // duplicates as "Pool A".
                        threadPool.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        threadPool.Size = Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        threadPool.Max = Convert.ToInt16(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        threadPool.Min = Convert.ToInt16(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        threadPool.Urgency = Convert.ToInt16(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        threadPool.ThreadPoolType = Convert.ToInt16(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);
						// check duplicate entry int the threadpoolnames collection
						if ((threadPoolNames.FindStringBasedOnName(threadPool.Identity.Name) == null) && (threadPool.Identity.Name != "Default AWF Thread Pool"))
						{
							// The first row with a given trimmed name wins, including names
							// recorded by earlier calls that shared threadPoolNames. The pool
							// named "Default AWF Thread Pool" is never added. Both collections are
							// updated together so the name list keeps pace with the pools added.
							threadPoolCollection.Add(threadPool);
							threadPoolNames.Add(threadPool.Identity.Name);
						}
                    }
                }
            }
            catch (System.Data.Common.DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, dbEx);
            }
		}

        /// <summary>
        /// For the latest version of the process, reads milestones defined relative to another
        /// milestone with RELATIVE_MILESTONE_SCOPE 1. Each becomes a RelativeToMileStone
        /// association. The latest version is the maximum VERSION in BUSINESS_PROCESS, whatever its
        /// status.
        /// </summary>
        private MilestoneAssociationCollection GetRelativeMilestone(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            MilestoneAssociationCollection userObjectList = null;
            try
            {
                // Add query for retriveing only max version.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Transactional);
                // Only rows of that latest version are read. If it has no qualifying milestone
                // rows, the result is null even when older versions had some.
                string queryString = @"SELECT RELATIVE_TO_MILESTONE,MILESTONE FROM BUSINESS_PROCESS_MILESTONES WHERE PROCESS_ID = @ProcessId
        							AND VERSION=
        							(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId) AND RELATIVE_MILESTONE_SCOPE = 1 AND RELATIVE_TO_MILESTONE IS NOT NULL";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        if (!databaseReader.IsDBNull(0))
                        {
                            // The collection is created only on the first qualifying row, so
                            // callers get null rather than an empty collection when nothing
                            // matches and must test for null.
                            userObjectList = userObjectList ?? new MilestoneAssociationCollection();
                            MilestoneAssociation userObject = new MilestoneAssociation();
                            userObject.AssociationType = Core.Model.Enumerations.AssociationType.RelativeToMileStone;
                            
                            // Source milestone object
                            userObject.Identity = new MilestoneIdentity();
                            // Column 0, RELATIVE_TO_MILESTONE, becomes the association's own
                            // Identity name. Column 1, MILESTONE, becomes ParentMilestone.
                            userObject.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            userObject.Usage = Usage.DependencyFromRelativeMilestoneMaps;
                            
                            // Target Milestone Information
                            userObject.ParentMilestone = new MilestoneIdentity();
                            userObject.ParentMilestone.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            
                            // book mark
                            userObject.Id = processIdentity.Id;
                            // Each association carries the id and name of the map it came from.
                            // Name is copied as given and may be null, since only the identity
                            // object and not its Name was validated.
                            userObject.Name = processIdentity.Name;
                            userObjectList.Add(userObject);
                        }
                    }
                }
            }
            catch (System.Data.Common.DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, dbEx);
            }
            return userObjectList;
        }

        /// <summary>
        /// For the latest process version, lists activity nodes whose due date is tied to a
        /// milestone with MILESTONE_DUE_DATE_SCOPE 1. Each becomes a NodeDueDate association from
        /// that milestone to the node. It returns null, not an empty collection, when none qualify.
        /// </summary>
        private MilestoneAssociationCollection GetTargetDueDateForNodes(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            MilestoneAssociationCollection userObjectList = null;
            try
            {
                // Add query for retriveing only max version.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Transactional);
                // The join on NODE_ID alone could pair rows from other versions or processes. The
                // VERSION and PROCESS_ID equalities keep each node matched with its own activity
                // row. Example: node N stored in versions 1 and 2 with latest version 2 yields
                // only the version 2 pair.
                string queryString = @"SELECT MILESTONE_DUE_DATE, ACTIVITY_NAME, ACTIVITY_TYPE FROM BP_NODE INNER JOIN
        					ACTIVITY ON BP_NODE.NODE_ID=ACTIVITY.NODE_ID WHERE BP_NODE.PROCESS_ID = @ProcessId
        					AND BP_NODE.VERSION=
        					(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessId) AND 
                            BP_NODE.VERSION = ACTIVITY.VERSION AND MILESTONE_DUE_DATE_SCOPE = 1
                            AND MILESTONE_DUE_DATE IS NOT NULL AND BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID";                
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        if (!databaseReader.IsDBNull(0))
                        {
                            userObjectList = userObjectList ?? new MilestoneAssociationCollection();
                            MilestoneAssociation userObject = new MilestoneAssociation();
                            userObject.AssociationType = Core.Model.Enumerations.AssociationType.NodeDueDate;

                            // source milestone
                            userObject.Identity = new MilestoneIdentity();
                            userObject.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            userObject.Usage = Usage.DependencyFromTargetDueDate;

                            // target node info
                            userObject.NodeIdentity = new DalsaTix.Core.Model.Nodes.NodeIdentity();
                            userObject.NodeIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            // ACTIVITY_TYPE is stored as a number. It is cast to ActivityType and
                            // then mapped to the NodeType that the node identity needs.
                            ActivityType activitytype = (ActivityType) Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            userObject.NodeIdentity.NodeType = Core.Model.Enumerations.Enums.GetNodeTypeFromActivityType(activitytype);                            
                            
                            // book mark
                            userObject.Id = processIdentity.Id;
                            // As in the other loaders, the association records the process it was
                            // found in.
                            userObject.Name = processIdentity.Name;
                            userObjectList.Add(userObject);
                        }
                    }
                }
            }
            catch (System.Data.Common.DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, dbEx);
            }
            return userObjectList;
        }

        /// <summary>
        /// Works like GetTargetDueDateForNodes but reads the MILESTONE_PENDING column under
        /// MILESTONE_PENDING_SCOPE 1. Each result is a NodeAvialable association with usage
        /// MilestoneNodeAvaliable.
        /// </summary>
        private MilestoneAssociationCollection GetAvailableMiletoneForNodes(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            MilestoneAssociationCollection userObjectList = null;
            try
            {
                // Add query for retriveing only max version.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Transactional);
                // Only the milestone and scope columns differ from the due-date query; the version
                // and join restrictions are the same, so both methods see the same node rows.
                string queryString = @"SELECT MILESTONE_PENDING, ACTIVITY_NAME, ACTIVITY_TYPE FROM BP_NODE INNER JOIN
        					ACTIVITY ON BP_NODE.NODE_ID=ACTIVITY.NODE_ID WHERE BP_NODE.PROCESS_ID=@ProcessId
        					AND BP_NODE.VERSION=
        					(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessId) AND 
                            BP_NODE.VERSION = ACTIVITY.VERSION AND MILESTONE_PENDING_SCOPE = 1
                            AND MILESTONE_PENDING IS NOT NULL AND BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        if (!databaseReader.IsDBNull(0))
                        {
                            userObjectList = userObjectList ?? new MilestoneAssociationCollection();
                            MilestoneAssociation userObject = new MilestoneAssociation();
                            userObject.AssociationType = Core.Model.Enumerations.AssociationType.NodeAvialable;

                            // source milestone
                            userObject.Identity = new MilestoneIdentity();
                            userObject.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            userObject.Usage = Usage.MilestoneNodeAvaliable;

                            // target node info
                            userObject.NodeIdentity = new DalsaTix.Core.Model.Nodes.NodeIdentity();
                            userObject.NodeIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            // The activity type is mapped to a node type the same way as in the
                            // due-date loader, so both association kinds describe the node the
                            // same way.
                            ActivityType activitytype = (ActivityType)Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            userObject.NodeIdentity.NodeType = Core.Model.Enumerations.Enums.GetNodeTypeFromActivityType(activitytype);

                            // book mark
                            userObject.Id = processIdentity.Id;
                            userObject.Name = processIdentity.Name;
                            userObjectList.Add(userObject);
                        }
                    }
                }
            }
            catch (System.Data.Common.DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseFailure, dbEx);
            }
            // Null when no row qualified, as with the other milestone loaders.
            return userObjectList;
        }
	}
}
