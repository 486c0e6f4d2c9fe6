using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Text.RegularExpressions;
using System.Runtime.Serialization;
using CEBPM = Galtarix.CEBPM.ThinClient.DocumentServices;
using DalsaTix.Common;
using DalsaTix.Common.CaptureContext;

namespace DalsaTix.Core.Model.Capture 
{
    /// <summary>
    /// This class hold common information for all Capture Service request (Document Group, Batch, Document, Field, Page) 
    /// </summary>
    [DataContract]
    public class CommonInfo
    {
        /// <summary>
        /// Constructs a common information object.
        /// </summary>
        public CommonInfo()
        {
            // Defaults are taken from the current capture context at construction time, not when
            // the object is sent.
            Initialize();
        }


        /// <summary>
        /// Activity type is Input, Output of a Capture Services
        /// </summary>
        [DataMember]
        public short ActivityType { get; set; }

        /// <summary>
        /// The Job Identifier is the original TaldeRo Job Id that started an activity that called into Capture Services.
        /// </summary>
        [DataMember]
        public string JobId { get; set; }

        /// <summary>
        /// The Batch Identifier is the original TaldeRo Document Id extracted from an envelope from TaldeRo and passed into Capture Services.
        /// </summary>
        [DataMember]
        public string BatchId { get; set; }

        /// <summary>
        /// Flag to determine if the activity is being cancelled by the server after exceeding Activity timeout limit
        /// </summary>
        [DataMember]
        public bool CancelingActivity { get; set; }

        /// <summary>
        /// IPAddress or Name of TaldeRo Server running the Process as part of short running activity call or long-running process
        /// </summary>
        [DataMember]
        public string ServerName { get; set; }

        /// <summary>
        /// Embedded process count is used to determine whether an embedded process is currently executing. 
        /// 0 - Not executing an embedded process, >0 - Executing an embedded process.
        /// </summary>
        [DataMember]
        public short EmbeddedProcessCount { get; set; }

        /// <summary>
        /// Gets or sets the node identifier.
        /// </summary>
        /// <value>The node identifier.</value>
        [DataMember]
        public short NodeId { get; set; }

        /// <summary>
        /// This is the list of current ccl document ids reported to capture server from user
        /// when user is verifying a batch.
        /// </summary>
        [DataMember]
        public List<string> ReportingDocumentIds { get; set; }

        /// <summary>
        /// This is the information identifying (A batch id, primary group id and summary group id) of the batch 
        /// reported to capture server from user 
        /// (when verify user ask current verify page for the batch also called reporting batch ).
        /// </summary>
        [DataMember]
        public string ReportingBatchSession { get; set; }

        /// <summary>
        /// Represent the capture server station id if any
        /// </summary>
        [DataMember]
        public string StationId { get; set; }

        /// <summary>
        /// Represent the user id that is passed from activity dll
        /// </summary>
        [DataMember]
        public string UserId { get; set; }
        /// <summary>
        /// A new CEBPM.CommonInfo is built on each call, so callers do not share state through it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "needed")]
        public CEBPM.CommonInfo GetCaptureCommonInfo()
        {
            // When no activity context existed at construction, ActivityType is still -1 here.
            CEBPM.CommonInfo commonInfo = new CEBPM.CommonInfo
                                          {
                                              ActivityType = (CEBPM.ActivityType)ActivityType,
                                              JobId = JobId,
                                              BatchId = BatchId,
                                              ActivityNodeId = NodeId,
                                              ActivityEmbeddedProcessCount = EmbeddedProcessCount,
                                              UserId = UserId,
                                              StationId = StationId
                                          };
            commonInfo.ReportingBatchSession = ReportingBatchSession;
            // The list is copied so later changes to this object's list do not reach the returned
            // object. Null stays null.
            commonInfo.ReportingDocumentIds = ReportingDocumentIds != null ? new List<string>(ReportingDocumentIds) : null;
            return commonInfo;
        }

        #region Serialization/Deserialization

