using DalsaTix.Core.Model.Resources;
namespace DalsaTix.Core.Model.Capture.Separation
{
  using System;
  using System.Runtime.Serialization;
  /// <summary>
  /// Defines separation profile.
  /// </summary>
  [DataContract]
  public class SeparationProfile
  {
    /// <summary>
    /// This backing field lets the setter replace DateTime.MinValue. It stays MinValue until
    /// LastModifiedDate is assigned.
    /// </summary>
    DateTime lastModifiedDate;

    #region Constructor, Destructor

    /// <summary>
    /// Initializes a new instance of the SeparationProfile class.
    /// </summary>
    public SeparationProfile()
    {
      this.Initialize();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the profile identity.
    /// </summary>
    [DataMember]
    public SeparationProfileIdentity Identity { get; set; }
    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    [DataMember]
    public string Description { get; set; }
    /// <summary>
    /// Gets or sets document separation.
    /// </summary>
    [DataMember]
    public DocumentSeparationSettings DocumentSeparation { get; set; }
    /// <summary>
    /// Gets or sets folder seperation.
    /// </summary>
    [DataMember]
    public FolderSeparationSettings FolderSeparation { get; set; }
    /// <summary>
    /// Gets or sets the access control list
    /// </summary>
    [DataMember]
    public ResourceIdentityCollection ResourceACL { get; set; }
    /// <summary>
    /// Gets or sets the last modified date.
    /// </summary>
    [DataMember]
    public DateTime LastModifiedDate {
      get 
      {
        return this.lastModifiedDate;
      }
      set
      {
        // MinValue counts as unset. Assigning it, from code or from a payload, stores the current
        // local time instead of MinValue.
        if (value == DateTime.MinValue)
        {
          this.lastModifiedDate = DateTime.Now;
        }
        else
        {
          this.lastModifiedDate = value;
        }
      }
    }
    /// <summary>
    /// Collection of resource access tokens for the current user
    /// </summary>
    [DataMember]
    public ResourceAccessCollection ResourceAccessTokens { get; set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Initialize properties.
    /// </summary>
    private void Initialize()
    {
      // Each nested settings object brings its own defaults. LastModifiedDate is not touched here.
      this.Identity = new SeparationProfileIdentity();
      this.Description = string.Empty;
      this.DocumentSeparation = new DocumentSeparationSettings();
      this.FolderSeparation = new FolderSeparationSettings();
      this.ResourceACL = new ResourceIdentityCollection();
      ResourceAccessTokens = new ResourceAccessCollection();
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
      // Constructors are skipped by DataContractSerializer, so defaults are set here before
      // payload members are applied.
      this.Initialize();
    }
    #endregion
  }
}
