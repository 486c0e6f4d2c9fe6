namespace DalsaTix.Core.Model.Capture.Separation
{
  using System.Runtime.Serialization;
  using DalsaTix.Core.Model.Enumerations;

  /// <summary>
  /// Folder separation settings.
  /// </summary>
  [DataContract]
  public class FolderSeparationSettings
  {
    #region Constructor, Destructor
    
    /// <summary>
    /// Initializes a new instance of the FolderSeparationSettings class.
    /// </summary>
    public FolderSeparationSettings()
    {
      // Defaults come from Initialize, so a new instance and a deserialized one match.
      this.Initialize();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Folder separation type.
    /// </summary>
    [DataMember]
    public CaptureFolderSeparation FolderSeparation { get; set; }
    /// <summary>
    /// Barcode types.
    /// </summary>
    [DataMember]
    public BarcodeTypeCollection BarcodeTypes { get; set; }
    /// <summary>
    /// Patch code type.
    /// </summary>
    [DataMember]
    public CapturePatchCodeType PatchCodeType { get; set; }
    /// <summary>
    /// Patch code types.
    /// </summary>
    [DataMember]
    public BarcodeTypeCollection PatchcodeTypes { get; set; }
    /// <summary>
    /// Create new folder when.
    /// </summary>
    [DataMember]
    public CaptureBarcodeSeparationCreate CreateNewFolderWhen { get; set; }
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
    /// Use barcode value for folder name.
    /// </summary>
    [DataMember]
    public bool UseBarcodeValueForFolderName { get; set; }
    /// <summary>
    /// Delete patch code separation sheet.
    /// </summary>
    [DataMember]
    public bool DeletePatchCodeSeparatorSheet { get; set; }
    /// <summary>
    /// Flag to represent whether barcode separator sheet should be deleted.
    /// </summary>
    [DataMember]
    public bool DeleteBarCodeSeparatorSheet { get; set; }
    
    /// <summary>
    /// Initialize properties.
    /// </summary>
    private void Initialize()
    {
      // Both separation kinds are on by default. PatchCodeType is not assigned, so it keeps the
      // enum value 0.
      this.FolderSeparation = CaptureFolderSeparation.BarcodeAndPatchCode;
      this.BarcodeSeparation = true;
      this.PatchCodeSeparation = true;
      // Collections start empty rather than null.
      this.BarcodeTypes = new BarcodeTypeCollection();
      this.BarcodeChecksum = false;
      this.CreateNewFolderWhen = CaptureBarcodeSeparationCreate.BarcodeTypeFound;
      this.ValueStartText = string.Empty;
      this.ValueStartTextUsesRegularExpression = false;
      this.UseBarcodeValueForFolderName = false;
      this.PatchCodeSeparation = true;
      this.PatchcodeTypes = new BarcodeTypeCollection();
      // Folder separation deletes the patch code separator sheet by default, unlike document
      // separation.
      this.DeletePatchCodeSeparatorSheet = true;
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
      // No constructor runs during DataContractSerializer deserialization, so this sets the
      // defaults. Payload members replace them afterwards, and absent members keep them.
      this.Initialize();
    }

    #endregion
  }
}
