using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.OAuthServer
{
  /// <summary>
  /// Collection of OAuth summary objects.
  /// </summary>
  [CollectionDataContract(Name = "OAuthServerSummaryCollection",
    Namespace = "http://www.docvendor.example/agility/services/sdk")]
  public class OAuthServerSummaryCollection : BaseCollection<OAuthServerSummary, DalsaTix.Core.Model.OAuthServer.OAuthServerSummary>
  {
  }
}
