namespace DalsaTix.Core.Model.OAuthServer
{
  using System;
  using System.Runtime.Serialization;
  using Newtonsoft.Json;

  /// <summary>
  /// Contains Access token information.
  /// </summary>
  [DataContract]
  public class AccessTokenInfo
  {
    /// <summary>
    /// A fresh token record treats the server as enabled; server export sets this to false.
    /// </summary>
    public AccessTokenInfo()
    {
      IsServerEnabled = true;
    }

    /// <summary>
    /// Gets or sets the access token.
    /// </summary>
    /// <value>Access token</value>
    [DataMember]
    [JsonProperty("access_token")]
    public string AccessToken { get; set; }

    /// <summary>
    /// Gets or sets the access token expires in in seconds.
    /// </summary>
    /// <value>Access token expires in</value>
    [DataMember]
    [JsonProperty("expires_in")]
    public long AccessTokenExpiresIn { get; set; }

    /// <summary>
    /// Gets or sets the refresh token.
    /// </summary>
    /// <value>Refresh token</value>
    [DataMember]
    [JsonProperty("refresh_token")]
    public string RefreshToken { get; set; }

    /// <summary>
    /// Absolute expiry times, separate from AccessTokenExpiresIn, which holds seconds as received
    /// in the "expires_in" field.
    /// </summary>
    [DataMember]
    public DateTime? RefreshTokenExpiry { get; set; }

    /// <summary>
    /// Null means no expiry time has been recorded; server export clears it to null.
    /// </summary>
    [DataMember]
    public DateTime? AccessTokenExpiry { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [locked].
    /// </summary>
    /// <value><c>true</c> if [locked]; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool Locked { get; set; }

    /// <summary>
    /// Gets or sets the time when it was locked.
    /// </summary>
    /// <value>The locked at.</value>
    [DataMember]
    public DateTime? LockedAt { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is enabled.
    /// </summary>
    /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool IsServerEnabled { get; set; }

    /// <summary>
    /// Gets or sets the disabled reason.
    /// </summary>
    /// <value>The disabled reason.</value>
    [DataMember]
    public string DisabledReason { get; set; }
  }
}
