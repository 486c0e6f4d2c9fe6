using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Audit;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Assets;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Capture;
using DalsaTix.Core.CaptureSolutions;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.CaptureSolutions.Classification;
using DalsaTix.Core.Model.CaptureSolutions.Extraction;
using DalsaTix.Core.Model.CaptureSolutions.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.RecentItems;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Security;
using DalsaTix.Core.Server;
using DalsaTix.Core.SpaPackage;
using DalsaTix.Core.TransformationServer;
using DalsaTix.Core.Users;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http.Formatting;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Text;
using System.Web.Http;
using DocumentType = DalsaTix.Core.Model.CaptureSolutions.DocumentType;
using DocumentTypeCollection = DalsaTix.Core.Model.CaptureSolutions.DocumentTypeCollection;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    using UserError = DalsaTix.Common.ErrorHandling.ErrorCode;
    /// <summary>
    /// Service implementation whose only field is a constant, so calls share no state; every method
    /// builds the readers, writers and helpers it needs for that call alone.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
    public class CaptureSolutionService : DefaultServiceBehavior, ICaptureSolutionService
    {
        private const double LatestReleased = 0;

        /// <summary>
        /// Returns the Stream for exporting capture documents
        /// </summary>
        /// <param name="sessionId">GUID session identifier</param>
        /// <param name="jobIdentity">Job identity</param>
        /// <returns>The Stream memory stream</returns>
        public MemoryStream ExportCaptureDocuments(string sessionId, JobIdentity jobIdentity)
        {
            // Validated outside the try, so whatever the validator throws reaches the caller
            // without passing through ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            // Only a placeholder so the method always has a stream to return;
            // GetFolderDataAsStream2 assigns its own stream through the out argument and that
            // stream is what gets returned.
            var streamData = new MemoryStream();

            try
            {
                // sessionId is passed by ref, so later calls in this method receive whatever value
                // Validate5 leaves in it.
                SessionData sessionData = SessionValidator.Validate5(ref sessionId);

                //Get job job Detail 
                JobReader jobReader = new JobReader();
                // The summary supplies both the status checked next and the parent process id and
                // version used to find the owning capture solution.
                JobSummary jobSummary = jobReader.GetProcessIdVersionAndArchiveStatus(jobIdentity);

                // Any status other than Active is refused with ExportCaptureDocumentJobCompleted,
                // so finished or archived jobs cannot be exported through this path.
                if (jobSummary.JobStatus != JobStatus.Active)
                    throw ExceptionHandler.CreateUserException((int)UserError.ExportCaptureDocumentJobCompleted);

                // Identifies the process the job was started from; only its Id is used for the
                // lookup below.
                var processIdentity = new ProcessIdentity { Id = jobSummary.ParentProcessId, Version = jobSummary.ParentProcessVersion };

                var captureSolutionReader = new CaptureSolutionReader();
                // Finds the capture solutions that use this process; an empty collection means the
                // job did not come from a capture process, and when several match only the first
                // is used.
                CaptureSolutionIdentityCollection captureSolutionIdentityCollection = captureSolutionReader.IsArtefactInCaptureSolution(CaptureSolutionArtefactType.Process, processIdentity.Id);
                if (captureSolutionIdentityCollection.Count == 0)
                    throw ExceptionHandler.CreateUserException((int)UserError.ExportCaptureDocumentNotCaptureProcess);

                //Get the capture solution by Id version and send it to CaptureSolutionReader
                CaptureSolution captureSolution = captureSolutionReader.GetCaptureSolution(sessionId, captureSolutionIdentityCollection[0], sessionData.ResourceIdentity, false);


                // Only solutions that export to a zip can be exported here; other export channels,
                // such as blob storage, are refused.
                if (captureSolution.ExportChannelType != ExportChannelType.ExportZIP)
                    throw ExceptionHandler.CreateUserException((int)UserError.ExportCaptureDocumentNotZipCaptureProcess);

                // Get the variables for the job for which this document was created
                VariableCollection jobVariables = jobReader.GetJobVariables(jobIdentity, sessionData.ResourceIdentity);
                // Get the id for the Folder or Document to be exported
                Variable idVariable;
                // The job variable to read depends on the processing mode: Document mode reads
                // "DOCUMENT" and every other mode reads "FOLDER". The keys are upper-cased to
                // match the Identity.Id that CreateDocumentVariable and CreateFolderVariable give
                // these variables.
                if (captureSolution.ProcessingMode == CaptureSolutionProcessingMode.Document)
                    idVariable = jobVariables.FindVariable("Document".ToUpperInvariant());
                else
                    idVariable = jobVariables.FindVariable("Folder".ToUpperInvariant());

                // Holds the field-data format as a short, as written by
                // CreateFieldDataFormatVariable when the process was published.
                Variable exportFieldDataFormatVariable = jobVariables.FindVariable("ExportFieldDataFormat".ToUpperInvariant());

                // Both the id variable and the format variable are required; if either is absent
                // the export stops with ExportCaptureRequiredMissingVariable.
                if (idVariable == null || exportFieldDataFormatVariable == null)
                    throw ExceptionHandler.CreateUserException((int)UserError.ExportCaptureRequiredMissingVariable);

                // The variable value becomes the folder or document id passed to
                // GetFolderDataAsStream2.
                string id = Convert.ToString(idVariable.Value, System.Globalization.CultureInfo.InvariantCulture);
                // Reverses the (short) cast used when the variable was created; a value outside
                // the short range makes Convert.ToInt16 throw OverflowException, which the catch
                // below turns into a fault.
                ExportCaptureFieldDataFormat exportFieldDataFormat = (ExportCaptureFieldDataFormat)Convert.ToInt16(exportFieldDataFormatVariable.Value, System.Globalization.CultureInfo.InvariantCulture);

                // Get the stream for the Capture Folder or document
                ExportZipInput exportZipInput = new ExportZipInput() { ExportFieldDataFormat = exportFieldDataFormat, JobId = jobIdentity.Id, ExportPagesAndSourceFile = true };
                // Exactly one of FolderId and DocumentId is filled. GetFolderDataAsStream2 uses
                // FolderId whenever it is non-empty and falls back to DocumentId, so setting the
                // unused one to empty is what routes the request.
                if (captureSolution.ProcessingMode == CaptureSolutionProcessingMode.Document)
                {
                    exportZipInput.FolderId = string.Empty;
                    exportZipInput.DocumentId = id;
                }
                else
                {
                    exportZipInput.FolderId = id;
                    exportZipInput.DocumentId = string.Empty;
                }

                // ExportPagesAndSourceFile is set to true above, so for each document the source,
                // pages and page images are added when their streams exist, rather than only the
                // original file.
                GetFolderDataAsStream2(sessionId, exportZipInput, out streamData);

            }
            catch (Exception ex)
            {
                // The user exceptions thrown above also pass through here, so callers receive what
                // ProcessExceptionAsFault returns and never the raw exception.
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            // On success this is the stream built by GetFolderDataAsStream2, with its Position
            // already reset to 0; the caller owns it.
            return streamData;
        }

        /// <summary>
        /// Returns a Capture Solution with a given identity
        /// </summary>
        /// <param name="sessionId">GUID session identifier</param>
        /// <param name="identity">Identity of the solution</param>
        /// <param name="isImport"></param>
        /// <returns>CaptureSolution type</returns>
        public CaptureSolution GetCaptureSolution(string sessionId, CaptureSolutionIdentity identity, bool isImport)
        {
            // A null identity is rejected before the try block, so it is not converted into a
            // fault.
            ArgumentValidator.ValidateForNotNull("identity", identity);

            CaptureSolution captureSolution = null;

            try
            {
                SessionData sessionData = SessionValidator.Validate5(ref sessionId);

                // Read before the isImport test so the permission can be attached to the returned
                // solution even when the read-only check is skipped.
                PermissionType captureSolutionPermissionType = SessionValidator.GetArtifactAccess(sessionData.ResourceIdentity, AccessType.ControlAcl, identity.Id, identity.Version);
                // During an import the read-only check is skipped, but the permission value read
                // above is still written into ResourcePermissionType.
                if (!isImport)
                {
                    if (!captureSolutionPermissionType.IsPermissionAtLeastReadOnly())
                    {
                        throw ExceptionHandler.CreateUserException((int)UserError.InsufficientPermissions);
                    }
                }

                CaptureSolutionReader captureSolutionReader = new CaptureSolutionReader();
                // The last argument is false here, as in every call to the reader's
                // GetCaptureSolution in this class.
                captureSolution = captureSolutionReader.GetCaptureSolution(sessionId, identity, sessionData.ResourceIdentity, false);
                
                // A stored email import password is replaced with a fixed run of asterisks, so the
                // returned solution carries the mask and not the stored value; an empty or null
                // password is left as is.
                if (captureSolution.EmailImportSettings != null && !string.IsNullOrEmpty(captureSolution.EmailImportSettings.Password))
                {
                    captureSolution.EmailImportSettings.Password = "***************";
                }

                // Only a solution already linked to a process gets its process loaded; an empty
                // process id leaves AssociatedProcess untouched.
                if (!string.IsNullOrEmpty(captureSolution.ProcessIdentity.Id))
                {
                    // The using declaration disposes the channel factory when this if block ends,
                    // after GetProcess has returned.
                    using var clientServiceFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory();
                    IClientService clientService = clientServiceFactory.CreateChannel();
                    captureSolution.AssociatedProcess = clientService.GetProcess(sessionId, captureSolution.ProcessIdentity, false, false);

                    // The null-conditional chain means the default primary pool is added only when
                    // a process with a non-empty id came back, named after that process.
                    if (!string.IsNullOrEmpty(captureSolution.AssociatedProcess?.Process?.ProcessIdentity?.Id))
                    {
                        captureSolution.AssociatedProcess.Process?.AddDefaultPrimaryPool(captureSolution.AssociatedProcess.Process?.ProcessIdentity?.Name);
                    }
                }

                var resourceReader = new ResourceReader();
                var resourceIdentityCollection = new ResourceIdentityCollection();

                // Collects the distinct resource ids assigned to the rescan, verification,
                // validation sub-steps and document review steps, so the names can be fetched in
                // one call.
                resourceIdentityCollection = GetResourceIdsUsedInCaptureSolution(captureSolution);

                // The returned collection is searched by id in UpdateResourceName, so it must
                // contain every id collected above.
                var resourcesCollectionWithNames = resourceReader.GetResourceNamesUsingIds(resourceIdentityCollection);

                // Writes the fetched names onto the resource identities held by each step,
                // replacing whatever names were stored with the solution.
                UpdateResourceNamesUsedInCaptureSolution(captureSolution, resourcesCollectionWithNames);

                // A solution stored without a document language is reported as "English".
                if (string.IsNullOrEmpty(captureSolution.DocumentLanguage))
                {
                    captureSolution.DocumentLanguage = "English";
                }

                // Lets the caller see its own access level on the solution together with the data.
                captureSolution.ResourcePermissionType = captureSolutionPermissionType;

                // Only solutions with an OCR provider get the provider name normalized through
                // SpaPackageHelper.
                if (captureSolution.OCRProviderIdentity != null)
                {
                    var splPackageHelper = new SpaPackageHelper();
                    captureSolution.OCRProviderIdentity.Name = splPackageHelper.NormalizeOCRProviderName(captureSolution);
                }

                // Replaces a stored blob-storage access key with a masked form of its decrypted
                // value before the solution leaves the service.
                HandleAzureBlobStorageImportSettings(ref captureSolution);

                // Recorded only after every step above has succeeded, so a failed read adds no
                // recent item.
                AddToRecentItems(captureSolution, sessionData);
            }
            catch (Exception ex)
            {
                // Failures from the permission check, reader, client service and resource lookups
                // all end up here.
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return captureSolution;
        }

        /// <summary>
        /// Returns a list of Summaries for Capture Solutions that match a certain criteria
        /// </summary>
        /// <param name="sessionId">GUID session identifier</param>
        /// <param name="captureSolutionFilter">A set of parameters that give the capture solutions' criteria</param>
        /// <returns>A Collection of matching Capture Solution Summaries</returns>
        public CaptureSolutionSummaryCollection GetCaptureSolutions(string sessionId, CaptureSolutionFilter captureSolutionFilter)
        {
            // If Validate5 or the reader throws, this value is never returned, because the catch
            // always throws.
            var captureSolutionCollectionResult = new CaptureSolutionSummaryCollection(); //Initialize as empty

            try
            {
                // No per-solution permission is checked here; the reader receives the caller's
                // identity along with the filter.
                SessionData sessionData = SessionValidator.Validate5(ref sessionId);

                //Send to CaptureSolutionReader
                CaptureSolutionReader captureSolutionReader = new CaptureSolutionReader();
                // The filter is passed through unchecked, so a null filter is handled, or refused,
                // by the reader.
                captureSolutionCollectionResult = captureSolutionReader.GetCaptureSolutions(captureSolutionFilter, sessionData.ResourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return captureSolutionCollectionResult;
        }

        /// <summary>
        /// Locks a Capture Solution. A solution can only be locked if it is unlocked
        /// </summary>
        /// <param name="sessionId">GUID session identifier</param>
        /// <param name="identity">The Solution identity</param>
        public void LockCaptureSolution(string sessionId, CaptureSolutionIdentity identity)
        {
            // A null identity is rejected before the try, without fault conversion.
            ArgumentValidator.ValidateForNotNull("identity", identity);

            try
            {
                SessionData sessionData = SessionValidator.Validate5(ref sessionId);

                // The permission is read for this exact id and version.
                PermissionType captureSolutionPermissionType = SessionValidator.GetArtifactAccess(sessionData.ResourceIdentity, AccessType.ControlAcl, identity.Id, identity.Version);

                // Locking needs at least read-write access on the solution itself, not only a
                // valid session.
                if (!captureSolutionPermissionType.IsPermissionAtLeastReadWrite())
                {
                    throw ExceptionHandler.CreateUserException((int)UserError.InsufficientPermissions);
                }

                CaptureSolutionWriter captureSolutionWriter = new CaptureSolutionWriter();
                // The caller's identity goes to the writer, which records or checks who holds the
                // lock.
                captureSolutionWriter.LockCaptureSolution(identity, sessionData.ResourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Unlocks a Capture Solution. Only the user who originally locked a Capture Solution may use this method
        /// </summary>
        /// <param name="sessionId">GUID session identifier</param>
        /// <param name="identity">The Capture Solution identity</param>
        public void UnlockCaptureSolution(string sessionId, CaptureSolutionIdentity identity)
        {
            // Same argument rule as LockCaptureSolution.
            ArgumentValidator.ValidateForNotNull("identity", identity);

            try
            {
                SessionData sessionData = SessionValidator.Validate5(ref sessionId);

                // Unlock uses the same per-solution read-write requirement as Lock.
                PermissionType captureSolutionPermissionType = SessionValidator.GetArtifactAccess(sessionData.ResourceIdentity, AccessType.ControlAcl, identity.Id, identity.Version);

                if (!captureSolutionPermissionType.IsPermissionAtLeastReadWrite())
                {
                    throw ExceptionHandler.CreateUserException((int)UserError.InsufficientPermissions);
                }

                CaptureSolutionWriter captureSolutionWriter = new CaptureSolutionWriter();
                // Passing the caller's identity lets the writer compare it with the lock holder.
                captureSolutionWriter.UnlockCaptureSolution(identity, sessionData.ResourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Forcefully unlocks a Capture Solution.
        /// </summary>
        /// <param name="sessionId">GUID session identifier</param>
        /// <param name="identity">The Capture Solution identity</param>
        public void ForceUnlockCaptureSolution(string sessionId, CaptureSolutionIdentity identity)
        {
            // Argument check outside the try, as in the other lock methods.
            ArgumentValidator.ValidateForNotNull("identity", identity);

            try
            {
                // Access is checked against AclType.Root with ReadOnly, and no per-solution
                // permission is read, unlike Lock and Unlock.
                SessionValidator.Validate(ref sessionId, false, AclType.Root, PermissionType.ReadOnly);

                CaptureSolutionWriter captureSolutionWriter = new CaptureSolutionWriter();
                // No caller identity is passed, so the writer is not given a lock holder to
                // compare against.
                captureSolutionWriter.ForceUnlockCaptureSolution(identity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Saves a Capture Solution. We check the memory's consistency before calling the lower levels
        /// </summary>
        /// <param name="sessionId">GUID session identifier</param>
        /// <param name="captureSolution">The Capture Solution data</param>
        /// <param name="isImport">bool value</param>
        /// <returns>The identity (Id and Version) of the saved Capture Solution</returns>
        public CaptureSolutionSummary SaveCaptureSolution(string sessionId, CaptureSolution captureSolution, bool isImport)
        {
            // A null solution is refused before the try; a solution with a null Name is not caught
            // here and fails at the Trim calls below.
            ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);

            var savedSolutionSummary = new CaptureSolutionSummary();

            try
            {
                // This overload of Validate5 also demands ReadWrite on ControlAcl for the session
                // before anything is read.
                SessionData sessionData = SessionValidator.Validate5(ref sessionId, AclType.ControlAcl, PermissionType.ReadWrite);

                CaptureSolutionReader captureSolutionReader = new CaptureSolutionReader();

                // Built from the solution's own fields, since SaveCaptureSolution receives the
                // whole solution and no separate identity.
                CaptureSolutionIdentity captureSolutionIdentity = new CaptureSolutionIdentity() { Id = captureSolution.Id, Version = captureSolution.Version, Name = captureSolution.Name };

                // The per-solution permission is checked only once the solution has been saved;
                // for an unsaved solution only the session-level check applies.
                if (captureSolutionReader.HasCaptureSolutionBeenSaved(captureSolutionIdentity))
                {
                    PermissionType captureSolutionPermissionType = SessionValidator.GetArtifactAccess(sessionData.ResourceIdentity, AccessType.ControlAcl, captureSolution.Id, captureSolution.Version);

                    if (!captureSolutionPermissionType.IsPermissionAtLeastReadWrite())
                    {
                        throw ExceptionHandler.CreateUserException((int)UserError.InsufficientPermissions);
                    }
                }

                //Check null or empty captureSolution name
                if (captureSolution.Name.Trim().Length == 0)
                    throw ExceptionHandler.CreateUserException((int)UserError.CaptureSolutionNameNullOrEmpty);

                //Check it's too long
                if (captureSolution.Name.Trim().Length > 40)
                    throw ExceptionHandler.CreateUserException((int)UserError.CaptureSolutionNameTooLong);

                //Check if passes validation? It should but just to be sure
                if (ValidateCaptureSolutionName(sessionId, captureSolution.Name, captureSolutionIdentity.Id, captureSolution.ClassificationGroupIdentity).IsValid == false)
                {
                    // Raised when any clash check in ValidateCaptureSolutionName reports a match;
                    // the list of matching artefact types is not passed on. The length rules above
                    // run on the trimmed name, so "  Invoices  " passes as 8 characters, while 41
                    // or more trimmed characters are refused.
                    throw ExceptionHandler.CreateUserException((int)UserError.CaptureSolutionNameNotValid);
                }

                //Send to CaptureSolutionWriter 
                CaptureSolutionWriter captureSolutionWriter = new CaptureSolutionWriter();
                // The writer returns the summary of what was stored; isImport is passed through
                // unchanged.
                savedSolutionSummary = captureSolutionWriter.SaveCaptureSolution(sessionId, sessionData.ResourceIdentity, captureSolution, isImport);
                // The caller is recorded as last modifier on the summary, whatever the writer
                // filled in.
                savedSolutionSummary.LastModifiedBy = sessionData.ResourceIdentity;

                // The permission is read again for the id and version the writer returned, so the
                // summary reports access on the stored record.
                PermissionType permissionType = SessionValidator.GetArtifactAccess(sessionData.ResourceIdentity, AccessType.ControlAcl, savedSolutionSummary.Id.Id, savedSolutionSummary.Id.Version);
                savedSolutionSummary.ResourcePermissionType = permissionType;

                // Add the Audit record for the save of the Capture Solution
                DalsaTix.Core.Audit.AuditWriter auditWriter = new DalsaTix.Core.Audit.AuditWriter();
                // The audit entry is written only after a successful save; a failure in the writer
                // skips it.
                AuditEntry auditRecord = new AuditEntry(AuditEntryType.AddCaptureSolution, sessionData.ResourceIdentity);
                auditWriter.AddAuditEntry(auditRecord, captureSolution.Name, captureSolution.Version);

                // Recent items are updated only for sessions logged on with the Process protocol.
                AddToRecentItems(captureSolution, sessionData);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            // On failure the catch always throws, so the empty summary created at the start is
            // never returned.
            return savedSolutionSummary;
        }

        /// <summary>
        /// Checks whether a Capture Solution Name meets all the requirements.
        /// </summary>
        /// <param name="sessionId">GUID session identifier.</param>
        /// <param name="captureSolutionName">The name to check.</param>
        /// <param name="captureSolutionId">The Id of the Capture Solution being validated.</param>
        /// <param name="classificationGroupIdentity">The Id of the Capture Solution's Classification Group</param>
        /// <returns>The result of the validation process and the artefact types the name matches</returns>
        public CaptureSolutionValidationResult ValidateCaptureSolutionName(string sessionId, string captureSolutionName, string captureSolutionId, ClassificationGroupIdentity classificationGroupIdentity)
        {
            // Both arguments must be non-null; captureSolutionId may be null or empty for an
            // unsaved solution.
            ArgumentValidator.ValidateForNotNull("captureSolutionName", captureSolutionName);
            ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);

            // Collects one entry per kind of artefact that clashes, in the order the checks run.
            List<CaptureSolutionArtefactType> matchArtefactTypesList = new List<CaptureSolutionArtefactType>();

            // Used to call method
            CaptureSolution captureSolution = new CaptureSolution();
            captureSolution.Name = captureSolutionName;
            captureSolution.Id = captureSolutionId; // GetAssociatedArtefacts needs it to be filled with the actual id. The solution might not have been saved, though

            // Starts valid; each check that finds a clash both sets IsValid to false and adds its
            // artefact type, so the result can list several clashes at once.
            var resultArtefactValidationResult = new CaptureSolutionValidationResult();

            resultArtefactValidationResult.IsValid = true;

            try
            {
                // Other Capture Solutions
                if (ValidateNameAgainstSolutions(captureSolution))
                {
                    // A clash with another capture solution does not stop the remaining checks.
                    matchArtefactTypesList.Add(CaptureSolutionArtefactType.CaptureSolution);
                    resultArtefactValidationResult.IsValid = false;
                }

                // Make call to GetAssociatedArtefacts to get Process, Forms, Classification Group, Extraction Group
                CaptureSolutionArtefacts associatedArtefacts;

                // Only the name and id are set; the version keeps its default value.
                CaptureSolutionIdentity actionScope = new CaptureSolutionIdentity();
                actionScope.Name = captureSolutionName;
                actionScope.Id = captureSolutionId;
                // This is the public GetAssociatedArtefacts, so the session is validated again,
                // and its failures pass through ProcessExceptionAsFault before reaching the catch
                // below.
                associatedArtefacts = GetAssociatedArtefacts(sessionId, actionScope, true);

                // For an unsaved solution the process id is empty, so any process with this name
                // counts as a clash.
                if (ValidateNameAgainstProcessMaps(captureSolution.Name, associatedArtefacts.ProcessIdentity.Id))
                {
                    matchArtefactTypesList.Add(CaptureSolutionArtefactType.Process);
                    resultArtefactValidationResult.IsValid = false;
                }

                // The caller's classification group identity tells the check which group already
                // belongs to this solution.
                if (ValidateNameAgainstClassificationGroups(captureSolution.Name, classificationGroupIdentity))
                {
                    matchArtefactTypesList.Add(CaptureSolutionArtefactType.ClassificationGroup);
                    resultArtefactValidationResult.IsValid = false;
                }

                // The extraction check uses the classification group's id and version as the
                // document group identity, so an extraction group with that same id is treated as
                // the solution's own.
                DocumentGroupIdentity currentDocumentGroupIdentity = new DocumentGroupIdentity();
                currentDocumentGroupIdentity.Id = classificationGroupIdentity.Id;
                currentDocumentGroupIdentity.Version = classificationGroupIdentity.Version;

                if (ValidateNameAgainstExtractionGroups(captureSolution.Name, currentDocumentGroupIdentity))
                {
                    matchArtefactTypesList.Add(CaptureSolutionArtefactType.ExtractionGroup);
                    resultArtefactValidationResult.IsValid = false;
                }

                // Form names are compared against the forms already linked to the solution, found
                // through GetAssociatedArtefacts.
                if (ValidateNameAgainstForms(captureSolution.Name, associatedArtefacts.FormIdentities))
                {
                    matchArtefactTypesList.Add(CaptureSolutionArtefactType.Form);
                    resultArtefactValidationResult.IsValid = false;
                }
            }
            catch (UserException e)
            {
                // The three "not found" codes end validation quietly and keep the clashes found so
                // far; any later checks are skipped. For example, if the process lookup raises
                // ProcessNotFound it is caught inside that check, but a
                // ClassifyCaptureStringNotFound escaping from here would leave only the solution
                // and process results.
                if ((e.ErrorCode != UserError.ExportCaptureDocumentNotCaptureProcess) && (e.ErrorCode != UserError.ClassifyCaptureStringNotFound) && (e.ErrorCode != UserError.ExtractionStringNotFound))
                {
                    throw;
                }
            }
            // An empty array means no clash was detected before validation finished.
            resultArtefactValidationResult.MatchingArtefactTypes = matchArtefactTypesList.ToArray();
            return resultArtefactValidationResult;
        }

        /// <summary>
        /// Checks whether a name exists under another Capture Solution
        /// </summary>
        /// <param name="captureSolution">The Capture Solution to save</param>
        /// <returns>True if another Capture Solution has that name; false otherwise</returns>
        public bool ValidateNameAgainstSolutions(CaptureSolution captureSolution)
        {
            // Only Id and Name are set by the callers in this class, so those fields are what the
            // reader receives.
            ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);

            //Initialize capture solution reader
            CaptureSolutionReader captureSolutionReader = new CaptureSolutionReader();

            bool result = false;

            // Call reader method with name and id 
            try
            {
                // The reader returns nothing useful; a clash is signalled by a UserException
                // carrying CaptureSolutionNameNotValid.
                captureSolutionReader.CheckIsNameInUseForAnotherCaptureSolution(captureSolution);
            }
            catch (UserException e)
            {
                // Only the name-clash code is turned into true; every other user error is rethrown
                // unchanged.
                if (e.ErrorCode == UserError.CaptureSolutionNameNotValid)
                    result = true;
                else
                    throw;
            }

            return result;
        }

        /// <summary>
        /// Checks whether a name exists under a Process Map that is not the Capture Solution's Process
        /// </summary>
        /// <param name="captureSolutionName">The name of the Process Map to match</param>
        /// <param name="captureSolutionProcessId">The Id of the Capture Solution's Process Id. If null it means the Capture Solution has no Process yet</param>
        /// <returns>True if a Process with the same name has been found; false otherwise</returns>
        public bool ValidateNameAgainstProcessMaps(string captureSolutionName, string captureSolutionProcessId)
        {
            // A clash exists when a process with this name exists and is not this solution's
            // process. For example, solution process "A" with a found process "A" gives false, a
            // found process "B" gives true, and a new solution with no process id gives true
            // whenever the found process has an id.
            bool result = false;

            //Initialize services
            ProcessReader processReader = new ProcessReader();
            ProcessIdentity matchingProcess = new ProcessIdentity();
            ProcessIdentity processIdentity = new ProcessIdentity();

            processIdentity.AutomaticallyPopulate = false; // We only need the first version of the potential match
            processIdentity.Name = captureSolutionName;

            //Check whether a process map exists with the given name
            try
            {
                // Only the name is filled on the lookup identity; the result's Id is compared with
                // the solution's process id in the branches below.
                matchingProcess = processReader.GetProcessIdentity(processIdentity); //This method throws exceptions
                //If it does exist, check whether the Capture Solution is associated to it
                if (string.IsNullOrEmpty(captureSolutionProcessId) && (!string.IsNullOrEmpty(matchingProcess.Id))) //New Capture Solution
                    result = true;
                else if (!string.IsNullOrEmpty(captureSolutionProcessId) && (captureSolutionProcessId != matchingProcess.Id)) //Existing Capture Solution
                    result = true;
            }
            catch (UserException e)
            {
                //If the Process doesn't exist, the method will throw an exception
                if (e.ErrorCode == UserError.ProcessNotFound)
                    result = false;
                else
                {
                    // Errors other than ProcessNotFound are not name answers, so they propagate to
                    // the caller.
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// Checks whether a name exists under a Classification Group. If it does exist, it checks if it is associated to the current Capture Solution's Capture String.
        /// </summary>
        /// <param name="captureSolutionName">The name of the Classification Group to match</param>
        /// <param name="currentClassificationGroupIdentity">The Capture Solution's Id of the Classification Group to match. If it is empty it means there is no Classification Group for this Solution.</param>
        /// <returns>True if Classification Group with the same name has been found; false otherwise</returns>
        public bool ValidateNameAgainstClassificationGroups(string captureSolutionName, ClassificationGroupIdentity currentClassificationGroupIdentity)
        {
            // currentClassificationGroupIdentity must be non-null, but its Id may be empty for a
            // solution without a group.
            ArgumentValidator.ValidateForNotNull("currentClassificationGroupIdentity", currentClassificationGroupIdentity);

            bool result = false;

            //Initalize Capture Configuration Reader
            CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();

            ClassificationGroupIdentity classificationGroupIdentity = new ClassificationGroupIdentity();
            classificationGroupIdentity.Name = captureSolutionName;

            try
            {
                // Only the name is filled on the lookup identity, so the match is by name alone.
                ClassificationGroupIdentity matchingClassificationGroupIdentity = captureConfigurationReader.GetClassificationGroupIdentity(classificationGroupIdentity);
                //Check if it's associated to the Capture Solution
                if (matchingClassificationGroupIdentity.Id != null)
                {
                    // A group with this name is a clash unless it is the solution's own group: an
                    // empty current id always clashes, and an equal id never does.
                    if (string.IsNullOrEmpty(currentClassificationGroupIdentity.Id) || (currentClassificationGroupIdentity.Id != matchingClassificationGroupIdentity.Id))
                    {
                        result = true;
                    }
                }
            }
            catch (UserException e)
            {
                // Don't consider a name match if there is no Classification Group to begin with
                if (e.ErrorCode != UserError.ClassifyCaptureStringNotFound)
                    throw;
            }

            // false also covers the case where the reader reports ClassifyCaptureStringNotFound.
            return result;
        }

        /// <summary>
        /// Checks whether a name exists under an Extraction Group. If it does exist, it checks if it is associated to the current Capture Solution's Capture String.
        /// </summary>
        /// <param name="captureSolutionName">The name of the Extraction Group to match</param>
        /// <param name="currentDocumentGroupIdentity">The Capture Solution's Id of the Extraction Group to match. If it is empty it means there is no Extraction Group for this Solution.</param>
        /// <returns>True if extraction Group with the same name has been found; false otherwise</returns>
        public bool ValidateNameAgainstExtractionGroups(string captureSolutionName, DocumentGroupIdentity currentDocumentGroupIdentity)
        {
            // Same rule as for classification groups: the identity must exist, its Id may be
            // empty.
            ArgumentValidator.ValidateForNotNull("currentDocumentGroupIdentity", currentDocumentGroupIdentity);

            bool result = false;
            CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();

            var documentGroupIdentity = new DocumentGroupIdentity();
            documentGroupIdentity.Name = captureSolutionName;

            try
            {
                // Looks the extraction group up by name only.
                DocumentGroupIdentity matchingDocumentGroupIdentity = captureConfigurationReader.GetDocumentGroupIdentity(documentGroupIdentity);
                if (matchingDocumentGroupIdentity.Id != null)
                {
                    // A group with the same id as the solution's current one is its own and does
                    // not clash.
                    if (string.IsNullOrEmpty(currentDocumentGroupIdentity.Id) || (currentDocumentGroupIdentity.Id != matchingDocumentGroupIdentity.Id))
                    {
                        result = true;
                    }
                }
            }
            catch (UserException e)
            {
                // ExtractionStringNotFound means no group has this name, so the result stays
                // false.
                if (e.ErrorCode != UserError.ExtractionStringNotFound)
                    throw;
            }

            return result;
        }

        /// <summary>
        /// Checks whether in any scheme a Form exists with the given name and, if exists, it is at all associated to the CaptureSolution
        /// </summary>
        /// <param name="captureSolutionName">The name to check</param>
        /// <param name="associatedFormIdentities">The Forms associated to the Capture Solution</param>
        /// <returns>True if a Form has been found</returns>
        public bool ValidateNameAgainstForms(string captureSolutionName, FormIdentityCollection associatedFormIdentities)
        {
            // Both the name and the list of linked forms must be non-null; an empty list means
            // every found form counts as a clash.
            ArgumentValidator.ValidateForNotNull("captureSolutionName", captureSolutionName);
            ArgumentValidator.ValidateForNotNull("associatedFormIdentities", associatedFormIdentities);

            bool result = false;

            //Initialize form reader
            FormReader formReader = new FormReader();
            // The name is lower-cased with the current culture, and each suffix is lower-cased the
            // same way, so all six candidate names are looked up in lower case.
            captureSolutionName = captureSolutionName.ToLower(CultureInfo.CurrentCulture);
            // One identity object is reused for every candidate; its Id is reset before each
            // lookup so a previous match does not carry over.
            var formIdentity = new FormIdentity();
            //Get Form name for every form type that this Capture Solution would create when Published
            //Right now, they are all modifications of the given name we should be checking
            var potentialFormNames = new[] { captureSolutionName,
                                  GenerateFormName(captureSolutionName,Strings.GetString(StringName.CaptureSolutionVerificationFormNameSuffix).ToLower(CultureInfo.CurrentCulture), false),       // <CaptureSolution>_Verification.Form
                                  GenerateFormName(captureSolutionName,Strings.GetString(StringName.CaptureSolutionReviewFormNameSuffix).ToLower(CultureInfo.CurrentCulture), false),              // <CaptureSolution>_Review.Form
                                  GenerateFormName(captureSolutionName,Strings.GetString(StringName.CaptureSolutionRescanFormNameSuffix).ToLower(CultureInfo.CurrentCulture), false),                // <CaptureSolution>_Rescan.Form
                                  GenerateFormName(captureSolutionName,Strings.GetString(StringName.CaptureSolutionBatchSummaryFormNameSuffix).ToLower(CultureInfo.CurrentCulture), false),          // <CaptureSolution>_BatchSummary.Form
                                  GenerateFormName(captureSolutionName,Strings.GetString(StringName.CaptureSolutionDocumentReviewFormNameSuffix).ToLower(CultureInfo.CurrentCulture), false)      // <CaptureSolution>_DocumentReview.Form
            };

            // Six candidates are tried: the plain name and the name joined with each suffix by
            // "_", without an extension. For "Invoices" with a suffix "Review", the candidates
            // include "invoices" and "invoices_review".
            foreach (var potentialFormName in potentialFormNames)
            {
                formIdentity.Name = potentialFormName;
                formIdentity.Id = null;
                try
                {
                    // A FormNotFound error for one candidate skips it; other user errors stop the
                    // loop and propagate.
                    var matchingFormIdentity = formReader.GetFormIdentity(formIdentity);
                    if (matchingFormIdentity.Id != null)
                    {
                        bool idIsAssociatedToCaptureSolution = false;
                        foreach (FormIdentity associatedFormIdentity in associatedFormIdentities)
                        {
                            // The scan does not stop early, but the outcome is the same: a form is
                            // "associated" when any linked form has its id.
                            if (associatedFormIdentity.Id == matchingFormIdentity.Id)
                                idIsAssociatedToCaptureSolution = true;
                        }

                        // The first found form that is not linked to the solution ends the search
                        // with true; linked forms are the solution's own and are ignored.
                        if (idIsAssociatedToCaptureSolution == false)
                        {
                            result = true;
                            break;
                        }
                    }
                }
                catch (UserException e)
                {
                    // FormNotFound only means that candidate name is free, so the loop moves on to
                    // the next name.
                    if (e.ErrorCode != UserError.FormNotFound)
                        throw;
                }
            }

            return result;
        }

        /// <summary>
        /// Deletes a Capture Solution. Optionally we can specify that it should delete all versions belonging to that solution
        /// </summary>
        /// <param name="sessionId">GUID session identifier</param>
        /// <param name="captureSolutionIdentity">The Capture Solution identity</param>
        /// <param name="deleteAllVersions">Whether to delete all of the Solution's versions or just this one</param>
        /// <param name="deleteArtefacts"></param>
        public void DeleteCaptureSolution(string sessionId, CaptureSolutionIdentity captureSolutionIdentity, bool deleteAllVersions, bool deleteArtefacts)
        {
            // A null identity is refused before the try; its Name is overwritten below with the
            // stored name.
            ArgumentValidator.ValidateForNotNull("captureSolutionIdentity", captureSolutionIdentity);

            CaptureSolution solution = null;

            try
            {
                //Validate session
                SessionData sessionData = SessionValidator.Validate7(ref sessionId, new AclTypeCollection { AclType.Delete, AclType.ControlAcl }, PermissionType.ReadWrite);
                // Beyond the session's Delete and ControlAcl rights, the caller needs read-write
                // on this particular solution.
                PermissionType captureSolutionPermissionType = SessionValidator.GetArtifactAccess(sessionData.ResourceIdentity, AccessType.ControlAcl, captureSolutionIdentity.Id, captureSolutionIdentity.Version);

                if (!captureSolutionPermissionType.IsPermissionAtLeastReadWrite())
                {
                    throw ExceptionHandler.CreateUserException((int)UserError.InsufficientPermissions);
                }

                // Get the capture solution before deleting
                CaptureSolutionReader captureSolutionReader = new CaptureSolutionReader();
                // The full solution is needed for its stored name and PackageId, which drive the
                // form lookup, the package deletion and the audit entry.
                solution = captureSolutionReader.GetCaptureSolution(sessionId, captureSolutionIdentity, sessionData.ResourceIdentity, false); // Ensure we are deleting the latest one
                // The stored name replaces any name the caller sent, so form names and the audit
                // record use the name the solution really has.
                captureSolutionIdentity.Name = solution.Name;

                // Send to Capture Solution Writer
                CaptureSolutionWriter captureSolutionWriter = new CaptureSolutionWriter();
                // Must run before the delete, because it finds forms by names built from the
                // solution name and they would be gone afterwards.
                var formNamesForAllCaptureSolutionForms = GetNamesOfAllSolutionForms(captureSolutionIdentity);

                // deleteAllVersions and deleteArtefacts are passed through as given; the writer
                // also receives the forms found above.
                captureSolutionWriter.DeleteCaptureSolution(sessionId, solution, sessionData.ResourceIdentity, formNamesForAllCaptureSolutionForms, deleteAllVersions, deleteArtefacts, false);

                PackageService packageService = new PackageService();

                // The package is identified by the solution's PackageId together with its name.
                SpaPackageIdentity packageIdentity = new SpaPackageIdentity { Id = solution.PackageId, Name = captureSolutionIdentity.Name };

                // The package is deleted only when it exists, so a solution without a package
                // deletes without an error.
                if (packageService.DoesPackageExist(sessionId, packageIdentity))
                {
                    packageService.DeletePackage(sessionId, packageIdentity);
                }

                // Add the Audit record for the delete of the Capture Solution
                Core.Audit.AuditWriter auditWriter = new Core.Audit.AuditWriter();

                // Audited after the solution and package are gone; the name comes from the stored
                // solution.
                AuditEntry auditRecord = new AuditEntry(AuditEntryType.CaptureSolutionDeleted, sessionData.ResourceIdentity);
                auditWriter.AddAuditEntry(auditRecord, captureSolutionIdentity.Name);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Creates a blank folder Asset and associates it to a passed folderId as the export zip
        /// </summary>
        /// <param name="sessionId">GUID session identifier</param>
        /// <param name="folderId">Guid Folder Id</param>
        /// <returns>AssetIdentity type</returns>
        /// <exception cref="DalsaTix.Common.ErrorHandling.UserException">Thrown if folderId is not valid or sessionId verification fails</exception>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "objects are disposed in finally block")]
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Dispose should be safe to call multiple times, and these are .net classes which adhere to this rule")]
        public AssetIdentity CreateExportZip(string sessionId, string folderId)
        {
            // A null or empty folder id is refused before the try, without fault conversion.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
            var assetIdentity = new AssetIdentity();
            // Starts as null so the finally block disposes a stream only when one was created.
            MemoryStream streamData = null;
            try
            {
                // Validate session
                SessionData sessionData = SessionValidator.Validate5(ref sessionId);

                //method to get stream
                GetFolderDataAsStream(sessionId, folderId, out streamData);
                // AddExportZipAsset copies the bytes out with ToArray, so disposing the stream in
                // the finally block afterwards does not affect the stored asset.
                assetIdentity = AddExportZipAsset(streamData, sessionData.ResourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            finally
            {
                // Because out writes directly into this local, a stream that GetFolderDataAsStream
                // assigned before failing is still disposed here.
                if (streamData != null)
                {
                    streamData.Dispose();
                }
            }


            return assetIdentity;
        }

        /// <summary>
        /// Creates a blank folder Asset and associates it to a passed folderId as the export zip
        /// </summary>
        /// <param name="sessionId">GUID session identifier</param>
        /// <param name="exportZipInput">Export Zip input</param>
        /// <returns>AssetIdentity type</returns>
        /// <exception cref="DalsaTix.Common.ErrorHandling.UserException">Thrown if Capture CreateExportZip parameters passed are not valid or sessionId verification fails</exception>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "objects are disposed in finally block")]
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Dispose should be safe to call multiple times, and these are .net classes which adhere to this rule")]
        public AssetIdentity CreateExportZip2(string sessionId, ExportZipInput exportZipInput)
        {
            // A null input is refused before the try.
            ArgumentValidator.ValidateForNotNull("exportZipInput", exportZipInput);
            // FolderId is required here, so the document-only branch of GetFolderDataAsStream2 is
            // not reached through this entry point.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", exportZipInput.FolderId);
            var assetIdentity = new AssetIdentity();
            MemoryStream streamData = null;
            try
            {
                // Validate session
                SessionData sessionData = SessionValidator.Validate5(ref sessionId);

                //method to get stream
                GetFolderDataAsStream2(sessionId, exportZipInput, out streamData);
                // The zip bytes are stored as a new asset owned by the caller's working category.
                assetIdentity = AddExportZipAsset(streamData, sessionData.ResourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            finally
            {
                // Disposes the zip stream whether or not the asset was added.
                if (streamData != null)
                {
                    streamData.Dispose();
                }
            }

            return assetIdentity;
        }

        /// <summary>
        /// Publishes a Capture Solution, creating or updating its capture process and forms
        /// </summary>
        /// <param name="sessionId">GUID session identifier</param>
        /// <param name="captureSolutionIdentity">The Capture Solution identity, used when no solution is passed</param>
        /// <param name="solution">The Capture Solution data</param>
        /// <returns>The summary of the published solution and its associated process</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "ok")]
        public CaptureSolutionPublishResult PublishCaptureSolution(string sessionId, CaptureSolutionIdentity captureSolutionIdentity, CaptureSolution solution)
        {
            // Locals are declared up front because many are filled in different branches of the
            // publish flow below.
            var savedSolutionSummary = new CaptureSolutionSummary();
            var publishResult = new CaptureSolutionPublishResult();
            Process process = null;
            bool existingProcess = false;
            Variable initializationVariable = new Variable();
            Variable fieldDataFormatVariable = new Variable();
            CaptureSolution captureSolution = null;
            ProcessReader processReader = new ProcessReader();
            // Starts true and is cleared only when the workflow is customized; it tells the writer
            // whether to generate forms.
            bool generateForms = true;
            CaptureSolutionIdentity solutionIdentity = null;
            FormIdentity createNewJobFormIdentity = null;
            var associatedArtefacts = new CaptureSolutionArtefacts();
            var captureSolutionReader = new CaptureSolutionReader();

            try
            {
                // The session needs only ReadOnly on ControlAcl; read-write on the solution itself
                // is checked further down once it is known to exist.
                SessionData sessionData = SessionValidator.Validate5(ref sessionId, AclType.ControlAcl, PermissionType.ReadOnly);
                // The caller's working category becomes the category of a freshly built capture
                // process.
                CategoryIdentity workingCategory = new ResourceReader().GetWorkingCategory(sessionData.ResourceIdentity);
                ICaptureSolutionRepository captureSolutionRepository = RepositoryFactory.CreateCaptureSolutionRepository();

                // A passed solution takes precedence and its own id, name and version form the
                // identity; captureSolutionIdentity is used only when solution is null.
                if (solution != null)
                {
                    captureSolution = solution;
                    solutionIdentity = new CaptureSolutionIdentity();
                    solutionIdentity.Id = solution.Id;
                    solutionIdentity.Name = solution.Name;
                    solutionIdentity.Version = solution.Version;
                }
                else
                {
                    solutionIdentity = captureSolutionIdentity;
                    // Without a passed solution the stored one is loaded through the repository,
                    // without the masking that GetCaptureSolution applies.
                    captureSolution = captureSolutionRepository.GetCaptureSolution(solutionIdentity, sessionData.ResourceIdentity);
                }

                CaptureSolutionIdentity savedIdentity = new CaptureSolutionIdentity() { Id = captureSolution.Id, Version = captureSolution.Version };
                // Permission is checked against the solution's own id and version only after it
                // has been saved once; an unsaved solution relies on the session check.
                if (captureSolutionReader.HasCaptureSolutionBeenSaved(savedIdentity))
                {
                    PermissionType captureSolutionPermissionType = SessionValidator.GetArtifactAccess(sessionData.ResourceIdentity, AccessType.ControlAcl, captureSolution.Id, captureSolution.Version);

                    if (!captureSolutionPermissionType.IsPermissionAtLeastReadWrite())
                    {
                        throw ExceptionHandler.CreateUserException((int)UserError.InsufficientPermissions);
                    }
                }

                // A new solution must not clash with existing artefacts
                if (string.IsNullOrEmpty(solutionIdentity.Id))
                {
                    // Throws for a new solution when another solution, a process map or any of the
                    // solution's form names already uses this name.
                    CheckIfArtefactsExistWithSolutionName(solutionIdentity);
                }

                // A non-empty process id means the solution was published before, so this publish
                // updates that process rather than creating a new one.
                if (!string.IsNullOrEmpty(captureSolution.ProcessIdentity.Id))
                {
                    existingProcess = true;
                }

                if (existingProcess)
                {
                    // The solution is locked for the caller before the process and forms change.
                    captureSolutionRepository.LockCaptureSolution(solutionIdentity, sessionData.ResourceIdentity);
                }

                if (captureSolution.Version >= 1)
                {
                    // Math.Truncate drops the minor part, so version 2.3 looks up version 2;
                    // versions below 1 skip this block.
                    double majorVersion = Math.Truncate(captureSolution.Version);
                    CaptureSolutionIdentity majorVersionIdentity = new CaptureSolutionIdentity();
                    majorVersionIdentity.Id = solutionIdentity.Id;
                    majorVersionIdentity.Name = solutionIdentity.Name;
                    majorVersionIdentity.Version = majorVersion;
                    captureSolutionRepository.GetCaptureSolution(majorVersionIdentity, sessionData.ResourceIdentity);
                    generateForms = true;
                }

                CaptureSolutionWriter captureSolutionWriter = new CaptureSolutionWriter();
                // The writer returns the classification group to use, and it must be set before
                // SetClassificationGroupMaintenance, which reads its id and version.
                captureSolution.ClassificationGroupIdentity = captureSolutionWriter.PrepareClassificationGroup(sessionId, sessionData.ResourceIdentity, captureSolution);
                SetClassificationGroupMaintenance(captureSolution);

                // Folder mode gets an XmlDocument variable with id "FOLDER"; every other mode gets
                // an XmlDocAttribute variable with id "DOCUMENT".
                if (captureSolution.ProcessingMode == CaptureSolutionProcessingMode.Folder)
                {
                    initializationVariable = CreateFolderVariable();
                }
                else
                {
                    initializationVariable = CreateDocumentVariable(captureSolution);
                }

                if (solutionIdentity != null)
                {
                    // true requests artefacts across all versions, so forms from older versions
                    // are passed to the writer as well.
                    associatedArtefacts = captureSolutionReader.GetAssociatedArtefacts(solutionIdentity, true);
                }

                // The same format variable is used both for a new process and, for a customized
                // workflow, to update or add the variable on the existing process.
                fieldDataFormatVariable = CreateFieldDataFormatVariable(captureSolution.ExportFieldDataFormat);

                // A customized workflow keeps the user's own process: it is renamed to the
                // solution name, authored by the caller, given any missing capture variables, and
                // form generation is switched off.
                if (captureSolution.CustomizeWorkflow)
                {
                    if (solution == null)
                    {
                        // Without a passed solution the process is read from the store.
                        process = processReader.GetProcess(captureSolution.ProcessIdentity, false);
                    }
                    else
                    {
                        // For a passed solution the process comes from its AssociatedProcess, so
                        // that value and its Process must be set when CustomizeWorkflow is true.
                        process = captureSolution.AssociatedProcess.Process;
                    }

                    process.Data.Identity.Name = captureSolution.Name;
                    process.ProcessIdentity.Name = captureSolution.Name;
                    process.Data.Author = sessionData.ResourceIdentity;
                    generateForms = false;
                    AddProcessVariablesForCaptureSolution(process, fieldDataFormatVariable, captureSolution);
                }
                else
                {
                    // Otherwise a fresh process is built with default settings, the capture
                    // variables, the SCANNED event and a default pool.
                    process = CreateCaptureProcess(workingCategory, captureSolution, sessionData.ResourceIdentity, initializationVariable, fieldDataFormatVariable);
                }

                bool regenerateForms = false;
                if (existingProcess)
                {
                    // Reusing the stored process id makes the publish replace that process instead
                    // of adding a new one.
                    process.ProcessIdentity.Id = captureSolution.ProcessIdentity.Id;
                    if (!captureSolution.CustomizeWorkflow)
                    {
                        // A generated process takes the highest released version of that id; a
                        // customized process keeps the version it arrived with.
                        process.ProcessIdentity.Version = processReader.GetProcessMaxVersion(process.ProcessIdentity, ProcessStatusType.Released);
                    }

                    process.Data.Description = captureSolution.Description;

                    // The existing process is inspected only when forms will be generated and
                    // GenerateMFPForms is off.
                    if (generateForms && !captureSolution.GenerateMFPForms)
                    {
                        Process existingProcessDetails = processReader.GetProcess(process.ProcessIdentity, false);
                        // true when the stored process holds the initialization variable type of
                        // the other processing mode, meaning the mode changed since the last
                        // publish.
                        regenerateForms = ShouldRegenerateForms(captureSolution, existingProcessDetails);

                        // Find the create new job form of the existing solution
                        CaptureSolutionArtefacts currentArtefacts = captureSolutionReader.GetAssociatedArtefacts(solutionIdentity, true);
                        FormReader formReader = new FormReader();
                        // Scans all forms linked to the solution; if several are CreateNewJob
                        // forms, the last one found is kept.
                        foreach (FormIdentity formIdentity in currentArtefacts.FormIdentities)
                        {
                            if (formReader.GetFormType(formIdentity) == FormType.CreateNewJob)
                            {
                                createNewJobFormIdentity = formIdentity;
                            }
                        }

                        // A create-new-job form recorded on the existing process overrides any
                        // form found by the scan above.
                        if (existingProcessDetails.Data.CnjFormIdentity != null)
                        {
                            createNewJobFormIdentity = existingProcessDetails.Data.CnjFormIdentity;
                        }
                    }
                }

                // The solution's maintenance tokens and functional access resources are applied to
                // the process before it is saved.
                process.AddQuickCaptureAccessTokens(captureSolution.MaintenanceAccessTokens, captureSolution.FunctionalAccessResources);

                // A solution without a lock holder is published as locked by the caller.
                if (captureSolution.LockedBy == null || string.IsNullOrEmpty(captureSolution.LockedBy.Id))
                {
                    captureSolution.LockedBy = sessionData.ResourceIdentity;
                }

                SavedProcess savedProcess = null;
                // The solution, process and saved process are passed by ref; the writer may
                // replace them, and the saved process it produces is needed by the forms step
                // below.
                savedSolutionSummary = captureSolutionWriter.PublishCaptureSolution(sessionId, sessionData.ResourceIdentity, initializationVariable, createNewJobFormIdentity, ref captureSolution, ref process, generateForms, ref savedProcess, associatedArtefacts, fieldDataFormatVariable, regenerateForms);

                // The permission is read for the id and version the writer returned, so it
                // describes the published record.
                PermissionType permissionType = SessionValidator.GetArtifactAccess(sessionData.ResourceIdentity, AccessType.ControlAcl, savedSolutionSummary.Id.Id, savedSolutionSummary.Id.Version);
                savedSolutionSummary.ResourcePermissionType = permissionType;

                // Forms are published after the solution and process, because this call needs the
                // saved process and the final solution from the call above.
                captureSolutionWriter.PublishCaptureSolutionForms(sessionId, captureSolution, process, savedProcess, associatedArtefacts, regenerateForms);

                publishResult.CaptureSolutionSummary = savedSolutionSummary;

                // For a generated process the published process is fetched to return with the
                // result; for a customized workflow AssociatedProcess is left unset.
                if (!captureSolution.CustomizeWorkflow)
                {
                    using var clientServiceFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory();
                    IClientService clientService = clientServiceFactory.CreateChannel();
                    publishResult.AssociatedProcess = clientService.GetProcess(sessionId, savedSolutionSummary.ProcessIdentity, false, false);
                }

                // Add the Audit record for the publish of the Capture Solution
                Core.Audit.AuditWriter auditWriter = new Core.Audit.AuditWriter();
                // Audited only after publishing and form publishing have both succeeded.
                AuditEntry auditRecord = new AuditEntry(AuditEntryType.CaptureSolutionPublished, sessionData.ResourceIdentity);
                auditWriter.AddAuditEntry(auditRecord, captureSolution.Name, captureSolution.Version);

                AddToRecentItems(captureSolution, sessionData);
            }
            catch (Exception ex)
            {
                // When an inner exception exists, only that one is converted and the outer
                // exception is dropped. For example, a wrapper around a UserException delivers the
                // user error itself to the caller.
                if (ex.InnerException != null)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ex.InnerException);
                }

                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return publishResult;
        }

        /// <summary>
        /// Looks for a variable of the other mode's type: an XmlDocAttribute variable while the
        /// solution is now in Folder mode, or an XmlDocument variable while it is in Document mode,
        /// in which case the forms must be generated again. Any variable of that type counts; a
        /// process with neither returns false.
        /// </summary>
        private bool ShouldRegenerateForms(CaptureSolution captureSolution, Process createNewJobDetails)
        {
            bool regenerateForms = false;
            foreach (Variable variable in createNewJobDetails.Variables)
            {
                if ((variable.VariableType == VariableType.XmlDocAttribute) && (captureSolution.ProcessingMode == CaptureSolutionProcessingMode.Folder))
                {
                    regenerateForms = true;
                    break;
                }

                if ((variable.VariableType == VariableType.XmlDocument) && (captureSolution.ProcessingMode == CaptureSolutionProcessingMode.Document))
                {
                    regenerateForms = true;
                    break;
                }
            }
            return regenerateForms;
        }

        private void AddProcessVariablesForCaptureSolution(Process process, Model.Variables.Variable fieldDataFormatVariable, CaptureSolution captureSolution)
        {
            // The format variable is matched by id ("EXPORTFIELDDATAFORMAT"), so a variable with
            // that id already on the process is updated in place rather than duplicated.
            var existingfieldDataFormatVariable = process.Variables.Find(var => var.Identity.Id == fieldDataFormatVariable.Identity.Id);

            if (existingfieldDataFormatVariable == null)
            {
                process.Variables.Add(fieldDataFormatVariable);
                // Searched again after the add so the value below is set on the element the
                // collection holds.
                existingfieldDataFormatVariable = process.Variables.Find(var => var.Identity.Id == fieldDataFormatVariable.Identity.Id);
            }

            // The current export format always overwrites the stored value, so republishing after
            // changing the format updates the process.
            existingfieldDataFormatVariable.Value = (short)(captureSolution.ExportFieldDataFormat);

            // The scanned-event variable and its initialization and input entries are added only
            // when missing, so a republish adds no duplicates.
            if (process.Variables.Find(var => var.Identity.Id == SystemVariableIds.ScannedEventUsed) == null)
            {
                AddScannedVariableForCaptureSolution(process);
            }

            if (process.Variables.Find(var => var.Identity.Id == SystemVariableIds.JobId) == null)
            {
                // Adds the job id system variable only when the process does not already have one.
                process.Variables.Add(CreateJobIdSystemVariable());
            }

            // The blob URL variable is needed only for blob storage export, and the inner check
            // keeps a republish from adding it twice.
            if (captureSolution.ExportChannelType == ExportChannelType.ExportBlobStorage)
            {
                if (process.Variables.Find(var => var.Identity.Id == SystemVariableIds.BlobUrl) == null)
                {
                    AddBlobUrlVariableForCaptureSolution(captureSolution, process);
                }
            }
        }

        /// <summary>
        /// Only sessions logged on with the Process protocol get a recent item; other protocols
        /// return without doing anything.
        /// </summary>
        private void AddToRecentItems(CaptureSolution solution, SessionData sessionData)
        {
            //Add Capture Solution to recent items list
            if (sessionData.LogOnProtocol == LogOnProtocol.Process)
            {
                ResourceIdentity resourceIdentity = new ResourceIdentity();
                // Only the id is copied into a new identity, so the recent item is saved against
                // the resource id alone.
                resourceIdentity.Id = sessionData.ResourceIdentity.Id;
                // Make sure to only transfer the id and name to avoid issues with version
                RecentItem recentItem = new RecentItem();
                recentItem.Identity = new RecentItemIdentity();
                recentItem.Identity.Id = solution.Id;
                recentItem.Identity.Name = solution.Name;
                recentItem.RecentItemType = RecentItemType.CaptureSolution;

                ServerWriter serverWriter = new ServerWriter();
                // Each call saves one item; whether repeated saves of the same solution are merged
                // is up to ServerWriter.
                serverWriter.SaveRecentItem(resourceIdentity, recentItem);
            }
        }

        /// <summary>
        /// Copies the solution's maintenance access tokens onto the ControlAcl of its
        /// classification group, so ClassificationGroupIdentity must already be set.
        /// </summary>
        private void SetClassificationGroupMaintenance(CaptureSolution captureSolution)
        {
            SecurityWriter securityWriter = new SecurityWriter();
            string myClassificationGroupId = captureSolution.ClassificationGroupIdentity.Id;
            double myClassificationGroupVersion = captureSolution.ClassificationGroupIdentity.Version;
            securityWriter.UpdateAccessTokens(myClassificationGroupId, myClassificationGroupVersion, AccessType.ControlAcl, captureSolution.MaintenanceAccessTokens);
        }

        /// <summary>
        /// Method to retrieve the barcode types
        /// </summary>
        /// <param name="sessionId">GUID session identifier</param>
        /// <returns>StringCollection - Collection of all the available Barcode types</returns>
        public StringCollection GetBarcodeTypes(string sessionId)
        {
            // The session id is neither validated nor forwarded; the list comes from the
            // transformation server as is.
            StringCollection barcodeTypeCollection = new StringCollection();
            try
            {
                TransformationServerCommunicator tsServerCommunicator = new TransformationServerCommunicator();
                barcodeTypeCollection = tsServerCommunicator.GetBarcodeTypes();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return barcodeTypeCollection;
        }

        /// <summary>
        /// Gets the available recognition languages from the Transformation Server.
        /// </summary>
        /// <param name="sessionId">GUID session identifier.</param>
        /// <returns>The string collection containing the available recognition languages.</returns>
        public StringCollection GetRecognitionLanguages(string sessionId)
        {
            // Like GetBarcodeTypes, this does no session check and only forwards the server's
            // answer.
            StringCollection barcodeTypeCollection = new StringCollection();
            try
            {
                TransformationServerCommunicator tsServerCommunicator = new TransformationServerCommunicator();
                barcodeTypeCollection = tsServerCommunicator.GetRecognitionLanguages();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return barcodeTypeCollection;
        }

        /// <summary>
        /// Method to analyze the quality of the training the CaptureSolution
        /// </summary>
        /// <param name="sessionId">GUID session identifier</param>
        /// <param name="captureSolution">CaptureSolution to be analyzed</param>
        /// <returns>ClassificationTrainingResultCollection - Collection of results received upon training the CaptureSolution</returns>
        /// <exception cref="DalsaTix.Common.ErrorHandling.UserException">Thrown when captureSolution is null</exception>
        public ClassificationTrainingResultCollection AnalyzeClassificationTraining(string sessionId, CaptureSolution captureSolution)
        {
            // captureSolution is not checked here; it is sent to the transformation server
            // together with the validated session id.
            ClassificationTrainingResultCollection classificationTrainingResultCollection = null;

            try
            {
                SessionValidator.ValidateSession(ref sessionId, false);
                TransformationServerCommunicator tsServerCommunicator = new TransformationServerCommunicator();
                classificationTrainingResultCollection = tsServerCommunicator.AnalyzeClassificationQuality(sessionId, captureSolution);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return classificationTrainingResultCollection;
        }

        /// <summary>
        /// Checks whether a certain process, form, classification group or extraction group are used in any capture solution
        /// </summary>
        /// <param name="artefactType">The type of the artefact we want to check</param>
        /// <param name="artefactId">The id of the artefact</param>
        /// <returns>A collection with all the Capture Solutions that have the artefact</returns>
        public CaptureSolutionIdentityCollection IsArtefactInCaptureSolution(CaptureSolutionArtefactType artefactType, string artefactId)
        {
            // artefactId must be non-null; no session is involved. An empty collection means no
            // capture solution uses the artefact, which ExportCaptureDocuments relies on.
            ArgumentValidator.ValidateForNotNull("artefactId", artefactId);
            CaptureSolutionIdentityCollection captureSolutionIdentityCollection = null;

            try
            {
                var captureSolutionReader = new CaptureSolutionReader();
                captureSolutionIdentityCollection = captureSolutionReader.IsArtefactInCaptureSolution(artefactType, artefactId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return captureSolutionIdentityCollection;
        }

        /// <summary>
        /// Train and extract the information from the documents utilizing the availabled document types
        /// </summary>
        /// <param name="sessionId">GUID session identifier</param>
        /// <param name="captureProjectId">capture project Id that is the mapping of capture solution Name</param>
        /// <param name="documentTypes">The document types available in the capture project</param>
        /// <returns></returns>
        public ExtractionTrainingResultCollection TrainAndExtract(string sessionId, string captureProjectId, DocumentTypeCollection documentTypes)
        {
            try
            {
                // The session id, possibly updated by validation, is forwarded to the server
                // together with the project id and document types.
                SessionValidator.ValidateSession(ref sessionId, false);
                TransformationServerCommunicator tsServerCommunicator = new TransformationServerCommunicator();
                return tsServerCommunicator.TrainAndExtract(sessionId, captureProjectId, documentTypes);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Determines if transformation server instance is available
        /// </summary>
        /// <param name="sessionId">GUID session identifier</param>
        /// <returns>True, if the transformation server instance is available</returns>
        public bool IsTransformationServerInstanceAvailable(string sessionId)
        {
            try
            {
                SessionValidator.ValidateSession(ref sessionId, false);

                // Validation runs first, so an invalid session produces a fault instead of an
                // availability answer.
                return new TransformationServerCommunicator().IsTransformationServerInstanceAvailable(sessionId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Get the list of predefined document types
        /// </summary>
        public PredefinedDocumentTypeCollection GetPredefinedDocumentTypes(string sessionId)
        {
            try
            {
                SessionValidator.ValidateSession(ref sessionId, false);

                // After session validation the session id is not forwarded; the server call takes
                // no arguments.
                return new TransformationServerCommunicator().GetPredefinedDocumentTypes();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Builds the six form names a solution produces (verification, multi-step validation,
        /// rescan, review, batch summary and document review), looks each up with Version 0, and
        /// returns only the forms that exist. An empty collection means none of them exist.
        /// </summary>
        private FormIdentityCollection GetNamesOfAllSolutionForms(CaptureSolutionIdentity captureSolutionIdentity)
        {
            FormIdentityCollection formIdentityCollection = new FormIdentityCollection();

            FormIdentity verificationFormIdentity = new FormIdentity();
            verificationFormIdentity.Version = 0;
            // Names keep the solution name's case here, unlike ValidateNameAgainstForms, which
            // lower-cases them.
            verificationFormIdentity.Name = GenerateFormName(captureSolutionIdentity.Name, Strings.GetString(StringName.CaptureSolutionVerificationFormNameSuffix), false);
            FormIdentity verificationForm = GetSolutionForm(verificationFormIdentity);
            if (verificationForm != null)
                formIdentityCollection.Add(verificationForm);

            FormIdentity multiStepValidationFormIdentity = new FormIdentity();
            multiStepValidationFormIdentity.Version = 0;
            // Joined directly, which gives the same result as GenerateFormName when the suffix is
            // non-empty; an empty suffix would leave a trailing underscore here.
            multiStepValidationFormIdentity.Name = captureSolutionIdentity.Name + "_" + Strings.GetString(StringName.CaptureSolutionValidatationFormNameSuffix);
            FormIdentity multiStepValidationForm = GetSolutionForm(multiStepValidationFormIdentity);
            if (multiStepValidationForm != null)
                formIdentityCollection.Add(multiStepValidationForm);

            FormIdentity rescanFormIdentity = new FormIdentity();
            rescanFormIdentity.Version = 0;
            rescanFormIdentity.Name = GenerateFormName(captureSolutionIdentity.Name, Strings.GetString(StringName.CaptureSolutionRescanFormNameSuffix), false);
            FormIdentity rescanForm = GetSolutionForm(rescanFormIdentity);
            if (rescanForm != null)
                formIdentityCollection.Add(rescanForm);

            FormIdentity reviewFormIdentity = new FormIdentity();
            reviewFormIdentity.Version = 0;
            reviewFormIdentity.Name = GenerateFormName(captureSolutionIdentity.Name, Strings.GetString(StringName.CaptureSolutionReviewFormNameSuffix), false);
            FormIdentity reviewForm = GetSolutionForm(reviewFormIdentity);
            if (reviewForm != null)
                formIdentityCollection.Add(reviewForm);

            FormIdentity batchSummaryFormIdentity = new FormIdentity();
            batchSummaryFormIdentity.Version = 0;
            batchSummaryFormIdentity.Name = GenerateFormName(captureSolutionIdentity.Name, Strings.GetString(StringName.CaptureSolutionBatchSummaryFormNameSuffix), false);
            FormIdentity batchSummaryForm = GetSolutionForm(batchSummaryFormIdentity);
            if (batchSummaryForm != null)
                formIdentityCollection.Add(batchSummaryForm);

            FormIdentity documentReviewFormIdentity = new FormIdentity();
            documentReviewFormIdentity.Version = 0;
            documentReviewFormIdentity.Name = GenerateFormName(captureSolutionIdentity.Name, Strings.GetString(StringName.CaptureSolutionDocumentReviewFormNameSuffix), false);
            FormIdentity documentReviewForm = GetSolutionForm(documentReviewFormIdentity);
            if (documentReviewForm != null)
                formIdentityCollection.Add(documentReviewForm);

            return formIdentityCollection;
        }

        /// <summary>
        /// Joins name and form type with "_" and can append ".form". For example, ("Invoices",
        /// "Review", true) gives "Invoices_Review.form", ("Invoices", "", false) gives "Invoices",
        /// and a null form type counts as empty.
        /// </summary>
        private string GenerateFormName(string name, string formType, bool appendExtension)
        {
            string fullName = name;
            if (!string.IsNullOrEmpty(formType))
            {
                fullName = fullName + "_" + formType;
            }
            if (appendExtension)
            {
                fullName = fullName + ".form";
            }
            return fullName;
        }

        /// <summary>
        /// Throws when the name of a new solution is already taken: by another solution (through
        /// the reader's exception), by a process map, or by any of the solution's generated form
        /// names.
        /// </summary>
        private void CheckIfArtefactsExistWithSolutionName(CaptureSolutionIdentity captureSolutionIdentity)
        {
            var formIdentityCollection = new FormIdentityCollection();

            // Check if solution with the same name exists
            CaptureSolutionReader captureSolutionReader = new CaptureSolutionReader();
            CaptureSolution captureSolution = new CaptureSolution();
            captureSolution.Id = captureSolutionIdentity.Id;
            captureSolution.Name = captureSolutionIdentity.Name;
            // Throws when another capture solution already has this name, so the process and form
            // checks below are not reached in that case.
            captureSolutionReader.CheckIsNameInUseForAnotherCaptureSolution(captureSolution);

            // Check if process with the same name exists
            ProcessReader processReader = new ProcessReader();
            ProcessIdentity processIdentity = new ProcessIdentity();
            processIdentity.Name = captureSolutionIdentity.Name;
            processIdentity.Id = BinaryConverter.GenerateGuid(); // Use arbitraty id that doesn't exist, since we can't the one for this capture solution since it's new
            // Form names are looked up only when no process map has the name, since either kind of
            // clash raises the same error.
            bool processMapExists = processReader.ProcessMapNameExists(processIdentity); // This function has to be used because GetProcessIdentity will throw an error if there is no process 

            // Check forms with the form names binded to the solution exists
            if (!processMapExists)
            {
                formIdentityCollection = GetNamesOfAllSolutionForms(captureSolutionIdentity);
            }

            // One error code covers both kinds of clash, so the caller cannot tell a process name
            // from a form name.
            if (processMapExists || formIdentityCollection.Count > 0)
            {
                throw ExceptionHandler.CreateUserException((int)UserError.ArtefactsBindedToSolutionNameAlreadyExists);
            }
        }

        /// <summary>
        /// Returns null when the form does not exist; other user errors propagate to the caller.
        /// </summary>
        private FormIdentity GetSolutionForm(FormIdentity formName)
        {
            FormIdentity form = null;
            try
            {
                var formReader = new FormReader();
                form = formReader.GetFormIdentity(formName);
            }
            catch (UserException e)
            {
                if (e.ErrorCode != UserError.FormNotFound)
                    throw;
            }
            return form;
        }

        /// <summary>
        /// Determines whether the forms of a Capture Solution have to be generated again
        /// </summary>
        /// <param name="captureSolution">The current Capture Solution</param>
        /// <param name="lastPublishedVersion">The last published version of the Capture Solution</param>
        /// <returns>True if the access settings have changed</returns>
        public bool NeedToGenerateForms(CaptureSolution captureSolution, CaptureSolution lastPublishedVersion)
        {
            // Forms need regenerating exactly when hasAccessChanged reports a difference in
            // maintenance tokens or functional access resources.
            return hasAccessChanged(captureSolution, lastPublishedVersion);
        }

        /// <summary>
        /// Creates a stream holding the field data of a single document
        /// </summary>
        /// <param name="sessionId">GUID session identifier</param>
        /// <param name="document">The document to export</param>
        /// <param name="exportFieldDataFormat">The format of the field data</param>
        /// <param name="jobId">The job identifier</param>
        /// <returns>The stream with the field data</returns>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "This is ok")]
        public Stream CreateDocumentDataForExport(string sessionId, Document document, ExportCaptureFieldDataFormat exportFieldDataFormat, string jobId)
        {
            // sessionId must be non-empty even though it is only used for the JSON format.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("document", document);

            Logger.LogMessage("CreateDocumentDataForExport() : Creating a stream to be stored in customer asset database table", LogCategory.Information);
            // The document's type must be set, since its Identity is read directly.
            string documentTypeName = document.DocumentType.Identity.Name;
            string fileName = string.Empty;
            string contentOfFile = string.Empty;

            //Assign default document type name if the actual document type is null
            if (string.IsNullOrEmpty(documentTypeName))
                documentTypeName = "Default Document Type";

            // Both JSON formats produce one JSON array holding this single document; CSV produces
            // a header and one row; any other format leaves the content empty, so the stream
            // returned is empty.
            if ((exportFieldDataFormat == ExportCaptureFieldDataFormat.JSON) || (exportFieldDataFormat == ExportCaptureFieldDataFormat.JSONWithCoordinates))
            {
                // GetJSONFileName's result is reused as the file name base, so the lookup inside
                // GenerateJSONFieldData matches this document.
                documentTypeName = GetJSONFileName(exportFieldDataFormat, documentTypeName, document.Id, jobId);
                fileName = documentTypeName + ".json";
                Logger.LogMessage("CreateDocumentDataForExport() : Processing a new document type. Type name : " + documentTypeName, LogCategory.Information);
                var documents = new DocumentCollection { document };
                // Wrapping the document in a one-item collection lets the multi-document JSON
                // builder be reused; the file name filter then matches only this document.
                GenerateJSONFieldData(sessionId, documents, exportFieldDataFormat, jobId, document.Id, fileName, ref contentOfFile);
                Logger.LogMessage("CreateDocumentDataForExport() : Writing the document type's json to the stream.", LogCategory.Information);
            }
            else if (exportFieldDataFormat == ExportCaptureFieldDataFormat.CSV)
            {
                Logger.LogMessage("CreateDocumentDataForExport() : Processing a new document type. Type name : " + documentTypeName, LogCategory.Information);
                // The header row is "DocumentId" followed by each field name in field order.
                contentOfFile = "DocumentId";

                foreach (RuntimeFieldData runtimeFieldData in document.Fields)
                {
                    contentOfFile += ',';
                    contentOfFile += runtimeFieldData.Name;
                }
                contentOfFile += "\r\n";

                Logger.LogMessage("CreateDocumentDataForExport() : Processing a document with the same document type. Document Id : " + document.Id, LogCategory.Information);
                contentOfFile += document.Id;
                foreach (RuntimeFieldData runtimeFieldData in document.Fields)
                {
                    contentOfFile += ',';
                    // Table fields and null or empty values leave an empty cell, but the comma is
                    // still written so columns stay aligned. For fields Name="A", Amount=null and
                    // a table Items, the row is "D1,A,,".
                    if ((runtimeFieldData.Value != null) && (runtimeFieldData.FieldType != (int)Core.Model.Enumerations.CaptureFieldType.Table))
                    {
                        string data = runtimeFieldData.Value.ToString();
                        if (!string.IsNullOrEmpty(data))
                        {
                            // Values pass through StringHelper.FormatValueForCSV before being
                            // added; field names in the header do not.
                            contentOfFile += StringHelper.FormatValueForCSV(data);
                        }
                    }
                }
                contentOfFile += "\r\n";
                Logger.LogMessage("CreateDocumentDataForExport() : Writing the document type's csv to the stream.", LogCategory.Information);
            }

            var documentStream = new MemoryStream();
            // The writer is flushed but not disposed, because disposing a StreamWriter also closes
            // the MemoryStream it wraps.
            var streamWriter = new StreamWriter(documentStream);
            streamWriter.Write(contentOfFile);
            streamWriter.Flush();
            // Rewound so the caller reads from the start; the caller owns the stream.
            documentStream.Position = 0;

            return documentStream;
        }

        /// <summary>
        /// Differing counts report a change at once; with equal counts, each last-published token
        /// must find a current token with the same access type, permission type and resource id,
        /// and each functional resource a current resource with the same id. For example, 2 tokens
        /// before and 3 now returns true without comparing entries.
        /// </summary>
        private bool hasAccessChanged(CaptureSolution captureSolution, CaptureSolution lastPublishedVersion)
        {
            if ((lastPublishedVersion.MaintenanceAccessTokens.Count != captureSolution.MaintenanceAccessTokens.Count) || (lastPublishedVersion.FunctionalAccessResources.Count != captureSolution.FunctionalAccessResources.Count))
            {
                return true;
            }
            else
            {
                foreach (ResourceAccess resourceAccess in lastPublishedVersion.MaintenanceAccessTokens)
                {
                    if (captureSolution.MaintenanceAccessTokens.Find(token => (token.AccessType == resourceAccess.AccessType) && (token.PermissionType == resourceAccess.PermissionType) && (token.ResourceIdentity.Id == resourceAccess.ResourceIdentity.Id)) == null)
                        return true;
                }
                foreach (ResourceIdentity resourceIdentity in lastPublishedVersion.FunctionalAccessResources)
                {
                    if (captureSolution.FunctionalAccessResources.Find(resource => (resource.Id == resourceIdentity.Id)) == null)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when exactly one of the two workflows is null or when both exist with
        /// different ids; two nulls, or equal ids, mean no change.
        /// </summary>
        private bool UserOperationProcessChanged(ProcessIdentity lastPublishedUserOperationWorkflow, ProcessIdentity currentUserOperationWorkflow)
        {
            bool processChanged = false;
            if ((lastPublishedUserOperationWorkflow != null && currentUserOperationWorkflow == null)
            || (lastPublishedUserOperationWorkflow == null && currentUserOperationWorkflow != null))
            {
                processChanged = true;
            }
            else if ((lastPublishedUserOperationWorkflow != null && currentUserOperationWorkflow != null) && (lastPublishedUserOperationWorkflow.Id != currentUserOperationWorkflow.Id))
            {
                processChanged = true;
            }
            return processChanged;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Need confirmation and remove if not required")]
        private Process CreateCaptureProcess(CategoryIdentity workingCategory, CaptureSolution captureSolution, ResourceIdentity resourceIdentity, Variable initializationVariable, Variable fieldDataFormatVariable)
        {
            //Put default values in place then replace with new stuff
            Process process = new Process();
            // Must come first; everything set afterwards replaces the defaults.
            process.SetDefaults();

            // The category goes on both the data and the summary so both views of the process
            // agree.
            process.Data.Category = workingCategory;
            process.ProcessSummary.Category = workingCategory;
            process.Data.Identity.Name = captureSolution.Name;
            process.ProcessIdentity.Name = captureSolution.Name;
            process.Data.Author = resourceIdentity;

            process.Data.RecordHistory = true;
            process.Data.ArchiveFinishedJobs = true;
            process.Data.Priority = 1;
            process.Data.Settings.ShowSpecificOutputVariables = true;
            process.Data.Layout = LayoutType.Auto;
            process.Data.LayoutDirection = LayoutDirectionType.BottomToTop;

            var assetVariable = CreateAssetVariable();

            // Replaces any default variable collection; the blob URL and scanned variables are
            // added after this so they end up in the new collection.
            process.Variables = new VariableCollection();
            process.Variables.Add(initializationVariable);
            process.Variables.Add(fieldDataFormatVariable);
            process.Variables.Add(assetVariable);
            process.Variables.Add(CreateJobIdSystemVariable());
            // Adds the blob URL variable only for blob storage export.
            AddBlobUrlVariableForCaptureSolution(captureSolution, process);
            AddScannedVariableForCaptureSolution(process);

            // The mode's initialization variable is both an initialization and an input variable,
            // like the scanned-event variable added just above.
            process.Data.InitializationVariables.Add(initializationVariable.Identity);
            process.Data.InputVariables.Add(initializationVariable.Identity);

            process.Data.CaptureEnabled = true;
            process.Data.IsCaptureProcess = true;

            // Create events
            process.Data.Events = new ProcessEventCollection();
            ProcessEvent scanEvent = new ProcessEvent();
            scanEvent.Description = Strings.GetString(StringName.ScannedEventDescription);
            scanEvent.Scope = 0;
            scanEvent.Name = "SCANNED";
            process.Data.Events.Add(scanEvent);

            // Add default pool for this new process
            process.AddDefaultPrimaryPool(process.Data.Identity.Name);
            return process;
        }

        private void AddBlobUrlVariableForCaptureSolution(CaptureSolution captureSolution, Process process)
        {
            // Other export channels leave the process without a blob URL variable.
            if (captureSolution.ExportChannelType == ExportChannelType.ExportBlobStorage)
            {
                // Add the Blob Url variable
                CaptureSolutionWriter captureSolutionWriter = new CaptureSolutionWriter();
                process.Variables.Add(captureSolutionWriter.CreateBlobURLVariable());
            }
        }

        private void AddScannedVariableForCaptureSolution(Process process)
        {
            // Create scanned variable
            Variable scannedEventUsedVariable = CreateScannedEventUsedVariable();
            // The variable, and its entries in InitializationVariables and InputVariables, are
            // added without checking for an existing one, so callers check first.
            process.Variables.Add(scannedEventUsedVariable);

            // Add variable to initialization and input variables
            process.Data.InitializationVariables.Add(scannedEventUsedVariable.Identity);
            process.Data.InputVariables.Add(scannedEventUsedVariable.Identity);
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Need confirmation and remove if not required")]
        private Variable CreateFolderVariable()
        {
            Variable folderVariable = new Variable();
            folderVariable.Identity.Name = "Folder";
            folderVariable.Identity.DisplayName = "Folder";
            folderVariable.Identity.Id = "Folder".ToUpperInvariant();
            folderVariable.VariableType = VariableType.XmlDocument;
            folderVariable.Value = Strings.GetString(StringName.TestFolderBody, "0BA56967F1FC42EC89758D4674149019");
            folderVariable.Dynamic = false;
            folderVariable.UseInSkin = false;
            folderVariable.Entity = new EntityRef();
            folderVariable.Entity.ID = "4FEE4E069417475DAC5D2C2E5C95CA49";
            folderVariable.Entity.Name = Strings.GetString(StringName.Processes);
            return folderVariable;
        }

        /// <summary>
        /// Builds the Document-mode initialization variable with id "DOCUMENT" and type
        /// XmlDocAttribute; its value comes from the TestDocumentBody template, filled with a
        /// document type id and name.
        /// </summary>
        private Variable CreateDocumentVariable(CaptureSolution captureSolution)
        {
            Variable folderVariable = new Variable();
            folderVariable.Identity.Name = "Document";
            folderVariable.Identity.DisplayName = "Document";
            folderVariable.Identity.Id = "Document".ToUpperInvariant();
            folderVariable.VariableType = VariableType.XmlDocAttribute;
            string captureDocumentTypeName = Strings.GetString(StringName.Header); // As seen in the capture client which appends an Identity attribute to each xml element
            string captureDocumentTypeId = "298D0A0CFE2342A4BB66E240E9E2967D";
            // Only a solution with exactly one document type, flagged as the default one, supplies
            // its own id and name; with zero, two or more types, or a single non-default type, the
            // fixed id and localized header name are used.
            if ((captureSolution.DocumentTypes.Count == 1) && captureSolution.DocumentTypes[0].IsDefaultDocumentType)
            {
                captureDocumentTypeName = captureSolution.DocumentTypes[0].Name;
                captureDocumentTypeId = captureSolution.DocumentTypes[0].Id;
            }
            folderVariable.Value = Strings.GetString(StringName.TestDocumentBody, captureDocumentTypeId, captureDocumentTypeName);
            folderVariable.Dynamic = false;
            folderVariable.UseInSkin = false;
            folderVariable.Entity = new EntityRef();
            folderVariable.Entity.ID = "4FEE4E069417475DAC5D2C2E5C95CA49";
            folderVariable.Entity.Name = Strings.GetString(StringName.Processes);
            return folderVariable;
        }

        /// <summary>
        /// The value is the enum cast to short, which ExportCaptureDocuments later reads back with
        /// Convert.ToInt16 from the "EXPORTFIELDDATAFORMAT" job variable.
        /// </summary>
        private Variable CreateFieldDataFormatVariable(ExportCaptureFieldDataFormat exportCaptureFieldDataFormat)
        {
            Variable folderVariable = new Variable();
            folderVariable.Identity.Name = "ExportFieldDataFormat";
            folderVariable.Identity.DisplayName = "ExportFieldDataFormat";
            folderVariable.Identity.Id = "ExportFieldDataFormat".ToUpperInvariant();
            folderVariable.VariableType = VariableType.Short;
            folderVariable.Value = (short)exportCaptureFieldDataFormat;
            folderVariable.Dynamic = false;
            folderVariable.UseInSkin = false;
            folderVariable.Entity = new EntityRef();
            folderVariable.Entity.ID = "4FEE4E069417475DAC5D2C2E5C95CA49";
            folderVariable.Entity.Name = Strings.GetString(StringName.Processes);
            return folderVariable;
        }

        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        internal MemoryStream CreateDataForExportZip(string sessionId, DocumentCollection documents, MemoryStream streamData)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("documents", documents);
            ArgumentValidator.ValidateForNotNull("streamData", streamData);
            var packageHelper = new PackageHelper();
            // All field-data files go under the "FieldData" package name, separate from the
            // "Documents" package used for document files.
            string packageName = "FieldData";
            var typesAlreadySeen = new StringCollection();
            Logger.LogMessage("CreateDataForExportZip() : Creating a capture zip stream to be stored in customer asset database table", LogCategory.Information);
            foreach (Document document in documents)
            {
                Logger.LogMessage("CreateDataForExportZip() : Processing another document from the folder. Document Id : " + document.Id, LogCategory.Information);
                string documentTypeName = document.DocumentType.Identity.Name;

                //Assign default document type name if the actual document type is null
                if (string.IsNullOrEmpty(documentTypeName))
                    documentTypeName = "Default Document Type";

                string fileName = documentTypeName + ".csv";
                // A type already written is skipped, so each CSV file is added once even though
                // the inner loop visits every document.
                if (typesAlreadySeen.Find(x => x == fileName) == null)
                {
                    Logger.LogMessage("CreateDataForExportZip() : Processing a new document type. Type name : " + documentTypeName, LogCategory.Information);
                    string contentOfFile = string.Empty;
                    contentOfFile = "DocumentId";

                    foreach (RuntimeFieldData runtimeFieldData in document.Fields)
                    {
                        contentOfFile += ',';
                        contentOfFile += runtimeFieldData.Name;
                    }
                    contentOfFile += "\r\n";

                    // Each row uses that document's own fields in its own order, so a document
                    // whose fields differ from the header's document does not line up with those
                    // columns.
                    foreach (Document documentToCheck in documents)
                    {
                        //Check to see if the document type has changed
                        string documentToCheckTypeName = documentToCheck.DocumentType.Identity.Name;

                        //Assign default document type name if the actual document type is null
                        if (string.IsNullOrEmpty(documentToCheckTypeName))
                            documentToCheckTypeName = "Default Document Type";

                        if ((documentToCheckTypeName + ".csv") == fileName)
                        {
                            /*Generate CSV file content for this document*/
                            Logger.LogMessage("CreateDataForExportZip() : Processing a document with the same document type. Document Id : " + document.Id, LogCategory.Information);
                            contentOfFile += documentToCheck.Id;
                            foreach (RuntimeFieldData runtimeFieldData in documentToCheck.Fields)
                            {
                                contentOfFile += ',';
                                if ((runtimeFieldData.Value != null) && (runtimeFieldData.FieldType != (int)Core.Model.Enumerations.CaptureFieldType.Table))
                                {
                                    string data = runtimeFieldData.Value.ToString();
                                    if (!string.IsNullOrEmpty(data))
                                    {
                                        contentOfFile += StringHelper.FormatValueForCSV(data);
                                    }
                                }
                            }
                            contentOfFile += "\r\n";
                        }
                    }
                    typesAlreadySeen.Add(fileName);
                    Logger.LogMessage("CreateDataForExportZip() : Writing the document type's csv to the zip stream.", LogCategory.Information);
                    // The file name, CSV text and target stream are handed to PackageHelper, which
                    // writes the entry into streamData.
                    packageHelper.CopyStream(packageHelper.CreatePackageStreamFromString(fileName, contentOfFile, streamData, packageName), streamData);
                }
            }

            return streamData;
        }

        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        internal MemoryStream CreateDataForExportZip2(string sessionId, DocumentCollection documents, MemoryStream streamData, ExportCaptureFieldDataFormat exportFieldDataFormat, string jobId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("documents", documents);
            ArgumentValidator.ValidateForNotNull("streamData", streamData);

            var packageHelper = new PackageHelper();
            string packageName = "FieldData";
            var typesAlreadySeen = new StringCollection();
            Logger.LogMessage("CreateDataForExportZip2() : Creating a capture zip stream to be stored in customer asset database table", LogCategory.Information);
            foreach (Document document in documents)
            {
                Logger.LogMessage("CreateDataForExportZip2() : Processing another document from the folder. Document Id : " + document.Id, LogCategory.Information);
                string documentTypeName = document.DocumentType.Identity.Name;
                string fileName = string.Empty;
                string contentOfFile = string.Empty;

                //Assign default document type name if the actual document type is null
                if (string.IsNullOrEmpty(documentTypeName))
                    documentTypeName = "Default Document Type";

                if ((exportFieldDataFormat == ExportCaptureFieldDataFormat.JSON) || (exportFieldDataFormat == ExportCaptureFieldDataFormat.JSONWithCoordinates))
                {
                    // With JSONWithCoordinates, type "Invoice" and document "D1" give
                    // "Invoice_D1.json", one file per document. With JSON and job "J7" every
                    // document maps to "J7.json", so one file holds them all. With JSON and no job
                    // id there is one file per type.
                    documentTypeName = GetJSONFileName(exportFieldDataFormat, documentTypeName, document.Id, jobId);
                    fileName = documentTypeName + ".json";
                    // A name already written is skipped, and its content stays empty, so nothing
                    // is added for it below.
                    if (typesAlreadySeen.Find(x => x == fileName) == null)
                    {
                        Logger.LogMessage("CreateDataForExportZip2() : Processing a new document type. Type name : " + documentTypeName, LogCategory.Information);
                        // The builder scans the whole collection for documents whose derived name
                        // equals fileName, so one call produces the complete file.
                        GenerateJSONFieldData(sessionId, documents, exportFieldDataFormat, jobId, document.Id, fileName, ref contentOfFile);
                        typesAlreadySeen.Add(fileName);
                        Logger.LogMessage("CreateDataForExportZip2() : Writing the document type's json to the zip stream.", LogCategory.Information);
                    }
                }
                else if (exportFieldDataFormat == ExportCaptureFieldDataFormat.CSV)
                {
                    // CSV behaves as in CreateDataForExportZip: one file per type, with the header
                    // from the first document of that type.
                    fileName = documentTypeName + ".csv";
                    if (typesAlreadySeen.Find(x => x == fileName) == null)
                    {
                        Logger.LogMessage("CreateDataForExportZip2() : Processing a new document type. Type name : " + documentTypeName, LogCategory.Information);
                        contentOfFile = "DocumentId";

                        foreach (RuntimeFieldData runtimeFieldData in document.Fields)
                        {
                            contentOfFile += ',';
                            contentOfFile += runtimeFieldData.Name;
                        }
                        contentOfFile += "\r\n";

                        foreach (Document documentToCheck in documents)
                        {
                            //Check to see if the document type has changed
                            string documentToCheckTypeName = documentToCheck.DocumentType.Identity.Name;

                            //Assign default document type name if the actual document type is null
                            if (string.IsNullOrEmpty(documentToCheckTypeName))
                                documentToCheckTypeName = "Default Document Type";

                            if ((documentToCheckTypeName + ".csv") == fileName)
                            {
                                /*Generate CSV file content for this document*/
                                Logger.LogMessage("CreateDataForExportZip2() : Processing a document with the same document type. Document Id : " + document.Id, LogCategory.Information);
                                contentOfFile = contentOfFile + documentToCheck.Id;
                                foreach (RuntimeFieldData runtimeFieldData in documentToCheck.Fields)
                                {
                                    contentOfFile += ',';
                                    if ((runtimeFieldData.Value != null) && (runtimeFieldData.FieldType != (int)Core.Model.Enumerations.CaptureFieldType.Table))
                                    {
                                        string data = runtimeFieldData.Value.ToString();
                                        if (!string.IsNullOrEmpty(data))
                                        {
                                            contentOfFile += StringHelper.FormatValueForCSV(data);
                                        }
                                    }
                                }
                                contentOfFile += "\r\n";
                            }
                        }
                        typesAlreadySeen.Add(fileName);
                        Logger.LogMessage("CreateDataForExportZip2() : Writing the document type's csv to the zip stream.", LogCategory.Information);
                    }
                }
                // Only a newly produced file is written; for repeated names and for unsupported
                // formats the content is empty and nothing is added.
                if (!string.IsNullOrEmpty(contentOfFile))
                    packageHelper.CopyStream(packageHelper.CreatePackageStreamFromString(fileName, contentOfFile, streamData, packageName), streamData);
            }

            return streamData;
        }

        /// <summary>
        /// Adds each document's files to the "Documents" package of the zip. By default only the
        /// original file is written; with exportBothSourceAndPages, the source, pages and page
        /// images are written whenever their streams exist.
        /// </summary>
        internal MemoryStream CreateDocumentsForExportZip(string sessionId, DocumentCollection documents, MemoryStream streamData, bool exportBothSourceAndPages = false)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("documents", documents);
            ArgumentValidator.ValidateForNotNull("streamData", streamData);

            var documentService = new CaptureDocumentService();
            ReportingData reportingData = new ReportingData();
            var packageHelper = new PackageHelper();
            string packageName = "Documents";

            var documentFileOptions = new DocumentFileOptions { FileType = string.Empty }; // To get the original document file in the orignial format
            foreach (Document document in documents)
            {
                // The base entry name is the document id plus the default extension for
                // CalculatedMimeType; in the both-files path the source stream uses this name.
                string documentFileName = document.Id + CaptureDocumentProcessor.GetDefaultExtension(document.CalculatedMimeType);
                if (!exportBothSourceAndPages)
                {
                    // Empty FileType asks for the original file, so this entry holds the document
                    // as it was stored.
                    Stream documentStream = documentService.GetDocumentFile(sessionId, reportingData, document.Id, documentFileOptions);

                    packageHelper.CopyStream(packageHelper.CreatePackageStreamFromStream(documentFileName, documentStream, streamData, packageName), streamData);
                }
                else // export both
                {
                    // Returns separate source, pages and images streams; each may be null and is
                    // then skipped.
                    var documentStreams = new CaptureDocumentProcessor().GetDocumentSourceAndPages(sessionId, document);

                    // Export source
                    if (documentStreams.SourceStream != null)
                    {
                        packageHelper.CopyStream(packageHelper.CreatePackageStreamFromStream(documentFileName, documentStreams.SourceStream, streamData, packageName), streamData);
                    }

                    // Export pages
                    if (documentStreams.PagesStream != null)
                    {
                        // The extension comes from MimeType, and "_source" is added when
                        // CalculatedMimeType equals MimeType, because both names would otherwise
                        // be identical. For document "D1" with equal types whose extension is X,
                        // the entries are "D1X" and "D1_sourceX".
                        string pagesFileName = document.Id + ((document.CalculatedMimeType == document.MimeType) ? "_source" : "") +
                            CaptureDocumentProcessor.GetDefaultExtension(document.MimeType);
                        packageHelper.CopyStream(packageHelper.CreatePackageStreamFromStream(pagesFileName, documentStreams.PagesStream, streamData, packageName), streamData);
                    }

                    // Export Images
                    if (documentStreams.ImagesStream != null && document.Pages.Count > 0)
                    {
                        // The image entry needs at least one page, since its extension comes from
                        // the first page's MimeType; "_pages" is added when that type equals the
                        // document's MimeType, keeping the name apart from the pages entry.
                        string imagesFileName = document.Id + ((document.Pages[0].MimeType == document.MimeType) ? "_pages" : "") +
                            CaptureDocumentProcessor.GetDefaultExtension(document.Pages[0].MimeType);
                        packageHelper.CopyStream(packageHelper.CreatePackageStreamFromStream(imagesFileName, documentStreams.ImagesStream, streamData, packageName), streamData);
                    }
                }
            }
            return streamData;
        }

        /// <summary>
        /// Stores the zip bytes as a new asset named after its own new id, in the caller's working
        /// category, and returns the identity fields the caller needs.
        /// </summary>
        private AssetIdentity AddExportZipAsset(MemoryStream streamData, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("streamData", streamData);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            // The resource id is needed to find the working category below.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
            // Create the output
            AssetIdentity assetIdentity = new AssetIdentity();

            var resourceReader = new ResourceReader();
            var assetWriter = new AssetWriter();

            Asset asset = new Asset();
            asset.Identity.Id = BinaryConverter.GenerateGuid();
            asset.Identity.Name = asset.Identity.Id;
            //Set the type to text so DS can know what to do with it
            asset.Identity.AssetType = AssetType.Txt;
            // DateTime.Now records local server time, not UTC.
            asset.LastModifiedDate = System.DateTime.Now;
            asset.Category = resourceReader.GetWorkingCategory(resourceIdentity);

            // ToArray copies the whole buffer whatever the current Position, so the stream can be
            // disposed afterwards.
            asset.AssetData = streamData.ToArray();

            // The asset identity is copied from the asset only after AddAsset succeeds; a failure
            // there means no identity is returned.
            assetWriter.AddAsset(asset, false);
            assetIdentity.Id = asset.Identity.Id;
            assetIdentity.Name = asset.Identity.Name;
            assetIdentity.AssetType = asset.Identity.AssetType;

            return assetIdentity;
        }

        /// <summary>
        /// Builds the "ASSETID" variable of type Asset with an empty value, which every generated
        /// capture process gets.
        /// </summary>
        private Model.Variables.Variable CreateAssetVariable()
        {
            EntityRef entityRef = new EntityRef();
            entityRef.ID = "4FEE4E069417475DAC5D2C2E5C95CA49";
            entityRef.Name = Strings.GetString(StringName.Processes);

            Model.Variables.Variable variable = new Model.Variables.Variable
            {
                Identity = { Name = "AssetId", DisplayName = "AssetId", Id = "AssetId".ToUpperInvariant() },
                VariableType = VariableType.Asset,
                Value = string.Empty,
                Dynamic = false,
                UseInSkin = false,
                Entity = entityRef
            };

            return variable;
        }

        /// <summary>
        /// Builds the "AWF_JOBID" variable with display name "JOBID", type Small and its own name
        /// as value. Unlike the other builders it sets no Entity, Dynamic or UseInSkin.
        /// </summary>
        private Model.Variables.Variable CreateJobIdSystemVariable()
        {
            Model.Variables.Variable variable = new Model.Variables.Variable
            {
                Identity = { Name = "AWF_JOBID", DisplayName = "JOBID", Id = "AWF_JOBID".ToUpperInvariant() },
                VariableType = VariableType.Small,
                Value = "AWF_JOBID"
            };

            return variable;
        }

        /// <summary>
        /// Builds the "SCANNED_EVENT_USED" Short variable starting at 0;
        /// AddScannedVariableForCaptureSolution also registers it as an initialization and input
        /// variable.
        /// </summary>
        private Model.Variables.Variable CreateScannedEventUsedVariable()
        {
            EntityRef entityRef = new EntityRef();
            entityRef.ID = "4FEE4E069417475DAC5D2C2E5C95CA49";
            entityRef.Name = Strings.GetString(StringName.Processes);

            Model.Variables.Variable variable = new Model.Variables.Variable
            {
                Identity = { Name = "Scanned Event Used", DisplayName = "Scanned Event Used", Id = "SCANNED_EVENT_USED".ToUpperInvariant() },
                VariableType = VariableType.Short,
                Value = 0,
                Dynamic = false,
                UseInSkin = false,
                Entity = entityRef
            };

            return variable;
        }

        /// <summary>
        /// Gets the artefacts, i.e. the capture process and the forms, associated to the latest version of a capture solution identified by its name
        /// </summary>
        /// <param name="sessionId">GUID session identifier</param>
        /// <param name="captureSolutionIdentity">Capture Solution identity</param>
        /// <param name="allVersions">If true, get all forms instead of just the latest version of the Capture Solution</param>
        /// <returns>The artefacts asociated</returns>
        public CaptureSolutionArtefacts GetAssociatedArtefacts(string sessionId, CaptureSolutionIdentity captureSolutionIdentity, bool allVersions)
        {
            CaptureSolutionArtefacts captureSolutionArtefacts = null;
            try
            {
                //Validate session
                SessionData sessionData = SessionValidator.Validate5(ref sessionId);

                //Call reader method
                var captureSolutionReader = new CaptureSolutionReader();
                // allVersions is passed through, so true returns forms from every version of the
                // solution.
                captureSolutionArtefacts = captureSolutionReader.GetAssociatedArtefacts(captureSolutionIdentity, allVersions);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return captureSolutionArtefacts;
        }

        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#", Justification = "ok")]
        public void GetFolderDataAsStream(string sessionId, string folderId, out MemoryStream streamData)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
            // Assigned before any work so the out value exists even if the folder read fails.
            streamData = new MemoryStream();
            ReportingData reportingData = new ReportingData();

            CaptureObject folder = new CaptureObject();
            folder.FolderId = folderId;
            var documentService = new CaptureDocumentService();
            // Only the folder's Documents are used; the folder itself is not added to the zip.
            var documents = documentService.GetFolder(sessionId, reportingData, folder).Documents;
            // Document files go in first and the CSV files after them; both steps write into the
            // same stream and return it.
            streamData = CreateDocumentsForExportZip(sessionId, documents, streamData);
            streamData = CreateDataForExportZip(sessionId, documents, streamData);

            // Rewound so the caller reads the zip from its start.
            streamData.Position = 0;
            streamData.Flush();
        }

        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#", Justification = "ok")]
        public void GetFolderDataAsStream2(string sessionId, ExportZipInput exportZipInput, out MemoryStream streamData)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("exportZipInput", exportZipInput);

            streamData = new MemoryStream();
            DocumentCollection documents;
            ReportingData reportingData = new ReportingData();
            CaptureObject capture = new CaptureObject();
            var documentService = new CaptureDocumentService();


            if (!string.IsNullOrEmpty(exportZipInput.FolderId))
            {
                capture.FolderId = exportZipInput.FolderId;
                // Every document in the folder is exported.
                documents = documentService.GetFolder(sessionId, reportingData, capture).Documents;
            }
            else
            {
                documents = new DocumentCollection();
                if (!string.IsNullOrEmpty(exportZipInput.DocumentId))
                {
                    capture.DocumentId = exportZipInput.DocumentId;
                    var document = documentService.GetDocument(sessionId, reportingData, capture);
                    // A single-document export still goes through the collection-based builders
                    // below, as a one-item collection.
                    documents.Add(document);
                }
                else
                    throw ExceptionHandler.CreateUserException((int)UserError.CaptureCreateExportZipParametersNotValid);
            }

            // ExportPagesAndSourceFile picks between the original file only and the source, pages
            // and images entries.
            streamData = CreateDocumentsForExportZip(sessionId, documents, streamData, exportZipInput.ExportPagesAndSourceFile);
            streamData = CreateDataForExportZip2(sessionId, documents, streamData, exportZipInput.ExportFieldDataFormat, exportZipInput.JobId);

            // Rewound so ExportCaptureDocuments and the asset builder read from the start.
            streamData.Position = 0;
            streamData.Flush();
        }

        /// <summary>
        /// Builds a JSON array holding every document whose derived file name equals fileName, and
        /// appends its text to fieldDataFile, which callers pass in empty. The returned collection
        /// holds only fileName; documentId is used only in the log message.
        /// </summary>
        private StringCollection GenerateJSONFieldData(string sessionId, DocumentCollection documents, ExportCaptureFieldDataFormat exportFieldDataFormat, string jobId, string documentId, string fileName, ref string fieldDataFile)
        {
            var typesAlreadySeen = new StringCollection();
            JArray jsonArray = new JArray();

            foreach (Document document in documents)
            {

                string documentTypeName = document.DocumentType.Identity.Name;

                //Assign default document type name if the actual document type is null
                if (string.IsNullOrEmpty(documentTypeName))
                    documentTypeName = "Default Document Type";

                // The same derivation as the callers uses, so the comparison below matches the
                // names they computed.
                documentTypeName = GetJSONFileName(exportFieldDataFormat, documentTypeName, document.Id, jobId);

                // BDT name and +".json" will be the title
                if (documentTypeName + ".json" == fileName)
                {
                    /*Generate JSON file content for this document*/
                    Logger.LogMessage("CreateDataForExportZip2() : Processing a document with the same document type. Document Id : " + documentId, LogCategory.Information);

                    JObject json = new JObject();
                    CaptureDocumentService captureDocumentService = new CaptureDocumentService();
                    FieldPropertiesCollection fieldPropertiesValues;


                    // DocumentTypeName holds document.Name, not the type name used for the file
                    // name.
                    json.Add("DocumentId", document.Id);
                    json.Add("DocumentTypeName", document.Name);

                    JArray jsonColumn = new JArray();

                    foreach (RuntimeFieldData runtimeFieldData in document.Fields)
                    {
                        JObject jsonField = new JObject();

                        // Non-table fields carry name, confidence and text, and a null value
                        // becomes an empty string.
                        if (runtimeFieldData.FieldType != (int)Core.Model.Enumerations.CaptureFieldType.Table)
                        {
                            string fieldData = runtimeFieldData.Value != null ? runtimeFieldData.Value.ToString() : string.Empty;
                            jsonField.Add("name", runtimeFieldData.Name);
                            jsonField.Add("confidence", runtimeFieldData.Confidence);
                            jsonField.Add("text", fieldData);
                        }
                        else
                        {
                            // Table fields carry name and confidence; TableData is added only when
                            // the table has rows, so an empty table has no TableData key.
                            jsonField.Add("name", runtimeFieldData.Name);
                            jsonField.Add("confidence", runtimeFieldData.Confidence);

                            if (runtimeFieldData.Table.Rows.Count > 0)
                            {
                                // Get the column header from the first row of our table - In the following style "Table_ColumnN"
                                ColumnMappingCollection tableColumns = runtimeFieldData.Table.ColumnMappings;
                                // Row numbers start at 1.
                                int rowCount = 1;

                                JArray jsonRow = new JArray();

                                foreach (var tableRow in runtimeFieldData.Table.Rows)
                                {
                                    JObject jsonFieldRow = new JObject();
                                    jsonFieldRow.Add("RowNumber", rowCount);

                                    
                                    //Coordinates property                                  
                                    JArray jsonFieldDataRowHeight = new JArray();
                                    // One coordinate object per rectangle, so a row spread over
                                    // several rectangles gets several entries.
                                    foreach (PageRectangle rowHeightRectangles in tableRow.PageRectangles)
                                    {
                                        JObject rowHeightCoordinates = new JObject
                                        {
                                            { "Left", rowHeightRectangles.Left },
                                            { "Top", rowHeightRectangles.Top },
                                            { "Width", rowHeightRectangles.Width },
                                            { "Height", rowHeightRectangles.Height }
                                        };
                                        jsonFieldDataRowHeight.Add(rowHeightCoordinates);
                                    }                                    
                                    jsonFieldRow.Add("coordinates", jsonFieldDataRowHeight);
                                    

                                    JArray jsonFieldRowArray = new JArray();

                                    int count = 0;

                                    foreach (RuntimeTableCell tableCell in tableRow.Cells)
                                    {
                                        JObject jsonColumnCellRun = new JObject();
                                        JObject jsonColumnCellVal = new JObject();

                                        // A cell's column name comes from ColumnMappings at the
                                        // cell's position, so each row is expected to have no more
                                        // cells than there are column mappings.
                                        string tableColumnName = tableColumns[count].Name;
                                        string tableCellValue = tableCell.Value != null ? tableCell.Value.ToString() : string.Empty;

                                        jsonColumnCellRun.Add("name", tableColumnName);
                                        jsonColumnCellRun.Add("confidence", tableCell.Confidence);
                                        jsonColumnCellRun.Add("text", tableCellValue);

                                        //Coordinates property
                                        JObject columnCoordinates = new JObject();
                                        columnCoordinates.Add("Left", tableCell.Left);
                                        columnCoordinates.Add("Top", tableCell.Top);
                                        columnCoordinates.Add("Width", tableCell.Width);
                                        columnCoordinates.Add("Height", tableCell.Height);
                                        jsonColumnCellRun.Add("coordinates", columnCoordinates);
                                        
                                        jsonFieldRowArray.Add(jsonColumnCellRun);
                                        count++;
                                    }
                                    jsonFieldRow.Add("Cells", jsonFieldRowArray);
                                    jsonRow.Add(jsonFieldRow);
                                    rowCount++;
                                }

                                jsonField.Add("TableData", jsonRow);
                            }
                        }

                        // For each non-table field, its coordinates are requested through one
                        // GetDocumentFieldPropertyValues call. This happens for both JSON formats,
                        // not only JSONWithCoordinates. TableColumn and TableRow of -1 address the
                        // field as a whole.
                        if (runtimeFieldData.FieldType != (int)Core.Model.Enumerations.CaptureFieldType.Table)
                        {
                            fieldPropertiesValues = captureDocumentService.GetDocumentFieldPropertyValues(sessionId, null, document.Id,
                                                                                     new FieldPropertiesIdentityCollection {
                                                                                         new FieldPropertiesIdentity
                                                                                         {
                                                                                             Identity = new RuntimeFieldIdentity { Id = runtimeFieldData.Id, TableColumn = -1, TableRow = -1},
                                                                                             SystemProperties = new FieldSystemPropertyIdentityCollection(){
                                                                                                                                    new FieldSystemPropertyIdentity{ Id = CaptureConfigurationConstants.FieldProperties["LEFT"]},
                                                                                                                                    new FieldSystemPropertyIdentity{ Id = CaptureConfigurationConstants.FieldProperties["TOP"]},
                                                                                                                                    new FieldSystemPropertyIdentity{ Id = CaptureConfigurationConstants.FieldProperties["WIDTH"]},
                                                                                                                                    new FieldSystemPropertyIdentity{ Id = CaptureConfigurationConstants.FieldProperties["HEIGHT"]}
                                                                                            }
                                                                                         } 
                                                                                     });

                            //Coordinates property
                            JObject fieldDataPositions = new JObject();
                            // The four values are read by position 0 to 3 as Left, Top, Width and
                            // Height, so the results must come back in the order requested; they
                            // are stored as strings, while word and cell coordinates are stored as
                            // numbers.
                            fieldDataPositions.Add("Left", fieldPropertiesValues[0].PropertyCollection[0].Value.ToString());
                            fieldDataPositions.Add("Top", fieldPropertiesValues[0].PropertyCollection[1].Value.ToString());
                            fieldDataPositions.Add("Width", fieldPropertiesValues[0].PropertyCollection[2].Value.ToString());
                            fieldDataPositions.Add("Height", fieldPropertiesValues[0].PropertyCollection[3].Value.ToString());
                            jsonField.Add("coordinates", fieldDataPositions);
                        }

                        jsonColumn.Add(jsonField);
                    }

                    json.Add("fields", jsonColumn);
                    // Tables are also exported at document level through ExportTableToJson, next
                    // to each field's TableData.
                    json.Add("tables", document.ExportTableToJson());

                    JArray jsonWordArray = new JArray();
                    foreach (Page documentPage in document.Pages)
                    {
                        // Pages without words are skipped; words from every page go into one
                        // array, each carrying its page index.
                        if (documentPage.Words != null)
                        {
                            foreach (Word word in documentPage.Words)
                            {
                                JObject jsonWordData = new JObject();
                                jsonWordData.Add("text", word.Text);
                                jsonWordData.Add("pageIndex", word.PageIndex);
                                jsonWordData.Add("confidence", word.Confidence);


                                //Coordinates property
                                JObject wordCoordinates = new JObject();
                                wordCoordinates.Add("Left", word.Left);
                                wordCoordinates.Add("Top", word.Top);
                                wordCoordinates.Add("Width", word.Width);
                                wordCoordinates.Add("Height", word.Height);
                                jsonWordData.Add("coordinates", wordCoordinates);

                                jsonWordArray.Add(jsonWordData);
                            }
                        }
                    }

                    json.Add("words", jsonWordArray);

                    jsonArray.Add(json);
                }
            }

            // Appended to any text already in fieldDataFile; JArray.ToString produces indented
            // JSON, and a filter that matches no document still yields "[]".
            fieldDataFile = fieldDataFile + jsonArray.ToString();
            typesAlreadySeen.Add(fileName);

            return typesAlreadySeen;
        }

        /// <summary>
        /// Decides the JSON file name base. JSONWithCoordinates gives "type_documentId", JSON gives
        /// the job id when one is set and the type name otherwise, and any other format gives an
        /// empty string. For example, JSON with job "J7" gives "J7" for every document.
        /// </summary>
        private string GetJSONFileName(ExportCaptureFieldDataFormat exportFieldDataFormat, string documentTypeName, string documentId, string jobId)
        {
            string fileName = string.Empty;
            if (exportFieldDataFormat == ExportCaptureFieldDataFormat.JSONWithCoordinates)
            {
                fileName = documentTypeName + "_" + documentId;
            }
            else if (exportFieldDataFormat == ExportCaptureFieldDataFormat.JSON)
            {
                if (!string.IsNullOrEmpty(jobId))
                {
                    fileName = jobId;
                }
                else
                {
                    // This condition will most appropriately occur when we validate the solution
                    fileName = documentTypeName;
                }
            }

            return fileName;
        }

        /// <summary>
        /// Method to get the Classification Test Results for given test documents
        /// </summary>
        /// <param name="sessionId">The GUID session identifier.</param>
        /// <param name="captureSolution">The CaptureSolution to be analyzed for Classification accuracy.</param>
        /// <param name="testDocuments">The test documents to be analyzed.</param>
        /// <returns>The ClassificationTestResultCollection instance.</returns>
        public ClassificationTestResultCollection TestClassification(string sessionId, CaptureSolution captureSolution, CaptureDocumentCollection testDocuments)
        {
            try
            {
                SessionValidator.ValidateSession(ref sessionId, false);

                TransformationServerCommunicator tsServerCommunicator = new TransformationServerCommunicator();
                // The session id is not forwarded; the solution and test documents go to the
                // server as given.
                return tsServerCommunicator.TestClassification(captureSolution, testDocuments);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Test through a document (trained capture project -> single document type extraction)
        /// </summary>
        /// <param name="sessionId">GUID session identifier</param>
        /// <param name="documentType">The DocumentType to be analyzed in Capture project.</param>
        /// <param name="testDocuments">The documents to be analyzed</param>
        /// <returns>The extraction test results</returns>
        public DocumentTrainAndExtractResultCollection TestExtraction(string sessionId, DocumentType documentType, CaptureDocumentCollection testDocuments)
        {
            try
            {
                SessionValidator.ValidateSession(ref sessionId, false);
                TransformationServerCommunicator tsServerCommunicator = new TransformationServerCommunicator();
                // Like TestClassification, only the document type and test documents are sent
                // after session validation.
                return tsServerCommunicator.TestExtraction(documentType, testDocuments);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Decrypts the Azure Blob Storage Import token and assigns the masked access key on the capture solution.
        /// </summary>
        /// <param name="solution">Capture solution.</param>
        private void HandleAzureBlobStorageImportSettings(ref CaptureSolution solution)
        {
            // Decrypt solution Azure blob storage import Access Key
            if (solution.AzureBlobStorageImportSettings != null && !string.IsNullOrEmpty(solution.AzureBlobStorageImportSettings.StorageAccountAccessKey))
            {
                // The solution id and GlobalSettings.SecurityKey are both passed to the
                // decryption, and only the masked result is put back on the solution.
                string accessKey = PasswordEncryption.DecryptPassword(solution.AzureBlobStorageImportSettings.StorageAccountAccessKey, solution.Id, GlobalSettings.SecurityKey);
                solution.AzureBlobStorageImportSettings.StorageAccountAccessKey = PasswordEncryption.MaskAccessKey(accessKey);
            }
        }

        /// <summary>
        /// Method to detect table in the documents
        /// </summary>
        /// <returns>DocumentTrainAndExtractResult- Collection of results received upon detecting the tables in the document</returns>
        public DocumentTrainAndExtractResult DetectTables(string sessionId, string documentId)
        {
            try
            {
                SessionValidator.ValidateSession(ref sessionId, false);
                TransformationServerCommunicator tsServerCommunicator = new TransformationServerCommunicator();
                // The session id is not forwarded; the server receives only the document id.
                return tsServerCommunicator.DetectTables(documentId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gathers the resources from the rescan, verification, document review and every
        /// validation sub-step, with AddUnique keeping one entry per resource; missing steps are
        /// skipped, so a solution without steps yields an empty collection.
        /// </summary>
        private ResourceIdentityCollection GetResourceIdsUsedInCaptureSolution(CaptureSolution solution)
        {
            var existingResource = new ResourceIdentityCollection();

            if (solution.RescanStep != null && solution.RescanStep.AssignedResources.Count > 0)
            {
                foreach (ResourceIdentity identity in solution.RescanStep.AssignedResources)
                {
                    existingResource.AddUnique(identity);
                }
            }

            if (solution.VerificationStep != null && solution.VerificationStep.AssignedResources.Count > 0)
            {
                foreach (ResourceIdentity identity in solution.VerificationStep.AssignedResources)
                {
                    existingResource.AddUnique(identity);
                }
            }

            if (solution.ValidationStep != null && solution.ValidationStep.Steps.Count > 0)
            {
                foreach (MultiStepValidation multiStepValidation in solution.ValidationStep.Steps)
                {
                    foreach (ResourceIdentity identity in multiStepValidation.AssignedResources)
                    {
                        existingResource.AddUnique(identity);
                    }
                }
            }

            if (solution.DocumentReviewStep != null && solution.DocumentReviewStep.AssignedResources.Count > 0)
            {
                foreach (ResourceIdentity identity in solution.DocumentReviewStep.AssignedResources)
                {
                    existingResource.AddUnique(identity);
                }
            }

            return existingResource;
        }

        /// <summary>
        /// Visits the same four step kinds as GetResourceIdsUsedInCaptureSolution, so every
        /// identity whose id was collected gets its name refreshed.
        /// </summary>
        private void UpdateResourceNamesUsedInCaptureSolution(CaptureSolution solution, ResourceIdentityCollection existingResources)
        {
            if (solution.RescanStep != null && solution.RescanStep.AssignedResources.Count > 0)
            {
                UpdateResourceName(existingResources, solution.RescanStep.AssignedResources);
            }

            if (solution.ValidationStep != null && solution.ValidationStep.Steps.Count > 0)
            {
                foreach (MultiStepValidation multiStepValidation in solution.ValidationStep.Steps)
                {
                    UpdateResourceName(existingResources, multiStepValidation.AssignedResources);
                }
            }

            if (solution.VerificationStep != null && solution.VerificationStep.AssignedResources.Count > 0)
            {
                UpdateResourceName(existingResources, solution.VerificationStep.AssignedResources);
            }

            if (solution.DocumentReviewStep != null && solution.DocumentReviewStep.AssignedResources.Count > 0)
            {
                UpdateResourceName(existingResources, solution.DocumentReviewStep.AssignedResources);
            }
        }

        /// <summary>
        /// Copies the name of the matching entry in existingResources onto each assigned resource,
        /// matched by id. Every assigned id is expected to be present in existingResources, because
        /// the match is used without a null check.
        /// </summary>
        private void UpdateResourceName(ResourceIdentityCollection existingResources, ResourceIdentityCollection assignedResources)
        {
            foreach (ResourceIdentity resource in assignedResources)
            {
                ResourceIdentity existingResource = existingResources.Find(item => item.Id == resource.Id);
                resource.Name = existingResource.Name;
            }
        }
    }
}
