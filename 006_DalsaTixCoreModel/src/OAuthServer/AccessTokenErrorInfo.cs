namespace DalsaTix.Core.Model.OAuthServer
{
  using System.Runtime.Serialization;

  using Newtonsoft.Json;

  /// <summary>
  /// Contains the error details of an acces token api
  /// </summary>
  [DataContract]
  public class AccessTokenErrorInfo
  {
    /// <summary>
    /// Gets or sets the error.
    /// </summary>
    /// <value>The error.</value>
    [DataMember]
    [JsonProperty("error")]
    public string Error { get; set; }

    /// <summary>
    /// Gets or sets the error description.
    /// </summary>
    /// <value>The error description.</value>
    [DataMember]
    [JsonProperty("error_description")]
    public string ErrorDescription { get; set; }
  }
}
