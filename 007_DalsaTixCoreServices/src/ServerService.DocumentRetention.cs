/*
 * Applies the server's retention settings and provides a set of private helpers.
 * AddChildDocumentTypesToRetentionPolicies expands per-document-type retention policies so that
 * each child document type inherits the policy of its nearest ancestor that has one.
 * DeleteDocuments, DeleteEmptyFolders and DeleteSkins then turn expired items into delete worker
 * tasks instead of deleting them inline. DeleteDocuments and DeleteEmptyFolders group their items
 * into batches whose size comes from the settings and falls back to 250. Each delete request goes
 * through AddDeleteItemWorkerTask, which serializes a DeleteItemData into a WorkerTask and stores
 * it through ServerWriter, so a worker does the actual removal later. The other helpers check ACL
 * permissions, reuse or create sessions, import queries and assets from package streams, remove
 * audit entries under a temporarily set tenant context, and prepare client-certificate settings
 * before they are stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Activation;

using Agility.Common;
using Agility.Common.Validation;
using Agility.Sdk.Model.Capture;

using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Caching;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Common.CustomAttributes;

using DalsaTix.Core.Activities;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Capture;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Queries;
using DalsaTix.Core.Rules;
using DalsaTix.Core.Security;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using DalsaTix.Core.CaptureSolutions;
using DalsaTix.Core.Model.Rules;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Annotations;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;

using DalsaTix.Integration.Common.Utilities;

using System.Data;

using DalsaTix.Core.Localization;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.RetentionPolicy;


using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web.Http.Results;

using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using Rule = DalsaTix.Core.Model.Rules.Rule;

namespace DalsaTix.Core.Services
{
    using DocumentGroup = DalsaTix.Core.Model.Capture.DocumentGroup;
    using DocumentGroupCollection = DalsaTix.Core.Model.Capture.DocumentGroupCollection;
    using DocumentIdentity = DalsaTix.Core.Model.Capture.DocumentIdentity;
    using DocumentTypeCollection = DalsaTix.Core.Model.Capture.DocumentTypeCollection;
    using DocumentTypeIdentity = DalsaTix.Core.Model.Capture.DocumentTypeIdentity;
#pragma warning disable 1591

    #region ServerService

    /// <summary>
    /// Provides server methods.
    /// 
    /// This service is irreversibility different from all other services, that call the ServerWriter. The reason to this is that the
    /// command/query segregate have been applied to this service. The ServerWriter cannot use the ServerReader, because this will
    /// create a recursive call. Therefor the ServerService reads everything it need from any ServerReader and pass it the ServerWriter.
    /// </summary>
    public partial class ServerService : DefaultServiceBehavior, IServerService
    {
        /// <summary>
        /// Changes retentionSettings.DocumentTypeRetentionPolicies in place. For every child of a
        /// configured document type that has no policy of its own, it appends a copy of the
        /// inherited policy. Newly added child entries are not used as starting points in this run,
        /// because the outer loop walks a snapshot taken before any additions.
        /// </summary>
        private void AddChildDocumentTypesToRetentionPolicies(RetentionPolicyServerSettings retentionSettings)
        {
            // The loop enumerates this separate collection, so appending to
            // retentionSettings.DocumentTypeRetentionPolicies inside the loop does not modify the
            // collection being enumerated.
            DocumentTypeRetentionPolicyCollection configuredDocumentTypeRetentionPolicies = new
                DocumentTypeRetentionPolicyCollection();
            configuredDocumentTypeRetentionPolicies.AddUniqueRange(retentionSettings.DocumentTypeRetentionPolicies);
            CaptureConfigurationReader captureConfigReader = new CaptureConfigurationReader();
            // The same collection instance is passed to every group lookup made in the loop.
            DocumentGroupCollection documentGroups = new DocumentGroupCollection();
            foreach (var docPolicy in configuredDocumentTypeRetentionPolicies)
            {
                // get all the child document types.

                var docIdt = new DocumentTypeIdentity() { Id = docPolicy.DocumentTypeId };

                // The group found here supplies both the candidate child types and the pool of
                // types that the parent chain is resolved against.
                var documentGroup = captureConfigReader.GetDocumentGroupForDocumentType(docIdt, documentGroups);

                DocumentTypeCollection childDocumentTypes = new DocumentTypeCollection();

                foreach (var documentType in documentGroup.DocumentTypes)
                {
                    if (captureConfigReader.IsChildDocument(documentGroup, docIdt, documentType))
                    {
                        // Compares by Identity.Id, so a type that appears more than once in the
                        // group's list is handled only once for this configured type.
                        if (childDocumentTypes.FirstOrDefault(x => x.Identity.Id == documentType.Identity.Id) == null)
                        {
                            childDocumentTypes.Add(documentType);
                        }
                    }
                }

                // This lookup reads the live list. A child that was already given a copy while
                // processing an earlier configured type is therefore not added twice, and a child
                // with its own configured policy keeps it.
                foreach (var documentType in childDocumentTypes)
                {
                    // check whether the retention policy configured 
                    DocumentTypeRetentionPolicy retentionPolicy = retentionSettings.DocumentTypeRetentionPolicies
                        .FirstOrDefault(a => a.DocumentTypeId == documentType.Identity.Id);

                    // get the inherited policy
                    if (retentionPolicy == null)
                    {
                        // Worked example: type A is configured, B's parent is A, and C's parent is
                        // B; neither B nor C is configured. For C, the helper finds no policy for
                        // B, recurses into B, finds A's policy, and C gets A's duration, mode and
                        // keep-forever flag. If B was already handled, C finds B's copied entry
                        // directly.
                        retentionPolicy = GetInheritedRetentionPolicyForChildDocumentType(documentType,
                            documentGroup, retentionSettings);
                        // A new object carrying the three copied fields is added rather than the
                        // ancestor's own instance, so the child entry stays separate from the
                        // ancestor's entry.
                        retentionSettings.DocumentTypeRetentionPolicies.Add(new DocumentTypeRetentionPolicy()
                        {
                            DocumentTypeId = documentType.Identity.Id,
                            RetentionDuration = retentionPolicy.RetentionDuration,
                            RetentionMode = retentionPolicy.RetentionMode,
                            KeepDocumentsForever = retentionPolicy.KeepDocumentsForever
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Walks up the ParentDocumentType links and returns the first policy found in
        /// retentionSettings. Each parent is resolved inside the given documentGroup, and the
        /// recursion stops only at an ancestor that has a policy. It depends on such an ancestor
        /// being reachable within the group. The caller only invokes it for types reported as
        /// children of a configured type.
        /// </summary>
        private DocumentTypeRetentionPolicy GetInheritedRetentionPolicyForChildDocumentType(DocumentType documentType,
            DocumentGroup documentGroup, RetentionPolicyServerSettings retentionSettings)
        {
            DocumentTypeRetentionPolicy docInheritedRetentionPolicy = null;

            // if you can't find the retention policy then look for the parent retention policy.
            docInheritedRetentionPolicy = retentionSettings.DocumentTypeRetentionPolicies.FirstOrDefault(x =>
                x.DocumentTypeId == documentType.ParentDocumentType.Id);
            if (docInheritedRetentionPolicy == null)
            {
                var parentDocumentType = documentGroup.DocumentTypes.FirstOrDefault(x => x.Identity.Id == documentType.ParentDocumentType.Id);
                docInheritedRetentionPolicy = GetInheritedRetentionPolicyForChildDocumentType(parentDocumentType,
                    documentGroup, retentionSettings);
            }
            return docInheritedRetentionPolicy;
        }

        /// <summary>
        /// Document deletion runs only when the default retention deletes documents, or when at
        /// least one per-type policy is not keep-forever. The method queries the candidate
        /// documents as of currentDateTime and drops those in training or online-learning folders.
        /// It then groups the rest by folder and queues DeleteDocumentsByBatch tasks of up to
        /// retentionChunkSize folders each.
        /// </summary>
        private void DeleteDocuments(string sessionId, RetentionPolicyServerSettings retentionSettings, DateTime currentDateTime)
        {
            bool isDefaultRetentionConfigured =
                !retentionSettings.KeepDocumentsForever;
            // True only when some per-type policy actually deletes documents. A list made up only
            // of keep-forever entries does not trigger the query.
            bool isPerDodumentTypeRetentionConfigured = retentionSettings.DocumentTypeRetentionPolicies.Count != 0 &&
                                                         retentionSettings.DocumentTypeRetentionPolicies.Any(p => p.KeepDocumentsForever == false);
            if (isDefaultRetentionConfigured || isPerDodumentTypeRetentionConfigured)
            {
                var captureDocumentProcessor = new CaptureDocumentProcessor();

                var retentionQueryData = GetRetentionQueryData(retentionSettings, currentDateTime);
                var documentsToDelete = captureDocumentProcessor.GetDocumentsToDelete(sessionId, retentionQueryData);


                // Returning here skips the online-learning and training folder lookups when there
                // is nothing to delete.
                if (documentsToDelete == null || documentsToDelete.Count == 0)
                {
                    return;
                }

                // If any documents are under Instant Classification's online learning folders, the documents will not be deleted
                var onlineLearningIds = new CaptureConfigurationReader().GetOnlineLearningFolderIds();
                HashSet<long> onlineLearningKeys = null;

                // The null-conditional check makes a null list and an empty list both produce an
                // empty set, so the later Contains test simply fails and excludes nothing.
                if (onlineLearningIds?.Count > 0)
                {
                    var captureObjectsProcessor = new CaptureDocumentProcessor();
                    // These root ids are longs and are matched against long.Parse of each
                    // document's FolderId further down.
                    onlineLearningKeys = new HashSet<long>(captureObjectsProcessor.GetCaptureObjectsRootInternalIds(sessionId, onlineLearningIds, true));
                }
                else
                {
                    onlineLearningKeys = new HashSet<long>(0);
                }

                // get the training documents for all capture solutions
                var allTrainingDocumentFolderIds = new
                    CaptureSolutionReader().GetAllTrainingDocumentsFolderIds();

                HashSet<string> trainingDocumentFolderIds = null;

                if (allTrainingDocumentFolderIds.Count > 0)
                {
                    var captureObjectsProcessor = new CaptureDocumentProcessor();
                    // The root ids are turned into invariant-culture strings so they can be
                    // matched directly against the string FolderId of each document. Cast<string>
                    // requires every folder id in the list to already be a string.
                    trainingDocumentFolderIds = new HashSet<string>(captureObjectsProcessor.GetCaptureObjectsRootInternalIds(sessionId, allTrainingDocumentFolderIds.Cast<string>().ToList(), true).Select(id => id.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                }
                else
                {
                    trainingDocumentFolderIds = new HashSet<string>(0);
                }


                // Keyed by FolderId; each value accumulates the document ids of that folder.
                Dictionary<string, FolderRetentionData> RetentionMap = new Dictionary<string, FolderRetentionData>();

                foreach (DocumentIdentity deleteDocument in documentsToDelete)
                {
                    // A document is skipped when its folder is in either exclusion set. The second
                    // check requires FolderId to parse as a long under the invariant culture.
                    if (!trainingDocumentFolderIds.Contains(deleteDocument.FolderId) && !onlineLearningKeys.Contains(long.Parse(deleteDocument.FolderId, System.Globalization.CultureInfo.InvariantCulture)))
                    {
                        FolderRetentionData mapData = null;

                        // Example: documents d1 and d2 in folder 10 and d3 in folder 11 produce
                        // two entries, 10 holding [d1, d2] and 11 holding [d3].
                        if (RetentionMap.TryGetValue(deleteDocument.FolderId, out mapData))
                        {
                            mapData.DocumentIds.Add(deleteDocument.DocumentId);
                        }
                        else
                        {
                            RetentionMap.Add(deleteDocument.FolderId, new FolderRetentionData() { RootFolderId = deleteDocument.FolderId, DocumentIds = new StringCollection() { deleteDocument.DocumentId } });
                        }
                    }
                }

                // A setting of 0 falls back to 250. The size counts folders per task, not
                // documents.
                var retentionChunkSize = retentionSettings.DefaultRetentionChunkSize;
                if (retentionChunkSize == 0)
                {
                    retentionChunkSize = 250;
                }

                int sequenceNumber = 1;
                int numberOfFoldersProcessed = 0;

                FolderRetentionDataCollection retentionData = new FolderRetentionDataCollection();

                foreach (var folder in RetentionMap.Keys)
                {
                    retentionData.Add(RetentionMap[folder]);
                    ++numberOfFoldersProcessed;
                    // Example with a chunk size of 250 and 600 folders: tasks are queued at 250
                    // (sequence 1), 500 (sequence 2) and 600 (the last folder), giving batches of
                    // 250, 250 and 100 folders.
                    if ((numberOfFoldersProcessed == (sequenceNumber * retentionChunkSize) || (numberOfFoldersProcessed == RetentionMap.Count)))
                    {
                        // add document ids to delete folder
                        AddDeleteItemWorkerTask(Guid.NewGuid().ToString(), DeleteItemType.DeleteDocumentsByBatch, -1, retentionData);

                        // Without a fresh collection, the next batch would also carry the folders
                        // that were just queued. After the last folder, no new collection is
                        // needed.
                        if (numberOfFoldersProcessed < RetentionMap.Count)
                        {
                            ++sequenceNumber;
                            retentionData = new FolderRetentionDataCollection();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only when older business process versions are not all kept, this asks ProcessReader for
        /// the skins to delete, given the number of versions to keep. It queues one Skin delete
        /// task per skin, using the skin id as the task id.
        /// </summary>
        private void DeleteSkins(RetentionPolicyServerSettings retentionSettings)
        {
            if (retentionSettings.KeepAllBusinessProcessVersions == false)
            {
                var skinsToDelete = new ProcessReader().GetSkinsToDelete(retentionSettings.NumberOfBusinessProcessVersions);

                if (skinsToDelete != null && skinsToDelete.Count > 0)
                {
                    foreach (SkinIdentity skin in skinsToDelete)
                    {
                        AddDeleteItemWorkerTask(skin.Id, DeleteItemType.Skin, -1, null);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a DeleteItemTask whose Identity.Id and DeleteItemData.Id are both deleteItemId.
        /// It serializes the DeleteItemData into DataXML and stores it through ServerWriter. The
        /// optional arguments stay null when unused: folder data is set for document batches, and
        /// the date and folder list are set for empty-folder tasks.
        /// </summary>
        private void AddDeleteItemWorkerTask(string deleteItemId, DeleteItemType deleteItemType, short jobType, FolderRetentionDataCollection retentiondata = null, DateTime? currentDatetime = null, List<long> emptyRootFolders = null)
        {
            WorkerTask task = new WorkerTask(WorkerTaskType.DeleteItemTask, default(TimeSpan), null, null, null);
            task.Identity.Id = deleteItemId;
            task.SystemLevel = false;
            DeleteItemData data = new DeleteItemData();
            data.DeleteItemType = deleteItemType;
            data.Id = deleteItemId;
            data.FolderRetentionData = retentiondata;
            data.CurrentDateTime = currentDatetime;
            data.EmptyFolderIds = emptyRootFolders;
            // Only values 0 through 4 are mapped onto JobType. Any other value, such as the -1
            // used by the calls here, leaves JobType at its default.
            if (jobType == 0 || jobType == 1 || jobType == 2 || jobType == 3 || jobType == 4)
                data.JobType = (JobType)jobType;
            task.DataXML = data.Serialize();
            new ServerWriter().AddWorkerTask(task);
        }

        private void DeleteRetentionPolicyFailures()
        {
            new ServerWriter().DeleteRetentionPolicyFailures();
        }

        /// <summary>
        /// Throws UserTaskPermissionDenied unless the ResourceManager ACL grants the resource Allow
        /// or AllowFullControl. A null resource is rejected by the argument validation before any
        /// lookup.
        /// </summary>
        private void CheckResourcePermission(ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);

            if (resource.Id == "7DF43CCDF24611D2804B00104B71BD10")
            {
                // system check will always pass
                return;
            }

            PermissionType userPermission = new SecurityReader().GetACLPermission(resource, AclType.ResourceManager);

            if (userPermission != PermissionType.Allow && userPermission != PermissionType.AllowFullControl)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.UserTaskPermissionDenied, null);
            }
        }
        /// <summary>
        /// Same check as CheckResourcePermission, except that it reads the ModifyCaptureProfile
        /// ACL.
        /// </summary>
        private void CheckResourcePermissionForCaptureProfile(ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);

            if (resource.Id == "7DF43CCDF24611D2804B00104B71BD10")
            {
                // system check will always pass
                return;
            }

            PermissionType userPermission = new SecurityReader().GetACLPermission(resource, AclType.ModifyCaptureProfile);

            if (userPermission != PermissionType.Allow && userPermission != PermissionType.AllowFullControl)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.UserTaskPermissionDenied, null);
            }
        }

        /// <summary>
        /// For legacy packages, the new object is filled in place from the form and process data,
        /// and the localisation strings are read from the same stream. Otherwise the object is
        /// replaced entirely by the result of parsing the stream.
        /// </summary>
        private PackageInformation GetPackageInformation3(Stream packageData, bool isLegacy)
        {
            PackageInformation packageInformation = new PackageInformation();

            if (isLegacy)
            {
                GetLegacyFormAndProcessInformationFromPackage(packageData, packageInformation);
                packageInformation.ExportedLocalisationStringsCollection = GetLegacyLocalisationStringsInformationFromPackage(packageData);
            }
            else
            {
                packageInformation = GetPackageInformationFromStream(packageData);
            }

            return packageInformation;
        }

        /// <summary>
        /// Reuses the stored session for the user id and logon protocol when one exists, rejecting
        /// users who are locked out. Otherwise it logs the user on through the user service
        /// channel. In both cases a non-empty ResourceId is resolved to a display name before the
        /// session is returned.
        /// </summary>
        private Session GetSessionInternal(UserIdentity userIdentity, bool isSingleSignOnSession)
        {
            ArgumentValidator.ValidateForNotNull("userIdentity", userIdentity);

            Session session = new ServerReader().GetSessionId(userIdentity.UserId, (short)userIdentity.LogOnProtocol);

            if (session == null)
            {
                // The flag is set on the caller's own UserIdentity object, so the caller still
                // sees it after this method returns.
                userIdentity.UnconditionalLogOn = true;  // provide unconditional logon for SDK Slides

                // The channel factory is disposed as soon as the single LogOn call returns.
                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<IUserService> channelFactory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    session = channelFactory.CreateChannel().LogOn(userIdentity, null, false, isSingleSignOnSession, null);
                }
            }
            else
            {
                var reader = new UserReader();
                // The lookup uses a fresh identity that carries only the protocol and the user id.
                UserSummary userSummary = reader.GetUserSummary(new UserIdentity { LogOnProtocol = userIdentity.LogOnProtocol, UserId = userIdentity.UserId });
                if (userSummary.IsLockedOut)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UserLockedOut, null);
                }
            }

            if (session != null && string.IsNullOrEmpty(session.ResourceId) == false)
            {
                ResourceReader resource = new ResourceReader();
                session.DisplayName = resource.GetResourceNameUsingId(session.ResourceId);
            }

            return session;
        }

        /// <summary>
        /// Every file extracted under folderName is deserialized into a Query and collected through
        /// AddUniqueQuery before any is written. When writing, a QueryAlreadyExists error is
        /// ignored, so re-importing a package skips existing queries. Any other UserException stops
        /// the loop, and queries already added stay in place.
        /// </summary>
        private void ImportQueriesFromStream(Stream packageData, ResourceIdentity resource, string folderName)
        {
            PackageHelper packageHelper = new PackageHelper();
            QueryCollection insertQueries = new QueryCollection();
            QueryWriter queryWriter = new QueryWriter();
            foreach (KeyValuePair<string, string> currentQuery in packageHelper.ExtractFileToStringCollection(packageData, folderName))
            {
                Query query = (Query)XmlConverter.ConvertFromXml(currentQuery.Value, typeof(Query));
                insertQueries.AddUniqueQuery(query);
            }
            foreach (Query setupQuery in insertQueries)
            {
                try
                {
                    queryWriter.AddQuery(setupQuery, resource, true);
                }
                catch (UserException ex)
                {
                    if (ex.ErrorCode != ErrorCode.QueryAlreadyExists)
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Handles two package layouts. If an image info file is present, images are imported from
        /// the whole package stream. Otherwise a serialized AssetCollection file is deserialized
        /// and saved. When neither file is found, an empty collection is returned.
        /// </summary>
        private AssetCollection ImportAssetsFromStream(Stream packageData, string folderName, string fileName, string infoFileName)
        {
            PackageHelper packageHelper = new PackageHelper();
            AssetCollection assets = new AssetCollection();
            ImportExportHelper helper = new ImportExportHelper();

            // Check to see if there is an image info file.
            Dictionary<string, string> assetCollectionString = packageHelper.ExtractFileToStringCollection(packageData, folderName + "/" + infoFileName);

            // Exactly one match means the info file is present; any other count falls through to
            // the serialized-asset layout.
            if (assetCollectionString.Count == 1)
            {
                // Import this image so the image hash will get calculated.

                assets.AddRange(helper.ImportImagesFromPackageStream(packageData, null, false, true, null));
            }
            else
            {
                // Next Check to see if there are serialized Asset objects.
                assetCollectionString = packageHelper.ExtractFileToStringCollection(packageData, folderName + "/" + fileName);

                if (assetCollectionString.Count == 1)
                {
                    // The dictionary keys carry a leading slash; for example, folderName "F" and
                    // fileName "x" give the key "/F/x".
                    string assetCollectionXml = assetCollectionString["/" + folderName + "/" + fileName];

                    if (!string.IsNullOrEmpty(assetCollectionXml))
                    {
                        // Info file exists, so deserialize it.
                        AssetCollection queryCollection = (AssetCollection)XmlConverter.ConvertFromXml(assetCollectionXml, typeof(AssetCollection));

                        if (queryCollection.Count > 0)
                        {
                            RollbackLog rollback = null;
                            assets.AddRange(helper.SaveAsserts(queryCollection, true, ref rollback));
                        }
                    }
                }
            }

            return assets;
        }

        /// <summary>
        /// Sets TenantWorkerSettings to the given tenant and environment for the removal and the
        /// audit log entry that follows it. The finally block clears both even when either call
        /// throws, so later work does not run under this tenant. If the removal throws, no audit
        /// entry is written.
        /// </summary>
        private void RemoveAuditLogEntriesWrapper(AuditEntryType auditType, DateTime fromDate, DateTime toDate, string tenantCode, string environmentName, ResourceIdentity resource, string ipaddress)
        {
            try
            {
                TenantWorkerSettings.TenantCode = tenantCode;
                TenantWorkerSettings.EnvironmentName = environmentName;
                AuditWriter writer = new AuditWriter();
                writer.RemoveAuditLogEntries(auditType, fromDate, toDate);
                AuditExecutor.AddLogForRemoveAuditLogEntries(auditType, fromDate, toDate, resource, ipaddress);
            }
            finally
            {
                TenantWorkerSettings.TenantCode = null;
                TenantWorkerSettings.EnvironmentName = null;
            }
        }

        /// <summary>
        /// Dispatches on the profile type to the matching ProcessReader check, wrapping profileId
        /// in the identity type that check expects. A type not listed in the switch returns false.
        /// </summary>
        private bool IsCaptureProfileInUse(string profileId, CaptureProfileType captureProfileType)
        {
            var procReader = new ProcessReader();
            bool isInUse = false;

            switch (captureProfileType)
            {
                case CaptureProfileType.Scan:
                    ScanVrsProfileIdentity scanVrsProfileId = new ScanVrsProfileIdentity() { Id = profileId };
                    isInUse = procReader.IsScanVrsProfileInUse(scanVrsProfileId);
                    break;

                case CaptureProfileType.Separation:
                    SeparationProfileIdentity separateProfileId = new SeparationProfileIdentity() { Id = profileId };
                    isInUse = procReader.IsSeparationProfileInUse(separateProfileId);
                    break;

                case CaptureProfileType.PdfGeneration:
                    PdfGenerationProfileIdentity PdfGenerationProfileId = new PdfGenerationProfileIdentity() { Id = profileId };
                    isInUse = procReader.IsPdfGenerationProfileInUse(PdfGenerationProfileId);
                    break;

                case CaptureProfileType.BarcodePatchcode:
                    var barcodeProfileId = new BarcodePatchcodeProfileIdentity() { Id = profileId };
                    isInUse = procReader.IsBarcodePatchcodeProfileInUse(barcodeProfileId);
                    break;
            }

            return isInUse;
        }

        /// <summary>
        /// Runs only when the default retention deletes documents. Folders are searched relative to
        /// the retention date derived from currentDateTime and DocumentsRetentionPeriod. The
        /// online-learning folder ids are passed into the search so those folders can be kept out.
        /// </summary>
        private void DeleteEmptyFolders(string sessionId, DateTime currentDateTime, RetentionPolicyServerSettings retentionSettings)
        {
            if (retentionSettings.KeepDocumentsForever == false)
            {
                DateTime retentionDateOnlyForDelete = RetentionPolicyHelper.GetRetentionDate(currentDateTime, retentionSettings.DocumentsRetentionPeriod);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                CaptureConfigurationReader captureConfigReader = new CaptureConfigurationReader();

                // do not delete empty folders that are in Instant Classification's online learning folders
                var onlineLearningIds = captureConfigReader.GetOnlineLearningFolderIds();

                var emptyRootFolders = captureDocumentProcessor.SearchEmptyFolders(sessionId, retentionDateOnlyForDelete, onlineLearningIds);

                // As in DeleteDocuments, a chunk size of 0 falls back to 250 folders per task.
                int retentionChunkSize = retentionSettings.DefaultRetentionChunkSize;
                if (retentionChunkSize == 0)
                {
                    retentionChunkSize = 250;
                }
                // Get the chunk of emptyRootFolders to process per iteration
                List<long> folderChunk = new List<long>(retentionChunkSize);
                // Example with a chunk size of 250 and 600 empty root folders: tasks are queued
                // after 250, 500 and the last index, carrying 250, 250 and 100 ids. No folders
                // means no task.
                for (int i = 0; i < emptyRootFolders.Count; i++)
                {
                    if (folderChunk.Count < retentionChunkSize)
                    {
                        folderChunk.Add(emptyRootFolders[i]);
                    }
                    if (folderChunk.Count == retentionChunkSize || i == (emptyRootFolders.Count - 1))
                    {
                        // Each task also carries the retention date, and a new list is started
                        // afterwards so the next chunk does not repeat these ids.
                        AddDeleteItemWorkerTask(BinaryConverter.GenerateGuid(), DeleteItemType.EmptyFolders, -1, null, retentionDateOnlyForDelete, folderChunk);
                        folderChunk = new List<long>(retentionChunkSize);
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the rule and its RuleType in RuleMetaData and returns the validator's result
        /// unchanged.
        /// </summary>
        private ConditionValidationResult InternalValidateRule(Rule rule)
        {
            var ruleValidator = new RuleValidator();

            var rulemd = new RuleMetaData()
            {
                Rule = rule,
                RuleType = rule.RuleType,
            };

            return ruleValidator.ValidateRule(rulemd);
        }

        /// <summary>
        /// Queues a DeleteCaptureBinaryTask that carries the pending chunk as XML. The task's
        /// timeout comes from the server's clean-up time limit converted to seconds; for example, 1
        /// hour 30 minutes 0 seconds gives 5400.
        /// </summary>
        private void AddDeleteCaptureBinaryWorkerTask(PendingDeleteBinaryChunk pendingDeleteBinaryChunk)
        {
            DeleteCaptureBinaryData data = new DeleteCaptureBinaryData
            {
                PendingBinaries = pendingDeleteBinaryChunk
            };

            TimePeriod timeLimit = GlobalSettings.ServerSettings.ServerEntity.CaptureDataCleanUpWorkerTimeLimit;

            WorkerTask task = new WorkerTask(WorkerTaskType.DeleteCaptureBinaryTask, default(TimeSpan), null, null, null)
            {
                TakenTimeoutPeriodInSeconds = (int)new TimeSpan(timeLimit.Hours, timeLimit.Minutes, timeLimit.Seconds).TotalSeconds,
                SystemLevel = false,
                DataXML = XmlConverter.ConvertToXml(data)
            };

            new ServerWriter().AddWorkerTask(task, false, true);
        }

        /// <summary>
        /// Returns true only when the id equals one of the four fixed ids. The == operator compares
        /// the strings ordinally and with case sensitivity, so a differently cased id returns
        /// false.
        /// </summary>
        private bool ValidateNoteType(NoteType noteType)
        {
            try
            {
                var id = noteType.Id;
                if (id == "9E298F8BC47F49B3BAD91B852862B4D6" ||
                    id == "4DE75A7E7AB049B1BEDDF017D69FC1EB" ||
                    id == "AB9842C19321454DB5D56EE94FDC1391" ||
                    id == "BFA2271830084C368E1DFB83418D464E"
                   )
                {
                    return true;
                }

                return false;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Prepares client-certificate settings before a web service is stored, and only when a
        /// certificate object exists and its use is enabled. The signature check runs only when
        /// both the certificate and the password changed. A changed certificate is stored as Base64
        /// with its password encrypted under the server security key.
        /// </summary>
        private void EncryptCertificateSettings(WebService webService, bool isUpdate)
        {
            var certificateSettings = webService.WebServiceSettingsEntity.ClientCertificate;

            if (certificateSettings != null && webService.WebServiceSettingsEntity.UseClientCertificate)
            {
                bool isCertificateSettingsUpdated = false;

                string encryptionKey = DalsaTix.Core.Model.Factories.RepositoryFactory.CreateServerRepository().GetSecurityKey();

                if (certificateSettings.CertificateChanged && certificateSettings.PasswordChanged)
                {
                    certificateSettings.ValidateSignatureCertificate();
                }

                if (certificateSettings.CertificateChanged)
                {
                    certificateSettings.Base64CertificateString = Convert.ToBase64String(certificateSettings.Certificate);
                    certificateSettings.CertificatePassword = certificateSettings.EncryptCertificatePassword(encryptionKey, "901C1312E84CF81AAFA74543DF07DAAF");

                    // Clearing the flags and the raw bytes leaves only the Base64 string and the
                    // encrypted password. A second call therefore skips this branch and does not
                    // encrypt the password again.
                    certificateSettings.CertificateChanged = false;
                    certificateSettings.PasswordChanged = false;
                    certificateSettings.Certificate = null;

                    isCertificateSettingsUpdated = true;
                }

                // On an update with no new certificate, the stored Base64 string and encrypted
                // password are copied from the server. This keeps the saved values in place of
                // whatever the incoming object carries.
                if (isUpdate && (isCertificateSettingsUpdated == false))
                {
                    var serverReader = new ServerReader();

                    CertificateSettings clientCertificateSettings = serverReader.GetCertificateSettingsForWebService(webService.WebServiceIdentity);

                    if (clientCertificateSettings != null)
                    {
                        certificateSettings.Base64CertificateString = clientCertificateSettings.Base64CertificateString;
                        certificateSettings.CertificatePassword = clientCertificateSettings.CertificatePassword;
                    }
                }
            }
        }
    }

    #endregion ServerService

#pragma warning restore 1591
}
