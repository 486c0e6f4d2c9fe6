namespace DalsaTix.Core.Model.OAuthServer
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Represents identity for an OAuth server.
  /// </summary>
  [DataContract]
  public class OAuthServerIdentity
  {

    /// <summary>
    /// Gets or sets the id.
    /// </summary>
    /// <value>
    /// The id.
    /// </value>
    [DataMember]
    public string Id { get; set; }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    [DataMember]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the AccessTokenUrl.
    /// </summary>
    /// <value>
    /// The AccessTokenUrl.
    /// </value>
    [DataMember]
    public string AccessTokenUrl { get; set; }

    public override string ToString()
    {
      // Invariant culture keeps the text the same across server locales, e.g. "Id:7, Name:Main".
      return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", Id, Name);
    }
  }
}
