/*
 * Defines the data-contract types that carry capture state between layers: version and binary
 * payloads, runtime target ids, field mappings, capture objects, permission flags, project groups,
 * validation results, post-creation processing settings, table column identities and document
 * content summaries. Most classes put their defaults in a private Initialize method and call it
 * both from the constructor and from an OnDeserializing callback. The data contract serializer
 * does not run constructors, so these defaults apply whether an instance is built in code or read
 * from a stream, and values present in the stream then overwrite them. Members without DataMember,
 * such as CaptureObject.RuntimeDocument, are never transferred and must be rebuilt by the
 * receiver.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class VersionSummary
    {
        public VersionSummary()
        {
            Initialize();
        }

        [DataMember]
        public ResourceIdentity LastModifiedBy { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public double Version { get; set; }

        [DataMember]
        public string Comments { get; set; }

        void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }

    [DataContract]
    public class BinaryData
    {
        public BinaryData()
        {
            Initialize();
        }

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Agreed")]
        [DataMember]
        public Byte[] Data { get; set; }
        [DataMember]
        public string MimeType { get; set; }

        void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }

    [DataContract]
    public class CaptureActivityRuntimeData
    {
        public CaptureActivityRuntimeData()
        {
            Initialize();
        }

        [DataMember]
        public string TargetFolderId { get; set; }

        [DataMember]
        public string TargetDocumentId { get; set; }

        [DataMember]
        public string NewFolderId { get; set; }

        [DataMember]
        public string NewDocumentId { get; set; }

        /// <summary>
        /// Returns true only when all four ids are null or empty, so no existing or new folder or
        /// document target is set; any one non-empty id gives false. For example, TargetFolderId ""
        /// with the rest null returns true, while NewDocumentId "d1" alone returns false.
        /// </summary>
        public bool ScanningToNewDocOrFolder()
        {
            if (String.IsNullOrEmpty(TargetFolderId) && String.IsNullOrEmpty(TargetDocumentId) && String.IsNullOrEmpty(NewFolderId) && String.IsNullOrEmpty(NewDocumentId))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs only from the constructor, since this class has no OnDeserializing hook;
        /// deserialized string members still start out null, so both paths end with the same
        /// defaults.
        /// </summary>
        void Initialize()
        {
            TargetFolderId = null;
            TargetDocumentId = null;
            NewFolderId = null;
            NewDocumentId = null;
        }
    }

    [DataContract]
    public class CaptureFieldMapping
    {
        public CaptureFieldMapping()
        {
            Initialize();
        }

        [DataMember]
        public FieldIdentity FieldIdentity { get; set; }

        [DataMember]
        public bool UseInlineValue { get; set; }

        [DataMember]
        public String MappedInlineValue { get; set; }

        [DataMember]
        public VariableSummary MappedVariable { get; set; }

        /// <summary>
        /// Ensures FieldIdentity is an object and MappedInlineValue is empty rather than null for
        /// new or deserialized instances, unless the stream itself carries other values.
        /// </summary>
        void Initialize()
        {
            FieldIdentity = new FieldIdentity();
            MappedInlineValue = String.Empty;
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }

    [DataContract]
    public class CaptureObject
    {
        public CaptureObject()
        {
            Initialize();
        }

        [DataMember]
        public string DocumentId { get; set; }

        [DataMember]
        public string FolderId { get; set; }

        /// <summary>
        /// Not serialized; computed from the two ids. A non-empty DocumentId wins, otherwise
        /// FolderId is returned even if it is null or empty. For example, DocumentId "d7" with
        /// FolderId "f2" gives "d7", and DocumentId "" with FolderId "f2" gives "f2".
        /// </summary>
        public string InstanceId
        {
            get
            {
                if (!String.IsNullOrEmpty(DocumentId))
                    return DocumentId;
                return FolderId;
            }
        }

        /// <summary>
        /// Mirrors InstanceId: whenever DocumentId is null or empty the object counts as a folder,
        /// whatever FolderId holds, so an object with neither id still reports true.
        /// </summary>
        public bool IsFolder
        {
            get
            {
                return String.IsNullOrEmpty(DocumentId);
            }
        }

        /// <summary>
        /// Has no DataMember, so it is dropped on serialization and is null after deserialization.
        /// </summary>
        public RuntimeDocument RuntimeDocument { get; set; }

        void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }

    [DataContract]
    public class CapturePermissions
    {
        public CapturePermissions()
        {
            Initialize();
        }

        [DataMember]
        public bool DeleteDocuments { get; set; }

        [DataMember]
        public bool DeleteFolders { get; set; }

        [DataMember]
        public bool DeletePages { get; set; }

        [DataMember]
        public bool SplitOnBackPageAccess { get; set; }

        [DataMember]
        public bool Annotations { get; set; }

        [DataMember]
        public bool RejectDocuments { get; set; }

        [DataMember]
        public bool OverrideProblems { get; set; }

        [DataMember]
        public bool OnlineLearning { get; set; }

        [DataMember]
        public bool ChangeDocumentsAccess { get; set; }

        [DataMember]
        public bool BatchEditingOperationsAccess { get; set; }

        [DataMember]
        public bool AddFolderAccess { get; set; }

        [DataMember]
        public bool SplitDocumentAccess { get; set; }

        [DataMember]
        public bool ScanVrsProfilesAccess { get; set; }

        [DataMember]
        public bool SeparationProfileAccess { get; set; }

        /// <summary>
        /// A stream that omits this member, like any omitted member, leaves it at the false value
        /// from Initialize.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool RejectPagesAccess { get; set; }

        [DataMember(IsRequired = false)]
        public bool RotatePagesAccess { get; set; }

        [DataMember(IsRequired = false)]
        public bool CreateDocumentAndPagesAccess { get; set; }

        [DataMember(IsRequired = false)]
        public bool ModifyDocumentAccess { get; set; }

        [DataMember(IsRequired = false)]
        public bool ConfirmFieldsAccess { get; set; }

        [DataMember(IsRequired = false)]
        public bool MergeDocuments { get; set; }

        [DataMember(IsRequired = false)]
        public bool MaskAndRedactImages { get; set; }

        [DataMember(IsRequired = false)]
        public bool WebCaptureMaskAndRedactImages { get; set; }

        /// <summary>
        /// Every permission starts denied. SplitOnBackPageAccess, CreateDocumentAndPagesAccess,
        /// ModifyDocumentAccess and ConfirmFieldsAccess are not assigned here, but a bool already
        /// defaults to false, so the outcome is the same.
        /// </summary>
        void Initialize()
        {
            DeleteDocuments = false;
            DeleteFolders = false;
            DeletePages = false;
            Annotations = false;
            RejectDocuments = false;
            OverrideProblems = false;
            OnlineLearning = false;
            ChangeDocumentsAccess = false;
            BatchEditingOperationsAccess = false;
            AddFolderAccess = false;
            SplitDocumentAccess = false;
            ScanVrsProfilesAccess = false;
            SeparationProfileAccess = false;
            RejectPagesAccess = false;
            RotatePagesAccess = false;
            MergeDocuments = false;
            MaskAndRedactImages = false;
            WebCaptureMaskAndRedactImages = false;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }

    [DataContract]
    public class CaptureProjects
    {
        public CaptureProjects()
        {
            Initialize();
        }

        [DataMember]
        public ClassificationGroupIdentityCollection ClassificationGroupIdentities { get; set; }

        [DataMember]
        public DocumentGroupIdentityCollection DocumentGroupIdentities { get; set; }

        void Initialize()
        {
            // Both collections are non-null after construction or deserialization, so callers can
            // add to them directly unless a stream explicitly supplies null.
            ClassificationGroupIdentities = new ClassificationGroupIdentityCollection();
            DocumentGroupIdentities = new DocumentGroupIdentityCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

    }

    [DataContract]
    public class ObjectValidationResult
    {
        public ObjectValidationResult()
        {
            Initialize();
        }

        /// <summary>
        /// Typed as object, so the serializer can only write or read runtime types it has been told
        /// about as known types.
        /// </summary>
        [DataMember]
        public object DataLayerObject { get; set; }

        [DataMember]
        public bool IsDataLayerObjectFolder { get; set; }

        [DataMember]
        public bool FieldsAreValid { get; set; }

        void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }

    [DataContract]
    public class PostCreationProcessing
    {

        public PostCreationProcessing()
        {
            Initialize();
        }

        [DataMember]
        public ScanVrsProfile ScanVrsProfile { get; set; }

        [DataMember]
        public ExtractionBehaviorType PdfTextExtractionMode { get; set; }

        [DataMember]
        public DocumentProcessingType DocumentProcessingType { get; set; }

        [DataMember]
        public String TextWordSeparationChars { get; set; }

        [DataMember]
        public bool SavePagePdfData { get; set; }

        /// <summary>
        /// Static so a null instance can be tested without a check at the call site. Returns true
        /// only when the instance exists, its DocumentProcessingType is not None, and a
        /// ScanVrsProfile is set. A fresh instance returns false because Initialize sets None and a
        /// null profile; setting a processing type without a profile still returns false.
        /// </summary>
        public static bool IsRequired(PostCreationProcessing postCreationProcessing)
        {
            return postCreationProcessing != null && postCreationProcessing.DocumentProcessingType != DocumentProcessingType.None && postCreationProcessing.ScanVrsProfile != null;
        }

        /// <summary>
        /// SavePagePdfData is not assigned and keeps the bool default of false.
        /// </summary>
        void Initialize()
        {
            ScanVrsProfile = null;
            PdfTextExtractionMode = ExtractionBehaviorType.Automatic;
            // Default set of word separator characters; a stream may replace it, including with
            // null.
            TextWordSeparationChars = "/:()-#";
            DocumentProcessingType = DocumentProcessingType.None;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }

    [DataContract]
    public class TableColumnIdentity
    {
        public TableColumnIdentity()
        {
            Initialize();
        }

        [DataMember]
        public String Id { get; set; }

        [DataMember]
        public String Name { get; set; }

        /// <summary>
        /// Rejects a null argument through the validator before delegating; Name and Id are passed
        /// in the order the (name, id) overload expects.
        /// </summary>
        public bool FieldsMatch(TableColumnIdentity field1)
        {
            ArgumentValidator.ValidateForNotNull("field1", field1);

            return FieldsMatch(field1.Name, field1.Id);
        }

        /// <summary>
        /// Ids take priority: when both sides have one, they are compared ordinally and
        /// case-sensitively, and names are ignored. Only if either id is missing are names
        /// compared, ignoring case, and two empty names never match. For example, ids "A1" and "a1"
        /// give false even with equal names, while a missing id on this side with names "Total" and
        /// "TOTAL" gives true.
        /// </summary>
        public bool FieldsMatch(string name, string id)
        {
            if(!String.IsNullOrEmpty(Id) && !string.IsNullOrEmpty(id))
            {
                return Id.Equals(id, StringComparison.Ordinal);
            }
            else
            {
                return !String.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(name) && Name.Equals(name, StringComparison.OrdinalIgnoreCase);
            }
        } 

        /// <summary>
        /// Uses the invariant culture so the text does not vary with the current thread's culture;
        /// null Id or Name prints as empty.
        /// </summary>
        public override string ToString()
        {
            return String.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", Id, Name);
        }

        void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }

    [DataContract]
    public class DocumentContentSummary
    {
        public DocumentContentSummary()
        {
            Initialize();
        }

        [DataMember]
        public bool IsSourceFileAssigned { get; set; }

        [DataMember]
        public Int64 SourceFileLength { get; set; }

        [DataMember]
        public bool IsGeneratedPdfAssigned { get; set; }

        [DataMember]
        public Int64 GeneratedPdfLength { get; set; }

        [DataMember]
        public StringCollection PageImageIdsCollection { get; set; }

        /// <summary>
        /// Only the id collection needs creating; the lengths default to 0 and the assigned flags
        /// to false.
        /// </summary>
        void Initialize()
        {
            PageImageIdsCollection = new StringCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
