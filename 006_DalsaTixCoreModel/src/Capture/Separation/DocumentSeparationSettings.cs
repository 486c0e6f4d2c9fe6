namespace DalsaTix.Core.Model.Capture.Separation
{
  using System.Runtime.Serialization;
  using DalsaTix.Core.Model.Enumerations;
  /// <summary>
  /// Document separation settings.
  /// </summary>
  [DataContract]
  public class DocumentSeparationSettings
  {
    #region Constructor, Destructor

    /// <summary>
    /// Initializes a new instance of the DocumentSeparationSettings class.
    /// </summary>
    public DocumentSeparationSettings()
    {
      // Defaults come from Initialize, so a new instance and a deserialized one start from the
      // same values.
      this.Initialize();
    }

    #endregion

    #region Properties
    
    /// <summary>
    /// Document separation type.
    /// </summary>
    [DataMember]
    public CaptureDocumentSeparation DocumentSeparation { get; set; }
    /// <summary>
    /// Barcode types.
    /// </summary>
    [DataMember]
    public BarcodeTypeCollection BarcodeTypes { get; set; }
    /// <summary>
    /// Patch code type.
    /// </summary>
    [DataMember]
    public CapturePatchCodeType PatchCodeType { get; set;}
    /// <summary>
    /// Patch code types.
    /// </summary>
    [DataMember]
    public BarcodeTypeCollection PatchcodeTypes { get; set; }
    /// <summary>
    /// Start new document when.
    /// </summary>
    [DataMember]
    public CaptureBarcodeSeparationCreate StartNewDocumentWhen { get; set; }
    /// <summary>
    /// Barcode separation exists.
    /// </summary>
    [DataMember]
    public bool BarcodeSeparation { get; set; }
    /// <summary>
    /// Patch code separation exists.
    /// </summary>
    [DataMember]
    public bool PatchCodeSeparation { get; set; }
    /// <summary>
    /// Checksum is enabled.
    /// </summary>
    [DataMember]
    public bool BarcodeChecksum { get; set; }
    /// <summary>
    /// Value start text.
    /// </summary>
    [DataMember]
    public string ValueStartText { get; set; }
    /// <summary>
    /// Value start text uses regular expression.
    /// </summary>
    [DataMember]
    public bool ValueStartTextUsesRegularExpression { get; set; }
    /// <summary>
    /// Use barcode value for document type.
    /// </summary>
    [DataMember]
    public bool UseBarcodeValueForDocumentType { get; set; }    
    /// <summary>
    /// Delete patch code separator sheet.
    /// </summary>
    [DataMember]
    public bool DeletePatchCodeSeparatorSheet { get; set; }
    /// <summary>
    /// Sheets per document.
    /// </summary>
    [DataMember]
    public int SheetsPerDocument { get; set; }
    /// <summary>
    /// Flag to represent whether barcode separator sheet should be deleted.
    /// </summary>
    [DataMember]
    public bool DeleteBarCodeSeparatorSheet { get; set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Initialize properties.
    /// </summary>
    private void Initialize()
    {
      // Both barcode and patch code separation are on by default. PatchCodeType is not set here,
      // so it keeps the enum value 0.
      this.DocumentSeparation = CaptureDocumentSeparation.BarcodeAndPatchCode;
      this.BarcodeSeparation = true;
      this.PatchCodeSeparation = true;
      // Collections are created here so that they are non-null unless a caller or payload replaces
      // them.
      this.BarcodeTypes = new BarcodeTypeCollection();
      this.BarcodeChecksum = false;
      this.StartNewDocumentWhen = CaptureBarcodeSeparationCreate.BarcodeTypeFound;
      this.ValueStartText = string.Empty;
      this.ValueStartTextUsesRegularExpression = false; 
      this.UseBarcodeValueForDocumentType = false;      
      this.PatchCodeSeparation = true;
      this.PatchcodeTypes = new BarcodeTypeCollection();
      // Document separation keeps the patch code separator sheet by default, whereas folder
      // separation deletes it.
      this.DeletePatchCodeSeparatorSheet = false;
      this.SheetsPerDocument = 2;
      this.DeleteBarCodeSeparatorSheet = false;
    }

    #endregion

    #region Event Handlers
    
    /// <summary>
    /// Hanle on deserializing event.
    /// </summary>
    /// <param name="context"></param>
    [OnDeserializing]
    void OnDeserializing(StreamingContext context)
    {
      // DataContractSerializer does not run constructors, so defaults and empty collections are
      // set here. Members present in the payload then overwrite them, and members that are absent
      // keep these defaults.
      this.Initialize();
    }

    #endregion
  }
}
