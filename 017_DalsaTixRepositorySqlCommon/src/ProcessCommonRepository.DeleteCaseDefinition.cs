/*
 * Deletes a case definition and the business processes associated with it. DeleteCaseDefinition
 * confirms that the production map is a case map, then reads each process whose
 * ASSOCIATED_CASE_PROCESS_ID matches the case, with its highest version. It deletes the case
 * through DeleteCaseMapAndFragments, then for each associated process deletes its skins and its
 * map the same way. DeleteCaseMapAndFragments resolves the latest version and blocks deletion
 * while that version is referenced by job activities, state actions or job variable nodes.
 * Database errors from either method are rethrown as system exceptions.
 */
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using System;
using System.Data.Common;
using Agility.Common.Validation;
using System.Data;
using DalsaTix.Common.Utilities;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common;
using System.Linq;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary> 
    /// Contains logic to retrieve/update/modify common process related data such as templates, processes, sub-layouts etc... 
    /// </summary>
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        /// <summary>
        /// Requires a non-null identity with a non-empty Id; validation failures are thrown before
        /// the try block.
        /// </summary>
        private void DeleteCaseDefinition(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            // Declared outside the try so the UserException handler sees the identity being
            // handled when the error arose: the case itself, or the associated process current in
            // the loop.
            ProcessIdentity processTempDetailsIdentity = processIdentity;

            try
            {
                // A non-case map raises CanOnlyDeleteCase; that code is not in the handler's list,
                // so it is rethrown unchanged.
                if (GetMapTypeAndVersion(processIdentity, ProcessStatusType.Production) != ProcessType.CaseMap)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CanOnlyDeleteCase, null);
                }

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // GROUP BY gives one row per associated process: versions 1.0 and 2.0 of process A
                // yield the single row A, 2.0.
                const string processIdVersionSql = @"SELECT PROCESS_ID , MAX (VERSION) FROM BUSINESS_PROCESS
								 WHERE ASSOCIATED_CASE_PROCESS_ID = @ProcessId GROUP BY PROCESS_ID";
                DatabaseCommand processStatusInfoCommand = databaseAccessor.GetSqlStringCommand(processIdVersionSql);
                databaseAccessor.AddInParameter(processStatusInfoCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                ProcessIdentityCollection processIdentityCollection = new ProcessIdentityCollection();
                // All rows are collected and the reader disposed before any deletion runs.
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(processStatusInfoCommand))
                {
                    while (reader.Read())
                    {
                        ProcessIdentity processIdentityData = new ProcessIdentity();
                        processIdentityData.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        processIdentityData.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        processIdentityCollection.Add(processIdentityData);
                    }
                }

                // The case is deleted before its associated processes, passing its own Id as the
                // associated case.
                DeleteCaseMapAndFragments(processIdentity, processIdentity.Id);

                foreach (ProcessIdentity itemProcessData in processIdentityCollection)
                {
                    ProcessTemplate processTemplateData = new ProcessTemplate();
                    processTemplateData.Id = itemProcessData.Id;
                    processTemplateData.Name = itemProcessData.Name;
                    // Rebuilt identity carrying the highest version, used for the summary lookup
                    // and kept for the error handler.
                    processTempDetailsIdentity = new ProcessIdentity() { Id = itemProcessData.Id, Name = itemProcessData.Name, Version = itemProcessData.Version };
                    processTemplateData.ProcessSummary = GetProcessNameAndCategoryForIdAndVersion(processTempDetailsIdentity);
                    DeleteAssociatedSkinsForTemplate(processTemplateData);
                    // Passing the case Id lets the reference checks consider references made
                    // through this case.
                    DeleteCaseMapAndFragments(itemProcessData, processIdentity.Id);
                }

            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryServiceErrors, ex);
            }
            catch (UserException ex)
            {
                // For these deletion-blocking messages GetLatestProcessNameForID is called on the
                // last handled identity before rethrowing; any other user exception is rethrown
                // directly.
                if (ex.Message == ErrorStrings.GetErrorString(ErrorCode.CanOnlyDeleteDraftCase) ||
                    ex.Message == ErrorStrings.GetErrorString(ErrorCode.CanOnlyDeleteDraftOrProductionCase) ||
                    ex.Message == ErrorStrings.GetErrorString(ErrorCode.CantDeleteCaseThatHasBeenRun) ||
                    ex.Message == ErrorStrings.GetErrorString(ErrorCode.CantDeleteCaseThatIsAssociatedToAProcessMap) ||
                    ex.Message == ErrorStrings.GetErrorString(ErrorCode.FragmentReferencedByStartCreateNewJobActivity) ||
                    ex.Message == ErrorStrings.GetErrorString(ErrorCode.FragmentReferencedByStartCreateJobOptionOrJobHistoryEvent) ||
                    ex.Message == ErrorStrings.GetErrorString(ErrorCode.FragmentIsAnObjectInAJobVariableNode) ||
                    ex.Message == ErrorStrings.GetErrorString(ErrorCode.FragmentReferencedByStartAssignmentNewJobActivity) ||
                    ex.Message == ErrorStrings.GetErrorString(ErrorCode.FragmentReferencedByStartAssignmentExistingJobActivity))
                {
                    GetLatestProcessNameForID(processTempDetailsIdentity);
                    throw;
                }
                throw;
            }
        }

        /// <summary>
        /// Deletes one case or fragment after its checks pass; shares its error codes with the list
        /// handled in DeleteCaseDefinition.
        /// </summary>
        private void DeleteCaseMapAndFragments(ProcessIdentity caseDefOrFragmentIdentity, string associatedCaseId)
        {
            ArgumentValidator.ValidateForNotNull("caseDefOrFragmentIdentity", caseDefOrFragmentIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", caseDefOrFragmentIdentity.Id);
            try
            {
                // Usage is checked before the version is resolved, so a used map fails without any
                // lookup.
                CheckProcessMapIsUsed(caseDefOrFragmentIdentity);

                // Stays 0 when the latest-version lookup reports the entry as missing.
                double maxProcessVersionInGroup = 0;
                bool isFragmentNotFoundException = false;
                try
                {
                    ProcessVersion versionOutputData = GetLatestMapVersion(caseDefOrFragmentIdentity, ProcessStatusType.All, false);
                    // Overwrites Version on the caller's object, so an identity passed from the
                    // loop in DeleteCaseDefinition is changed in place.
                    caseDefOrFragmentIdentity.Version = versionOutputData.LatestVersion;
                    maxProcessVersionInGroup = versionOutputData.LatestVersion;
                }
                catch (UserException ex)
                {
                    // Only this message marks the entry as missing; other user errors are
                    // rethrown.
                    if (ex.Message == ErrorStrings.GetErrorString(ErrorCode.BusinessProcessIsNotValid))
                    {
                        // A missing entry skips the reference checks below, but
                        // DeleteProcessDefinition is still called with version 0.
                        isFragmentNotFoundException = true;
                    }
                    else
                    {
                        throw;
                    }
                }

                // Both values come from the same LatestVersion, so the checks run after a
                // successful lookup.
                if (!isFragmentNotFoundException && caseDefOrFragmentIdentity.Version == maxProcessVersionInGroup)
                {
                    // Checks run in this order and the first match throws, leaving the entry
                    // undeleted.
                    if (IsCaseOrFragmentInCreateNewJobActivity(caseDefOrFragmentIdentity, associatedCaseId))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.FragmentReferencedByStartCreateNewJobActivity, null);
                    }
                    if (IsCaseOrFragmentInCreateJobStateAction(caseDefOrFragmentIdentity, associatedCaseId))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.FragmentReferencedByStartCreateJobOptionOrJobHistoryEvent, null);
                    }
                    if (IsCaseOrFragmentInJobVariableNode(caseDefOrFragmentIdentity, associatedCaseId))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.FragmentIsAnObjectInAJobVariableNode, null);
                    }
                }
                // Runs only when no check above threw.
                DeleteProcessDefinition(caseDefOrFragmentIdentity, maxProcessVersionInGroup, false, null);
            }
            catch (DbException ex)
            {
                // Only DbException is wrapped here; user exceptions propagate to the caller
                // unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryServiceErrors, ex);
            }
        }
    }
}
