using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;

using Actions = DalsaTix.Core.Model.Capture.Actions;

namespace DalsaTix.Core.Model.Activities {
  /// <summary>
  /// This class defines the settings for a Capture Composite Activity.
  /// </summary>
  [DataContract]
  public class CompositeCaptureActivitySettings : ActivitySettings {

    /// <summary>
    /// Design-time capture composite settings. No defaults are set, so Actions starts as null and
    /// the numeric and enum members start at 0.
    /// </summary>
    public CompositeCaptureActivitySettings() {
    }

    /// <summary>
    /// Gets or sets the actions that can be performed on a document.
    /// </summary>
    /// <value>The actions.</value>
    [DataMember]
    public Actions Actions { get; set; }

    /// <summary>
    /// Gets or sets the rendering level for a document.
    /// </summary>
    /// <value>The rendering level.</value>
    [DataMember]
    public RenditionLevel RenditionLevel { get; set; }

    /// <summary>
    /// Gets or sets the backup original image option.
    /// </summary>
    /// <value>The backup original image option.</value>
    [DataMember]
    public bool BackupInputImageAsPageRendition { get; set; }

    /// <summary>
    /// Gets or sets the final page rendition for a document.
    /// </summary>
    /// <value>The page rendition.</value>
    [DataMember]
    public short PageRendition { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to save the page data as pdf associated in document's renditions.
    /// </summary>
    /// <value><c>true</c> if save page data; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool SavePagePdfData { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the document should be automatically rejected if it has exceptions out of capture settings thresholds
    /// </summary>
    [DataMember]
    public RejectDocumentsOnExceptionsType RejectDocumentsOnExceptions { get; set; }
  }
}
