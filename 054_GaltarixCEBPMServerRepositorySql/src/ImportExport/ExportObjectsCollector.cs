/*
 * Gathers the configuration objects for an export and streams each project's binary data out
 * through a caller-supplied callback. Classification groups, document groups and folder types are
 * loaded one by one from their identities. Project identities are then derived from the loaded
 * groups, and each project definition is loaded. Its folder zip and, unless excluded, its training
 * set are pushed as streams to the callback stored by SetPushExportDataBlob. That setter must run
 * before GetProjectData or LoadProjectData. Otherwise every non-empty stream is only logged with a
 * warning and disposed.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Resources;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.ImportExport
{
    /// <summary>
    /// Holds a repository instance and an optional blob callback shared by all load methods of one
    /// instance.
    /// </summary>
    internal class ExportObjectsCollector
    {
        private static readonly Logger Log = Logger.GetTransConfLogger();

        private readonly TransformationCommonRepository _tcr;

        /// <summary>
        /// Stays null until SetPushExportDataBlob is called; SendBlobDataStreamToCallback checks it
        /// on every send.
        /// </summary>
        private Action<ProjectIdentity, DalsaTix.Core.Model.Enumerations.BlobType, System.IO.Stream> _pushExportDataBlob;

        public ExportObjectsCollector()
        {
            _tcr = new TransformationCommonRepository();
        }

        /// <summary>
        /// Returns an empty collection for null input; otherwise one group per distinct loaded
        /// identity, in input order.
        /// </summary>
        internal ClassificationGroupCollection GetClassificationGroupData(ClassificationGroupIdentityCollection classificationGroupIdentities)
        {
            var classificationGroups = new ClassificationGroupCollection();
            if (classificationGroupIdentities == null) return classificationGroups;

            foreach (var classificationGroupIdentity in classificationGroupIdentities)
            {
                // The duplicate check compares the loaded group's identity, and scans the whole
                // result list for each input, so the cost grows quadratically with the number of
                // groups.
                var clsGroup = _tcr.GetClassificationGroup(classificationGroupIdentity);

                // skip duplicates
                if (classificationGroups.Any(cgi => Compare.IdentitiesAreEqual(cgi.Identity, clsGroup.Identity)))
                    continue;

                classificationGroups.Add(clsGroup);
            }

            Log.LogInfo("GetClassificationGroupData loaded all {0} classification groups.", classificationGroups.Count);
            return classificationGroups;
        }

        /// <summary>
        /// Unlike the classification variant, this keeps duplicate identities; each input yields
        /// one entry.
        /// </summary>
        internal DocumentGroupCollection GetDocumentGroupData(IEnumerable<DocumentGroupIdentity> documentGroupIdentities)
        {
            var documentGroups = new DocumentGroupCollection();
            if (documentGroupIdentities == null) return documentGroups;

            foreach (var documentGroupIdentity in documentGroupIdentities)
            {
                var docGroup = _tcr.GetDocumentGroup(documentGroupIdentity);

                // If online learning is defined, we don't export the generated folder ID.
                if (docGroup.OnlineLearningSettings != null)
                {
                    docGroup.OnlineLearningSettings.OnlineLearningFolderId = string.Empty;
                }

                documentGroups.Add(docGroup);
            }

            Log.LogInfo("GetDocumentGroupData loaded all {0} document groups", documentGroups.Count);
            return documentGroups;
        }

        /// <summary>
        /// One loader instance is reused for every identity; each version is converted to the type
        /// the loader expects.
        /// </summary>
        internal FolderTypeCollection GetFolderTypeData(FolderTypeIdentityCollection folderTypeIdentityCollection)
        {
            var folderTypes = new FolderTypeCollection();
            if (folderTypeIdentityCollection == null) return folderTypes;

            var ftl = new FolderTypeLoad();
            foreach (var folderTypeIdentity in folderTypeIdentityCollection)
            {
                try
                {
                    FolderType folderType = ftl.LoadRootFolder(folderTypeIdentity,Converter.GetTypeOfRequestedVersion(folderTypeIdentity.Version));
                    folderTypes.Add(folderType);
                }
                catch (UserException)
                {
                    // Any UserException from loading is replaced by a not-found error carrying the
                    // folder type name, and the original error is dropped. Other exceptions
                    // propagate unchanged.
                    throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.CrsFolderTypeNotFound, null, folderTypeIdentity.Name);
                }
            }

            Log.LogInfo("GetFolderTypeData loaded all {0} folder types.", folderTypes.Count);
            return folderTypes;
        }

        /// <summary>
        /// AddRange enumerates the lazy Select immediately, so each project is loaded and its blobs
        /// are pushed before this method logs and returns.
        /// </summary>
        public CaptureProjectDataCollection GetProjectData(ClassificationGroupCollection classificationGroups, DocumentGroupCollection documentGroups, bool excludeTrainingSets)
        {
            IEnumerable<ProjectIdentity> requiredProjectIdentities = GetRequiredProjectIdentities(classificationGroups, documentGroups);
            var captureProjectDataCollection = new CaptureProjectDataCollection();
            captureProjectDataCollection.AddRange(requiredProjectIdentities.Select(p => LoadProjectData(p, excludeTrainingSets)));
            Log.LogVerboseFunc("TransConfExport::GetProjectData loaded the following projects:{0}", LazyPrint.ListProjectInfos(captureProjectDataCollection.Select(x => x.ProjectInfo)));
            return captureProjectDataCollection;
        }

        /// <summary>
        /// Only ProjectFile and ProjectInfo are filled in the result; the binary parts travel
        /// through the callback instead.
        /// </summary>
        internal CaptureProjectData LoadProjectData(ProjectIdentity projectIdentity, bool excludeTrainingSets)
        {
            var captureProjectData = new CaptureProjectData();

            var projectAccessor = new ProjectAccessor();
            // The cast on null selects the Load overload that takes a ResourceIdentity.
            var projectDefinition = projectAccessor.Load((ResourceIdentity)null, projectIdentity,Converter.GetTypeOfRequestedVersion(projectIdentity.Version));

            captureProjectData.ProjectFile = projectDefinition.ProjectFile;
            captureProjectData.ProjectInfo = projectDefinition.Info;

            // Send Blob callbacks
            var requestedProjectIdentity = projectDefinition.Info.Identity;
            // Blobs are keyed by the identity stored in the loaded definition rather than by the
            // one passed in. A missing folder zip arrives as Stream.Null and is only logged.
            SendBlobDataStreamToCallback(requestedProjectIdentity, DalsaTix.Core.Model.Enumerations.BlobType.ProjectFile, GetProjectFolderZipStreamSilently(requestedProjectIdentity));
            if (!excludeTrainingSets)
            {
                var trainingsetStream = StorageServiceFactory.GetService<ITrainingSetDatabaseAccessor>().GetTrainingSet(requestedProjectIdentity);
                SendBlobDataStreamToCallback(requestedProjectIdentity, DalsaTix.Core.Model.Enumerations.BlobType.Trainingsets, trainingsetStream);
            }

            return captureProjectData;
        }

        /// <summary>
        /// Takes ownership of the stream: it is disposed after the callback returns, so the
        /// callback must finish reading it synchronously.
        /// </summary>
        private void SendBlobDataStreamToCallback(ProjectIdentity identity, DalsaTix.Core.Model.Enumerations.BlobType blobType, Stream blobStream)
        {
            // Null, Stream.Null and zero-length streams are only logged and are never passed to
            // the callback. A stream type that cannot report its length will throw
            // here.
            try
            {
                if (blobStream == null || blobStream == Stream.Null || blobStream.Length == 0)
                {
                    Log.LogInfo(string.Format("Export: Stream for {0} of project {1}/{2} doesn't contain data.", blobType, identity.Id, identity.Version));
                }
                else
                {
                    Log.LogVerbose(string.Format("Export: Sending stream for {0} of project {1}/{2}", blobType, identity.Id, identity.Version));
                    if (_pushExportDataBlob != null)
                    {
                        _pushExportDataBlob(identity, blobType, blobStream);
                    }
                    else
                    {
                        Log.LogWarning("Export: No stream sent because action is not configured.");
                    }
                }
            }
            finally
            {
                if (blobStream != null)
                {
                    blobStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Only a UserException with the one error code checked below is swallowed; every other
        /// failure is logged and rethrown.
        /// </summary>
        internal Stream GetProjectFolderZipStreamSilently(ProjectIdentity projectIdentity)
        {
            try
            {
                var projectAccessor = new ProjectAccessor();
                return projectAccessor.LoadProjectFolder(null, projectIdentity);
            }
            
            catch (UserException exception)
            {
                // This error code is logged as a warning that the project has no folder.zip, and
                // the method goes on to return Stream.Null.
                if ((int)exception.ErrorCode == -2147199335)
                {
                    Log.LogWarning("The project [{0}: {1} / {2}] does not have folder.zip", projectIdentity.Name, projectIdentity.Id, projectIdentity.Version);
                }
                else
                {
                    Log.LogError("An error occurred while getting the project folder.zip for [{0}: {1} / {2}].{3}Error = {4}{3}Stacktrace:{3}{5}",
                        projectIdentity.Name, projectIdentity.Id, projectIdentity.Version, Environment.NewLine, exception.Message, exception.StackTrace);
                    throw;
                }
            }
            catch (Exception exception)
            {
                Log.LogError("An error occurred while getting the project folder.zip for [{0}: {1} / {2}].{3}Error = {4}{3}Stacktrace:{3}{5}",
                    projectIdentity.Name, projectIdentity.Id, projectIdentity.Version, Environment.NewLine, exception.Message, exception.StackTrace);
                throw;
            }

            // Reached only through the swallowed error code; the try block otherwise returns or
            // rethrows.
            return Stream.Null;
        }

        /// <summary>
        /// Every classification group contributes a project identity, but only non-shared document
        /// groups do. The concatenation is not deduplicated, so two groups mapping to the same
        /// project make it load and push twice.
        /// </summary>
        internal IEnumerable<ProjectIdentity> GetRequiredProjectIdentities(ClassificationGroupCollection clsGroups, DocumentGroupCollection docGroups)
        {
            var docGroupProjectIdentities = docGroups.Where(dg => dg.IsShared == false).Select(dg => Converter.GetProjectIdentity(dg.Identity));
            var clsGroupProjectIdentities = clsGroups.Select(cg => Converter.GetProjectIdentity(cg.Identity));
            return clsGroupProjectIdentities.Concat(docGroupProjectIdentities);
        }

        /// <summary>
        /// Replaces any earlier callback; passing null makes later sends log a warning instead.
        /// </summary>
        public void SetPushExportDataBlob(System.Action<ProjectIdentity, DalsaTix.Core.Model.Enumerations.BlobType, System.IO.Stream> pushExportDataBlob)
        {
            _pushExportDataBlob = pushExportDataBlob;
        }
    }
}
