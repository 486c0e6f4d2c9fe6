/*
 * Handles two jobs for process maps in the shared SQL repository: saving their runtime data and
 * checking whether they may be deleted. The main data is the compatibility rows in
 * CASE_DEF_COMP_RUNTIME, each linking a case definition version to a case fragment version. Those
 * rows can be written from the fragment side (AddCaseFragmentRuntime) or from the definition side
 * (AddCaseDefinitionRuntime through AddCaseDefCompatibleRuntime). Other helpers validate
 * capture-enabled settings, look up resources and template flags, and collect classification group
 * references from a skin. Each database helper opens its own DatabaseAccessor from
 * MainDBConnectionString and DatabaseType, and most of them rethrow a DbException as a system
 * exception with ErrorCode.UnhandledServerEntity. DeleteMap runs a fixed chain of dependency
 * checks before it hands off to the definition delete methods.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.References.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Variables;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// This class encapsulates all required methods for Process back end.
	/// </summary>
	public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
	{

        #region Private Helpers

        /// <summary>
        /// Returns true when AW_RESOURCE holds a row with the given id whose type is either a user
        /// or the developer role. The string id is converted to binary before matching. This method
        /// does not catch DbException, so database errors reach the caller unwrapped.
        /// </summary>
        private bool IsValidResource(string resourceId)
        {
            bool returnVal = false;           
            DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType);

            string strCommand = @"SELECT RESOURCE_ID FROM AW_RESOURCE WHERE RESOURCE_ID = @resourceId AND
                 (RESOURCE_TYPE =@ResourceType OR RESOURCE_TYPE =@RoleType)";
            DatabaseCommand command = dbAccessor.GetSqlStringCommand(strCommand);

            dbAccessor.AddInParameter(command, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
            // The user type is passed as the enum value and the role as an explicit Int16
            // conversion; both are bound as Int16 so they compare against the same RESOURCE_TYPE
            // column.
            dbAccessor.AddInParameter(command, "@ResourceType", DbType.Int16, ResourceType.User);
            dbAccessor.AddInParameter(command, "@RoleType", DbType.Int16, Convert.ToInt16(RoleType.DeveloperRole, CultureInfo.InvariantCulture));

            using (DatabaseReader reader = dbAccessor.ExecuteReader(command))
            {
                // Only the first row matters: one or more matches give true, and no row gives
                // false. The reader is disposed by the using block either way.
                if (reader.Read())
                {
                    returnVal = true;
                }
                else
                {
                    returnVal = false;
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Records compatibility rows for a case fragment being saved, keyed by the case definition
        /// in processData.AssociatedCase.CaseId. If compatibility rows already exist for that
        /// definition, each definition version found has its row for this fragment updated, or
        /// inserted when none exists. If no rows exist yet, one row is inserted per stored version
        /// of the definition. Either way the fragment version written is
        /// processData.Identity.Version, without flooring.
        /// </summary>
        private void AddCaseFragmentRuntime(ProcessData processData)
        {
            string strCommand = string.Empty;
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType);

                // DISTINCT applies to the whole selected row, but the WHERE clause fixes the
                // process id. The result is therefore one row per distinct definition version,
                // whatever the number of fragments. For example, rows (v1.0, frag A), (v1.0, frag
                // B) and (v2.0, frag A) give two identities: 1.0 and 2.0.
                strCommand = "SELECT DISTINCT(CASE_DEF_VERSION),CASE_DEF_PROCESS_ID FROM CASE_DEF_COMP_RUNTIME WHERE CASE_DEF_PROCESS_ID = @ParamCaseDefID ";
                DatabaseCommand command = dbAccessor.GetSqlStringCommand(strCommand);
                dbAccessor.AddInParameter(command, "@ParamCaseDefID", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.AssociatedCase.CaseId));

                ProcessIdentityCollection caseDefinition = new ProcessIdentityCollection();
                using (DatabaseReader reader = dbAccessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        ProcessIdentity identity = new ProcessIdentity();
                        identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                        identity.Version = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);

                        caseDefinition.Add(identity);
                    }
                }

                // A non-empty list means the definition already has compatibility data, so this
                // fragment is merged into every definition version present there.
                if (caseDefinition.Count > 0)
                {
                    foreach (ProcessIdentity identity in caseDefinition)
                    {
                        // Only the row for this fragment under the current definition id and
                        // version is touched. Rows belonging to other fragments keep their
                        // versions.
                        strCommand = @"UPDATE CASE_DEF_COMP_RUNTIME SET CASE_FRAG_VERSION = @ParamCaseFragVersion 
							WHERE CASE_FRAG_PROCESS_ID = @ParamCaseFragID AND CASE_DEF_PROCESS_ID = @ParamCaseDefID1
							 AND CASE_DEF_VERSION = @ParamCaseDefVersion";

                        command = dbAccessor.GetSqlStringCommand(strCommand);
                        dbAccessor.AddInParameter(command, "@ParamCaseDefID1", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
                        dbAccessor.AddInParameter(command, "@ParamCaseDefVersion", DbType.Decimal, identity.Version);
                        dbAccessor.AddInParameter(command, "@ParamCaseFragID", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Identity.Id));
                        dbAccessor.AddInParameter(command, "@ParamCaseFragVersion", DbType.Decimal, processData.Identity.Version);
                        // Zero affected rows means this definition version had no row for the
                        // fragment yet, so one is inserted. Worked case: with definition versions
                        // 1.0 and 2.0 holding fragment B only under 1.0, saving B at 3.0 updates
                        // the 1.0 row to 3.0 and inserts (def, 2.0, B, 3.0).
                        if (dbAccessor.ExecuteNonQuery(command) <= 0)
                        {
                            strCommand = @"INSERT INTO CASE_DEF_COMP_RUNTIME(CASE_DEF_PROCESS_ID,CASE_DEF_VERSION,CASE_FRAG_PROCESS_ID,CASE_FRAG_VERSION)
							VALUES(@CaseDefID, @CaseDefVersion, @CaseFragID, @CaseFragVersion)";

                            command = dbAccessor.GetSqlStringCommand(strCommand);
                            dbAccessor.AddInParameter(command, "@CaseDefID", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
                            dbAccessor.AddInParameter(command, "@CaseDefVersion", DbType.Decimal, identity.Version);
                            dbAccessor.AddInParameter(command, "@CaseFragID", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Identity.Id));
                            dbAccessor.AddInParameter(command, "@CaseFragVersion", DbType.Decimal, processData.Identity.Version);

                            dbAccessor.ExecuteNonQuery(command);
                        }
                    }
                }
                else
                {
                    // No compatibility rows exist for the definition, so the versions come from
                    // BUSINESS_PROCESS instead. If the definition has no stored versions either,
                    // nothing is inserted.
                    List<double> caseDefintionVersions = new List<double>();
                    strCommand = "SELECT VERSION FROM BUSINESS_PROCESS WHERE PROCESS_ID = @CaseDefID";

                    command = dbAccessor.GetSqlStringCommand(strCommand);
                    dbAccessor.AddInParameter(command, "@CaseDefID", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.AssociatedCase.CaseId));

                    using (DatabaseReader reader = dbAccessor.ExecuteReader(command))
                    {
                        while (reader.Read())
                        {
                            double version = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            caseDefintionVersions.Add(version);
                        }
                    }

                    // One insert per definition version. For example, stored versions 1.0 and 2.0
                    // with the fragment at 1.5 produce rows (def, 1.0, frag, 1.5) and (def, 2.0,
                    // frag, 1.5).
                    foreach (double version in caseDefintionVersions)
                    {
                        strCommand = @"INSERT INTO CASE_DEF_COMP_RUNTIME(CASE_DEF_PROCESS_ID,CASE_DEF_VERSION,CASE_FRAG_PROCESS_ID,CASE_FRAG_VERSION)
                                VALUES(@CaseDefID, @CaseDefVersion, @CaseFragID, @CaseFragVersion)";
                        command = dbAccessor.GetSqlStringCommand(strCommand);
                        dbAccessor.AddInParameter(command, "@CaseDefID", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.AssociatedCase.CaseId));
                        dbAccessor.AddInParameter(command, "@CaseDefVersion", DbType.Decimal, version);
                        dbAccessor.AddInParameter(command, "@CaseFragID", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Identity.Id));
                        dbAccessor.AddInParameter(command, "@CaseFragVersion", DbType.Decimal, processData.Identity.Version);

                        dbAccessor.ExecuteNonQuery(command);
                    }
                }
            }
            catch (DbException dbEx)
            {
                // Any DbException raised in the reads or writes above is rethrown as a system
                // exception with ErrorCode.UnhandledServerEntity.
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnhandledServerEntity, dbEx);
            }
        }

        /// <summary>
        /// Records compatibility rows for a case definition being saved. It links the definition to
        /// the highest stored version of every fragment whose ASSOCIATED_CASE_PROCESS_ID points at
        /// it. If no fragment points at the definition, nothing is written.
        /// </summary>
        private void AddCaseDefinitionRuntime(ProcessData processData)
        {
            string strCommand = string.Empty;
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType);

                // GROUP BY PROCESS_ID yields one row per fragment with that fragment's highest
                // version. Column 0 is the version and column 1 is the id, matching the reads
                // below.
                strCommand = @"SELECT MAX(VERSION), PROCESS_ID  FROM BUSINESS_PROCESS
						WHERE ASSOCIATED_CASE_PROCESS_ID = @CaseID
						GROUP BY PROCESS_ID";

                DatabaseCommand command = dbAccessor.GetSqlStringCommand(strCommand);
                dbAccessor.AddInParameter(command, "@CaseID", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Identity.Id));

                ProcessIdentityCollection caseFragment = new ProcessIdentityCollection();
                using (DatabaseReader reader = dbAccessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        ProcessIdentity identity = new ProcessIdentity();
                        identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                        identity.Version = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);

                        caseFragment.Add(identity);
                    }
                }

                if (caseFragment.Count > 0)
                {
                    double caseDefVersion = 0.0;
                    // On import, the definition version is the highest version already stored for
                    // this definition, not the incoming CurrentVersion.
                    if (processData.IsImport)
                    {
                        strCommand = "SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @CaseDefID";
                        command = dbAccessor.GetSqlStringCommand(strCommand);
                        dbAccessor.AddInParameter(command, "@CaseDefID", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Identity.Id));
                        using (DatabaseReader reader = dbAccessor.ExecuteReader(command))
                        {
                            // If no row or a NULL maximum comes back, caseDefVersion stays 0.0,
                            // and the inserts below use 0.0 as the definition version.
                            if (reader.Read() && !reader.IsDBNull(0)) // we dont expect this if condition to fail at any time because if we are in Import then the Case Definition must already exist.
                            {
                                caseDefVersion = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            }
                        }
                    }
                    foreach (ProcessIdentity identity in caseFragment)
                    {
                        if (processData.IsImport)
                        {
                            AddCaseDefCompatibleRuntime(processData.Identity.Id, identity, caseDefVersion);
                        }
                        else
                        {
                            // Outside import, the definition version is the integer part of
                            // CurrentVersion. For example, 2.3 becomes 2.0, so every minor save of
                            // 2.x writes to the same rows.
                            AddCaseDefCompatibleRuntime(processData.Identity.Id, identity, System.Math.Floor(processData.CurrentVersion));
                        }
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnhandledServerEntity, dbEx);
            }
        }

        /// <summary>
        /// Inserts a single compatibility row linking caseId at the given version to the fragment
        /// identity. A row that already exists is left as is and raises no error, so repeated saves
        /// of the same pair do not fail.
        /// </summary>
        private void AddCaseDefCompatibleRuntime(string caseId, ProcessIdentity identity, double version)
        {
            try
            {

                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                string strCommand = @"INSERT INTO CASE_DEF_COMP_RUNTIME(CASE_DEF_PROCESS_ID,CASE_DEF_VERSION,CASE_FRAG_PROCESS_ID,CASE_FRAG_VERSION)
                                VALUES(@CaseDefID, @CaseDefVersion, @CaseFragID, @CaseFragVersion)";
                DatabaseCommand command = dbAccessor.GetSqlStringCommand(strCommand);
                dbAccessor.AddInParameter(command, "@CaseDefID", DbType.Binary, BinaryConverter.ConvertStringToByte(caseId));
                dbAccessor.AddInParameter(command, "@CaseDefVersion", DbType.Decimal, version);
                dbAccessor.AddInParameter(command, "@CaseFragID", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
                // The fragment version is floored here. A fragment whose highest version is 4.7 is
                // stored as 4.0, unlike AddCaseFragmentRuntime, which stores the version
                // unchanged.
                dbAccessor.AddInParameter(command, "@CaseFragVersion", DbType.Decimal, System.Math.Floor(identity.Version));

                try
                {
                    dbAccessor.ExecuteNonQuery(command);
                }
                catch (DbException dbEx)
                {
                    // Primary key and unique constraint violations are swallowed, so the earlier
                    // row wins. Any other database error is rethrown as a system exception.
                    if (!DatabaseAccessor.IsPrimaryKeyConstraintError(dbEx, DatabaseType) && !DatabaseAccessor.IsUniqueConstraintError(dbEx, DatabaseType))
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.UnhandledServerEntity, dbEx);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnhandledServerEntity, dbEx);
            }
        }


        /// <summary>
        /// Reads SUPPORTS_SKINNING from the highest version of the given case definition and
        /// converts it to a boolean. When no row matches, ExecuteScalar gives null and the result
        /// stays false.
        /// </summary>
        private bool IsCaseDefinitionAsTemplate(CaseIdentity caseIdentity)
        {
            bool returnVal = false;
            try
            {
                // The subquery selects the latest version, so flags on older versions of the same
                // process do not affect the result.
                string strCommand = @" SELECT SUPPORTS_SKINNING 
                                FROM BUSINESS_PROCESS 
                                WHERE PROCESS_ID = @processid 
                                AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @processid)";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                DatabaseCommand command = dbAccessor.GetSqlStringCommand(strCommand);
                dbAccessor.AddInParameter(command, "@processid", DbType.Binary, BinaryConverter.ConvertStringToByte(caseIdentity.CaseId));
                object value = dbAccessor.ExecuteScalar(command);
                if (value != null)
                {
                    returnVal = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnhandledServerEntity, dbEx);
            }
            return returnVal;
        }

        /// <summary>
        /// Checks the initialization settings of a capture-enabled process. The net rule of the
        /// three checks: inputVariables must be non-empty, and exactly one of the listed variables
        /// must be of type DocumentClassification or DocumentScanning. Validation failures are
        /// raised as user exceptions.
        /// </summary>
        private void ValidateInitializationVariablesForCaptureEnabled(VariableIdentityCollection inputVariables, VariableCollection variables)
        {
            // An empty or null input list with no variables fails here. The same input list with
            // some variables fails in the next block, so any null or empty input list throws
            // before the join below runs.
            if(inputVariables == null || inputVariables.Count<1)
            {
                // When Capture is enabled, Process Input variable with type Input or Both is mandatory
                if(variables.Count < 1)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CaptureProcessInitializationVariableRequired, null);
                }
            }
            if (variables.Count > 0)
            {
                if (inputVariables == null || inputVariables.Count < 1)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CaptureProcessInitializationVariableRequired, null);
                }
            }

            // At most One of the Initialization Variables can be of type Classification Result OR Document Default OR Scan Result.
            List<Variable> captureVariables = variables.Join(inputVariables, variable => variable.Identity.Id, initVariable => initVariable.Id, (variable, initVariable) => variable).Where(captureVariable => captureVariable.VariableType == VariableType.DocumentClassification || captureVariable.VariableType == VariableType.DocumentScanning).ToList();
            // The join matches variables to inputVariables by id, and the filter then keeps the
            // classification and scanning types. None of them throws
            // CaptureProcessInitializationVariableRequired. This also covers a non-empty input
            // list whose ids match no variable.
            if(captureVariables == null || captureVariables.Count < 1)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CaptureProcessInitializationVariableRequired, null);
            }
            // More than one matching variable throws. Because the join emits one result per
            // matching pair, the same variable id listed twice in inputVariables also counts as
            // two.
            if(captureVariables != null && captureVariables.Count > 1)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CaptureProcessOnlyOneCaptureTypeVariableAllowed, null);
            }
        }

        /// <summary>
        /// Requires the capture settings to carry at least one ScanVrs profile.
        /// </summary>
        private void ValidateScanVrsProfilesForCaptureEnabled(BusinessProcessSettings settings)
        {
            // At least One ScanVrsProfile must exist when Process Capture is enabled. If Not Exist; throw exception.
            if(settings.CaptureProcessSettings.ScanVrsProfiles != null && settings.CaptureProcessSettings.ScanVrsProfiles.Count ==0)
            {
                // The throw happens only when the profile list is present but empty. A null list
                // passes this check.
                throw ExceptionHandler.CreateUserException(ErrorCode.CaptureProcessScanVrsProfileRequired, null);
            }
        }

        /// <summary>
        /// Sets the fragment version on one existing compatibility row during import. The row is
        /// matched on definition id, definition version and fragment id. No row is inserted when
        /// none matches, and the affected-row count is not checked.
        /// </summary>
        private void UpdateCaseCompatibilityFragmentVersionOnImport(CaseCompatibilityData caseCompatibilityData)
        {
            try
            {
                string strCommand = @"UPDATE CASE_DEF_COMP_RUNTIME SET CASE_FRAG_VERSION = @CaseFragVersion WHERE
                            CASE_DEF_PROCESS_ID = @CaseDefID AND CASE_DEF_VERSION = @CaseDefVersion AND CASE_FRAG_PROCESS_ID = @CaseFragID";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                DatabaseCommand command = dbAccessor.GetSqlStringCommand(strCommand);
                dbAccessor.AddInParameter(command, "@CaseDefID", DbType.Binary, BinaryConverter.ConvertStringToByte(caseCompatibilityData.Case.Id));
                dbAccessor.AddInParameter(command, "@CaseDefVersion", DbType.Decimal, caseCompatibilityData.Case.Version);
                dbAccessor.AddInParameter(command, "@CaseFragID", DbType.Binary, BinaryConverter.ConvertStringToByte(caseCompatibilityData.CaseFragment.Id));
                dbAccessor.AddInParameter(command, "@CaseFragVersion", DbType.Decimal, caseCompatibilityData.CaseFragment.Version);

                dbAccessor.ExecuteNonQuery(command);

            }
            catch (DbException dbEx)
            {
                // Database failures are rethrown as a system exception with
                // ErrorCode.UnhandledServerEntity.
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnhandledServerEntity, dbEx);
            }
        }

        /// <summary>
        /// This method checks if the SkinNodeEntity in skin.skinNodes has modified properties such as
        /// InheritClassificationGroupFromProcessModified and if so adds the skin references 
        /// for classification group.
        /// </summary>
        private void AddSkinReferences(Skin skin)
        {
            // A fresh collection is built on each call, so only references found in this skin are
            // passed to AddProcessReferences.
            ProcessReferenceCollection processReferenceCollection = new ProcessReferenceCollection();

            // This method will find all the classification group reference and add to the processReferenceCollection
            GetClassificationGroupProcessReference(processReferenceCollection, skin);

            // Add the collection to the DB.
            AddProcessReferences(processReferenceCollection, false);
        }
        #endregion Private Helpers

        #region Private Members
        /// <summary>
        /// This method identifies all the classification group process references in the given skin 
        /// and it adds it the the processReferenceCollection
        /// </summary>
        /// <param name="processReferenceCollection">A collection to hold the classification group references</param>
        /// <param name="skin">Is the skin in which the classification group reference is identified</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private void GetClassificationGroupProcessReference(ProcessReferenceCollection processReferenceCollection, Skin skin)
        {
            // When the classification group at the process is modified, add the skin reference for the classification group.
            if (skin.PropertyData.ClassificationGroupModified)
            {
                // A process-level classification group change adds one reference. Unlike the node
                // check below, there is no null test on ClassificationGroup before its Id and Name
                // are read.
                AddSkinReferenceToCollection(processReferenceCollection, skin.PropertyData.ClassificationGroup.Id, skin.PropertyData.ClassificationGroup.Name, ProcessReferenceType.Skin_ClassificationGroup, skin);
            }

            // Traverse through the skin nodes and check for classification group changes at node level.
            skin.SkinNodes.ForEach(delegate(SkinNodeEntity node)
            {
                // When the classification group at the node is modified, add the skin reference for the classification group.
                if ((node.InheritClassificationGroupFromProcessModified) && (node.ClassificationGroup != null))
                {
                    // A node contributes a reference only when its inherit flag changed and it has
                    // its own classification group. Nodes left with a null group are skipped.
                    AddSkinReferenceToCollection(processReferenceCollection, node.ClassificationGroup.Id, node.ClassificationGroup.Name, ProcessReferenceType.Skin_ClassificationGroup, skin);
                }
            });
        }

        /// <summary>
        /// This method adds skin reference to references collection.
        /// </summary>
        /// <param name="processReferenceCollection">A collection to hold the classification group references</param>
        /// <param name="Id">Id of the classification group reference</param>
        /// <param name="Name">Name of the classification group reference</param>
        /// <param name="processReferenceType">Type of the process reference.</param>
        /// <param name="skin">Skin to which the reference will be created.</param>
        private void AddSkinReferenceToCollection(ProcessReferenceCollection processReferenceCollection, string Id, string Name, ProcessReferenceType processReferenceType, Skin skin)
        { 
            // Assign reference properties
            ProcessReference processReference = new ProcessReference();
            // The reference's owning identity is the skin itself (id, name and version). The
            // referenced item is the classification group given by Id and Name.
            processReference.ProcessIdentity = new ProcessIdentity { Id = skin.SkinId, Name = skin.SkinName, Version = skin.Version };
            processReference.Id = Id;
            processReference.Name = Name;
            processReference.ReferenceType = processReferenceType;

            // Add the reference to the reference collection.
            processReferenceCollection.AddUniqueItemUsingId(processReference);
        }

        #endregion Private Members

        #region IProcessRepository Members

        /// <summary>
        /// Deletes the given process map after verifying that it is not referenced elsewhere.
        /// </summary>
        /// <param name="processIdentity">Identity of the process map to delete.</param>
        /// <param name="isSolutionRollback">True when the delete is part of a solution rollback.</param>
        /// <param name="tags">Tags associated with the process map.</param>
        public void DeleteMap(ProcessIdentity processIdentity, bool isSolutionRollback = false, TagIdentityCollection tags = null)
        {
            // Both the identity and its id must be present before any database work starts.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            double latestVersion = 0.0;
            bool isCaseDefinition = false;
            bool isProcessMissing = false;

            try
            {
                // The latest version across all statuses decides below whether the dependency
                // checks apply. It stays 0.0 if the process cannot be found.
                latestVersion = GetLatestMapVersion(processIdentity, ProcessStatusType.All, false).LatestVersion;
            }
            catch (UserException userEx)
            {
                // The exception is identified by comparing its message with the
                // ProcessDoesNotExist error string. A missing process is treated as deletable
                // without checks, and DeleteProcessDefinition still runs with latestVersion 0.0.
                if (userEx.Message == ErrorStrings.GetErrorString(ErrorCode.ProcessDoesNotExist))
                {
                    isProcessMissing = true;
                }
                else
                {
                    // Any other user exception propagates with its original stack.
                    throw;
                }
            }

            // Dependency checks apply only when the latest version is being deleted.
            if (!isProcessMissing && !isSolutionRollback && processIdentity.Version >= latestVersion)
            {
                // Checks run only for the newest version outside a rollback. For example, with
                // latest version 2.0, deleting 1.0 skips them and deleting 2.0 or higher runs
                // them. Case definitions take their own delete path.
                if (GetMapType(processIdentity, ProcessStatusType.All) == ProcessType.CaseDefinition)
                {
                    isCaseDefinition = true;
                    // A case definition is removed by DeleteCaseDefinition only. The flag set
                    // above stops DeleteProcessDefinition from also running for it.
                    DeleteCaseDefinition(processIdentity);
                }
                else
                {
                    // The checks run in this order, and the first one that matches throws its own
                    // user error code. Reordering them changes which error the caller sees when a
                    // map is used in several places.
                    if (IsMapAnExceptionMap(processIdentity) || IsMapAnProcessExceptionMap(processIdentity))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.MapUsedAsExceptionMapCannotBeDeleted, null);
                    }
                    if (IsMapInvolvedInReportingServer(processIdentity))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.MapUsedInReportingServerCannotBeDeleted, null);
                    }
                    if (IsMapInvolvedInGenerativeAIProvider(processIdentity))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.MapUsedInGenerativeAIProviderCannotBeDeleted, null);
                    }

                    // This call sits between the reporting checks and the entity definition check,
                    // and any value it returns is not used here.
                    CheckProcessMapIsUsed(processIdentity);

                    if (IsMapInvolvedInEntityDefinitions(processIdentity))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.MapUsedInEntityDefinitionCannotBeDeleted, null);
                    }
                    if (IsMapAnEmbeddedProcess(processIdentity))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.MapUsedAsEmbeddedProcessCannotBeDeleted, null);
                    }
                    if (IsMapDurationEscalationMap(processIdentity) || IsMapActivityEscalationMap(processIdentity))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.MapUsedAsEscalationMapCannotBeDeleted, null);
                    }
                    if (IsMapMileStoneEscalationMap(processIdentity))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.MapUsedAsMilestoneEscalationMapCannotBeDeleted, null);
                    }
                    if (IsMapIncreateNewJobActivity(processIdentity))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.MapUsedInCreateNewJobActivityCannotBeDeleted, null);
                    }
                    if (IsMapInCreateJobStateAction(processIdentity))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.MapUsedInCreateJobStateActionCannotBeDeleted, null);
                    }
                    if (IsMapInCloseCaseEvent(processIdentity))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.MapUsedInCloseCaseEventCannotBeDeleted, null);
                    }
                    if (IsMapInJobVariableNode(processIdentity))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.MapUsedInJobVariableNodeCannotBeDeleted, null);
                    }
                    if (IsMapInDocumentTypePostValidation(processIdentity))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.MapUsedInDocumentTypePostValidationCannotBeDeleted, null);
                    }
                    // This check goes through a newly created ServerCommonRepository instead of
                    // this repository.
                    if (new ServerCommonRepository().IsMapUsedAsCustomStorageSecurityProcess(processIdentity))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.MapUsedAsCustomStorageSecurityProcessCannotBeDeleted, null);
                    }
                    if (IsReferenceUsedInProcess(processIdentity.Id, 38))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.MapReferencedInProcessCannotBeDeleted, null);
                    }
                }
            }

            // Every path that is not a case definition ends here, including missing processes,
            // rollbacks and older versions. Each passes the latest version found above, or 0.0 if
            // none was found.
            if (!isCaseDefinition)
            {
                DeleteProcessDefinition(processIdentity, latestVersion, isSolutionRollback, tags);
            }
        }

        #endregion IProcessRepository Members
	}
}
