namespace DalsaTix.Core.Model.OAuthServer
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Collection of OAuth claims.
  /// </summary>
  [CollectionDataContract]
  public class OAuthClaimCollection : BaseCollection<OAuthClaim>
  {

  }
}