        private void Initialize()
        {
            // -1 means no activity type is known. It is replaced only when an activity context is
            // available.
            ActivityType = -1;
            JobId = null;
            BatchId = null;
            CancelingActivity = false;

            // Note: Compute the server name for this instance of data 
            // An instance of CaptureTimedOutException is serialized as part of reply
            // The client deserializes it and hence we would like to capture the host name.
            ServerName = GlobalSettings.ServerName;



            // This reads the ambient context of whichever side constructs or deserializes the
            // object. With no context, ActivityType stays -1 and the job and node values keep
            // their defaults.
            TaldeRoActivityContext taldeRoActivityContext = CaptureContextData.Current.ActivityContext;
            if (taldeRoActivityContext != null)
            {
                // The activity type is stored as short for the contract. GetCaptureCommonInfo
                // casts it back to CEBPM.ActivityType.
                ActivityType = (short)taldeRoActivityContext.ActivityType;
                JobId = taldeRoActivityContext.JobId;
                NodeId = taldeRoActivityContext.NodeId;
                EmbeddedProcessCount = taldeRoActivityContext.EmbeddedProcessCount;
            }
        }

        /// <summary>
        /// This runs before any member is read, so values present in the payload overwrite these
        /// context-derived defaults. Members the payload omits keep the values of the receiving
        /// side.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion

        /// <summary>
        /// The capture queue a batch form feeds, stored as a short in <see cref="ActivityType"/>.
        /// </summary>
        public enum QueueType : short
        {
            Capture,
            Employee_Activity,
            Email,
            Folder,
            WatchFolder,
        }
    }
    /// <summary>
    /// Value carries no KnownType list, so only types the serializer already knows can travel in
    /// it.
    /// </summary>
    [DataContract]
    public class FolderFieldValue
    {
        public FolderFieldValue()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the field value.
        /// </summary>
        /// <value>An object representing value of the field</value>
        [DataMember]
        public object Value { get; set; }

        #region Serialization/Deserialization

        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion

    }

    /// <summary>
    /// This has no defaults beyond the int default, so an absent Index reads as 0.
    /// </summary>
    [DataContract]
    public class RowIndex
    {
        public RowIndex()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the row index.
        /// </summary>
        /// <value>The row index.</value>
        [DataMember]
        public int Index { get; set; }

        #region Serialization/Deserialization

        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion

    }

    /// <summary>
    /// Value is typed as object, so DataContractSerializer can only read back the runtime types
    /// listed here. RuntimeField2 is also registered for XmlSerializer through XmlInclude.
    /// </summary>
    [KnownType(typeof(object))]
    [KnownType(typeof(object[]))]
    [KnownType(typeof(object[][]))]
    [KnownType(typeof(List<string>))]
    [KnownType(typeof(Document))]
    [KnownType(typeof(RuntimeFieldDataCollection))]
    [KnownType(typeof(PageCollection))]
    [KnownType(typeof(RuntimeField2))]
    [System.Xml.Serialization.XmlInclude(typeof(RuntimeField2))]
    [DataContract]
    public class RuntimeField
    {
        public RuntimeField()
        {
            Initialize();
        }

        public RuntimeField(string id)
            : this()
        {
            Id = id;
        }

        /// <summary>
        /// This constructor does not chain to this(), so Initialize is skipped. Row and column come
        /// only from the arguments, and passing -1 for either gives a non-cell.
        /// </summary>
        public RuntimeField(string id, int tableRow, int tableColumn)
        {
            Id = id;
            TableRow = tableRow;
            TableColumn = tableColumn;
        }

        /// <summary>
        /// Gets or sets the runtime field identifier.
        /// </summary>
        /// <value>The runtime field id.</value>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the runtime field name.
        /// </summary>
        /// <value>The runtime field name.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the runtime field  table row.
        /// </summary>
        /// <value>The table row.</value>
        [DataMember]
        public int TableRow { get; set; }

        /// <summary>
        /// Gets or sets the runtime field column row.
        /// </summary>
        /// <value>The table column.</value>
        [DataMember]
        public int TableColumn { get; set; }

        [DataMember]
        public object Value { get; set; }

        public bool IsTableCell()
        {
            // Row 0 and column 0 are real cells. The -1 default from Initialize means a plain
            // field, and both indexes must be non-negative to count as a cell.
            return TableColumn >= 0 && TableRow >= 0;
        }

