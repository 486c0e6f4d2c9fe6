namespace DalsaTix.Core.Model.Capture
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using DalsaTix.Common;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Resources;

    /// <summary>
    /// A FolderIdentity class
    /// </summary>
    [DataContract]
    public class FolderIdentity
    {
        #region "Constructor"
        
        /// <summary>
        /// Initializes a new instance of the FolderIdentity class.
        /// </summary>
        public FolderIdentity()
        {
            Initialize();
        }
        #endregion

        #region "DataMembers"

        [DataMember]
        public string FolderId
        {
            get;
            set;
        }

        #endregion
        #region "Public Methods"
        /// <summary>
        /// Invariant culture keeps the text the same on every server locale. A null FolderId gives
        /// "FolderId:".
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "FolderId:{0}", this.FolderId);
        }
        #endregion

        #region "Private Methods"

        /// <summary>
        /// Nothing to default. FolderId stays null until assigned or deserialized.
        /// </summary>
        private void Initialize()
        {
        }

        #endregion

        #region "Event Handlers"

        /// <summary>
        /// DataContractSerializer does not run a constructor when it deserializes, so this hook is
        /// the only place defaults can be set. Any member missing from the incoming data keeps the
        /// value set here.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }

    /// <summary>
    /// An ImageSummary class
    /// </summary>
    [DataContract]
    public class ImageSummary
    {
        #region "Constructor"

        /// <summary>
        /// Initializes a new instance of the ImageSummary class.
        /// </summary>
        public ImageSummary()
        {
            Initialize();
        }

        #endregion

        #region "DataMembers"
        /// <summary>
        /// Gets or sets MimeType
        /// </summary>
        [DataMember]
        public string MimeType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Height
        /// </summary>
        [DataMember]
        public int Height
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Width
        /// </summary>
        [DataMember]
        public int Width
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets VerticalResolution
        /// </summary>
        [DataMember]
        public float VerticalResolution
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets HorizontalResolution
        /// </summary>
        [DataMember]
        public float HorizontalResolution
        {
            get;
            set;
        }
        #endregion

        #region "Private Methods"

        /// <summary>
        /// No defaults are set. MimeType is null and the size and resolution values are 0 until
        /// assigned.
        /// </summary>
        private void Initialize()
        {
        }

        #endregion

        #region "Event Handlers"

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }

    /// <summary>
    /// A PageAnnotation class
    /// </summary>
    [DataContract]
    public class PageAnnotation
    {
        #region "Constructor"

        /// <summary>
        /// Initializes a new instance of the PageAnnotation class.
        /// </summary>
        public PageAnnotation()
        {
            Initialize();
        }

        #endregion

        #region "DataMembers"

        [DataMember]
        public int PageIndex { get; set; }

        [DataMember]
        public string AnnotationXml { get; set; }
        
        #endregion
        #region "Private Methods"

        /// <summary>
        /// PageIndex starts at 0 and AnnotationXml starts empty rather than null, so readers can
        /// use the text without a null check unless a sender explicitly writes null.
        /// </summary>
        private void Initialize()
        {
            this.PageIndex = 0;
            this.AnnotationXml = string.Empty;
        }

        #endregion

        #region "Event Handlers"

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }

    /// <summary>
    /// A PageProperties class
    /// </summary>
    [DataContract]
    [ProtoBuf.ProtoContract]
    public class PageProperties
    {
        #region "Constructor"

        /// <summary>
        /// Initializes a new instance of the PageProperties class.
        /// </summary>
        public PageProperties()
        {
            Initialize();
        }

        /// <summary>
        /// This overload does not call Initialize. A null id or null collection is stored as given,
        /// unlike the parameterless constructor, which sets an empty Id and an empty collection.
        /// </summary>
        public PageProperties(string id, FieldSystemPropertyCollection properties)
        {
            this.Id = id;
            this.PropertyCollection = properties;
        }

        #endregion

        #region "DataMembers"

        /// <value><c>Id</c> is the unique identifier of the page.</value>
        [DataMember]
        public string Id { get; set; }

        /// <value><c>PropertyCollection</c> is the list of system properties of the page.</value>
        [DataMember]
        public FieldSystemPropertyCollection PropertyCollection { get; set; }
        
        #endregion

        #region "Public Methods"

        /// <summary>
        /// Returns string representation of the PageProperties.
        /// </summary>
        /// <returns>String representation of the PageProperties.</returns>
        public override string ToString()
        {
            return string.Empty;
        }
        #endregion

        #region "Private Methods"

        private void Initialize()
        {
            this.Id = string.Empty;
            this.PropertyCollection = new FieldSystemPropertyCollection();
        }

        #endregion

        #region "Event Handlers"

        /// <summary>
        /// The hook resets Id to empty and PropertyCollection to a new collection whenever
        /// DataContractSerializer reads this type.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }

    [DataContract]
    public class PageRectangle
    {

        #region "Constructor"

        /// <summary>
        /// Initializes a new instance of the PageRectangle class.
        /// </summary>
        public PageRectangle()
        {
            Initialize();
        }

        /// <summary>
        /// Copies the five rectangle values from the document-services type. A null argument is
        /// allowed and leaves every value at 0.
        /// </summary>
        public PageRectangle(Galtarix.CEBPM.ThinClient.DocumentServices.PageRectangle rectangle)
        {
            if (rectangle != null)
            {
                this.PageIndex = rectangle.PageIndex;
                this.Top = rectangle.Top;
                this.Left = rectangle.Left;
                this.Height = rectangle.Height;
                this.Width = rectangle.Width;

            }
        }
        #endregion

        #region "DataMembers"

        [DataMember]
        public int PageIndex { get; set; }

        [DataMember]
        public int Top { get; set; }

        [DataMember]
        public int Left { get; set; }

        [DataMember]
        public int Height { get; set; }

        [DataMember]
        public int Width { get; set; }
        #endregion

        #region "Private Methods"

        private void Initialize()
        {
        }
        #endregion

        #region "Event Handlers"

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }

    /// <summary>
    /// A PageTextOcr class
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ocr", Justification = "Required")]
    [DataContract]
    public class PageTextOcr
    {

        #region "Constructor"

        /// <summary>
        /// Initializes a new instance of the PageTextOcr class.
        /// </summary>
        public PageTextOcr()
        {
            Initialize();
        }
        #endregion

        #region "DataMembers"

        [DataMember]
        public string PageId { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ocr", Justification = "Required")]
        [DataMember]
        public WordCollection FullTextOcr { get; set; }

        [DataMember]
        public int VerticalDPI { get; set; }

        [DataMember]
        public int HorizontalDPI { get; set; }

        [DataMember]
        public int PageWidth { get; set; }

        [DataMember]
        public int PageHeight { get; set; }
        #endregion

        #region "Private Methods"

        /// <summary>
        /// No defaults are set. FullTextOcr is null and the DPI and size values are 0 unless a
        /// sender supplies them.
        /// </summary>
        private void Initialize()
        {
        }
        #endregion

        #region "Event Handlers"

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }

    /// <summary>
    /// Reporting settings
    /// </summary>
    [DataContract]
    public class ReportingSettings
    {
        #region "Constructor"

        public ReportingSettings()
        {
            this.Initialize();
        }

        #endregion

        #region "DataMembers"

        [DataMember]
        public TimeOfDay RunDailyFrom
        {
            get;
            set;
        }

        [DataMember]
        public TimeOfDay RunDailyTo
        {
            get;
            set;
        }

        [DataMember]
        public TimePeriod PurgeInterval
        {
            get;
            set;
        }

        [DataMember]
        public TimePeriod DocumentRetentionTime
        {
            get;
            set;
        }

        [DataMember]
        public TimePeriod MessageRetentionTime
        {
            get;
            set;
        }

        [DataMember]
        public bool Disabled { get; set; }

        [DataMember]
        public ReportingEscalationSettings ReportingEscalationSettings { get; set; }
        #endregion

        #region "Private Methods"

        /// <summary>
        /// Reporting defaults apply to new settings and to any member missing from deserialized
        /// data. Purging runs every 5 days. Documents and messages are kept 30 days. The daily
        /// window runs from 00:00:00 to 23:59:00.
        /// </summary>
        private void Initialize()
        {
            this.PurgeInterval = new TimePeriod
            {
                Days = 5
            };

            this.RunDailyFrom = new TimeOfDay
            {
                Hour = 0,
                Minute = 0,
                Second = 0
            };

            this.RunDailyTo = new TimeOfDay
            {
                Hour = 23,
                Minute = 59,
                Second = 0
            };

            this.DocumentRetentionTime = new TimePeriod
            {
                Days = 30
            };

            this.MessageRetentionTime = new TimePeriod
            {
                Days = 30
            };

            // Reporting starts disabled, so it stays off until a sender explicitly sets Disabled
            // to false.
            this.Disabled = true;

            //  Parameters for Reporting Escalation
            this.ReportingEscalationSettings = new ReportingEscalationSettings();
        }
        #endregion

        #region "Event Handlers"

        /// <summary>
        /// Running Initialize here also replaces ReportingEscalationSettings with a fresh instance
        /// before the incoming value, if any, is applied.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }

    [DataContract]
    public class RuntimeTableColumn
    {
        #region "Constructor"

        /// <summary>
        /// Initializes a new instance of the RuntimeTableColumn class.
        /// </summary>
        public RuntimeTableColumn()
        {
            Initialize();
        }

        /// <summary>
        /// A null argument is allowed. Every member then keeps its language default, including
        /// PageRectangles, which stays null.
        /// </summary>
        public RuntimeTableColumn(Galtarix.CEBPM.ThinClient.DocumentServices.TableColumn tableCol)
        {
            if (tableCol != null)
            {
                this.Name = tableCol.Name;
                // The source Type value is stored as an int in ColumnType.
                this.ColumnType = tableCol.Type;
                this.Sum = tableCol.Sum;
                this.DoubleSum = tableCol.DoubleSum;
                this.StartPage = tableCol.StartPage;
                this.EndPage = tableCol.EndPage;
                // The rectangles are wrapped in a new PageRectangleCollection built from the
                // source list, not assigned directly.
                this.PageRectangles = new PageRectangleCollection(tableCol.PageRectangles);
            }
        }
        #endregion

        #region "DataMembers"

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int ColumnType { get; set; }

        [DataMember]
        public int Sum { get; set; }

        [DataMember]
        public double DoubleSum { get; set; }
        
        [DataMember]
        public int StartPage { get; set; }

        [DataMember]
        public int EndPage { get; set; }
        
        [DataMember]
        public PageRectangleCollection PageRectangles { get; set; }

        #endregion

        #region "Private Methods"
        /// <summary>
        /// Nothing is defaulted, so a column built with the parameterless constructor or
        /// deserialized without PageRectangles has a null collection.
        /// </summary>
        private void Initialize()
        {
        }
        #endregion
        #region "Event Handlers"

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }

    [DataContract]
    public class SplitDocumentInfo
    {
        #region "Constructor"

        public SplitDocumentInfo()
        {
            Initialize();
        }
        #endregion

        #region "DataMembers"

        [DataMember]
        public int SplitIndex { get; set; }

        [DataMember]
        public DocumentTypeIdentity DocumentTypeIdentity { get; set; }

        /// <summary>
        /// These nullable members stay null when a sender omits them. Null is distinct from false
        /// or 0.
        /// </summary>
        [DataMember]
        public bool? ClassificationConfident { get; set; }

        [DataMember]
        public double? ConfidenceLevel { get; set; }

        [DataMember]
        public bool? ReviewValid { get; set; }

        #endregion

        #region "Private Methods"

        /// <summary>
        /// No defaults are set, so DocumentTypeIdentity is null unless supplied, unlike
        /// DocumentDataInput, which always creates one.
        /// </summary>
        private void Initialize()
        {
        }
        #endregion

        #region "Event Handlers"

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }


    /// <summary>
    /// A DocumentDataInput class
    /// </summary>
    [DataContract]
    public class DocumentDataInput
    {
        #region "Constructor"

        /// <summary>
        /// Initializes a new instance of the DocumentDataInput class.
        /// </summary>
        public DocumentDataInput()
        {
            Initialize();
        }
        #endregion

        #region "DataMembers"

        /// <value><c>Data</c> is a byte array representing contents
        /// of a single document.  It may be a tiff, tiff-image, or native type.</value>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Array of bytes is acceptable here")]
        [DataMember]
        public byte[] Data { get; set; }

        /// <value><c>MimeType</c> indicates the format of the document data.</value>
        [DataMember]
        public string MimeType { get; set; }

        /// <value><c>RuntimeFields</c> are the document fields this document 
        /// provides candidates for.  That is, the index fields and table fields
        /// that this document will help determine when possible.  This is not
        /// an exhaustive list of document fields.</value>
        [DataMember]
        public RuntimeFieldCollection RuntimeFields { get; set; }

        /// <value><c>PageData</c> are pages of data for this document.
        /// Each object contains data for a single page.  This data
        /// are extracted on the client prior to uploading to the server
        /// in order to speed extraction of data while maintaining the 
        /// speed of uploading data to the server.</value>
        [DataMember]
        public PageDataCollection PageDataList { get; set; }

        /// <value><c>DocumentTypeIdentity</c> if the index of the 
        /// document type identified by the client.</value>
        [DataMember]
        public DocumentTypeIdentity DocumentTypeIdentity { get; set; }

        /// <value><c>PageImages</c> if the list of images that 
        /// apply to this document.  When tiff is the data type the data
        /// are broken into separated single page images here before being
        /// uploaded to the server.</value>
        [DataMember]
        public PageImageDataCollection PageImages { get; set; }

        /// <value><c>RuntimeFieldProperties</c> are field
        /// properties on the index fields only within this document.
        /// This is not an exhaustive list of field properties for the 
        /// document.
        /// </value>
        [DataMember]
        public FieldPropertiesCollection RuntimeFieldProperties { get; set; }

        /// <summary>
        /// IsRequired = false lets incoming data leave out this and the following members without
        /// failing deserialization. They then keep their Initialize values: null, false, or true
        /// for SplitTiff.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string FilePath { get; set; }

        [DataMember(IsRequired = false)]
        public string VariantName { get; set; }

        [DataMember(IsRequired = false)]
        public PostCreationProcessing PostCreationOptions { get; set; }

        [DataMember(IsRequired = false)]
        public bool SplitTiff { get; set; }

        [DataMember(IsRequired =false)]
        public bool IsQuickCaptureDocument { get; set; }

        [DataMember(IsRequired = false)]
        public string SourceFileId { get; set; }

        #endregion

        #region "Private Methods"

        /// <summary>
        /// Every collection and the type identity are created here, so callers can add to them
        /// without a null check. Only Data, MimeType and the optional members start unset.
        /// </summary>
        private void Initialize()
        {
            this.PageDataList = new PageDataCollection();
            this.RuntimeFields = new RuntimeFieldCollection();
            this.DocumentTypeIdentity = new DocumentTypeIdentity();
            // Data has no default content. Every caller must supply the document bytes.
            this.Data = null;
            this.PageImages = new PageImageDataCollection();
            this.RuntimeFieldProperties = new FieldPropertiesCollection();
            // SplitTiff is on unless the caller turns it off, both when the object is constructed
            // and when it is deserialized.
            this.SplitTiff = true;
        }
        #endregion

        #region "Event Handlers"

        /// <summary>
        /// Defaults are applied before the incoming members are read, so a sender that omits
        /// SplitTiff gets true, not false.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }

    /// <summary>
    /// A DocumentGroupFilter class
    /// </summary>
    [DataContract]
    public class DocumentGroupFilter 
    {
        #region "Constructor"

        /// <summary>
        /// Initializes a new instance of the DocumentGroupFilter class.
        /// </summary>
        public DocumentGroupFilter()
        {
            Initialize();
        }
        #endregion

        #region "DataMembers"

        /// <value><c>UseStatus</c> override retrieval by status.  When this 
        /// flag is set to true, the documents will be retrieved based on the
        /// status class defined in the <c>Status</c> property.</value>
        [DataMember]
        public bool UseStatus { get; set; }

        /// <value><c>Status</c> The document status class to use when 
        /// retrieving document groups.  The <c>UseStatus</c> flag must be
        /// set to true to enable this option.</value>
        [DataMember]
        public CaptureItemStatus Status { get; set; }

        /// <value><c>Category</c> if the category identity.  When set, all
        /// document groups will be filtered by this category.</value>
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <value><c>Resource</c> if the resource identity.  When set, all
        /// document groups will be filtered by this resource.</value>
        [DataMember]
        public ResourceIdentity Resource { get; set; }

        [DataMember]
        public string SearchText { get; set; }

        /// <summary>
        /// StartDate and EndDate have no DataMember attribute, so they are never serialized. On a
        /// deserialized filter they are always null.
        /// </summary>
        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        [DataMember]
        public bool IgnoreMaintenanceAccess { get; set; }

        [DataMember]
        public bool ProtectedOnly { get; set; }
        #endregion

        #region "Private Methods"

        /// <summary>
        /// With these defaults the filter is not narrowed by category or resource, and Status is
        /// ignored until UseStatus is set. Saved is only the value Status holds until then.
        /// </summary>
        private void Initialize()
        {
            Category = null;
            UseStatus = false;
            Status = CaptureItemStatus.Saved;
            Resource = null;
            SearchText = string.Empty;
            this.IgnoreMaintenanceAccess = false;
            this.ProtectedOnly = false;
        }
        #endregion

        #region "Event Handlers"

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }

    /// <summary>
    /// A DocumentTypeGroup class
    /// </summary>
    [DataContract]
    public class DocumentTypeGroup
    {
        #region "Constructor"

        /// <summary>
        /// Initializes a new instance of the DocumentTypeGroup class.
        /// </summary>
        public DocumentTypeGroup()
        {
            Initialize();
        }
        #endregion

        #region "DataMembers"

        /// <value><c>DocumentType</c> is the document type identity.</value>
        [DataMember]
        public DocumentTypeIdentity DocumentType { get; set; }

        /// <value><c>DocumentGroup</c> if the document group identity.  </value>
        [DataMember]
        public DocumentGroupIdentity DocumentGroup { get; set; }

        
        [DataMember]
        public CategoryIdentity Category { get; set; }
        #endregion

        #region "Private Methods"

        /// <summary>
        /// All three identities are created here, so a group read from data that lacks one still
        /// has a non-null identity object.
        /// </summary>
        private void Initialize()
        {
            this.DocumentType = new DocumentTypeIdentity();
            this.DocumentGroup = new DocumentGroupIdentity();
            this.Category = new CategoryIdentity();
        }
        #endregion

        #region "Event Handlers"

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
    /// <summary>
    /// A FieldAlternatives class
    /// </summary>
    [DataContract]
    public class FieldAlternatives
    {
        #region "Constructor"

        /// <summary>
        /// Initializes a new instance of the FieldAlternatives class.
        /// </summary>
        public FieldAlternatives()
        {
            Initialize();
        }
        #endregion

        #region "DataMembers"

        /// <value><c>FieldIdentity</c> is the identity of the field.</value>
        [DataMember]
        public FieldIdentity FieldIdentity { get; set; }

        /// <value><c>DocumentFieldAlternatives</c> are the field alternatives that exist for the field.</value>
        [DataMember]
        public FieldAlternativeCollection DocumentFieldAlternatives { get; set; }

        #endregion

        #region "Private Methods"

        /// <summary>
        /// Both members are created here, so callers can add alternatives without checking for
        /// null.
        /// </summary>
        private void Initialize()
        {
            FieldIdentity = new FieldIdentity();
            DocumentFieldAlternatives = new FieldAlternativeCollection();
        }
        #endregion

        #region "Event Handlers"

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
