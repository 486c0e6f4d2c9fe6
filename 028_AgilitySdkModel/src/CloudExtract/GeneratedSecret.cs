using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.CloudExtract
{
  /// <summary>
  /// Has no DataContract attribute, so DataMember on Secret only takes effect if a contract is
  /// applied elsewhere.
  /// </summary>
  public class GeneratedSecret
  {
    #region public properties

    /// <summary>
    /// Gets or sets the secret of this request.
    /// </summary>
    /// 
    [DataMember]
    public string Secret { get; set; }

    #endregion
  }
}