        public bool IsValid()
        {
            // Either Id or Name is enough. Unlike RuntimeFieldIdentity.IsValidField, this does not
            // check whether row and column agree.
            return !(string.IsNullOrEmpty(Id) && string.IsNullOrEmpty(Name));
        }

        #region Serialization/Deserialization

        /// <summary>
        /// DataContractSerializer does not run constructors, so these -1 defaults only apply to
        /// payloads that omit the members because OnDeserializing calls this method.
        /// </summary>
        private void Initialize()
        {
            TableColumn = -1;
            TableRow = -1;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion
    }

    /// <summary>
    /// Array and grid values travel in Value as object[] or object[][], so both types must be
    /// registered for DataContractSerializer and XmlSerializer.
    /// </summary>
    [KnownType(typeof(object[]))]
    [KnownType(typeof(object[][]))]
    [System.Xml.Serialization.XmlInclude(typeof(object[]))]
    [System.Xml.Serialization.XmlInclude(typeof(object[][]))]
    [DataContract]
    public class DocumentFieldValue
    {

        public DocumentFieldValue()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the field value.
        /// 
        /// When dealing with indexfield of type array/grid, this has to be array of object[] or object[][]
        /// 
        /// Setting an object[] for a field of type grid will give us an error from OTH server
        /// 
        /// So while invoking remote method we need to pack them into object[][] or object[].
        /// This will ensure that the right type of value is passed for a grid.
        /// Trying to pass a 1D object array for a grid will raise an error.
        /// 
        /// </summary>
        /// <value>An object representing value of the field</value>
        [DataMember]
        public object Value { get; set; }

        #region Serialization/Deserialization

        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion
    }

    [DataContract]
    public class DocumentTypeXml
    {
        public DocumentTypeXml()
        {
            Initialize();
        }

        /// <summary>
        /// Document Type Xml
        /// </summary>
        [DataMember]
        public DocumentTypeIdentity Identity { get; set; }

        /// <summary>
        /// Gets the Document Type Xml.
        /// </summary>
        [DataMember]
        public string TypeXml { get; set; }

        #region Serialization/Deserialization

        private void Initialize()
        {
            // Defaults keep Identity and TypeXml non-null when a payload omits them.
            Identity = new DocumentTypeIdentity();
            TypeXml = string.Empty;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }

    [DataContract]
    public class DocumentField
    {
        public DocumentField()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the capture field definition.
        /// </summary>
        /// <value>The capture field definition.</value>
        [DataMember]
        public CaptureField FieldDefinition { get; set; }

        /// <summary>
        /// Gets or sets the runtime field.
        /// </summary>
        /// <value>The runtime field.</value>
        [DataMember]
        public object RuntimeField { get; set; }

        #region Serialization/Deserialization

        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion

    }

    [DataContract]
    [DebuggerDisplay("Name = {Identity.Name}, Version = {Identity.Version}, Id = {Identity.Id}")]
    public class DocumentGroupSummary
    {
        public DocumentGroupSummary()
        {
            Initialize();
        }

        [DataMember]
        public DocumentGroupIdentity Identity { get; set; }

        /// <summary>
        /// Id, Version and Name store nothing of their own and forward to Identity, so Identity
        /// must never be null. These values are also serialized a second time inside Identity.
        /// </summary>
        [DataMember]
        public string Id
        {
            get { return Identity.Id; }
            set { Identity.Id = value; }
        }

        [DataMember]
        public double Version
        {
            get { return Identity.Version; }
            set { Identity.Version = value; }
        }

        [DataMember]
        public string Name
        {
            get { return Identity.Name; }
            set { Identity.Name = value; }
        }

        [DataMember]
        public Resources.ResourceIdentity LockedBy { get; set; }

        [DataMember]
        public Enumerations.TransConfModule LockedByModule { get; set; }

        [DataMember]
        public Resources.ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// This is not set in Initialize, so a payload without it yields DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public Enumerations.SourceControlItemStatus SourceControlStatus { get; set; }

        [DataMember]
        public bool IsSharedProject { get; set; }


        #region Serialization/Deserialization

