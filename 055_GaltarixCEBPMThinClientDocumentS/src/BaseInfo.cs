using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Represents general info about session
    /// </summary>
    [Serializable]
    [ProtoInclude(100, typeof(Session.SessionData))]
    [DataContract]
    public class BaseInfo : IChangeTracker
    {
        #region Fields

        /// <summary>
        /// Current batch id
        /// </summary>
        private string _batchId;

        /// <summary>
        /// User name
        /// </summary>
        private string _userId;

        /// <summary>
        /// Current job id
        /// </summary>
        private string _jobId;

        /// <summary>
        /// Identifier of station (Workstation)
        /// </summary>
        private string _stationId;

        /// <summary>
        /// Identifier of the current activity type
        /// </summary>
        private ActivityType _activityType;

        /// <summary>
        /// Current Activity Node.
        /// </summary>
        private Int16 _activityNodeId;

        /// <summary>
        /// Embedded process count, for current activity node.
        /// </summary>
        private Int16 _activityEmbeddedProcessCount;

        /// <summary>
        /// Process document types
        /// </summary>
        private IList<DocumentType> _documentTypes;

        /// <summary>
        /// Map of document type to document xml
        /// </summary>
        private IDictionary<string, string> _documentTypeXmlMap;

        /// <summary>
        /// Identifier of the reporting batch session
        /// </summary>
        private string _reportingBatchSession;

        /// <summary>
        /// Identifier of the selected Document Variant
        /// </summary>
        private string _documentVariantName;

        /// <summary>
        /// Multiple Variant lookup table
        /// </summary>
        private IDictionary<Tuple<string, string>, VariantInfo> _documentTypeVariantMap;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets current batch identifier number
        /// </summary>

        [DataMember(Order = 1)]
        public string BatchId
        {
            get { return _batchId; }
            set
            {
                // Assigning the same value leaves the dirty flag untouched, so repeated writes do
                // not force the cached copy to be refreshed.
                if (String.Equals(_batchId, value))
                {
                    return;
                }

                _batchId = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets user name
        /// </summary>
        [DataMember(Order = 2)]
        public string UserId
        {
            get { return _userId; }
            set
            {
                if (string.Equals(_userId, value))
                {
                    return;
                }
                _userId = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets current job identifier number.
        /// </summary>
        [DataMember(Order = 3)]
        public string JobId
        {
            get { return _jobId; }
            set
            {
                if (string.Equals(_jobId, value))
                {
                    return;
                }

                _jobId = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets station ID.
        /// </summary>
        [DataMember(Order = 4)]
        public string StationId
        {
            get { return _stationId; }
            set
            {
                if (string.Equals(_stationId, value))
                {
                    return;
                }

                _stationId = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets activity type identifier
        /// </summary>
        [DataMember(Order = 5)]
        public ActivityType ActivityType
        {
            get { return _activityType; }
            set
            {
                if (_activityType == value) return;

                _activityType = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets NodeId of the node activity. 
        /// Used while retrieving metadata fields to get extraction and validation rules. 
        /// Also all activity handlers requires this property to get process variables
        /// under current node.
        /// </summary>
        [DataMember(Order = 6)]
        public Int16 ActivityNodeId
        {
            get { return _activityNodeId; }
            set
            {
                if (_activityNodeId == value) return;

                _activityNodeId = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets embedded process count. Used stipulate activity or process node under this activity.
        /// </summary>
        [DataMember(Order = 7)]
        public Int16 ActivityEmbeddedProcessCount
        {
            get { return _activityEmbeddedProcessCount; }
            set
            {
                if (_activityEmbeddedProcessCount == value) return;

                _activityEmbeddedProcessCount = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets list of document types
        /// </summary>
        [DataMember(Order = 8)]
        public IList<DocumentType> DocumentTypes
        {
            get { return _documentTypes;}

            set
            {
                //Set the Dirty flag if there are changes
                if (Utils.Equals(_documentTypes, value)) { return; }

                // Wrapping the list in a change tracking list bound to this object means later
                // edits to its items also mark this object dirty, not only replacing the whole
                // list.
                _documentTypes = SetupList(value);

                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets map document type to document xml
        /// </summary>
        [IgnoreDataMember]
        public IDictionary<string, string> DocumentTypeXmlMap
        {
            get { return _documentTypeXmlMap; }
            set
            {
                //Set the Dirty flag if there are changes
                if (Utils.Equals(_documentTypeXmlMap, value)) { return; }

                // Kept out of serialization by IgnoreDataMember, so this map is not carried in the
                // serialized session data and has to be rebuilt after loading.
                _documentTypeXmlMap = SetupDictionary(value);

                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets reporting batch session identifier number.
        /// </summary>
        [DataMember(Order = 10)]
        public string ReportingBatchSession
        {
            get { return _reportingBatchSession; }
            set
            {
                if (string.Equals(_reportingBatchSession, value))
                {
                    return;
                }

                _reportingBatchSession = value;
                SetDirty();
            }
        }
        [DataMember(Order = 11)]
        public string DocumentVariantName
        {
            get { return _documentVariantName; }
            set
            {
                // This uses object equality, which for two strings compares their text just like
                // the other string properties do.
                if (Equals(_documentVariantName, value))
                {
                    return;
                }

                _documentVariantName = value;
                SetDirty();
            }
        }
        [DataMember(Order = 12)]
        public IDictionary<Tuple<string, string>, VariantInfo> DocumentTypeVariantMap
        {
            get { return _documentTypeVariantMap; }
            set
            {
                //Set the Dirty flag if there are changes
                if (Utils.Equals(_documentTypeVariantMap, value)) { return; }

                // The tuple key pairs two strings; tuples compare by value, so a lookup with a new
                // tuple holding the same two strings finds the entry.
                _documentTypeVariantMap = SetupDictionary(value);

                SetDirty();
            }
        }

        #endregion


        #region Methods

        //Changetracker stuff for BaseInfo

        protected IList<T> SetupList<T>(IList<T> list)
        {
            //Return if there is no list
            if (list == null) { return null; }

            //Cast to changetracker list
            var changeTrackerList = list as ChangeTrackerList<T>;

            //if cast fails, pass it to a new ChangeTrackerList
            if (changeTrackerList == null)
            {
                // A plain list is wrapped so that changes to its items are reported to this
                // object.
                changeTrackerList = new ChangeTrackerList<T>(list, this);
            }
            else
            {
                //if not, make sure is has the right changetracker
                changeTrackerList.SetChangeTracker(this);
            }

            return changeTrackerList;
        }
        protected ISet<T> SetupSet<T>(ISet<T> list)
        {
            //Return if there is no list
            if (list == null) { return null; }

            //Cast to changetracker list
            var changeTrackerList = list as ChangeTrackerSet<T>;

            //if cast fails, pass it to a new ChangeTrackerList
            if (changeTrackerList == null)
            {
                // Same rule as SetupList, applied to sets.
                changeTrackerList = new ChangeTrackerSet<T>(list, this);
            }
            else
            {
                //if not, make sure is has the right changetracker
                changeTrackerList.SetChangeTracker(this);
            }

            return changeTrackerList;
        }
        protected IDictionary<TKey, TValue> SetupDictionary<TKey, TValue>(IDictionary<TKey, TValue> list)
        {
            //Return if there is no list
            if (list == null) { return null; }
            //Cast to changetracker list
            var changeTrackerList = list as ChangeTrackerDictionary<TKey, TValue>;
            //if cast fails, pass it to a new ChangeTrackerList
            if (changeTrackerList == null)
            {
                // Same rule as SetupList, applied to dictionaries; null stays null and no wrapper
                // is made.
                changeTrackerList = new ChangeTrackerDictionary<TKey, TValue>(list, this);
            }
            else
            {
                //if not, make sure is has the right changetracker
                changeTrackerList.SetChangeTracker(this);
            }
            return changeTrackerList;
        }
        #endregion


        #region IChangeTracker methods

        /// <summary>
        /// Dirty flag for Cache optimization.
        /// </summary>
        public bool IsDirty { get; private set; }

        /// <summary>
        /// Sets CommonInfo as dirty
        /// </summary>
        /// <param name="flag"></param>
        public void SetDirty(bool flag = true)
        {
            // Passing false clears the flag, which has the same effect as ResetDirty.
            IsDirty = flag;
        }

        /// <summary>
        /// Sets CommonInfo as not dirty
        /// </summary>
        public void ResetDirty()
        {
            // Called once the cached copy is up to date, so later setter calls show only changes
            // made after that point.
            IsDirty = false;
        }

        #endregion
    }

    /// <summary>
    /// Represents general information about session with metadata object.
    /// It is used for non capturedata service operations, for example: extraction, data validation and etc.
    /// </summary>
    [Serializable]
    public class CommonInfo : BaseInfo
    {
        public CommonInfo()
        {
        }

        /// <summary>
        /// A new information object with nothing set, for calls made outside any session.
        /// </summary>
        public static CommonInfo Empty
        {
            get { return new CommonInfo(); }
        }

        /// <summary>
        /// Whether pages created in this call store a copy of an encrypted source image.
        /// </summary>
        public bool UseCopyWhenEncrypted { get; set; }

        /// <summary>
        /// Builds the information of one activity run for the given user and station.
        /// </summary>
        public CommonInfo(ActivityType activityType, string jobId, string batchId, Int16 activityNodeId, Int16 activityEmbeddedProcessCount,
            Guid activityInstanceId, string userId, string stationId, byte[] resourceId, string processId, double processVersion = 0)
        {
            ActivityType = activityType;
            JobId = jobId;
            BatchId = batchId;
            ActivityNodeId = activityNodeId;
            ActivityEmbeddedProcessCount = activityEmbeddedProcessCount;
            ActivityInstanceId = activityInstanceId;
            UserId = userId;
            StationId = stationId;
            ResourceId = resourceId;
            ProcessId = processId;
            ProcessVersion = processVersion;
        }

        #region Properties

        public Guid ActivityInstanceId { get; set; }

        /// <summary>
        /// Resource id of the user the operations run for.
        /// </summary>
        public byte[] ResourceId { get; set; }

        public string ProcessId { get; set; }

        public double ProcessVersion { get; set; }

        /// <summary>
        /// True when the operations are not to be reported.
        /// </summary>
        public bool ReportingDisabled { get; set; }

        /// <summary>
        /// These two template collections are set directly and never call SetDirty, so changing
        /// them does not mark the session as changed.
        /// </summary>
        public IList<string> folderNameTemplates { get; set; }

        public IDictionary<string, string> documentNameTemplates { get; set; }

        private IList<string> _reportingDocumentIds;

        /// <summary>
        /// Document identifiers for reporting
        /// </summary>
        [DataMember(Name = "ReportingDocumentIds", IsRequired = false)]
        public IList<string> ReportingDocumentIds
        {
            get { return _reportingDocumentIds; }
            set
            {
                if (Utils.Equals(_reportingDocumentIds, value))
                {
                    return;
                }
                
                // Wrapped like the base collections, so edits inside the list also mark the
                // session dirty.
                _reportingDocumentIds = SetupList(value);
                SetDirty();
            }
        }
        #endregion
    }
}
