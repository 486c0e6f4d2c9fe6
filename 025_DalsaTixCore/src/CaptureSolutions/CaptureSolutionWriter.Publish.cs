/*
 * Publishes a capture solution through three separate entry points, each of which opens its own
 * required transaction scope. PublishCaptureSolution validates or creates the solution identity,
 * encrypts the email import password and, when needed, saves the workflow process through the
 * process service. It then writes the solution record, grants access tokens, works out the capture
 * form name and link, and records artefact associations. It hands back the saved process through a
 * ref parameter, which PublishCaptureSolutionForms takes as input to build the forms through the
 * form service, delete forms that are no longer needed and associate the rest.
 * PrepareClassificationGroup creates the classification group if it is missing, publishes the
 * project to the transformation server and saves the updated document group, deleting a group it
 * created itself if any later step fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Transactions;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using ErrorCodes = DalsaTix.Common.ErrorHandling.ErrorCode;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Security;
using DalsaTix.Core.Server;
using DalsaTix.Core.TransformationServer;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.CaptureSolutions
{
    public partial class CaptureSolutionWriter
    {
        #region Public Methods

        /// <summary>
        /// Builds a CaptureSolutionSummary while persisting the solution, all inside one
        /// transaction scope. The ref parameters are written back: captureSolution gets its Id,
        /// Version and ProcessIdentity, process may be replaced by PrepareSolutionItems, and
        /// savedProcess is always assigned, either from the process service or as a wrapper around
        /// the existing process identity.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "OK")]
        [SuppressMessage("Microsoft.Usage", "CA1801: ReviewUnusedParameters", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Don't need to validate all arguments")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "ok")]
        public CaptureSolutionSummary PublishCaptureSolution(string sessionId, ResourceIdentity resourceIdentity, Variable folderOrDocumentVariable, 
            FormIdentity createNewJobFormIdentity, 
            ref CaptureSolution captureSolution, ref Process process, bool generateNewProcess, 
            ref SavedProcess savedProcess, CaptureSolutionArtefacts captureSolutionArtefacts, Variable fieldDataFormatVariable, bool reGenerateForms)
        {
            // These checks run before the transaction is opened, so a null solution, resource or
            // process throws without touching storage; the other reference arguments are not
            // checked here.
            ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("process", process);

            CaptureSolutionSummary result = new CaptureSolutionSummary();
            bool newCaptureSolutionCreated = false;

            // The repository and writer calls below run under this ambient transaction; if an
            // exception escapes before Complete, disposing the scope rolls them back.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                ICaptureSolutionRepository captureSolutionRepository = RepositoryFactory.CreateCaptureSolutionRepository();

                CaptureSolutionReader captureSolutionReader = new CaptureSolutionReader();
                FormReader formReader = new FormReader();
                DalsaTix.Core.Server.ServerReader serverReader = new ServerReader(); 

                // The server security key, together with the solution Id, is used below to encrypt
                // the email import password.
                string securityKey = serverReader.GetSecurityKey();

                // process is passed by ref, so every later use of process, including the process
                // save and the fallback identity, sees whatever PrepareSolutionItems leaves in it.
                PrepareSolutionItems(captureSolution, resourceIdentity, folderOrDocumentVariable, createNewJobFormIdentity, ref process, fieldDataFormatVariable);
              
                FormType formType;
                string formSuffixText;

                // This identity is a snapshot used for unlocking; when a new Id is generated below
                // it is copied in again so the snapshot stays in step with the solution.
                CaptureSolutionIdentity captureSolutionIdentity = new CaptureSolutionIdentity();
                captureSolutionIdentity.Id = captureSolution.Id;
                captureSolutionIdentity.Name = captureSolution.Name;
                captureSolutionIdentity.Version = captureSolution.Version;

                // An empty Id marks a solution that has not been stored yet, so the name rules and
                // uniqueness check apply only to new solutions.
                if (string.IsNullOrEmpty(captureSolution.Id))
                {
                    // Both checks use the trimmed name, so a name of only spaces counts as blank,
                    // and a 41‑character name followed by trailing spaces is rejected for length
                    // only because of its 41 visible characters, not the spaces.
                    if (captureSolution.Name.Trim().Length == 0)
                        throw ExceptionHandler.CreateUserException(ErrorCodes.COLLECTION_NAME_BLANK, null);
                    if (captureSolution.Name.Trim().Length > 40)
                        throw ExceptionHandler.CreateUserException(ErrorCodes.COLLECTION_NAME_TOOLONG, null);

                    // The name must not be in use by another capture solution; this is checked
                    // before an Id is assigned.
                    captureSolutionReader.CheckIsNameInUseForAnotherCaptureSolution(captureSolution);

                    if (string.IsNullOrEmpty(captureSolution.Id))
                    {
                        captureSolution.Id = BinaryConverter.GenerateGuid();
                        captureSolutionIdentity.Id = captureSolution.Id;
                    }

                    // This flag later skips the unlock, forces the process save and fixes the
                    // version at 1.
                    newCaptureSolutionCreated = true;
                }

                // Encryption runs after Id generation because the Id is one of the encryption
                // inputs; an empty or null password is stored unchanged.
                if (!string.IsNullOrEmpty(captureSolution.EmailImportSettings.Password))
                {
                    captureSolution.EmailImportSettings.Password = PasswordEncryption.Encrypt(captureSolution.EmailImportSettings.Password, captureSolution.Id, securityKey);
                }

                // Only an already stored solution can hold a lock, so unlocking is skipped for a
                // new one.
                if (!newCaptureSolutionCreated)
                {      
                    captureSolutionRepository.UnlockCaptureSolution(captureSolutionIdentity, resourceIdentity);
                }

                HandlingOAuthServerCreation(sessionId, captureSolution);

                ImportChannelHelper importChannel = new ImportChannelHelper();
                // Import channel settings are handled with the process identity as it stands
                // before any process save in this method.
                importChannel.HandleImportChannelImportSettings(captureSolution, resourceIdentity, process.ProcessIdentity, true, false);


                // A process is saved when a new one is requested, when the solution is new or when
                // the workflow is customised; otherwise the existing process is kept and only the
                // version is refreshed.
                if (generateNewProcess || newCaptureSolutionCreated ||  captureSolution.CustomizeWorkflow)
                {
                    SaveProcessOptions options = new SaveProcessOptions();
                    options.Release = true;
                    options.IsCaptureSolutionPublish = true;

                    // The saved process takes the solution's category.
                    process.Data.Category = captureSolution.CategoryIdentity;

                    // The channel factory is disposed as soon as SaveProcess2 returns, so the
                    // channel is used for that single call.
                    using (var processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                    {                                                 
                        IProcessService processSvc = processServiceChannelFactory.CreateChannel();                                              
                        savedProcess = processSvc.SaveProcess2(sessionId, process, options, false);                       
                    }

                    if (newCaptureSolutionCreated)
                    {
                        captureSolution.Version = 1;
                    }
                    else
                    {
                        // For an existing solution the version comes from the reader's maximum
                        // version query, called with true as its second argument.
                        captureSolution.Version = captureSolutionReader.GetCaptureSolutionMaxVersion(captureSolution.Id, true);
                    }
     
                    // The solution is linked to the identity returned by the process service, not
                    // to the identity the process had before saving.
                    captureSolution.ProcessIdentity.Id = savedProcess.Identity.Id;
                }
                else
                {
                    captureSolution.Version = captureSolutionReader.GetCaptureSolutionMaxVersion(captureSolution.Id, true);
                }


                // AssociatedProcess is cleared before the repository write; the process itself has
                // already been saved through the service or is left unchanged.
                captureSolution.LastModified = DateTime.Now;
                captureSolution.AssociatedProcess = null;
                captureSolutionRepository.PublishCaptureSolution(resourceIdentity, captureSolution);

                // Access tokens are written after the publish so they carry the final Id and
                // Version.
                AddRecourceAccess(captureSolution);

                result.Id = new CaptureSolutionIdentity() { Id = captureSolution.Id, Name = captureSolution.Name, Version = captureSolution.Version };

                // This is the same condition as the process save above. When no save happened,
                // savedProcess is rebuilt from the existing process identity so that the
                // association call below can still read savedProcess.Identity.
                if (generateNewProcess || newCaptureSolutionCreated || captureSolution.CustomizeWorkflow)
                {
                    result.ProcessIdentity = savedProcess.Identity;
                }
                else
                {
                    savedProcess = new Model.Processes.SavedProcess();
                    savedProcess.Identity = process.ProcessIdentity;
                    result.ProcessIdentity = process.ProcessIdentity;
                }

                result.ClassificationGroupIdentity = captureSolution.ClassificationGroupIdentity;
                result.LastModifiedBy = resourceIdentity;


                // The MFP flag selects both the form type matched against existing forms and the
                // suffix appended to new form names.
                if (captureSolution.GenerateMFPForms)
                {
                    formType = FormType.CaptureCNJMFP;
                    formSuffixText = "_" + Strings.GetString(StringName.StCaptureformMFPFormSuffix);
                }
                else
                {
                    formType = FormType.CaptureCNJ;
                    formSuffixText = "_" + Strings.GetString(StringName.StCaptureformFormSuffix);
                }

                // For a later version without regeneration, names come from the existing artefact
                // forms of the selected type. If several match, the last one wins; if none match,
                // the summary keeps its default form name and link.
                if (captureSolution.Version > 1 && !reGenerateForms)
                {
                   

                    foreach (var formIdentity in captureSolutionArtefacts.FormIdentities)
                    {
                        if (formReader.GetFormType(formIdentity) == formType)
                        {
                            result.ScanCNJForm.Name = FormConstants.RemoveIllegalCharacters(formIdentity.Name, false);
                            result.ScanCNJFormLink = GetCaptureFormName(formIdentity.Name, formType,true);
                        }
                    }                 
                }
                else
                {
                    // The form name is the solution name plus the suffix, for example "Invoices"
                    // followed by "_" and the suffix string, with illegal characters removed. The
                    // link is built from the bare solution name and the form type.
                    result.ScanCNJForm.Name = FormConstants.RemoveIllegalCharacters(captureSolution.Name + formSuffixText, false);
                    result.ScanCNJFormLink = GetCaptureFormName(captureSolution.Name,formType,true);
                }

                 
                // Associations are recorded for the process and the classification group, so
                // ClassificationGroupIdentity must be set by this point.
                AddAssociationToDB(result.Id, CaptureSolutionArtefactType.ProcessDefinition, savedProcess.Identity.Id);
                AddAssociationToDB(result.Id, CaptureSolutionArtefactType.ClassificationGroupDefinition, captureSolution.ClassificationGroupIdentity.Id);
                SystemSettingProcessor.UpdateQuickCaptureSystemSettings(result.ProcessIdentity.Id, ProcessType.Workflow, resourceIdentity);

                // Complete is reached only after every write above has succeeded.
                transactionScope.Complete();
            }

            return result;
        }


        /// <summary>
        /// Builds the capture forms for a solution, deletes artefact forms that are not among those
        /// kept, then associates every kept or newly built form with the solution and applies its
        /// maintenance tokens, all within one transaction scope.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "OK")]
        [SuppressMessage("Microsoft.Usage", "CA1801: ReviewUnusedParameters", Justification = "ok")]
        public void PublishCaptureSolutionForms(string sessionId, CaptureSolution captureSolution, Process process, 
            SavedProcess savedProcess, CaptureSolutionArtefacts captureSolutionArtefacts, bool reGenerateForms)
        {
            ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);
            ArgumentValidator.ValidateForNotNull("process", process);
            ArgumentValidator.ValidateForNotNull("savedProcess", savedProcess);
            ArgumentValidator.ValidateForNotNull("captureSolutionArtefacts", captureSolutionArtefacts);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {

                BuildFormInfoCollection buildFormInfoCollection = null;
                BuildFormInfoCollection formsToBuild = null;
                BuildFormResult2 buildFormResult = null;

                // With regeneration, every existing form is deleted and the artefact list is
                // emptied, so the removal set computed below is empty.
                DeleteExistingForms(sessionId,captureSolutionArtefacts,reGenerateForms);


                 // Form build information is derived from the saved process identity and the nodes
                 // of the process.
                 buildFormInfoCollection = BuildQuickCaptureForms(savedProcess.Identity, captureSolution, process.Nodes);

                 

                if (buildFormInfoCollection != null)
                {
                    // formsToBuild is only filled when build information exists; otherwise it
                    // stays null when passed to BuildForms2.
                    formsToBuild = GetForms(buildFormInfoCollection, captureSolution, captureSolutionArtefacts).FormsToBuild;
                }

                      
                // builtForms holds the artefact forms that are kept; every other artefact form is
                // removed. For example, with artefacts {A, B, C} and kept {A}, forms B and C are
                // deleted.
                FormIdentityCollection builtForms = GetForms(buildFormInfoCollection, captureSolution, captureSolutionArtefacts).BuiltForms;
                IEnumerable<FormIdentity> formsToBeRemoved = captureSolutionArtefacts.FormIdentities.Except(builtForms);

                using (var formServiceChannelFactory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {                  
                    IFormService formSvc = formServiceChannelFactory.CreateChannel();
                    // Forms are built and obsolete forms deleted over the same channel within one
                    // factory lifetime.
                    buildFormResult = formSvc.BuildForms2(sessionId, formsToBuild, null);
                    DeleteArtefactOptions options = new DeleteArtefactOptions();
                    foreach (var form in formsToBeRemoved)
                    {                      
                        formSvc.DeleteForm(sessionId, form, true, options);   
                    }                
                }

                CaptureSolutionIdentity captureSolutionIdentity = new CaptureSolutionIdentity();
                captureSolutionIdentity.Id = captureSolution.Id;
                captureSolutionIdentity.Name = captureSolution.Name;
                captureSolutionIdentity.Version = captureSolution.Version;

                // Newly built forms are appended to the kept ones, so the loop below covers both.
                builtForms.AddRange(buildFormResult.Forms);

                SecurityWriter securityWriter = new SecurityWriter();

                foreach (FormIdentity builtFormIdentity in builtForms)
                {
                    AddAssociationToDB(captureSolutionIdentity, CaptureSolutionArtefactType.FormDefinition, builtFormIdentity.Id);
                    // Each form version receives the solution's maintenance access tokens.
                    securityWriter.UpdateAccessTokens(builtFormIdentity.Id, builtFormIdentity.Version, AccessType.MaintenanceAccess, captureSolution.MaintenanceAccessTokens);
                 }

                transactionScope.Complete();
            }
        }


        /// <summary>
        /// Returns the identity of the classification group, creating one when the solution has
        /// none. If any later step fails, a group created here is deleted, that deletion's own
        /// failure is ignored, and the original exception is rethrown.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OK")]
        public ClassificationGroupIdentity PrepareClassificationGroup(string sessionId, ResourceIdentity resourceIdentity, CaptureSolution captureSolution)
        {
            ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);

            bool newClassificationGroupCreated = false;
            ClassificationGroupIdentity classificationGroupIdentity = captureSolution.ClassificationGroupIdentity;
            CaptureConfigurationWriter captureConfigurationWriter = new CaptureConfigurationWriter();

            // A missing identity or an empty Id both lead to a new group named after the solution
            // in the solution's category.
            if (classificationGroupIdentity == null || string.IsNullOrEmpty(classificationGroupIdentity.Id))
            {
                classificationGroupIdentity = captureConfigurationWriter.CreateCaptureSolutionClassificationGroup(resourceIdentity, captureSolution.CategoryIdentity, captureSolution.Name);
                newClassificationGroupCreated = true;
            }

            // Only the steps after group creation are guarded, so the cleanup below runs only for
            // failures that happen after the group exists.
            try
            {
                // The session id is passed by ref and validated before it is used for the
                // transformation server call.
                SessionValidator.ValidateSession(ref sessionId, false, (AclType)(-1), PermissionType.Public);

                TransformationServerCommunicator transformationServerCommunicator = new TransformationServerCommunicator();
                transformationServerCommunicator.PublishProject(sessionId, captureSolution, classificationGroupIdentity.Id);

                CaptureConfigurationReader captureConfigReader = new CaptureConfigurationReader();

                // The document group is read by the group Id with Version set to -1.
                DocumentGroup documentGroup = captureConfigReader.GetDocumentGroup(new DocumentGroupIdentity { Id = classificationGroupIdentity.Id, Version = -1 });

                // Formatters, validators and verification defaults are applied to the document
                // group before it is saved.
                UpdateFieldFormattersAndValidators(captureSolution, documentGroup);
                SetFieldVerificationDefaults(captureSolution, documentGroup);

                // The version is rounded up, for example 2.3 becomes 3.
                classificationGroupIdentity.Version = Math.Ceiling(documentGroup.Identity.Version);

                documentGroup.Name = captureSolution.Name;
                // The group is renamed to the solution name and saved with Released status.
                captureConfigurationWriter.SaveDocumentGroup(resourceIdentity, documentGroup, CaptureItemStatus.Released, false);
               
            }
            catch
            {
                // A group that existed before this call is never deleted here.
                if (newClassificationGroupCreated)
                {
                    try
                    {
                        captureConfigurationWriter.DeleteDocumentGroup(resourceIdentity, new DocumentGroupIdentity { Id = classificationGroupIdentity.Id }, true, false,null);
                    }
                    catch
                    {
                        // ignored
                    }
                }
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }

            return classificationGroupIdentity;
        }

        /// <summary>
        /// Returns a new string variable whose name, display name and Id are all "BLOBURL". It has
        /// no owner, version 0 and an empty value, and is neither dynamic nor used in the skin;
        /// each call creates a separate instance.
        /// </summary>
        public Variable CreateBlobURLVariable()
        {
            Variable variable = new Variable();
            variable.Identity.Name = "BLOBURL";
            variable.Identity.DisplayName = "BLOBURL";
            variable.Identity.Id = "BLOBURL".ToUpperInvariant();
            variable.VariableType = VariableType.String;
            variable.Identity.OwnerId = null;
            variable.Identity.Version = 0;
            variable.Value = string.Empty;
            variable.Dynamic = false;
            variable.UseInSkin = false;

            return variable;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Does nothing unless regeneration is requested; otherwise deletes every artefact form
        /// through the form service.
        /// </summary>
        private void DeleteExistingForms(string sessionId, CaptureSolutionArtefacts captureSolutionArtefacts, bool reGenerateForms)
        {
            if(reGenerateForms)
            { 
                using (var formServiceChannelFactory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService formSvc = formServiceChannelFactory.CreateChannel();
                    DeleteArtefactOptions options = new DeleteArtefactOptions();
                    foreach (var formIdentity in captureSolutionArtefacts.FormIdentities)
                    {
                        formSvc.DeleteForm(sessionId, formIdentity, true, options);
                    }

                    // The list is cleared in place, so the caller's artefacts object no longer
                    // lists the deleted forms.
                    captureSolutionArtefacts.FormIdentities.Clear();
                }
            }

    }


        /// <summary>
        /// Gathers the solution's maintenance tokens unchanged and its functional access resources
        /// wrapped as public Functional accesses into one collection, then writes them against the
        /// solution's Id and Version.
        /// </summary>
        private void AddRecourceAccess(CaptureSolution captureSolution)
        {
            ResourceAccessCollection resAccessCollection = new ResourceAccessCollection();

            captureSolution.MaintenanceAccessTokens.ForEach((ResourceAccess resourceAccessToken) => resAccessCollection.Add(resourceAccessToken));
            captureSolution.FunctionalAccessResources.ForEach((ResourceIdentity functionalAccessResource) => resAccessCollection.Add(BuildResourceAccess(functionalAccessResource, AccessType.Functional)));

            SecurityWriter securityWriter = new SecurityWriter();
            securityWriter.AddResourceAccessTokens(captureSolution.Id, captureSolution.Version, resAccessCollection);
        }

        /// <summary>
        /// Wraps a resource as a public access entry of the given access type.
        /// </summary>
        private ResourceAccess BuildResourceAccess(ResourceIdentity resourceIdentity, AccessType accessType)
        {
            return new ResourceAccess() { AccessType = accessType, PermissionType = PermissionType.Public, ResourceIdentity = resourceIdentity };
        }

        /// <summary>
        /// The link to the process is cleared only when Version is below 1; a published solution
        /// keeps it.
        /// </summary>
        private void ResetProcessIdentity(CaptureSolution captureSolution)
        {
            //if it was not fully generated, resetting links to process
            if (captureSolution.Version < 1)
            {
                captureSolution.ProcessIdentity.Id = string.Empty;
                captureSolution.ProcessIdentity.Name = string.Empty;
                captureSolution.ProcessIdentity.Version = 0;
            }
        }

        /// <summary>
        /// For the process, the classification group and each form: a lock held by another resource
        /// throws SOLUTION_BEING_PUBLISHED_ERROR, no lock means the item is locked for the caller,
        /// and a lock held by the caller is left as it is.
        /// </summary>
        private void LockSolutionArtefacts(ResourceIdentity resourceIdentity, CaptureSolution captureSolution, CaptureSolutionReader captureSolutionReader, CaptureSolutionArtefacts associatedData)
        {
            ProcessReader processReader = new ProcessReader();
            ResourceIdentity userLockedByProcess = processReader.IsProcessLocked(captureSolution.ProcessIdentity);

            if (userLockedByProcess != null)
            {
                if (resourceIdentity.Id != userLockedByProcess.Id)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCodes.SOLUTION_BEING_PUBLISHED_ERROR, null);
                }
            }
            else
            {
                ProcessWriter processWriter = new ProcessWriter();
                processWriter.LockProcess(captureSolution.ProcessIdentity, resourceIdentity);
            }

            userLockedByProcess = captureSolutionReader.IsClassificationGroupLocked(captureSolution.ClassificationGroupIdentity);

            if (userLockedByProcess != null)
            {
                if (resourceIdentity.Id != userLockedByProcess.Id)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCodes.SOLUTION_BEING_PUBLISHED_ERROR, null);
                }
            }
            else
            {
                CaptureConfigurationWriter captureConfigurationWriter = new CaptureConfigurationWriter();
                captureConfigurationWriter.LockClassificationGroup(resourceIdentity, captureSolution.ClassificationGroupIdentity);
            }


            FormReader formReader = new FormReader();
            FormWriter formWriter = new FormWriter();

            // A null form list skips form locking entirely.
            if (associatedData.FormIdentities != null)
            {
                associatedData.FormIdentities.ForEach((FormIdentity formIdentity) =>
                {
                    userLockedByProcess = formReader.IsFormLocked(formIdentity);

                    // For forms, a lock owner with a blank Id is also treated as unlocked, whereas
                    // the process and group checks treat only null that way.
                    if (userLockedByProcess == null || string.IsNullOrWhiteSpace(userLockedByProcess.Id))
                    {
                        formWriter.LockForm(formIdentity, resourceIdentity);
                    }
                    else if (resourceIdentity.Id != userLockedByProcess.Id)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCodes.SOLUTION_BEING_PUBLISHED_ERROR, null);
                    }
                });
            }
        }

        #endregion

    }

}
