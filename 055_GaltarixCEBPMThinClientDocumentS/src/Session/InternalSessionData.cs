/*
 * Holds the server-side state of a document batch session on top of SessionData: new folder and
 * document ids, sets of document ids in various commit and learning states, per-image extended
 * properties, original page data and a change container. Every serialized setter compares the
 * incoming value with the current one. Only when they differ does it store the value and call
 * SetDirty(true), so a later save can tell the session changed. Constructors fill the collections
 * through Initialize, UpdatableSessionData carries a subset of these members out under UpdatedId,
 * and Update and CopyFrom write such a subset back through the same setters. Static helpers
 * classify batch ids and resolve the target folder.
 */
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using ProtoBuf;
using Galtarix.CEBPM.ThinClient.DocumentServices.Licensing;
using Galtarix.Reporting.Integration.API;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Session
{
    /// <summary>
    /// The KnownType entry lets the data contract serializer accept ChangeTrackerSet&lt;String&gt;
    /// as the runtime type behind the ISet&lt;String&gt; members.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ChangeTrackerSet<String>))]
    [Serializable]
    internal class InternalSessionData : SessionData
    {
        /// <summary>
        /// IsBatchAtomic treats any batch id beginning with this prefix as atomic.
        /// </summary>
        internal const String AtomicBatch = "AtomicBatch";
        internal const String InMemoryBatch = "InMemoryBatch";

        #region Session parameters

        /// <summary>
        /// These backing fields should be changed only through their setters, because assigning a
        /// field directly skips SetDirty and the change would not mark the session dirty.
        /// </summary>
        private String _newBaseFolderId;
        private String _newDocumentId;
        private String _newDocumentParentId;
        private IList<String> _cachedDocIds;
        private ISet<String> _newPagesNotLicensed;
        private IDictionary<String, ImageExtendedProperties> _imagesAndExtendedInfoDictionary;
        private ISet<String> _docIdsToBeCommitted;
        private ISet<String> _docIdsChangedInSession;
        private Boolean _generateFolderHierarchyNames;
        private ChangeContainer _changes;

        private String _updatedId;

        private ISet<String> _docIdsForOnlineLearning;

        private IList<String> _docIdsUncertainClassified;

        /// <summary>
        /// The DataMember Order values fix the serialized member order, so renumbering them changes
        /// the serialized layout.
        /// </summary>
        [DataMember(Order = 1)]
        public String NewBaseFolderId
        {
            get { return _newBaseFolderId; }
            set
            {
                // String.Equals(a, b) is ordinal and null-safe, so setting the same id again, or
                // null over null, leaves the dirty flag untouched.
                if (String.Equals(_newBaseFolderId, value))
                {
                    return;
                }
                _newBaseFolderId = value;
                SetDirty(true);
            }
        }

        [DataMember(Order = 2)]
        public String NewDocumentId
        {
            get { return _newDocumentId; }
            set
            {
                if (String.Equals(_newDocumentId, value))
                {
                    return;
                }
                _newDocumentId = value;
                SetDirty(true);
            }
        }

        [DataMember(Order = 3)]
        public String NewDocumentParentId
        {
            get { return _newDocumentParentId; }
            set
            {
                if (String.Equals(_newDocumentParentId, value))
                {
                    return;
                }
                _newDocumentParentId = value;
                SetDirty(true);
            }
        }

        [DataMember(Order = 4)]
        public IList<String> CachedDocIds
        {
            get { return _cachedDocIds; }
            set
            {
                // Utils.Equals decides whether the new list counts as unchanged; only a differing
                // value goes through SetupList before being stored.
                if (Utils.Equals(_cachedDocIds, value))
                {
                    return;
                }
                _cachedDocIds = SetupList(value);
                SetDirty(true);

            }
        }

        [DataMember(Order = 5)]
        public ISet<String> NewPagesNotLicensed
        {
            get { return _newPagesNotLicensed; }
            set
            {
                if (Utils.Equals(_newPagesNotLicensed, value))
                {
                    return;
                }
                _newPagesNotLicensed = SetupSet(value);
                SetDirty(true);
            }
        }

        [DataMember(Order = 6)]
        public IDictionary<String, ImageExtendedProperties> ImagesAndExtendedInfoDictionary 
        {
            get { return _imagesAndExtendedInfoDictionary; }
            set 
            {
                if (Utils.Equals(_imagesAndExtendedInfoDictionary, value))
                {
                    return;
                }
                _imagesAndExtendedInfoDictionary = SetupDictionary(value);
                SetDirty(true);
            }
        }

        [DataMember(Order = 7)]
        public ISet<String> DocIdsToBeCommitted 
        {
            get { return _docIdsToBeCommitted; }
            set
            {
                if (Utils.Equals(_docIdsToBeCommitted, value))
                {
                    return;
                }
                _docIdsToBeCommitted = SetupSet(value);
                SetDirty(true);
            }
        }

        [DataMember(Order = 8)]
        public ISet<String> DocIdsChangedInSession
        {
            get { return _docIdsChangedInSession; }
            set
            {
                if (Utils.Equals(_docIdsChangedInSession, value))
                {
                    return;
                }
                _docIdsChangedInSession = SetupSet(value);
                SetDirty(true);
            }
        }

        [DataMember(Order = 9)]
        public Boolean GenerateFolderHierarchyNames
        {
            get { return _generateFolderHierarchyNames; }
            set
            {
                if (_generateFolderHierarchyNames == value)
                {
                    return;
                }
                _generateFolderHierarchyNames = value;
                SetDirty(true);
            }
        }

        [DataMember(Order = 10)]
        public ChangeContainer Changes
        {
            get
            {
                return _changes;
            }
            set
            {
                if (ChangeContainer.Equals(_changes, value))
                {
                    return;
                }
                _changes = value;
                SetDirty(true);
            }
        }

        [DataMember(Order = 11)]
        public String UpdatedId
        {
            get { return _updatedId; }
            // The setter is private, and Initialize is the only place in this class that assigns
            // it; WebSessionStore keys the updatable snapshot by this value through
            // UpdatableSessionData.Id.
            private set
            {
                if (String.Equals(_updatedId, value))
                {
                    return;
                }
                _updatedId = value;
                SetDirty(true);
            }
        }

        /// <summary>
        /// DebugInfo and IsTransient are plain auto-properties, so changing them never marks the
        /// session dirty; IsTransient has no DataMember and is left out of data contract
        /// serialization.
        /// </summary>
        [DataMember(Order = 12)]
        public String DebugInfo { get; set; }

        public Boolean IsTransient { get; set;}

        [DataMember(Order = 13)]
        public ISet<String> DocIdsForOnlineLearning
        {
            get { return _docIdsForOnlineLearning; }
            set
            {
                if (Utils.Equals(_docIdsForOnlineLearning, value))
                {
                    return;
                }
                _docIdsForOnlineLearning = SetupSet(value);
                SetDirty(true);
            }
        }

        [DataMember(Order = 14)]
        public IList<String> DocIdsUncertainClassified
        {
            get { return _docIdsUncertainClassified; }
            set
            {
                if (Utils.Equals(_docIdsUncertainClassified, value))
                {
                    return;
                }
                _docIdsUncertainClassified = SetupList(value);
                SetDirty(true);
            }
        }

        private IList<DocumentPartialData> _originalDocumentPages;
        [DataMember(Order = 15)]
        public IList<DocumentPartialData> OriginalDocumentPages
        {
            get { return _originalDocumentPages; }
            set
            {
                if (Utils.Equals(_originalDocumentPages, value))
                {
                    return;
                }
                _originalDocumentPages = SetupList(value);
                SetDirty(true);
            }
        }
        #endregion

        /// <summary>
        /// Runs Initialize with no batch id, so UpdatedId stays null while the collections start
        /// empty.
        /// </summary>
        protected InternalSessionData()
        {
            Initialize(null);
        }
        /// <summary>
        /// Wraps a plain SessionData: the base copies its common state, and Initialize gives fresh
        /// empty collections. When splitUpdated is true and the batch id is non-empty, Initialize
        /// also creates a new UpdatedId. DebugInfo is taken over only from another
        /// InternalSessionData, and the last step passes the source's IsDirty to SetDirty after
        /// Initialize's setters have run.
        /// </summary>
        public InternalSessionData(SessionData data, Boolean splitUpdated = false)
            : base(data)
        {
            Initialize(data.BatchId, splitUpdated);
            var internalSessionData = data as InternalSessionData;
            if(internalSessionData != null)
                DebugInfo = internalSessionData.DebugInfo;

            SetDirty(data.IsDirty);
        }

        public InternalSessionData(CommonInfo info)
            : base(info)
        {
            Initialize(info.BatchId);
            // ResetDirty comes after Initialize because Initialize assigns through the
            // dirty-marking setters.
            ResetDirty();
        }

        /// <summary>
        /// Leaves CachedDocIds, Changes and the new folder and document ids null; only Update and
        /// CopyFrom turn a null CachedDocIds or Changes into an empty one. Example: splitUpdated
        /// true with batch id "17" gets a GUID string as UpdatedId, while batch id "" or
        /// splitUpdated false leaves it null.
        /// </summary>
        private void Initialize(String batchId, Boolean splitUpdated = false)
        {
            DocIdsToBeCommitted = new HashSet<String>();
            DocIdsChangedInSession = new HashSet<String>();
            NewPagesNotLicensed = new HashSet<String>();
            DocIdsForOnlineLearning = new HashSet<String>();
            DocIdsUncertainClassified = new List<String>();
            ImagesAndExtendedInfoDictionary = new Dictionary<string, ImageExtendedProperties>();
            OriginalDocumentPages = new List<DocumentPartialData>();

            if (splitUpdated)
            {
                if (!String.IsNullOrEmpty(batchId))
                {
                    UpdatedId = Guid.NewGuid().ToString();
                }
            }
        }

        /// <summary>
        /// Returns the same instance, not a copy, when the argument is already internal, and then
        /// splitUpdated has no effect; otherwise it wraps the argument through the copy
        /// constructor.
        /// </summary>
        public static InternalSessionData ToInternalData(SessionData sessionData, Boolean splitUpdated = false)
        {
            return sessionData as InternalSessionData ?? new InternalSessionData(sessionData, splitUpdated);
        }

        /// <summary>
        /// The snapshot built here takes this session's collection and container references rather
        /// than copies of them.
        /// </summary>
        internal UpdatableSessionData ToUpdateableSessionData()
        {
            return new UpdatableSessionData(this);
        }

        /// <summary>
        /// Writes the snapshot's members back through the setters, so each one marks the session
        /// dirty only when it differs. A null collection or container becomes an empty one, while
        /// NewBaseFolderId and ReportingBatchSession are applied as they are, null included. Id,
        /// BatchId and members outside the snapshot are not touched.
        /// </summary>
        internal void Update(UpdatableSessionData updatableData)
        {
            CachedDocIds = updatableData.CachedDocIds ?? new List<String>();
            Changes = updatableData.Changes ?? new ChangeContainer();
            DocIdsChangedInSession = (ISet<String>)updatableData.DocIdsChangedInSession ?? new HashSet<String>();
            DocIdsToBeCommitted = (ISet<String>)updatableData.DocIdsToBeCommitted ?? new HashSet<String>();
            NewBaseFolderId = updatableData.NewBaseFolderId;
            NewPagesNotLicensed = (ISet<String>)updatableData.NewPagesNotLicensed ?? new HashSet<String>();
            ReportingBatchSession = updatableData.ReportingBatchSession;
            ImagesAndExtendedInfoDictionary = updatableData.ImagesAndExtendedInfoDictionary ??
                                              new Dictionary<string, ImageExtendedProperties>();
        }

        /// <summary>
        /// Applies the same eight members as Update, read straight from another
        /// InternalSessionData, with the same rule that a null collection or container becomes an
        /// empty one.
        /// </summary>
        internal void CopyFrom(InternalSessionData srcSession)
        {
            CachedDocIds = srcSession.CachedDocIds ?? new List<String>();
            Changes = srcSession.Changes ?? new ChangeContainer();
            DocIdsChangedInSession = srcSession.DocIdsChangedInSession ?? new HashSet<String>();
            DocIdsToBeCommitted = srcSession.DocIdsToBeCommitted ?? new HashSet<String>();
            NewBaseFolderId = srcSession.NewBaseFolderId;
            NewPagesNotLicensed = srcSession.NewPagesNotLicensed ?? new HashSet<String>();
            ReportingBatchSession = srcSession.ReportingBatchSession;
            ImagesAndExtendedInfoDictionary = srcSession.ImagesAndExtendedInfoDictionary ??
                                              new Dictionary<string, ImageExtendedProperties>();
        }

        /// <summary>
        /// Null or empty, "-1", or an id starting with AtomicBatch count as atomic. Example:
        /// "AtomicBatch42" and "-1" give true, while "InMemoryBatch1" and "42" give false.
        /// </summary>
        internal static Boolean IsBatchAtomic(String batchId)
        {
            return String.IsNullOrEmpty(batchId) || 
                batchId.Equals("-1") || batchId.StartsWith(AtomicBatch);
        }

        /// <summary>
        /// Resolution order: a null session gives null, and a BaseFolderId that is set and not
        /// DO_NOT_CREATE wins. Otherwise a single-document session yields null when checkSingleDoc
        /// is true, and any other case falls back to NewDocumentParentId, then NewBaseFolderId.
        /// </summary>
        internal static String GetBaseFolderId(InternalSessionData sessionData, Boolean checkSingleDoc = true)
        {
            if (sessionData == null)
            {
                return null;
            }

            var targetFolderId = sessionData.BaseFolderId;
            if (String.IsNullOrEmpty(targetFolderId) || targetFolderId == DO_NOT_CREATE)
            {
                if (checkSingleDoc && sessionData.IsSingleDocument)
                {
                    return null;
                }
                // The ?? only skips null, so an empty NewDocumentParentId is returned instead of
                // NewBaseFolderId. Example: BaseFolderId "", NewDocumentParentId null and
                // NewBaseFolderId "F9" on a multi-document session give "F9".
                targetFolderId = sessionData.NewDocumentParentId ?? sessionData.NewBaseFolderId;
            }
            return targetFolderId;
        }

        /// <summary>
        /// Only the three new ids are appended to the base text; collections and changes are left
        /// out.
        /// </summary>
        public override String ToString()
        {
            var sb = new StringBuilder();
            return sb
                .Append(base.ToString())
                .Append(", NewBaseFolderId=").Append(NewBaseFolderId)
                .Append(", NewDocumentId=").Append(NewDocumentId)
                .Append(", NewDocumentParentId=").Append(NewDocumentParentId)
                .ToString();
        }
    }
}
