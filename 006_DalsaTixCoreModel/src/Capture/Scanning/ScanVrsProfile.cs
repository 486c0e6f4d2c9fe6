using DalsaTix.Core.Model.Resources;
namespace DalsaTix.Core.Model.Capture.Scanning
{
  using System.Runtime.Serialization;
  using DalsaTix.Core.Model.Enumerations;
  /// <summary>
  /// Defines capture profile.
  /// </summary>
  [DataContract]
  public class ScanVrsProfile
  {
    #region Constructor, Destructor

    /// <summary>
    /// Initializes a new instance of the ScanVrsProfile class.
    /// </summary>
    public ScanVrsProfile()
    {
      this.Initialize();
    }

    #endregion

    #region Public Properties
    /// <summary>
    /// Profile Id.
    /// </summary>
    [DataMember]
    public ScanVrsProfileIdentity Identity { get; set; }
    /// <summary>
    /// Gets or sets description.
    /// </summary>
    [DataMember]
    public string Description { get; set; }
    /// <summary>
    /// Gets or sets Paper Size.
    /// </summary>
    [DataMember]
    public CapturePaperSize PaperSize { get; set; }
    /// <summary>
    /// Gets or sets Orientation.
    /// </summary>
    [DataMember]
    public CaptureOrientation Orientation { get; set; }
    /// <summary>
    /// Gets or sets Duplex.
    /// </summary>
    [DataMember]
    public CaptureDuplex Duplex { get; set; }
    /// <summary>
    /// Gets or sets Paper Source.
    /// </summary>
    [DataMember]
    public CapturePaperSource PaperSource { get; set; }
    /// <summary>
    /// Gets or sets Resolution.
    /// </summary>
    [DataMember]
    public int Resolution { get; set; }
    /// <summary>
    /// Gets or sets Color Scan.
    /// </summary>
    [DataMember]
    public CaptureResultPixelType ResultPixelType { get; set; }
    /// <summary>
    /// Gets or sets Deskew.
    /// </summary>
    [DataMember]
    public bool Deskew { get; set; }
    /// <summary>
    /// Gets or sets Auto Crop.
    /// </summary>
    [DataMember]
    public bool AutoCrop { get; set; }
    /// <summary>
    /// Gets or sets Discard blank pages.
    /// </summary>
    [DataMember]
    public bool DiscardBlankPages { get; set; }
    /// <summary>
    /// Gets or sets Auto rotate.
    /// </summary>
    [DataMember]
    public bool AutoRotate { get; set; }
    /// <summary>
    /// Gets or sets Image enhancement settings.
    /// </summary>
    [DataMember]
    public bool ImageEnhancementSettings { get; set; }
    /// <summary>
    /// Gets or sets Tiff Compression.
    /// </summary>
    [DataMember]
    public bool TiffCompression { get; set; }
    /// <summary>
    /// Gets or sets Compression quality.
    /// </summary>
    [DataMember]
    public int CompressionQuality { get; set; }
    /// <summary>
    /// Gets or sets Evrs Settings.
    /// </summary>
    [DataMember]
    public string EvrsSettings { get; set; }
    /// <summary>
    /// Gets or sets the access control list for the current user
    /// </summary>
    [DataMember]
    public ResourceIdentityCollection ResourceACL { get; set; }
    /// <summary>
    ///  Gets or sets Long Edge Length.
    /// </summary>
    [DataMember]
    public float LongEdgeLength { get; set; }
    /// <summary>
    /// Gets or sets Short Edge Length.
    /// </summary>
    [DataMember]
    public float ShortEdgeLength { get; set; }
    /// <summary>
    /// Gets or sets Paper size user changeable.
    /// </summary>
    [DataMember]
    public bool PaperSizeUserChangeable { get; set; }
    /// <summary>
    /// Gets or sets Resolution user changeable.
    /// </summary>
    [DataMember]
    public bool ResolutionUserChangeable { get; set; }
    /// <summary>
    /// Gets or sets Duplex user changeable.
    /// </summary>
    [DataMember]
    public bool DuplexUserChangeable { get; set; }
    /// <summary>
    /// Gets or sets Result pixel type user changeable.
    /// </summary>
    [DataMember]
    public bool ResultPixelTypeUserChangeable { get; set; }
    /// <summary>
    /// Gets or sets Evrs settings only.
    /// </summary>
    [DataMember]
    public bool EvrsSettingsOnly { get; set; }
    /// <summary>
    /// Gets or sets Treat Low-Res as camera image.
    /// </summary>
    [DataMember]
    public bool TreatLowResAsCameraImage { get; set; }
    /// <summary>
    /// Gets or sets Each side is scanned as separate page.
    /// </summary>
    [DataMember]
    public bool EachSideAsSeparatePage { get; set; }
    /// <summary>
    /// Gets or sets Enable file import.
    /// </summary>
    [DataMember]
    public bool EnableFileImport { get; set; }
    /// <summary>
    /// Gets or sets string collection of importable filetypes.
    /// </summary>
    [DataMember]
    public StringCollection ImportableFileTypes{ get; set; }
    /// <summary>
    /// Gets or sets the indicator if original image files should be saved.
    /// </summary>
    [DataMember]
    public bool SaveImageSourceFiles { get; set; }
    /// <summary>
    /// Gets or sets the collection of functional accessors and whether they have access to the scanning application.
    /// </summary>
    [DataMember]
    public ResourcePermissionCollection FunctionalAccess { get; set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Initialize properties.
    /// </summary>
    private void Initialize()
    {
      // Description, LongEdgeLength and ShortEdgeLength are not set here. They stay null, 0 and 0
      // for new instances and for payloads that omit them.
      this.Identity = new ScanVrsProfileIdentity();
      this.ImageEnhancementSettings = false;
      this.AutoCrop = false;
      this.AutoRotate = true;
      // By default, TIFF compression is on and compression quality is 75.
      this.CompressionQuality = 75;         
      this.Deskew = true;
      this.DiscardBlankPages = false;
      // The default resolution is 200. Paper size, duplex, pixel type and resolution are all
      // marked user changeable below.
      this.Resolution = 200;
      this.Duplex = CaptureDuplex.Simplex;
      this.EvrsSettings = string.Empty;
      this.PaperSource = CapturePaperSource.Any;
      this.Orientation = CaptureOrientation.Any;
      // The default paper size is Inches85X11, with any source and orientation, scanned simplex.
      this.PaperSize = CapturePaperSize.Inches85X11;
      this.ResultPixelType = CaptureResultPixelType.BinarizedByVrs;
      this.TiffCompression = true;
      this.PaperSizeUserChangeable = true;
      this.DuplexUserChangeable = true;
      this.ResultPixelTypeUserChangeable = true;
      this.ResolutionUserChangeable = true;
      this.ResourceACL = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
      this.EvrsSettingsOnly = false;
      this.TreatLowResAsCameraImage = false;
      this.EachSideAsSeparatePage = false;
      // File import is on by default, but the list of importable types starts empty.
      this.EnableFileImport = true;
      this.ImportableFileTypes = new StringCollection();
      this.SaveImageSourceFiles = false;
      // Every collection is created here, so a new instance never holds a null collection. A
      // payload can still replace one.
      this.FunctionalAccess = new ResourcePermissionCollection();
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
      // DataContractSerializer does not call the constructor. These defaults apply first, then
      // payload members overwrite them, and absent members keep these values.
      this.Initialize();
    }

    #endregion
  }
}
