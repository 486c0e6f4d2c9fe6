namespace DalsaTix.Core.Model.OAuthServer
{
  using System.Runtime.Serialization;
  using Agility.Common.Validation;

  /// <summary>
  /// OAuth Assertion settings
  /// </summary>
  [DataContract]
  public class OAuthAssertionSettings
  {
    public OAuthAssertionSettings()
    {
      CustomOAuthClaims = new OAuthClaimCollection();
    }

    /// <summary>
    /// Gets or sets the audience.
    /// </summary>
    /// <value>The audience.</value>
    [DataMember]
    public string Audience { get; set; }

    [DataMember]
    public string Issuer { get; set; }

    [DataMember]
    public string Subject { get; set; }

    /// <summary>
    /// Gets or sets the token expiry duration in minutes.
    /// </summary>
    /// <value>The token expiry duration in minutes.</value>
    [DataMember]
    public short TokenExpiryDurationInMin { get; set; }

    /// <summary>
    /// Gets or sets the value of the base64 certificate raw data
    /// </summary>     
    /// <value>The base64 certificate raw data.</value>
    [DataMember]
    public string Base64CertificateRawData { get; set; }

    /// <summary>
    /// Gets or sets the base64certificate hash.
    /// </summary>
    /// <value>The base64 hash.</value>
    [DataMember]
    public string Base64CertificateHash { get; set; }

    /// <summary>
    /// Gets or sets the password which was supplied during the gneration of the private key.
    /// </summary>
    /// <value>password.</value>
    [DataMember]
    public string CertificatePassword { get; set; }

    /// <summary>
    /// Gets or sets the private key xml value.
    /// </summary>
    /// <value>The private key.</value>
    [DataMember]
    public string PrivateKeyXml { get; set; }

    /// <summary>
    /// Gets or sets the custom OAuth claims.
    /// </summary>
    /// <value>The custom o auth claims.</value>
    [DataMember]
    public OAuthClaimCollection CustomOAuthClaims { get; set; }

    /// <summary>
    /// Kid is marked optional so payloads written without it still deserialize, leaving it null.
    /// </summary>
    [DataMember]
    public string Id { get; set; }

    [DataMember(IsRequired = false)]
    public string Kid { get; set; }
  }
}
