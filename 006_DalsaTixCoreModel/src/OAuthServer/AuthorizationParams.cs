namespace DalsaTix.Core.Model.OAuthServer
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Contains the Authorization params.
  /// </summary>
  [DataContract]
  public class AuthorizationParams
  {
    /// <summary>
    /// Gets or sets the state.
    /// </summary>
    /// <value>The state.</value>
    [DataMember]
    public string State { get; set; }

    /// <summary>
    /// Gets or sets the code verifier.
    /// </summary>
    /// <value>The code verifier.</value>
    [DataMember]
    public string CodeVerifier { get; set; }

    /// <summary>
    /// Gets or sets the code challange.
    /// </summary>
    /// <value>The code challange.</value>
    [DataMember]
    public string CodeChallange { get; set; }
  }
}
