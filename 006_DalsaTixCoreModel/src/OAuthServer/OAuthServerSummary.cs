namespace DalsaTix.Core.Model.OAuthServer
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Represents an OAuth server summary.
  /// </summary>
  [DataContract]
  public class OAuthServerSummary
  {
    /// <summary>
    /// Gets or sets the identity.
    /// </summary>
    /// <value>The identity.</value>
    [DataMember]
    public OAuthServerIdentity Identity { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is disabled.
    /// </summary>
    /// <value><c>true</c> if this instance is disabled; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool IsDisabled { get; set; }
  }
}
