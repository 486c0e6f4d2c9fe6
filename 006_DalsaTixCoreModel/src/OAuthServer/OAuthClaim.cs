namespace DalsaTix.Core.Model.OAuthServer
{
  using System.Runtime.Serialization;

  /// <summary>
  /// OAuth claim
  /// </summary>
  [DataContract]
  public class OAuthClaim
  {
    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>The name.</value>
    [DataMember]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the value which should be send.
    /// </summary>
    /// <value>The value.</value>
    [DataMember]
    public string Value { get; set; }
  }
}
