namespace DalsaTix.Core.Model.OAuthServer
{
  using System.Xml.XPath;
  using System.Runtime.Serialization;
  using Agility.Common.Validation;

  /// <summary>
  /// Represents an oauth client.
  /// </summary>
  [DataContract]
  public class OAuthClient
  {
    /// <summary>
    /// A new client gets a 60 minute access token lifetime and empty settings; deserialized
    /// instances skip this constructor and keep whatever the payload holds.
    /// </summary>
    public OAuthClient()
    {
      // Stored in minutes as a long, so 60 here means one hour, not 60 seconds.
      AccessTokenValidityDurationInMin = 60;
      Settings = new OAuthClientSettings();
    }

    /// <summary>
    /// Gets or sets the OAuth client name.
    /// </summary>
    /// <value>The name for the client.</value>
    [DataMember]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the OAuth client description.
    /// </summary>
    /// <value>The description for the client.</value>
    [DataMember]
    public string Description { get; set; }

    /// <summary>
    /// Gets or sets the OAuth client identifier.
    /// </summary>
    /// <value>The client id for the client.</value>
    [DataMember]
    public string ClientId { get; set; }

    /// <summary>
    /// Gets or sets the OAuth client secret.
    /// </summary>
    /// <value>The client secret for the client.</value>
    [DataMember]
    public string ClientSecret { get; set; }

    /// <summary>
    /// Gets or sets the Access token validity duration in min.
    /// </summary>
    /// <value>The Access token validity duration in minutes.</value>
    [DataMember]
    public long AccessTokenValidityDurationInMin { get; set; }

    /// <summary>
    /// Gets or sets the AccessControlResource.
    /// </summary>
    /// <value>The Access control resource.</value>
    [DataMember]
    public Resources.ResourceIdentity AccessControlResource { get; set; }

    /// <summary>
    /// Gets or sets the settings.
    /// </summary>
    /// <value>The settings.</value>
    [DataMember]
    public OAuthClientSettings Settings { get; set; }
  }
}