        private void Initialize()
        {
            // Identity must exist before any proxy setter runs, including during deserialization
            // when the flattened members are read.
            Identity = new DocumentGroupIdentity();
            LockedBy = null;
            // None marks a group that no module has locked. LockedBy is null in that case as well.
            LockedByModule = Enumerations.TransConfModule.None;
            LastModifiedBy = null;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion
    }

    [DataContract]
    [ProtoBuf.ProtoContract]
    public class RuntimeFieldIdentity
    {
        public RuntimeFieldIdentity()
        {
            Initialize();
        }

        /// <summary>
        /// This chains to the three-argument constructor, so the identity is never a table cell and
        /// Name stays null rather than empty.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "As required.")]
        public RuntimeFieldIdentity(string id)
            : this(id, -1, -1)
        {
        }

        /// <summary>
        /// This constructor does not call Initialize, so Name stays null. IsValidField treats null
        /// the same as empty.
        /// </summary>
        public RuntimeFieldIdentity(string id, int tableRow, int tableColumn)
        {
            Id = id;
            TableColumn = tableColumn;
            TableRow = tableRow;
        }

        /// <summary>
        /// Gets or sets the runtime field identifier.
        /// </summary>
        /// <value>The runtime field id.</value>
        [DataMember]
        [ProtoBuf.ProtoMember(1)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the runtime field name.
        /// </summary>
        /// <value>The runtime field name.</value>
        [DataMember]
        [ProtoBuf.ProtoMember(2)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the table row.
        /// </summary>
        /// <value>The table row.</value>
        [DataMember]
        [ProtoBuf.ProtoMember(3)]
        public int TableRow { get; set; }

        /// <summary>
        /// Gets or sets the table column.
        /// </summary>
        /// <value>The table column.</value>
        [DataMember]
        [ProtoBuf.ProtoMember(4)]
        public int TableColumn { get; set; }

        /// <summary>
        /// Check if this Index field represents a cell of a table or not.
        /// </summary>
        /// <returns>Value indicating whether this index field represents a cell of a table.</returns>
        public bool IsTableCell()
        {
            // id and name are not important for checking a table cell
            return (TableColumn >= 0 && TableRow >= 0);
        }

        /// <summary>
        /// Checks if the field identity points to a valid index field.
        /// </summary>
        /// <returns>Whether the field identity is a valid index field.</returns>
        /// <remarks>This needs to be used with the version one of the document group.</remarks>
        public bool IsValidField()
        {
            // Name or Id has to be present
            if (string.IsNullOrEmpty(Id) && string.IsNullOrEmpty(Name))
            {
                // Neither name nor id specified
                return false;
            }

            // If either row or column is valid, rest need to valid
            if (!IsTableCell())
            {
                // Check if table row and column are identical.
                // If they are identical, neither of them is valid. 
                // If they are not identical, one is -1 and one is >= 0, so they are invalid
                if (TableColumn >= 0 || TableRow >= 0)
                {
                    // Not a table cell, so column and row have to be negative
                    return false;
                }
            }
            // Worked cases: (row 2, column -1) is rejected above, (-1, -1) is a valid plain field,
            // and (0, 0) is a valid cell.
            return true;
        }

        /// <summary>
        /// Invariant culture keeps the integer formatting independent of the thread culture. Column
        /// is printed before row.
        /// </summary>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                 "Id:{0}, Name:{1}, TableColumn:{2}, TableRow:{3}",
                                 Id, Name, TableColumn, TableRow);
        }

        #region Serialization/Deserialization

        /// <summary>
        /// TableRow and TableColumn are not reset to -1 here. A parameterless or deserialized
        /// instance that lacks them keeps 0, 0 and counts as a table cell.
        /// </summary>
        private void Initialize()
        {
            // Empty strings, not null, are used so missing Id or Name read back as empty. Callers
            // test both with string.IsNullOrEmpty.
            Id = string.Empty;
            Name = string.Empty;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion

    }

    [DataContract]
    public class RuntimeFieldValue
    {
        public RuntimeFieldValue()
        {
            Initialize();
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }

        #region Serialization/Deserialization

        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion

    }
}
