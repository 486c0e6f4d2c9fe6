namespace DalsaTix.Core.Model.OAuthServer
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Represents collection of OAuth server summaries.
  /// </summary>
  [CollectionDataContract]
  public class OAuthServerSummaryCollection : BaseCollection<OAuthServerSummary>
  {
  }
}
