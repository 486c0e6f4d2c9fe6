/*
 * Gathers what a quick classification editing session needs for one classification group and locks
 * the artefacts the session will change. Inside one required transaction it reads the group and
 * locks it for the caller. It then collects the group's document types, finds the base type named
 * by the project information and that type's direct children (the peers), and records whether the
 * group is in a capture solution and whether a benchmark set exists. For capture projects it also
 * checks execute access to the base type's document group and locks that group. Only after the
 * transaction completes, and only when peers exist, it creates a training folder and uploads
 * training documents, replacing the peer list with the one the upload returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Transactions;

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Core.Assets;
using DalsaTix.Core.Authentication;
using DalsaTix.Core.Capture;
using DalsaTix.Core.CaptureSolutions;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.QuickClassification;
using DalsaTix.Core.TransformationServer;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.QuickClassification
{
    /// <summary>
    ///  Provide Methods to get Quick Capture , such as Locking and Saving 
    /// </summary>
    public class QuickClassificationWriter
    {
        /// <summary>
        /// Get Quick Classification Information
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="resourceIdentity"></param>
        /// <param name="classificationGroupIdentity"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public QuickClassificationInfo GetQuickClassificationInfo(string sessionId, ResourceIdentity resourceIdentity,
            ClassificationGroupIdentity classificationGroupIdentity)
        {
            // Arguments are checked before the transaction opens, so a null identity fails without
            // touching the database; sessionId is not checked here.
            ArgumentValidator.ValidateForNotNull(nameof(resourceIdentity), resourceIdentity);
            ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("classificationGroupIdentity Id", classificationGroupIdentity.Id);

            // Return
            var info = new QuickClassificationInfo();

            // Required joins an ambient transaction if there is one, else starts one; any
            // exception inside this block disposes the scope without Complete, so the reads and
            // locks in it are not committed.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var captureRepository = new CaptureConfigurationReader();
                var classificationGroup = captureRepository.GetClassificationGroup(classificationGroupIdentity);

                // Lock
                var writer = new CaptureConfigurationWriter();
                // The lock is skipped only when the caller already holds it from a module other
                // than TcScript; a lock held by another resource, no lock at all, or the caller's
                // own TcScript lock all lead to a new LockClassificationGroup call.
                if (classificationGroup.LockedBy == null || classificationGroup.LockedBy.Id != resourceIdentity.Id
                    || classificationGroup.LockedByModule == TransConfModule.TcScript)
                    writer.LockClassificationGroup(resourceIdentity, classificationGroup.Identity);
                info.ClassificationGroupIdentity = classificationGroup.Identity;

                // Determine if Project is Broadcasted to QuickCapture
                var capturePackageRepository = new CaptureSolutionReader();
                // The flag is true when at least one capture solution identity comes back for this
                // group as a QuickClassification artefact.
                var captureSolutionIdentities = capturePackageRepository.IsArtefactInCaptureSolution
                    (Model.Enumerations.CaptureSolutionArtefactType.QuickClassification, classificationGroupIdentity.Id);
                info.IsAssociatedWithQuickCapture = captureSolutionIdentities.Count > 0;

                var documentTypes = captureRepository.GetDocumentTypes(classificationGroupIdentity);
                // AllDocumentTypes receives every document type of the group, each reduced to Id
                // and Name.
                info.AllDocumentTypes.AddRange(documentTypes.Select(ConvertToQuickClassification));

                var projectReader = new CaptureProjectReader();
                // The project is looked up with the classification group's own Id and Version.
                var projectInfo = projectReader.GetProjectInformation(new Model.Capture.Projects.ProjectIdentity
                { Id = classificationGroupIdentity.Id, Version = classificationGroupIdentity.Version },
                    resourceIdentity);

                // Hyphens are removed and the text is upper-cased with the invariant culture so it
                // can match the document type ids with the case-sensitive == below, e.g. "ab-cd"
                // becomes "ABCD".
                var baseId = projectInfo.QuickClassificationBaseDocTypeId.Replace("-", "").ToUpper(CultureInfo.InvariantCulture);

                var baseDocumentType = documentTypes.FirstOrDefault(dt => dt.Identity.Id == baseId);
                // When no document type of the group has the base id, a user exception for
                // inconsistent quick classification data ends the transaction uncommitted.
                if (baseDocumentType == null)
                    throw ExceptionHandler.CreateUserException((ErrorCode)QuickClassErrors.QuickClassificationInconsistent);
                info.BaseDocumentType = ConvertToQuickClassification(baseDocumentType);

                // Peers are the types whose parent id equals the base type's id; types with no
                // parent drop out through ?. and the peers are sorted by name, ignoring case in
                // the current culture.
                info.PeerDocumentTypes.AddRange(documentTypes.Where(dt => dt.ParentDocumentType?.Id == baseDocumentType.Identity.Id)
                    .OrderBy(dt => dt.Name, StringComparer.CurrentCultureIgnoreCase).Select(ConvertToQuickClassification));

                // Determine if a benchmark set exists for the classification group
                var assetReader = new AssetReader();
                // Benchmark set summaries are fetched for the resource, and HasBenchmarkSet is
                // true when one shares the classification group's Id.
                var compatibleProjects = assetReader.GetAssetSummaries(
                    new Model.Assets.AssetFilter
                    {
                        Category = new CategoryIdentity(),//not used in GetAssets
                        Resource = resourceIdentity, //audit user 
                        AssetType = AssetType.BenchmarkSet,
                    });
                info.HasBenchmarkSet = compatibleProjects.Any(a => a.Identity.Id == info.ClassificationGroupIdentity.Id);

                // Lock document group from which train request is being initiated
                if (projectInfo.ProjectType == ProjectType.Capture)
                {
                    // Only for capture projects: the document group owning the base type is
                    // checked for execute permission before it is read, so a failed check aborts
                    // the whole transaction, including the group lock above.
                    var documentGroupIdentity = captureRepository.GetDocumentGroupIdentity(baseDocumentType.Identity);

                    //Validate Permissions
                    SessionValidator.ValidateArtifactAccess(resourceIdentity, Model.Enumerations.AccessType.Execute, PermissionType.Execute,
                        documentGroupIdentity.Id, documentGroupIdentity.Version);

                    var documentGroup = captureRepository.GetDocumentGroup(documentGroupIdentity);

                    info.TargetDocumentGroup = documentGroup.Identity;

                    // Same lock rule as for the classification group: skipped only when the caller
                    // holds the lock outside TcScript.
                    if (documentGroup.LockedBy == null || documentGroup.LockedBy.Id != resourceIdentity.Id ||
                        documentGroup.LockedByModule == TransConfModule.TcScript)
                        writer.LockDocumentGroup(resourceIdentity, documentGroup.Identity);
                }
                // Commits the reads and locks; folder creation and upload below run without this
                // scope.
                scope.Complete();
            }

            // this is done outside of transaction to avoid the hassle of catching the tx exceptions if 
            // the operation  fails and removing the direcroy and its content
            if (info.PeerDocumentTypes.Count == 0) //no peer document types, don't create folder
                return info;

            var reportingData = new ReportingData();

            try
            {
                var captureDocumentProcessor = new CaptureDocumentProcessor();

                // The new folder's id is stored on info and used as the target of the upload that
                // follows.
                var folderId = captureDocumentProcessor.CreateFolder(
                    sessionId, reportingData, null, new RuntimeFieldCollection { },
                    -1, "0BA56967F1FC42EC89758D4674149019");
                info.TrainingDocumentsFolderId = folderId;

                var communicator = new TransformationServerCommunicator();
                // The peer list is replaced by whatever list the communicator returns for this
                // folder and group.
                info.PeerDocumentTypes = communicator.UploadClassificationTrainingDocuments(
                    folderId, classificationGroupIdentity.Id, info.PeerDocumentTypes);
            }
            catch (System.Exception ex)
            {
                // Any failure in folder creation or upload is rethrown as a fault through
                // ExceptionHandler; this code does not undo the locks taken in the completed
                // transaction above.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return info;
        }

        // Only required for codes clarity
        private static Model.CaptureSolutions.DocumentType ConvertToQuickClassification(Model.Capture.DocumentType documentType)
        {
            // Only Id and Name are copied into the capture solution document type.
            return new Model.CaptureSolutions.DocumentType
            {
                Id = documentType.Identity.Id,
                Name = documentType.Name,
            };
        }
    }
}
