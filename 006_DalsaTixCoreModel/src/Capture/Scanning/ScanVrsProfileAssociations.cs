namespace DalsaTix.Core.Model.Capture.Scanning
{
  using System.Runtime.Serialization;
  using DalsaTix.Core.Model.Processes;

  /// <summary>
  /// Defines profile associations.
  /// </summary>
  [DataContract]
  public class ScanVrsProfileAssociations
  {
    #region Constructor, Destructor

    /// <summary>
    /// Initializes a new instance of the ScanVrsProfileAssociations class.
    /// </summary>
    public ScanVrsProfileAssociations()
    {
      this.Initialize();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets assosiated processes.
    /// </summary>
    [DataMember]
    public ProcessIdentityCollection AssociatedProcesses { get; set; }
    
    #endregion

    #region Public Methods

    /// <summary>
    /// Initialize properties.
    /// </summary>
    private void Initialize()
    {
      // The list starts empty rather than null.
      this.AssociatedProcesses = new ProcessIdentityCollection();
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
      // DataContractSerializer skips the constructor, so the empty list is created here. If the
      // payload has the member, it replaces this list.
      this.Initialize();
    }
    #endregion
  }
}
