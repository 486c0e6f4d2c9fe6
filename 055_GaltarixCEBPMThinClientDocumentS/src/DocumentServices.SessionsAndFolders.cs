/*
 * Each public method first finds the caller's InternalSessionData, either from a CommonInfo or
 * from a batch id through GetSessionData(batchId, true). It then hands the work to one of the
 * managers the constructor builds, or loads the folder, document or page through DataLayerManager
 * or the ModifyFolder, ModifyDocument and ModifyPage helpers. Merging and problem changes take a
 * fixed course: load the folder with a lock, change it, save it, write a reporting session, and
 * call DataLayerManager.Cleanup in a finally block. Reads of extensions and properties go through
 * the same load paths as writes. The only state shared across instances is the static logger and
 * the instance counter.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Web.SessionState;
    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Extensions.Logical;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Caching.DataLayer;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Licensing;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Manager;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Session;

    /// <summary>
    /// Construction, the managers every operation goes through, the batch session, folder
    /// operations and property access of the document services.
    /// </summary>
    internal partial class DocumentServices
    {
        /// <summary>
        /// One logger is shared by every instance; MergeFolder creates its begin/end scope only
        /// when information logging is on.
        /// </summary>
        private static readonly Logger Logger = Logger.GetInstance();

        /// <summary>
        /// Static counter behind InstanceId; it is raised with Interlocked.Increment so that
        /// concurrent constructors still get distinct ids, the first instance getting 1.
        /// </summary>
        private static long _lastInstanceId;

        /// <summary>
        /// How many times an operation that failed on a concurrent transaction is tried again.
        /// </summary>
        private const int ConcurrentErrorRetryCount = 10;

        /// <summary>
        /// Extensions of a folder or document holding its field validation results; a null text
        /// result is stored as NO_TEXT_VALIDATION_RESULTS.
        /// </summary>
        internal const string VALIDATION_RESULTS_EXT = "KTA_FIELD_VALIDATION_RESULTS";
        internal const string TEXT_VALIDATION_RESULTS_EXT = "KTA_FIELD_TEXT_VALIDATION_RESULTS";
        internal const string NO_TEXT_VALIDATION_RESULTS = "NO_TEXT_VALIDATION_RESULTS";

        /// <summary>
        /// The same cache object the DataLayerManager holds, taken from it in the constructor, so
        /// both see the same cached folders.
        /// </summary>
        private readonly IDataLayerCache _cache;

        #region Construction

        /// <summary>
        /// The managers are built in the order their SetManagers read each other: the data layer
        /// manager first, then folders and pages before documents, and documents before the batch
        /// and synchronization managers.
        /// </summary>
        internal DocumentServices(string batchId, IRepository repository, ConfigurationManager configMgr, bool useInMemoryCache)
        {
            // Each instance takes the next counter value atomically, for example 1, 2, 3 for three
            // services built in turn.
            InstanceId = Interlocked.Increment(ref _lastInstanceId);
            ConfigurationManager = configMgr;
            // Tenant and deployment type are read from the configuration once here; the property
            // setters are private.
            TenantId = configMgr.GetTenantId();
            DeploymentType = configMgr.GetDeploymentType();
            Repository = repository;

            // Built first because the session data manager and the cache come from it, and
            // ReportingManager and OnlineLearningManager are given it.
            DataLayerManager = new DataLayerManager(batchId, repository, configMgr, useInMemoryCache);
            SessionDataManager = DataLayerManager.SessionDataManager;
            _cache = DataLayerManager.Cache;

            ImageManager = new ImageManager(repository);
            // The licensing manager is the shared Instance, not a new object per service.
            LicensingManager = LicensingManager.Instance;
            ReportingManager = new ReportingManager(DataLayerManager);
            OnlineLearningManager = new OnlineLearningManager(DataLayerManager);
            MaintenanceManager = new MaintenanceManager(repository);

            // These managers receive this while the constructor is still running, so any property
            // assigned after them is still null at that moment; moving a line changes what their
            // constructors can see.
            FolderManager = new FolderManager(this);
            PageManager = new PageManager(this);
            DocumentManager = new DocumentManager(this);
            FieldManager = new FieldManager(this);
            BatchManager = new BatchManager(this);
            SynchronizationManager = new SynchronizationManager(this);
        }

        #endregion

        #region Managers

        /// <summary>
        /// Distinct per service instance within the process; it is assigned only in the
        /// constructor.
        /// </summary>
        internal long InstanceId { get; private set; }

        internal string TenantId { get; private set; }

        internal string DeploymentType { get; private set; }

        internal ConfigurationManager ConfigurationManager { get; private set; }

        internal IRepository Repository { get; private set; }

        internal DataLayerManager DataLayerManager { get; private set; }

        internal SessionDataManager SessionDataManager { get; private set; }

        internal ImageManager ImageManager { get; private set; }

        internal LicensingManager LicensingManager { get; private set; }

        internal ReportingManager ReportingManager { get; private set; }

        internal OnlineLearningManager OnlineLearningManager { get; private set; }

        internal MaintenanceManager MaintenanceManager { get; private set; }

        internal FolderManager FolderManager { get; private set; }

        internal PageManager PageManager { get; private set; }

        internal DocumentManager DocumentManager { get; private set; }

        internal FieldManager FieldManager { get; private set; }

        internal BatchManager BatchManager { get; private set; }

        internal SynchronizationManager SynchronizationManager { get; private set; }

        #endregion

        #region Session

        public SessionInitResult LoadBatch(SessionData data, string unloadBatchJson = null)
        {
            // A null folder is passed through to BatchManager.LoadBatch unchanged.
            return BatchManager.LoadBatch(data, null, unloadBatchJson);
        }

        public SessionInitResult LoadBatch(SessionData data, Folder folder, string unloadBatchJson = null)
        {
            return BatchManager.LoadBatch(data, folder, unloadBatchJson);
        }

        /// <summary>
        /// The paired overloads here and below differ only in how the session data is found, by
        /// batch id or from the CommonInfo; both reach the same manager call.
        /// </summary>
        public string UnloadBatch(string batchId, SessionState state, string json = null)
        {
            return BatchManager.UnloadBatch(SessionDataManager.GetSessionData(batchId, true), state, json);
        }

        public string UnloadBatch(CommonInfo info, SessionState state, string json = null)
        {
            return BatchManager.UnloadBatch(SessionDataManager.GetSessionData(info), state, json);
        }

        /// <summary>
        /// Takes the session data the web session holds for the batch and puts it into this
        /// service's session store; nothing is done when the web session has none.
        /// </summary>
        public void MoveSessionDataToDb(HttpSessionState session, string batchId)
        {
            // The as cast yields null when the web session holds nothing for the batch or holds an
            // object of another type, and either case skips the store.
            var sessionData = WebSessionStore.Get(session, batchId) as InternalSessionData;
            if (sessionData != null)
            {
                SessionDataManager.PutSessionData(sessionData, false, false, true);
            }
        }

        public void UpdateBatch(SessionUpdateData data)
        {
            BatchManager.UpdateBatch(data);
        }

        public BatchData GetBatchData(string batchId)
        {
            return BatchManager.GetBatchData(batchId);
        }

        public ActivityType GetBatchActivityType(string batchId)
        {
            // The activity type comes from the stored session data, not from the batch itself.
            return SessionDataManager.GetSessionData(batchId, true).ActivityType;
        }

        /// <summary>
        /// Reads the session's base folder with the given documents through the cache; a hybrid
        /// cache copies what it finds only in its second level into memory.
        /// </summary>
        private void LoadFromCacheToMemory(InternalSessionData sessionData, ICollection<string> docIds)
        {
            // The returned folder is discarded; the call is made only for what the cache does
            // while reading.
            _cache.GetBaseFolder(InternalSessionData.GetBaseFolderId(sessionData, true), docIds);
        }

        #endregion

        #region Folder

        public Folder GetFolder(CommonInfo info, string folderId)
        {
            // Session data is looked up first because its batch id decides whether the operation
            // is atomic.
            var sessionData = SessionDataManager.GetSessionData(info);
            // As for documents, a lock is taken only outside atomic mode.
            return FolderManager.GetFolder(sessionData, folderId, !IsAtomicOperation(sessionData.BatchId));
        }

        public BatchEditResults CreateFolder(CommonInfo info, Folder folder, int insertIndex = -1)
        {
            // insertIndex defaults to -1 and is handed to FolderManager unchanged.
            return FolderManager.CreateFolder(SessionDataManager.GetSessionData(info), folder, insertIndex);
        }

        public BatchEditResults CreateFolder(string batchId, Folder folder, int insertIndex = -1)
        {
            return FolderManager.CreateFolder(SessionDataManager.GetSessionData(batchId, true), folder, insertIndex);
        }

        public BatchEditResults CreateEmptyFolder(CommonInfo info, string parentFolderId, int insertIndex = -1)
        {
            return FolderManager.CreateEmptyFolder(SessionDataManager.GetSessionData(info), parentFolderId, insertIndex);
        }

        public BatchEditResults CreateEmptyFolder(string batchId, string parentFolderId, int insertIndex = -1)
        {
            return FolderManager.CreateEmptyFolder(SessionDataManager.GetSessionData(batchId, true), parentFolderId, insertIndex);
        }

        public BatchEditResults UpdateFolder(CommonInfo info, Folder folder)
        {
            return FolderManager.UpdateFolder(SessionDataManager.GetSessionData(info), folder);
        }

        public BatchEditResults UpdateFolder(string batchId, Folder folder)
        {
            return FolderManager.UpdateFolder(SessionDataManager.GetSessionData(batchId, true), folder);
        }

        public BatchEditResults DeleteFolder(CommonInfo info, string folderId)
        {
            return DeleteFolder(SessionDataManager.GetSessionData(info), folderId);
        }

        public BatchEditResults DeleteFolder(string batchId, string folderId)
        {
            return DeleteFolder(SessionDataManager.GetSessionData(batchId, true), folderId);
        }

        /// <summary>
        /// The session's base folder is deleted as a base folder, any other one within the session
        /// hierarchy.
        /// </summary>
        private BatchEditResults DeleteFolder(InternalSessionData sessionData, string folderId)
        {
            // Plain string equality: only a folderId equal to the session's base folder id sets
            // isBaseFolder, and any other id, including one that differs only in case, is treated
            // as a subfolder.
            bool isBaseFolder = folderId == InternalSessionData.GetBaseFolderId(sessionData, true);
            return FolderManager.DeleteFolder(sessionData, folderId, isBaseFolder);
        }

        public BatchEditResults MergeFolder(CommonInfo info, string folderId, string toFolderId)
        {
            return MergeFolder(SessionDataManager.GetSessionData(info), folderId, toFolderId);
        }

        public BatchEditResults MergeFolder(string batchId, string folderId, string toFolderId)
        {
            return MergeFolder(SessionDataManager.GetSessionData(batchId, true), folderId, toFolderId);
        }

        /// <summary>
        /// Moves the documents and subfolders of the folder to the end of the target folder and
        /// removes the emptied folder. The source result holds the target folder after the merge.
        /// </summary>
        private BatchEditResults MergeFolder(InternalSessionData sessionData, string folderId, string toFolderId)
        {
            // methodLogger stays null when information logging is off, and the finally block
            // passes that null to LogEnd.
            var methodLogger = Logger.IsInformation()
                ? Logger.LogInfoBegin("DocumentServices.MergeFolder[" + sessionData.BatchId + "] folderId = " + folderId + " : toFolderId = " + toFolderId)
                : null;

            BatchEditResults results = new BatchEditResults();
            IFolder dlBase = null;
            IFolder dlToFolder = null;
            try
            {
                // The target is loaded first with a write lock and all its documents; dlBase
                // receives whatever base folder this load reports.
                dlToFolder = DataLayerManager.GetSessionFolder(sessionData, toFolderId, out dlBase, FolderLockType.Write, FolderLoadOptions.AllDocs);
                // The source is searched inside the tree just loaded (the base if one came back,
                // else the target itself). Only when it is not found there is it loaded on its own
                // with the same lock and options, and that second load assigns dlBase again.
                IFolder dlFolder = (dlBase ?? dlToFolder).FindSubfolder(folderId) ??
                                   DataLayerManager.GetSessionFolder(sessionData, folderId, out dlBase, FolderLockType.Write, FolderLoadOptions.AllDocs);
                // Taken as a list before Merge, because Merge moves the documents out of dlFolder;
                // the list keeps which documents moved so they can be reported.
                var movedDocuments = dlFolder.Documents.ToList();

                dlToFolder.Merge(dlFolder);
                // The top of the loaded tree is saved: the base folder when there is one,
                // otherwise the target.
                DataLayerManager.SaveSessionFolder(sessionData, dlBase ?? dlToFolder);

                // Reporting runs only after the save succeeded, against the target's root folder
                // and the target.
                IGaltarixReporting reporting = ReportingManager.OpenReportingBatchSession(sessionData, dlToFolder.RootFolder, dlToFolder);
                reporting.ReportMergeFolders(movedDocuments);
                ReportingManager.SaveReportingBatchSession(sessionData, reporting, true, null, null);

                results.SourceResult.Folder = new Folder(dlToFolder, sessionData.ActivityType);
                return results;
            }
            catch (Exception e)
            {
                // Only the message is logged; throw without an argument rethrows the original
                // exception with its stack trace.
                Logger.LogError(e.Message);
                throw;
            }
            finally
            {
                // Runs on success and on failure; if the first load threw, both variables may
                // still be null when they reach Cleanup.
                DataLayerManager.Cleanup(sessionData.BatchId, dlBase ?? dlToFolder);
                Logger.LogEnd(methodLogger);
            }
        }

        public BatchEditResults SplitFolder(CommonInfo info, string folderId, int index)
        {
            return FolderManager.SplitFolder(SessionDataManager.GetSessionData(info), folderId, index);
        }

        public BatchEditResults SplitFolder(string batchId, string folderId, int index)
        {
            return FolderManager.SplitFolder(SessionDataManager.GetSessionData(batchId, true), folderId, index);
        }

        public BatchEditResults MoveFolder(CommonInfo info, string folderId, string toFolderId, int insertIndex)
        {
            return FolderManager.MoveFolder(SessionDataManager.GetSessionData(info), folderId, toFolderId, insertIndex);
        }

        public BatchEditResults MoveFolder(string batchId, string folderId, string toFolderId, int insertIndex)
        {
            return FolderManager.MoveFolder(SessionDataManager.GetSessionData(batchId, true), folderId, toFolderId, insertIndex);
        }

        public void SetFolderAsReviewInvalid(CommonInfo info, string folderId, string errorMsg)
        {
            UpdateFolderState(SessionDataManager.GetSessionData(info), folderId, ActivityType.DocumentReviewActivity, false, errorMsg);
        }

        public void SetFolderAsReviewValid(CommonInfo info, string folderId)
        {
            UpdateFolderState(SessionDataManager.GetSessionData(info), folderId, ActivityType.DocumentReviewActivity, true, string.Empty);
        }

        public void SetFolderAsReviewValid(string batchId, string folderId)
        {
            UpdateFolderState(SessionDataManager.GetSessionData(batchId, true), folderId, ActivityType.DocumentReviewActivity, true, string.Empty);
        }

        public void OverrideFolderProblem(CommonInfo info, string folderId, string reason = null)
        {
            ChangeFolderProblem(SessionDataManager.GetSessionData(info), folderId, true);
        }

        public void OverrideFolderProblem(string batchId, string folderId, string reason = null)
        {
            ChangeFolderProblem(SessionDataManager.GetSessionData(batchId, true), folderId, true);
        }

        public void RestoreFolderProblem(CommonInfo info, string folderId)
        {
            ChangeFolderProblem(SessionDataManager.GetSessionData(info), folderId, false);
        }

        public void RestoreFolderProblem(string batchId, string folderId)
        {
            ChangeFolderProblem(SessionDataManager.GetSessionData(batchId, true), folderId, false);
        }

        /// <summary>
        /// Overrides or restores the folder's problem, saves it, then reports the change, as the
        /// document problem methods do.
        /// </summary>
        private void ChangeFolderProblem(InternalSessionData sessionData, string folderId, bool overrideProblem)
        {
            IFolder dlBase;
            // Only the folder itself is loaded, without documents, under the lock type chosen for
            // update-folder-only operations. The load sits outside the try block, so a failing
            // load skips both the error log and the Cleanup below.
            IFolder dlFolder = DataLayerManager.GetSessionFolder(sessionData, folderId, out dlBase, DataLayerManager.GetUpdateFolderOnlyOperationLockType(sessionData.BatchId), FolderLoadOptions.NoDocs);
            try
            {
                // The change and its report are both written inside the Perform methods, so the
                // reporting session is saved before the folder save below runs.
                if (overrideProblem)
                {
                    PerformOverrideFolderProblem(sessionData, dlFolder, dlBase);
                }
                else
                {
                    PerformRestoreFolderProblem(sessionData, dlFolder);
                }
                DataLayerManager.SaveSessionFolder(sessionData, dlFolder);
            }
            catch (Exception exception)
            {
                Logger.LogError(exception.Message, null);
                throw;
            }
            finally
            {
                // Releases the base folder when the load returned one, otherwise the folder
                // itself.
                DataLayerManager.Cleanup(sessionData.BatchId, dlBase ?? dlFolder);
            }
        }

        /// <summary>
        /// Overrides the folder's problem and reports it; the caller saves the folder. The folder
        /// is reported in the root of the session base folder it was loaded with.
        /// </summary>
        private void PerformOverrideFolderProblem(InternalSessionData sessionData, IFolder dlFolder, IFolder dlBase)
        {
            LogicalLayerApi.OverrideProblem(dlFolder);

            // The root used for reporting is the folder's own RootFolder. When that is null, the
            // base folder's root is used, and when there is no base either, null is passed.
            IGaltarixReporting reporting = ReportingManager.OpenReportingBatchSession(sessionData, dlFolder.RootFolder ?? (dlBase != null ? dlBase.RootFolder : null), dlFolder);
            reporting.ReportOverrideFolderProblem(dlFolder.Id);
            ReportingManager.SaveReportingBatchSession(sessionData, reporting, true, null, null);
        }

        /// <summary>
        /// Restores the folder's problem and reports it; the caller saves the folder.
        /// </summary>
        private void PerformRestoreFolderProblem(InternalSessionData sessionData, IFolder dlFolder)
        {
            LogicalLayerApi.RestoreProblem(dlFolder);

            // Unlike the override path, there is no fallback to the base folder's root here.
            IGaltarixReporting reporting = ReportingManager.OpenReportingBatchSession(sessionData, dlFolder.RootFolder, dlFolder);
            reporting.ReportRestoreFolderProblem(dlFolder.Id);
            ReportingManager.SaveReportingBatchSession(sessionData, reporting, true, null, null);
        }

        public void SetFolderFieldAsInvalid(CommonInfo info, string folderId, FieldIdentity fieldIdentity, string errorMsg)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            // The caller's activity type decides which validation state is changed.
            UpdateFolderFieldState(sessionData, folderId, fieldIdentity, info.ActivityType, false, false, errorMsg);
        }

        public void SetFolderFieldAsValid(CommonInfo info, string folderId, FieldIdentity fieldIdentity)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            UpdateFolderFieldState(sessionData, folderId, fieldIdentity, info.ActivityType, true);
        }

        public void SetFolderFieldAsUnverified(CommonInfo info, string folderId, FieldIdentity fieldIdentity)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            // The unverified and verified setters always use the verification activity, whatever
            // activity the CommonInfo carries.
            UpdateFolderFieldState(sessionData, folderId, fieldIdentity, ActivityType.VerificationActivity, false);
        }

        public void SetFolderFieldAsVerified(CommonInfo info, string folderId, FieldIdentity fieldIdentity)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            UpdateFolderFieldState(sessionData, folderId, fieldIdentity, ActivityType.VerificationActivity, true);
        }

        public void SetFolderFieldAsForcedValid(CommonInfo info, string folderId, FieldIdentity fieldIdentity)
        {
            // Forced validity is set through LogicalLayerApi on the loaded folder, inside a
            // ModifyFolder callback.
            ModifyFolder(info, folderId, dlFolder => LogicalLayerApi.SetFieldForcedValid(dlFolder, fieldIdentity.FieldId));
        }

        /// <summary>
        /// The confirmed text replaces the field value and the field is set valid.
        /// </summary>
        public void SetFolderFieldAsConfirmed(CommonInfo info, string folderId, FieldIdentity fieldIdentity, string fieldValue)
        {
            ModifyFolder(info, folderId, dlFolder =>
            {
                // The field is looked up by id among the folder's own fields.
                var dlField = Field.GetDataLayerFieldById(dlFolder.Fields, fieldIdentity.FieldId);
                dlField.Text = fieldValue;
                // The text is set and marked as confidently extracted before the field is set
                // valid, so validation sees the confirmed value.
                dlField.ExtractionConfident = true;
                LogicalLayerApi.SetFieldValid(dlFolder, dlField.Id);
            });
        }

        public object GetFolderPropertyValue(CommonInfo info, string folderId, FieldIdentity fieldIdentity)
        {
            var property = GetFolderProperty(info, folderId, fieldIdentity);
            // A missing property and a property whose value is null both give null, so callers
            // cannot tell the two apart.
            return property != null ? property.Value : null;
        }

        public object[] GetFolderPropertyValues(CommonInfo info, string folderId, IEnumerable<FieldIdentity> fieldIdentities)
        {
            // The result has one entry per property returned, in the same order, and a null
            // property becomes a null entry.
            return GetFolderProperties(info, folderId, fieldIdentities).Select(p => p != null ? p.Value : null).ToArray();
        }

        public PropertyData GetFolderProperty(CommonInfo info, string folderId, FieldIdentity fieldIdentity)
        {
            // Passed by ref starting as null; whatever the manager puts in it is dropped after the
            // call.
            Galtarix.CEBPM.DataLayer.Api.IReadOnlyCollection<IField> fields = null;
            return FolderManager.GetFolderProperty(GetFolderInfo(info, folderId), fieldIdentity, ref fields);
        }

        public PropertyData[] GetFolderProperties(CommonInfo info, string folderId, IEnumerable<FieldIdentity> fieldIdentities)
        {
            return FolderManager.GetFolderProperties(GetFolderInfo(info, folderId), fieldIdentities);
        }

        /// <summary>
        /// Reads from the session's copy of the folder, without loading its documents.
        /// </summary>
        private IFolderInfo GetFolderInfo(CommonInfo info, string folderId)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            IFolder dlBase;
            // Uses the lock type for read-folder-only operations and loads no documents; dlBase is
            // not used afterwards.
            IFolder dlFolder = DataLayerManager.GetSessionFolder(sessionData, folderId, out dlBase, DataLayerManager.GetReadFolderOnlyOperationLockType(sessionData.BatchId), FolderLoadOptions.NoDocs);
            // A direct cast: a loaded folder that does not implement IFolderInfo throws
            // InvalidCastException, while a null folder stays null.
            return (IFolderInfo)dlFolder;
        }

        public void UpdateFolderPropertyValue(CommonInfo info, string folderId, FieldIdentity fieldIdentity, object propertyValue, string textValue = null)
        {
            ModifyFolder(info, folderId, dlFolder => FolderManager.UpdateFolderPropertyValue(dlFolder, fieldIdentity, propertyValue, textValue));
        }

        public void UpdateFolderPropertyValue(CommonInfo info, string folderId, FieldIdentityValuePair field)
        {
            // The pair is unpacked into the single-value overload, so both overloads share one
            // path.
            UpdateFolderPropertyValue(info, folderId, field.FieldIdentity, field.Value, field.Text);
        }

        public void UpdateFolderPropertyValues(CommonInfo info, string folderId, IEnumerable<FieldIdentity> fieldIdentities, IEnumerable<object> propertyValues, IEnumerable<string> textValues = null)
        {
            // Values are paired with identities by position before any folder is loaded, so a
            // length mismatch fails before anything is touched.
            UpdateFolderPropertyValues(info, folderId, ToValuePairs(fieldIdentities, propertyValues, textValues));
        }

        public void UpdateFolderPropertyValues(CommonInfo info, string folderId, IEnumerable<FieldIdentityValuePair> fields)
        {
            // Every pair is applied inside a single ModifyFolder callback, on one loaded folder.
            ModifyFolder(info, folderId, dlFolder => FolderManager.UpdateFolderProperties(dlFolder, fields));
        }

        /// <summary>
        /// Pairs identities, values and (optional) texts by position.
        /// </summary>
        private static IList<FieldIdentityValuePair> ToValuePairs(IEnumerable<FieldIdentity> fieldIdentities, IEnumerable<object> propertyValues, IEnumerable<string> textValues)
        {
            // Each input is materialized once, so lazy sequences are enumerated only once. A null
            // identity or value sequence throws ArgumentNullException from ToList.
            var identities = fieldIdentities.ToList();
            var values = propertyValues.ToList();
            var texts = textValues != null ? textValues.ToList() : null;
            var pairs = new List<FieldIdentityValuePair>(identities.Count);
            // The identity count drives the loop. With 3 identities and 2 values, index 2 throws
            // ArgumentOutOfRangeException from the list indexer, while surplus values or texts are
            // ignored.
            for (int i = 0; i < identities.Count; i++)
            {
                // When textValues is null, every pair gets a null text.
                pairs.Add(new FieldIdentityValuePair(identities[i], values[i], texts != null ? texts[i] : null));
            }
            return pairs;
        }

        #endregion

        #region Document

        public Document GetDocument(CommonInfo info, string docId)
        {
            return DocumentManager.GetDocument(SessionDataManager.GetSessionData(info), docId);
        }

        public Document GetDocument(string batchId, string docId)
        {
            return DocumentManager.GetDocument(SessionDataManager.GetSessionData(batchId, true), docId);
        }

        public BatchEditResults UpdateDocumentType(CommonInfo info, string docId, string documentTypeXml, double confidenceLevel = 0, bool classificationConfident = true)
        {
            return DocumentManager.UpdateDocumentType(SessionDataManager.GetSessionData(info), docId, documentTypeXml, confidenceLevel, classificationConfident);
        }

        public BatchEditResults UpdateDocumentType(string batchId, string docId, string documentTypeXml, double confidenceLevel = 0, bool classificationConfident = true)
        {
            return DocumentManager.UpdateDocumentType(SessionDataManager.GetSessionData(batchId, true), docId, documentTypeXml, confidenceLevel, classificationConfident);
        }

        /// <summary>
        /// Sets the type with full confidence, which confirms it.
        /// </summary>
        public void SetDocumentTypeAsConfirmed(CommonInfo info, string docId, string documentTypeXml)
        {
            // A confidence of 1.0 with classificationConfident true marks the type as confirmed;
            // the edit results returned by the manager are dropped.
            DocumentManager.UpdateDocumentType(SessionDataManager.GetSessionData(info), docId, documentTypeXml, 1.0, true);
        }

        public void SetDocumentTypeAsConfirmed(string batchId, string docId, string documentTypeXml)
        {
            DocumentManager.UpdateDocumentType(SessionDataManager.GetSessionData(batchId, true), docId, documentTypeXml, 1.0, true);
        }

        public void UpdateDocumentVariant(CommonInfo info, string docId, VariantInfo variantInfo)
        {
            DocumentManager.UpdateDocumentVariant(SessionDataManager.GetSessionData(info), docId, variantInfo);
        }

        public BatchEditResults UpdateRejectionStates(string batchId, List<string> docIds, bool isRejected, string rejectionNote)
        {
            // The whole list of documents is handled in one manager call with a single rejection
            // flag and note.
            return DocumentManager.UpdateRejectionStates(SessionDataManager.GetSessionData(batchId, true), docIds, isRejected, rejectionNote);
        }

        public BatchEditResults UpdateRejectionStates(CommonInfo info, List<string> docIds, bool isRejected, string rejectionNote)
        {
            return DocumentManager.UpdateRejectionStates(SessionDataManager.GetSessionData(info), docIds, isRejected, rejectionNote);
        }

        public void SetDocumentAsReviewInvalid(CommonInfo info, string docId, string errorMsg)
        {
            // The review state is set through SetDocumentState with the review activity, and the
            // error message is stored with the invalid flag.
            SetDocumentState(SessionDataManager.GetSessionData(info), docId, ActivityType.DocumentReviewActivity, false, errorMsg);
        }

        public void SetDocumentAsReviewValid(CommonInfo info, string docId)
        {
            SetDocumentState(SessionDataManager.GetSessionData(info), docId, ActivityType.DocumentReviewActivity, true, string.Empty);
        }

        public void SetDocumentAsReviewValid(string batchId, string docId)
        {
            SetDocumentState(SessionDataManager.GetSessionData(batchId, true), docId, ActivityType.DocumentReviewActivity, true, string.Empty);
        }

        public object GetDocumentPropertyValue(CommonInfo info, string docId, FieldIdentity fieldIdentity)
        {
            var property = GetDocumentProperty(info, docId, fieldIdentity);
            return property != null ? property.Value : null;
        }

        public object[] GetDocumentPropertyValues(CommonInfo info, string docId, IEnumerable<FieldIdentity> fieldIdentities)
        {
            // Same mapping as the folder version: one entry per property returned, and a null
            // property becomes a null entry.
            return GetDocumentProperties(info, docId, fieldIdentities).Select(p => p != null ? p.Value : null).ToArray();
        }

        public PropertyData GetDocumentProperty(CommonInfo info, string docId, FieldIdentity fieldIdentity)
        {
            Galtarix.CEBPM.DataLayer.Api.IReadOnlyCollection<IField> fields = null;
            return DocumentManager.GetDocumentProperty(GetDocumentInfo(info, docId), fieldIdentity, ref fields);
        }

        public PropertyData[] GetDocumentProperties(CommonInfo info, string docId, IEnumerable<FieldIdentity> fieldIdentities)
        {
            return DocumentManager.GetDocumentProperties(GetDocumentInfo(info, docId), fieldIdentities);
        }

        /// <summary>
        /// Reads from the session's copy of the document, without locking it in atomic mode.
        /// </summary>
        private IDocumentInfo GetDocumentInfo(CommonInfo info, string docId)
        {
            var sessionData = SessionDataManager.GetSessionData(info);
            IFolder dlBase;
            // Whether the batch is in atomic mode is passed to the loader, and dlBase is
            // discarded.
            return DataLayerManager.GetSessionDocument(sessionData, docId, out dlBase, IsAtomicOperation(sessionData.BatchId), false);
        }

        public void UpdateDocumentPropertyValue(CommonInfo info, string docId, FieldIdentity fieldIdentity, object propertyValue, string textValue = null)
        {
            ModifyDocument(info, docId, dlDoc => DocumentManager.UpdateDocumentPropertyValue(dlDoc, fieldIdentity, propertyValue, textValue));
        }

        public void UpdateDocumentPropertyValue(string batchId, string docId, FieldIdentity fieldIdentity, object propertyValue, string textValue = null)
        {
            // Builds a CommonInfo holding only the batch id, so this overload finds its session
            // through GetSessionData(info), not GetSessionData(batchId, true) like the other
            // batch-id overloads.
            UpdateDocumentPropertyValue(new CommonInfo { BatchId = batchId }, docId, fieldIdentity, propertyValue, textValue);
        }

        public void UpdateDocumentPropertyValue(CommonInfo info, string docId, FieldIdentityValuePair field)
        {
            UpdateDocumentPropertyValue(info, docId, field.FieldIdentity, field.Value, field.Text);
        }

        public void UpdateDocumentPropertyValues(CommonInfo info, string docId, IEnumerable<FieldIdentity> fieldIdentities, IEnumerable<object> propertyValues, IEnumerable<string> textValues = null)
        {
            UpdateDocumentPropertyValues(info, docId, ToValuePairs(fieldIdentities, propertyValues, textValues));
        }

        public void UpdateDocumentPropertyValues(CommonInfo info, string docId, IEnumerable<FieldIdentityValuePair> fields)
        {
            // All fields are updated inside one ModifyDocument callback; a throw stops the loop,
            // leaving the earlier fields already changed on the loaded document.
            ModifyDocument(info, docId, dlDoc =>
            {
                foreach (var field in fields)
                {
                    DocumentManager.UpdateDocumentPropertyValue(dlDoc, field.FieldIdentity, field.Value, field.Text);
                }
            });
        }

        #endregion

        #region Extensions

        public void SaveTextExtension(CommonInfo info, string docId, string name, string text)
        {
            // Writes the named text extension on the loaded document through the ModifyDocument
            // callback.
            ModifyDocument(info, docId, dlDoc => dlDoc.SetTextExtension(name, text));
        }

        public string GetTextExtension(CommonInfo info, string docId, string name)
        {
            string text = null;
            // Reads also go through ModifyDocument; the closure captures the text, which stays
            // null if the callback does not run.
            ModifyDocument(info, docId, dlDoc => text = dlDoc.GetTextExtension(name));
            return text;
        }

        public void SaveBinaryExtension(CommonInfo info, string docId, string name, string mimeType, Stream data)
        {
            // The stream and MIME type are wrapped by CreateBinaryData before being stored under
            // the name.
            ModifyDocument(info, docId, dlDoc => dlDoc.SetBinaryExtension(name, CreateBinaryData(mimeType, data)));
        }

        public Stream GetBinaryExtension(CommonInfo info, string docId, string name, out string mimeType)
        {
            Stream stream = null;
            string type = null;
            // An out parameter cannot be used inside a lambda, so the MIME type goes into the
            // local type and is copied to mimeType afterwards.
            ModifyDocument(info, docId, dlDoc => stream = GetDataLayerBinaryData(dlDoc, name, out type));
            mimeType = type;
            return stream;
        }

        public Stream GetBinaryExtension(CommonInfo info, string docId, string name)
        {
            string mimeType;
            // The MIME type is read but discarded by this overload.
            return GetBinaryExtension(info, docId, name, out mimeType);
        }

        public void DeleteExtension(CommonInfo info, string docId, string name)
        {
            ModifyDocument(info, docId, dlDoc => dlDoc.DeleteExtension(name));
        }

        public void SavePageTextExtension(CommonInfo info, string docId, string pageId, string name, string text)
        {
            // The page is addressed by id within the document, unlike the plural page methods
            // below, which use indexes.
            ModifyPage(info, docId, pageId, page => page.SetTextExtension(name, text));
        }

        public string GetPageTextExtension(CommonInfo info, string docId, string pageId, string name)
        {
            string text = null;
            // The closure captures the text read from the page; it stays null if the callback does
            // not run.
            ModifyPage(info, docId, pageId, page => text = page.GetTextExtension(name));
            return text;
        }

        public void SavePageBinaryExtension(CommonInfo info, string docId, string pageId, string name, string mimeType, Stream data)
        {
            ModifyPage(info, docId, pageId, page => page.SetBinaryExtension(name, CreateBinaryData(mimeType, data)));
        }

        public Stream GetPageBinaryExtension(CommonInfo info, string docId, string pageId, string name, out string mimeType)
        {
            Stream stream = null;
            string type = null;
            // The same local workaround for the out parameter as the document version.
            ModifyPage(info, docId, pageId, page => stream = GetDataLayerBinaryData(page, name, out type));
            mimeType = type;
            return stream;
        }

        public void DeletePageExtension(CommonInfo info, string docId, string pageId, string name)
        {
            ModifyPage(info, docId, pageId, page => page.DeleteExtension(name));
        }

        /// <summary>
        /// Each extension goes to the page at its index.
        /// </summary>
        public void SavePageTextExtensions(CommonInfo info, string docId, IEnumerable<PageTextExtension> pageTextExtensions)
        {
            ModifyDocument(info, docId, dlDoc =>
            {
                foreach (var extension in pageTextExtensions)
                {
                    // PageIndex addresses the document's Pages collection by position, and all
                    // extensions are written in one document callback.
                    dlDoc.Pages[extension.PageIndex].SetTextExtension(extension.TextExtensionName, extension.TextExtensionValue);
                }
            });
        }

        public IEnumerable<PageTextExtension> GetPageTextExtensions(CommonInfo info, string docId, IEnumerable<int> pageIndexes, string name)
        {
            var extensions = new List<PageTextExtension>();
            ModifyDocument(info, docId, dlDoc =>
            {
                foreach (var pageIndex in pageIndexes)
                {
                    // Results follow the order of pageIndexes, so a repeated index gives a
                    // repeated entry, all under the same name.
                    extensions.Add(new PageTextExtension(pageIndex, name, dlDoc.Pages[pageIndex].GetTextExtension(name)));
                }
            });
            // The list is filled inside the callback; an empty pageIndexes gives an empty result.
            return extensions;
        }

        public void DeletePageExtensions(CommonInfo info, string docId, IEnumerable<int> pageIndexes, string name)
        {
            ModifyDocument(info, docId, dlDoc =>
            {
                foreach (var pageIndex in pageIndexes)
                {
                    // Deletes the same named extension from each listed page, by position.
                    dlDoc.Pages[pageIndex].DeleteExtension(name);
                }
            });
        }

        public void SaveFolderTextExtension(CommonInfo info, string folderId, string name, string text)
        {
            // The folder extension methods mirror the document ones but go through ModifyFolder.
            ModifyFolder(info, folderId, dlFolder => dlFolder.SetTextExtension(name, text));
        }

        public string GetFolderTextExtension(CommonInfo info, string folderId, string name)
        {
            string text = null;
            // The closure captures the text read from the folder; it stays null if the callback
            // does not run.
            ModifyFolder(info, folderId, dlFolder => text = dlFolder.GetTextExtension(name));
            return text;
        }

        public void SaveFolderBinaryExtension(CommonInfo info, string folderId, string name, string mimeType, Stream data)
        {
            ModifyFolder(info, folderId, dlFolder => dlFolder.SetBinaryExtension(name, CreateBinaryData(mimeType, data)));
        }

        public Stream GetFolderBinaryExtension(CommonInfo info, string folderId, string name, out string mimeType)
        {
            Stream stream = null;
            string type = null;
            // The MIME type again comes out through a captured local, because the out parameter
            // cannot be used in the lambda.
            ModifyFolder(info, folderId, dlFolder => stream = GetDataLayerBinaryData(dlFolder, name, out type));
            mimeType = type;
            return stream;
        }

        public void DeleteFolderExtension(CommonInfo info, string folderId, string name)
        {
            ModifyFolder(info, folderId, dlFolder => dlFolder.DeleteExtension(name));
        }

        #endregion
    }
}
