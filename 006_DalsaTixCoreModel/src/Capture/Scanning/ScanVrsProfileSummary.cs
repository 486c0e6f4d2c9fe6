namespace DalsaTix.Core.Model.Capture.Scanning
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Define capture profile summary.
  /// </summary>
  [DataContract]
  public class ScanVrsProfileSummary
  {
    #region Constructor, Destructor

    /// <summary>
    /// Initializes a new instance of the ScanVrsProfileSummary class.
    /// </summary>
    public ScanVrsProfileSummary()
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

    #endregion

    #region Public Methods

    /// <summary>
    /// Initialize properties.
    /// </summary>
    private void Initialize()
    {
      // Description is not set, so it stays null unless it is assigned or present in the payload.
      this.Identity = new ScanVrsProfileIdentity();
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
      // Without this, a deserialized instance missing Identity would have it null, because no
      // constructor runs.
      this.Initialize();
    }

    #endregion
  }
}
