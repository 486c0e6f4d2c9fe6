/*
 * Writes process-definition data to the main SQL Server database through DatabaseAccessor, using
 * parameterized INSERT and UPDATE commands whose string ids are turned into binary values with
 * BinaryConverter. Grouping saves insert one ENTITY row per grouping and collect primary-key
 * collisions as duplicate items instead of failing. SaveProcessData checks names, skinning and
 * capture rules first, then writes the process row and hands each child collection to its own Add
 * or Delete helper in a fixed order, gathering rollback data and the business-rule result into a
 * SavedProcess. AddSkin works out a skin's version, inserts a PROCESS_SKIN row and then saves its
 * variables, triggers, nodes and references. Database errors are mapped through ExceptionHandler:
 * duplicate-key cases become user exceptions or duplicate entries, and other DbExceptions become
 * RepositoryException system exceptions.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.Processes;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Integration.Common.Constants;
using Microsoft.Data.SqlClient;

namespace DalsaTix.Repository.SqlCommon
{
  [SuppressMessage(
    "Microsoft.Maintainability",
    "CA1506: Avoid excessive class coupling",
    Scope = "class",
    Justification = "No need to avoid excessive class coupling")]
    public partial class ProcessCommonRepository : 
        BaseRepository,IProcessRepository
    {
        /// <summary>
        /// Respoitory API to Add process grouping details to the ENTITY table.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        ///<param name="groupings">Groupings Collection</param>
        /// <returns>Duplicate importitem</returns>
        public ProcessImportDuplicateItemCollection AddProcessGroupings(
            ProcessIdentity processIdentity,
            GroupingCollection groupings)
        {
            // A null process identity or groupings collection is rejected by the validator before
            // any database work starts.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("groupings", groupings);
            // Groupings that collide with an existing key are gathered here and the loop goes on,
            // so one duplicate does not stop the rows after it from being inserted.
            ProcessImportDuplicateItemCollection duplicateData = new ProcessImportDuplicateItemCollection();
            try
            {
                // Unlike SaveEntityDetails, this insert also writes the DESCRIPTION column.
                const string sqlCommand = @"INSERT INTO ENTITY
								    (OWNER_ID,VERSION,ENTITY_ID,NAME,DESCRIPTION,CATEGORY_ID)
							   VALUES
								    (@ProcessId, @Version, @EntityId, @Name, @Description, @Category_ID)";
      
                // One accessor serves the whole loop, and every grouping gets its own command that
                // is executed separately.
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                foreach (Grouping grouping in groupings)
                {
                    // A grouping whose id equals this fixed id is neither inserted nor reported as
                    // a duplicate. The comparison is an exact, case-sensitive string match.
                    if (grouping.Identity.Id != "4FEE4E069417475DAC5D2C2E5C95CA49")
                    {
                        try
                        {
                            DatabaseCommand dbCommand =
                                databaseAccessor.GetSqlStringCommand(sqlCommand);
                            // The process id and version form the owner part of the row, so every
                            // grouping row here belongs to the same process version.
                            databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
                                                            BinaryConverter.ConvertStringToByte(processIdentity.Id));
                            databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal,
                                                            processIdentity.Version);

                            databaseAccessor.AddInParameter(dbCommand, "@EntityId", DbType.Binary,BinaryConverter.ConvertStringToByte(grouping.Identity.Id));
                            databaseAccessor.AddInParameter(dbCommand, "@Name", DbType.String, grouping.Identity.Name);

                            // A null description is sent as DBNull.Value, which stores SQL NULL
                            // instead of leaving the parameter without a value.
                            if (grouping.Description != null)
                            {
                              databaseAccessor.AddInParameter(dbCommand, "@Description", DbType.String, grouping.Description);
                            }
                            else
                            {
                              databaseAccessor.AddInParameter(dbCommand, "@Description", DbType.String, DBNull.Value);
                            }
                            // Two cases fall back to the fixed category id: a null Category, or a
                            // Category whose Id is null. Example: a grouping with Category = null
                            // is stored under that fixed id. A grouping with Category.Id =
                            // "AB12..." is stored under its own category.
                            if ((grouping.Category != null))
                              {
                                if (grouping.Category.Id != null)
                                {
                                  databaseAccessor.AddInParameter(dbCommand, "@Category_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(grouping.Category.Id));
                                }
                                else
                                {
                                  databaseAccessor.AddInParameter(dbCommand, "@Category_ID", DbType.Binary, BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"));
                                }
                              }
                              else
                              {
                                 databaseAccessor.AddInParameter(dbCommand, "@Category_ID", DbType.Binary, BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"));
                             }
                             // Runs one INSERT for the current grouping. A failure goes to the
                             // inner catch, which decides whether to skip the row or stop.
                             databaseAccessor.ExecuteNonQuery(dbCommand);
                        }
                        catch (DbException dbEx)
                        {
                            // A primary-key violation means the ENTITY row already exists. The
                            // grouping's id and name are recorded and the loop moves on to the
                            // next grouping.
                            if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbEx, DatabaseType.SqlServer))
                            {
                              ProcessImportDuplicateItem duplicateItem = new ProcessImportDuplicateItem
                              {
                                Id = grouping.Identity.Id,
                                Name = grouping.Identity.Name
                              };

                                duplicateData.Add(duplicateItem);
                            }
                            else
                            {
                                // Any other database error is rethrown with its stack intact. It
                                // ends the loop and is wrapped by the outer catch.
                                throw;
                            }
                        }
                    }
                }
            }
            catch (DbException dbEx)
            {
                // Only DbExceptions are wrapped as RepositoryException system errors. Other
                // exception types, including validation failures, pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException,dbEx);
            }

            // An empty collection means every grouping was either inserted or skipped by the
            // fixed-id check.
            return duplicateData;
        }
        /// <summary>
        /// Inserts each grouping into ENTITY in the same way as AddProcessGroupings, but without a
        /// description. Before inserting, it gives every grouping a freshly generated id, which
        /// changes the caller's grouping objects. Key collisions are collected in the returned
        /// validation data's DuplicateData.
        /// </summary>
        public ProcessImportItemValidationData SaveEntityDetails(
        ProcessIdentity processIdentity,
        GroupingCollection groupings)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("groupings", groupings);
            ProcessImportItemValidationData validationData = new ProcessImportItemValidationData();
            try
            {
                // No DESCRIPTION column is written by this variant.
                const string sqlCommand = @"INSERT INTO ENTITY
								    (OWNER_ID,VERSION,ENTITY_ID,NAME,CATEGORY_ID)
							   VALUES
								    (@ProcessId, @Version, @EntityId, @Name, @Category_ID)";

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                foreach (Grouping grouping in groupings)
                {
                    // The fixed-id check runs against the incoming id, before the grouping is
                    // given its new id below.
                    if (grouping.Identity.Id != "4FEE4E069417475DAC5D2C2E5C95CA49")
                    {
                        try
                        {
                            DatabaseCommand dbCommand =
                                databaseAccessor.GetSqlStringCommand(sqlCommand);
                            databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
                                                            BinaryConverter.ConvertStringToByte(processIdentity.Id));
                            databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal,
                                                            processIdentity.Version);

                            //Always create a new ID for import and update the grouping object to set the new Grouping Id.
                            grouping.Identity.Id = BinaryConverter.GenerateGuid();
                            // The parameter uses the id generated on the line above. The caller's
                            // grouping keeps that new id even when this insert fails.
                            databaseAccessor.AddInParameter(dbCommand, "@EntityId", DbType.Binary,BinaryConverter.ConvertStringToByte(grouping.Identity.Id));
                            databaseAccessor.AddInParameter(dbCommand, "@Name", DbType.String, grouping.Identity.Name);

                            if ((grouping.Category != null))
                              {
                                if (grouping.Category.Id != null)
                                {
                                  databaseAccessor.AddInParameter(dbCommand, "@Category_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(grouping.Category.Id));
                                }
                                else
                                {
                                  databaseAccessor.AddInParameter(dbCommand, "@Category_ID", DbType.Binary, BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"));
                                }
                              }
                              else
                              {
                                 databaseAccessor.AddInParameter(dbCommand, "@Category_ID", DbType.Binary, BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"));
                             } 
                             databaseAccessor.ExecuteNonQuery(dbCommand);
                        }
                        catch (DbException dbEx)
                        {
                            // On a primary-key violation, the duplicate entry reports the newly
                            // generated id, not the id the grouping had when it was passed in.
                            if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbEx, DatabaseType.SqlServer))
                            {
                              ProcessImportDuplicateItem duplicateItem = new ProcessImportDuplicateItem
                              {
                                Id = grouping.Identity.Id,
                                Name = grouping.Identity.Name
                              };

                              // Duplicates are added to the DuplicateData collection of the
                              // validation result, not to a separate collection.
                              validationData.DuplicateData.Add(duplicateItem);
                            }
                            else
                            {
                                // Non-key errors stop the loop, and groupings after the failing
                                // one are not inserted.
                                throw;
                            }
                        }
                    }
                }
            }
            catch (DbException dbEx)
            {
                // The database error is wrapped as a RepositoryException system error, the same
                // way AddProcessGroupings does it.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException, dbEx);
            }

            // The returned object carries the duplicates, and the groupings themselves now carry
            // their newly assigned ids.
            return validationData;
        }
        
    /// <summary>
    /// Saves the process data.
    /// </summary>
    /// <param name="processData">The process data.</param>
    /// <param name="variables"></param>
    /// <param name="upgradeFrom55"></param>
    /// <param name="processReferenceCollection">Process reference collection</param>
    /// <param name="decisionTableData"></param>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
      Justification = "ok")]
        public SavedProcess SaveProcessData(
        ProcessData processData, VariableCollection variables,
            bool upgradeFrom55, ProcessReferenceCollection processReferenceCollection,
            DecisionTableData decisionTableData)
        {
            //validate the argument
            ArgumentValidator.ValidateForNotNull("processData", processData);

            // The returned object collects rollback data from the delete steps and the
            // business-rule result along the way. Its Identity is set only at the end.
            SavedProcess savedProcess = new SavedProcess();

            VariableCollection inputProcessVariables;

            // The duplicate-name check runs when the ignore flag is off. It also runs for an
            // import of a synchronous process type even when the flag is on. Example:
            // IgnoreDuplicateNameCheck = true, IsImport = true and a synchronous type still gets
            // checked, while the same flag on a non-import save skips the check.
            if (!processData.IgnoreDuplicateNameCheck || (processData.IsImport && processData.ProcessSummary.ProcessType.IsProcessTypeSynchronous()))// Regular Import Or Copy Of A Process
            {
                // On import, a duplicate name only sets IsDuplicateName and saving goes on. On a
                // normal save it throws before anything is written.
                if (IsDuplicateProcessName(processData.Identity, processData.Category.Id, processData.IsImport))
                {
                    if (processData.IsImport) // Duplicate Name During Regular Import
                    {
                        processData.IsDuplicateName = true;
                    }
                    else //while saving modified data to repository
                    {
                        // This generic code is used for any process type the switch does not list.
                        ErrorCode processErrorCode = ErrorCode.DuplicateProcessIdAndName;
                        switch (processData.ProcessSummary.ProcessType)
                        {
                            case ProcessType.CaseSynchronous:
                                processErrorCode = ErrorCode.DuplicateCaseProcessName;
                                break;
                            case ProcessType.Floater:
                                processErrorCode = ErrorCode.DuplicateFloaterName;
                                break;
                            case ProcessType.ObjectSynchronous:
                                processErrorCode = ErrorCode.DuplicateObjectName;
                                break;
                            case ProcessType.CaseEscalation:
                                processErrorCode = ErrorCode.DuplicateEscalationProcessName;
                                break;
                            case ProcessType.CustomService:
                                processErrorCode = ErrorCode.DuplicateCustomServiceProcessName;
                                break;
                            case ProcessType.TransitionRule:
                                processErrorCode = ErrorCode.DuplicateBusinessRuleProcessName;
                                break;
                        }
                        // The user exception is raised before any database write for this save, so
                        // a duplicate name leaves nothing partly stored.
                        throw ExceptionHandler.CreateUserException(processErrorCode, null);
                    }
                }
            }

            // When variables is null, the variable-count checks below are skipped entirely. The
            // case-process path passes null variables, as the input-variable step further down
            // shows.
            if (processData.SupportsSkinning)
            {
                if (processData.ProcessSummary.ProcessType.Equals(ProcessType.CaseSynchronous))
                {
                    // A case-synchronous process needs at least one variable only when it has an
                    // associated case and that case is not a template. Example: a process with no
                    // associated case and zero variables passes this check.
                    if (processData.ProcessSummary.AssociatedCase != null && !IsCaseDefinitionAsTemplate(processData.ProcessSummary.AssociatedCase) && variables != null && variables.Count < 1)
                  {
                        //No UserInterface Variable has been defined. Case processes require at least one user interface variable to support view rendering.
                        throw ExceptionHandler.CreateUserException(ErrorCode.NoUIVariableDefinedInProcess, null);
                    }
                }
                else if (variables != null && variables.Count < 1)
                {
                    //No UserInterface Variable has been defined. Case processes require at least one user interface variable to support view rendering.
                    throw ExceptionHandler.CreateUserException(ErrorCode.NoUIVariableDefinedInProcess, null);
                }
            }

            // Both capture checks run before any write, so an invalid capture setup stops the save
            // without storing anything.
            if (processData.CaptureEnabled)
            {
                this.ValidateInitializationVariablesForCaptureEnabled(processData.InputVariables, variables);
                this.ValidateScanVrsProfilesForCaptureEnabled(processData.Settings);
            }

            // Released transition-rule processes register their case-definition runtime before the
            // process row is written.
            if (processData.ProcessSummary.ProcessType == ProcessType.TransitionRule && processData.Status == ProcessStatusType.Released)
            {
                this.AddCaseDefinitionRuntime(processData);
            }
            
            //Set the max version of the process
            //Skip while we importing a process since we need to 
            //retain the original numbering for the process.
            if (!processData.IsImport)
            {
               this.UpdateProcessLatestVersionSettings(processData);
            }

            // Writes the main process record. The child collections written after it are all keyed
            // by processData.Identity.
            this.AddProcessDetails(processData);

            AddProcessAccessTokens(processData, processData.ResourceAccessTokens);
            AddProcessDefaultUsableResources(processData, processData.DefaultUsableResources);
            // Exceptions and states receive the import flag, so they can behave differently when
            // the process is being imported.
            AddProcessExceptions(processData.Identity, processData.Exceptions, processData.IsImport);
            if (processData.OnReleaseProcess != null)
            {
                AddOnReleaseProcessException(processData.Identity, processData.OnReleaseProcess);
            }
            // States are written after the process exceptions and the on-release exception, and
            // before milestones and variables.
            AddProcessStates(processData.Identity, processData.States, processData.IsImport);
            // add milestones
            AddProcessMilestones(processData.Identity, processData.Milestones);
            
            // add only those variables in input variable as input variable with 
            // data collected
            
            inputProcessVariables = new VariableCollection();

            // For BPM process
            if (variables != null)
            {
                // Only ids listed in InputVariables that are also found in variables are kept. Ids
                // with no matching variable are silently left out.
                foreach (VariableIdentity variableIdentity in processData.InputVariables)
                {
                    Variable variable = variables.FindVariable(variableIdentity.Id);
                    if (variable != null)
                    {
                        // When we import from PackageFile we pass base variable type as 0
                        // We need to set it here.
                        variable.BaseVariableType = variable.VariableType;
                        // Each kept variable goes through AddUniqueVariable instead of a plain
                        // add, before the set is saved as the process's input variables.
                        inputProcessVariables.AddUniqueVariable(variable);
                    }
                }
            }
            // For Case Process
            else
            {
                // if variables is null then we are here so that we can save the input variable data collected
                inputProcessVariables = processData.InputVariables.ConvertToVariableCollection();
            }

            // Input variables are saved from the filtered or converted collection built above, not
            // from processData.InputVariables directly.
            AddProcessInputVariables(processData.Identity, inputProcessVariables);
            AddProcessOutputVariables(processData.Identity, processData.OutputVariables);
            AddProcessRoles(processData.Identity, processData.Roles, processData.ServerId);
            // The duplicate collection returned by AddProcessGroupings is not used here, so
            // grouping duplicates do not affect this save.
            AddProcessGroupings(processData.Identity, processData.Groupings);
            AddProcessEvents(processData.Identity, processData.Events);
            AddProcessTriggers(processData.Identity, processData.Triggers);
            // The flag is true only for an import on a server whose settings allow solution
            // rollback. It is passed to the note and test-plan deletes below.
            bool isProcessRollback = processData.IsImport && GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback ? true : false;

            // Notes are replaced only on import and only when the incoming notes are not empty.
            // The existing notes are deleted first and the deleted set is kept in the rollback
            // log, then the new notes are added.
            if (processData.IsImport && processData.Notes != null && processData.Notes.Count > 0)
            {
                savedProcess.ProcessRollbackLogData.ProcessNotes = DeleteProcessNotes(processData.Identity, processData.Notes, isProcessRollback);
                AddProcessNotes(processData.Identity, processData.Notes);
            }

            // Register CSF for CSF seubprocess
            if (processData.CompatibleWithAllCaseVersions && processData.Status == ProcessStatusType.Released && processData.AssociatedCase != null)
            {
                // A compatible-with-all-case-versions process is registered as a case fragment
                // only when it is released and has an associated case.
                AddCaseFragmentRuntime(processData);
            }

            // Business-rule process types save their rule table unless the save is an upgrade from
            // 5.5. In that path the description is cleared first, and the result is returned in
            // AssociatedBusinessRule.
            if (Enums.IsBusinessRule(processData.ProcessSummary.ProcessType) && !upgradeFrom55)
            {
                processData.Description = string.Empty;
                savedProcess.AssociatedBusinessRule = this.AddUpdateBusinessRuleTable(processData, variables, decisionTableData);
            }
            // Only .NET references of type APT or SpecialAction are saved as process references
            // here. Other reference types in the list are ignored.
            this.AddProcessDotNetReferences(processData.Identity, new DotNetReferenceIdentityCollection(processData.AssociatedDotNetReferences.Where(x => x.ReferenceType == DotNetReferenceType.APT || x.ReferenceType == DotNetReferenceType.SpecialAction)));

            AddProcessFormReference(processData);

            // Process references are saved from the collection passed in as an argument, not from
            // a member of processData.
            this.AddProcessReferences(processReferenceCollection,upgradeFrom55);

            // Update the Custom Service Adapter
            if(ProcessType.CustomService == processData.ProcessSummary.ProcessType)
              {
               // The custom service is updated only for CustomService processes, with the import
               // flag passed along.
               AddCustomService(processData, variables, processData.IsImport);
               }

            //Save the Datamodels (for release, save only when the process has DataModels
            if (processData.ProcessDataModels != null && processData.ProcessDataModels.Count > 0)
                RepositoryFactory.CreateDataModelRepository().SaveDataModels(processData.ProcessDataModels, processData.Identity, processData.LastModifiedBy, processData.LockedBy);
                

            //Save the Test plan; on import the existing test plan is deleted first
            if (processData.IsImport)
            {
                // On import the existing test plan is deleted even when the incoming plan is
                // empty. The deleted cases are stored in the rollback log.
                savedProcess.ProcessRollbackLogData.TestCases = new ProcessTestCommonRepository().DeleteTestPlan(processData.Identity, isProcessRollback);
            }

            if (processData.TestPlan != null && processData.TestPlan.Count > 0)
            {
                // A test plan is saved only when it has at least one entry, so an import with an
                // empty plan ends with no test plan stored.
                RepositoryFactory.CreateProcessTestRepository().SaveProcessTestPlan(processData.TestPlan, processData.Identity, processData.LastModifiedBy, processData.IsImport);
            }
            
            // The identity is copied from processData after every helper has run, so it reflects
            // any changes made to the identity during the save.
            savedProcess.Identity = processData.Identity;

            return savedProcess;
        }

        /// <summary>
        /// Adds the process form reference.
        /// </summary>
        /// <param name="processData">The process data.</param>
        private void AddProcessFormReference(ProcessData processData)
        {
            // Nothing happens unless a form identity is present and its id is not blank or
            // whitespace.
            if (processData.CnjFormIdentity != null && !string.IsNullOrWhiteSpace(processData.CnjFormIdentity.Id))
            {
                FormReader formReader = new FormReader();

                    FormIdentity formIdentity = new FormIdentity();
                    formIdentity.Id = processData.CnjFormIdentity.Id;
                    formIdentity.Name = processData.CnjFormIdentity.Name;
                    // The caller's CnjFormIdentity.Version is overwritten with the latest version
                    // the form reader finds for that id.
                    processData.CnjFormIdentity.Version = formReader.GetLatestFormVersion(formIdentity);

                    FormCommonRepository formCommonRepository = new FormCommonRepository();

                    // Records a Schema-type form reference from the process id to the form, using
                    // empty strings and FormTargetDevice.None for the remaining arguments.
                    formCommonRepository.AddFormReference(processData.CnjFormIdentity, processData.Identity.Id, FormReferenceType.Schema, String.Empty, false, string.Empty, FormTargetDevice.None);
            }
        }

        #region Skin Details
        /// <summary>
        /// Saves the skin.
        /// </summary>
        /// <param name="skin">The skin.</param>
        /// <returns></returns>
        public SkinIdentity AddSkin(Skin skin, DataFormat dataFormat)
        {
            //Validate the argument
            ArgumentValidator.ValidateForNotNull("skin", skin);
            // These helper repositories take part after the PROCESS_SKIN insert: variables for
            // rule and skin variables, and nodes for skin node information.
            CategoryCommonRepository categoryRepository = new CategoryCommonRepository();
            VariableCommonRepository variableRepository = new VariableCommonRepository();
            NodeCommonRepository nodeRepository = new NodeCommonRepository();
            // This stays null until the insert succeeds, and it is returned only on success.
            SkinIdentity skinIdentity = null;

            try
            {
                // If the skin's category id does not exist, the skin is changed to use the fixed
                // fallback category id before it is inserted.
                if (!categoryRepository.CheckCategoryIdExists(skin.CategoryId))
                {
                    skin.CategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
                }

                // Check in database if user specified Skin name exists or not 
                // as all the skins are per process and case hence the skin/form names have to unique
                if (skin.IsNewSkin && !skin.IgnoreDuplicateNameCheck && DoesSkinNameExists(skin.SkinId, skin.SkinName, skin.ProcessId))
                {
                    //Skin already exists with specified name
                    throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateSharedPageName, null);
                }
                // This means that this is a new Skin Entry, else a new version for 
                // existing skin must be created
                if (!skin.IsNewSkin)
                {
                    // For an existing skin, the stored version becomes the latest saved version
                    // plus one. Example: latest version 3 gives an insert at version 4. A new skin
                    // keeps the version it came with.
                    SkinIdentity skinIdent = new SkinIdentity();
                    skinIdent.Id = skin.SkinId;

                    // Get the Maximun Version for this Skin ID published so far.
                    skin.Version = GetLatestVersionForSkin(skinIdent);

                    // Create a new version
                    skin.Version = skin.Version + 1;
                }

                // This runs after the version has been decided, so the latest-version settings see
                // the version that is about to be inserted.
                this.UpdateLatestVersionSkinSettings(skin);
                const string sqlCommand =
                    @"INSERT INTO PROCESS_SKIN
                        (SKIN_ID ,VERSION ,[NAME]  ,[DESCRIPTION],CATEGORY_ID,TEMPLATE_PROCESS_ID  ,PROCESS_PROPERTY_DATA,
                        RULE_DATA ,LAST_MODIFIED_DATE ,LAST_MODIFIED_BY_USER, LOCKED_BY, VALID_FROM, VALID_TO, COMMENTS)
                       VALUES (@SKINID,@VERSION,@NAME,@DESCRIPTION,@CATEGORYID,@TEMPLATEPROCESSID , @PROCESSPROPERTYDATA
                        ,@RULEDATA,@LASTMODIFIED_DATE,@LASTMODIFIEDBYUSER,@LOCKED_BY,@ValidFrom,@ValidTo,@COMMENTS)";

                // The skin row is written with a single command; the related variables, triggers,
                // nodes and references are saved only after it succeeds.
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand =
                    databaseAccessor.GetSqlStringCommand(sqlCommand);
                
                databaseAccessor.AddInParameter(dbCommand, "@SKINID", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(
                                                  skin.SkinId));
                databaseAccessor.AddInParameter(dbCommand, "@VERSION", DbType.Decimal,
                                                skin.Version);
                databaseAccessor.AddInParameter(dbCommand, "@NAME", DbType.String,
                                                skin.SkinName);

                if (skin.Description != null)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@DESCRIPTION", DbType.String,
                                                    skin.Description);
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@DESCRIPTION", DbType.String,
                                                    DBNull.Value);
                }

                databaseAccessor.AddInParameter(dbCommand, "@CATEGORYID", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(
                                                  skin.CategoryId));
                databaseAccessor.AddInParameter(dbCommand, "@TEMPLATEPROCESSID", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(
                                                  skin.ProcessId));
                databaseAccessor.AddInParameter(dbCommand, "@PROCESSPROPERTYDATA", DbType.String,
                                                XmlConverter.
                                                  ConvertToXml(skin.PropertyData));
                databaseAccessor.AddInParameter(dbCommand, "@RULEDATA", DbType.String,
                                                XmlConverter.
                                                  ConvertToXml(skin.RuleData));
                // A default DateTime (DateTime.MinValue) counts as unset and is replaced with the
                // local current time. The skin object keeps that new value.
                if (skin.LastModifiedDate == new DateTime())
                {
                    skin.LastModifiedDate = DateTime.Now;
                }
                databaseAccessor.AddInParameter(dbCommand, "@LASTMODIFIED_DATE", DbType.DateTime,
                                                skin.LastModifiedDate);
                // The last-modified user comes from the skin's ResourceId and is converted to
                // binary like the other ids.
                databaseAccessor.AddInParameter(dbCommand, "@LASTMODIFIEDBYUSER", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(
                                                  skin.ResourceId));

                // The lock owner is stored only when both the resource and its Id are present.
                // Otherwise the column is NULL.
                if (skin.LockedByResource != null && skin.LockedByResource.Id != null)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@LOCKED_BY", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(skin.LockedByResource.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@LOCKED_BY", DbType.Binary,
                                                DBNull.Value);
                }

                // A missing active-from or active-to date is stored as NULL, so the validity
                // window can be open at either end.
                if (skin.ActiveFromDate.HasValue)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@ValidFrom", DbType.DateTime,skin.ActiveFromDate);
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@ValidFrom", DbType.DateTime, DBNull.Value);
                }

                if (skin.ActiveToDate.HasValue)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@ValidTo", DbType.DateTime,skin.ActiveToDate);
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@ValidTo", DbType.DateTime, DBNull.Value);
                }

                databaseAccessor.AddInParameter(dbCommand, "@COMMENTS", DbType.String,skin.Comments);

                // Once this insert succeeds, the rule variables, triggers, nodes, skin variables
                // and references are saved in that order.
                databaseAccessor.ExecuteNonQuery(dbCommand);
                
                // Rule variables are saved right after the skin row, before the triggers and the
                // node data.
                variableRepository.AddSkinRuleVariables(skin);

                #region Add Process Triggers

                //Add Process Triggers
                SkinPropertyDataEntity skinProperties = skin.PropertyData;
                // Triggers are saved only when the property data has an escalation entity. A
                // temporary ProcessData that carries the skin id and new version lets the
                // ProcessData-based trigger overload be reused.
                if (skinProperties.BusinessProcessEscalationEntity != null)
                {
                    ProcessData processData = new ProcessData();
                    processData.Identity.Id = skin.SkinId;
                    processData.Identity.Version = skin.Version;
                    processData.Triggers = skinProperties.BusinessProcessEscalationEntity;
                    AddProcessTriggers(processData);
                }

                #endregion

                // This identity carries the final version, and it is used both for saving the node
                // data and as the return value.
                skinIdentity = new SkinIdentity();
                skinIdentity.Id = skin.SkinId;
                skinIdentity.Name = skin.SkinName;
                skinIdentity.Version = skin.Version;

                nodeRepository.SaveSkinNodeInfo(skinIdentity, skin.SkinNodes);

                // Skin variables are saved with the requested data format, after the node
                // information.
                variableRepository.AddSkinVariables(skin, dataFormat);
                
                // References are saved last, after every other part of the skin has been written.
                this.AddSkinReferences(skin);
            }
            catch (DbException dbEx)
            {
                // A primary-key or unique violation is reported as DuplicateFormName with the skin
                // name. This is separate from the DuplicateSharedPageName check made before the
                // insert. Other database errors become RepositoryException system errors.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbEx, DatabaseType.SqlServer) ||
                    DatabaseAccessor.IsUniqueConstraintError(dbEx, DatabaseType.SqlServer))
                {
                    // Skin already exists with specified name
                    throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateFormName, dbEx, skin.SkinName);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException,
                                                             dbEx);
            }
            return skinIdentity;
        }
        #endregion
        /// <summary>
        /// Stores the whole predictive model as XML in the SCORE_RULE column of the
        /// BUSINESS_PROCESS row that matches the model's process id and version.
        /// </summary>
        public void AddPredictiveRules(PredictiveModelEntity processWeight, bool isRelease)
        {
          //Validate the argument
          ArgumentValidator.ValidateForNotNull("processWeight", processWeight);

          try
          {
            //Save the score rules when not releasing, or when releasing with score rule data.
            if (!isRelease || (processWeight.ScoreRules != null && processWeight.ScoreRules.RuleData != null))
            {
              DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
              const string sqlCommand = @"UPDATE BUSINESS_PROCESS SET SCORE_RULE = @Rule
                                WHERE PROCESS_ID = @ProcessID AND VERSION = @Version";

              DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
              // These overrides make XmlSerializer skip the Criterion member of
              // ProcessScoreRuleData, so that member is left out of the stored XML.
              XmlAttributeOverrides actionAttrs = new XmlAttributeOverrides();
              XmlAttributes attrs = new XmlAttributes();
              attrs.XmlIgnore = true;
              actionAttrs.Add(typeof(ProcessScoreRuleData), "Criterion", attrs);
              // The model is serialized with the overrides applied and passed as a string
              // parameter.
              databaseAccessor.AddInParameter(dbCommand, "@Rule", DbType.String, XmlConverter.ConvertToXml(processWeight, actionAttrs));
              databaseAccessor.AddInParameter(dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processWeight.ProcessID));
              databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processWeight.ProcessVersion);
              databaseAccessor.ExecuteNonQuery(dbCommand);
            }
          }
          catch (DbException dbEx)
          {
            // A unique-constraint violation becomes a user exception with the RepositoryException
            // code. Any other database error becomes a system exception with the same code.
            if (DatabaseAccessor.IsUniqueConstraintError(dbEx, DatabaseType.SqlServer))
            {
              throw ExceptionHandler.CreateUserException(ErrorCode.RepositoryException, dbEx);
            }
            throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException, dbEx);
          }
        }

    }
}
