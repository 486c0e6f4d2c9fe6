/*
 * Holds the serializable settings of a business process, with its capture settings nested in a
 * second data contract, ProcessCaptureSettings. Both classes follow one pattern. The constructor
 * and an [OnDeserializing] callback call the same private Initialize, so new and deserialized
 * instances start from the same defaults before any values from the stream are applied. Members
 * that Initialize leaves unset stay null or zero when a stream omits them.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Processes
{
  [DataContract]
  public class BusinessProcessSettings
  {
    #region Constructors

    public BusinessProcessSettings()
    {
      this.Initialize();
    } 
    #endregion

    #region Serialization Control

    [DataMember]
    public ProcessCaptureSettings CaptureProcessSettings { get; set; }

    /// <summary>
    /// Initialize does not set this, so it is null on a new instance and after deserializing a
    /// stream that omits it.
    /// </summary>
    [DataMember]
    public RetentionPolicy.RetentionPolicySettings RetentionPolicySettings { get; set; }

    /// <summary>
    /// Initialize sets this to 0, which is also a short's default, so a stream without it yields 0
    /// either way.
    /// </summary>
    [DataMember]
    public short MaximumLoopCount { get; set; }

    [DataMember]
    public bool ShowSpecificOutputVariables { get; set; }

    [DataMember]
    public VariableDisplayPropertiesCollection VariableDisplayPropertiesCollection { get; set; }

    /// <summary>
    /// Not set by Initialize, so it stays null unless assigned or present in the stream.
    /// </summary>
    [DataMember]
    public string CustomServiceImageFileName { get; set; }

    [DataMember]
    public DataObjectVariableFieldMappingCollection DataObjectVariableFieldMappingCollection { get; set; }

    /// <summary>
    /// Initialize the object after creation and after deserialization
    /// </summary>
    private void Initialize()
    {
      // The nested capture settings and both collections are created here, so callers can use them
      // without a null check. A stream that carries these members replaces these instances.
      this.CaptureProcessSettings = new ProcessCaptureSettings();
      this.VariableDisplayPropertiesCollection = new VariableDisplayPropertiesCollection();
      this.MaximumLoopCount = 0;
      this.DataObjectVariableFieldMappingCollection = new DataObjectVariableFieldMappingCollection();
    }

    /// <summary>
    /// Initializes the collection to defaults after it is deserialized
    /// </summary>
    /// <param name="context"></param>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      // The data contract serializer does not run the constructor, so without this call an omitted
      // collection would be null instead of empty.
      this.Initialize();
    }

    #endregion

  }

  [DataContract]
  public class ProcessCaptureSettings
  {
    #region Constructors

    public ProcessCaptureSettings()
    {
      this.Initialize();
    }

    #endregion

    #region Serialization Control

    [DataMember]
    public DalsaTix.Core.Model.Capture.ClassificationGroupIdentity ClassificationGroup { get; set; }

    /// <summary>
    /// Not set by Initialize, so it is null unless assigned or present in the stream.
    /// </summary>
    [DataMember]
    public string ClassificationGroupVarId { get; set; }

    [DataMember]
    public DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentityCollection ScanVrsProfiles { get; set; }

    [DataMember]
    public DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity SeparationProfile { get; set; }

    [DataMember]
    public BarcodePatchcodeProfileIdentity BarcodePatchcodeProfile { get; set; }

    [DataMember]
    public DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity DefaultScanVrsProfile { get; set; }

    [DataMember]
    public DalsaTix.Core.Model.Capture.Import.DocConversionProfileIdentityCollection DocConversionProfiles { get; set; }

    [DataMember]
    public DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity DefaultDocConversionProfile { get; set; }

    [DataMember]
    public bool SaveScannedImageAsPageRendition { get; set; }

    [DataMember]
    public Int16 PageRendition { get; set; }

    /// <summary>
    /// IsRequired=false lets a stream without this member still deserialize. Initialize does not
    /// create it, so it is then null, unlike DefaultScanVrsProfile.
    /// </summary>
    [DataMember(IsRequired=false)]
    public DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity DeviceScanVrsProfile { get; set; }

    [DataMember(IsRequired = false)]
    public DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity DeviceSeparationProfile { get; set; }

    /// <summary>
    /// When omitted, the mode and the page limit keep 0 from their type default, and the two Allow
    /// flags keep true from Initialize.
    /// </summary>
    [DataMember(IsRequired = false)]
    public Int16 PdfTextExtractionMode { get; set; }

    [DataMember(IsRequired = false)]
    public bool AllowRotateReorderImportedImages { get; set; }

    [DataMember(IsRequired = false)]
    public bool AllowSplitMergeDeleteImportedDocument { get; set; }

    [DataMember(IsRequired = false)]
    public string PdfTextWordSeparationChars { get; set; }

    [DataMember(IsRequired = false)]
    public long PdfTextExtractionMaxNumberOfPages { get; set; }

    /// <summary>
    /// Initialize the object after creation and after deserialization
    /// </summary>
    private void Initialize()
    {
      this.ClassificationGroup = new DalsaTix.Core.Model.Capture.ClassificationGroupIdentity();
      this.ScanVrsProfiles = new DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentityCollection();
      this.SeparationProfile = new DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity();
      this.DefaultScanVrsProfile = new DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity();
      // Both import-editing flags default to true, so a stream that lacks them allows these edits.
      this.AllowRotateReorderImportedImages = true;
      this.AllowSplitMergeDeleteImportedDocument = true;
      this.DefaultDocConversionProfile = new DalsaTix.Core.Model.Capture.Import.DocumentConversionProfileIdentity();
      this.DocConversionProfiles = new DalsaTix.Core.Model.Capture.Import.DocConversionProfileIdentityCollection();
			// Default word separator characters for PDF text extraction, used when the stream
			// carries no value of its own.
			this.PdfTextWordSeparationChars = "/:()-#";
      this.BarcodePatchcodeProfile = new BarcodePatchcodeProfileIdentity();
    }

    /// <summary>
    /// Initializes the collection to defaults after it is deserialized
    /// </summary>
    /// <param name="context"></param>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      this.Initialize();
    }

    #endregion
  }
}
