namespace DalsaTix.Core.Model.OAuthServer
{
  using System.Runtime.Serialization;
  using Agility.Common.Validation;
  using DalsaTix.Common.Xml;

  /// <summary>
  /// Represents collection of OAuth clients.
  /// </summary>
  [CollectionDataContract]
  public class OAuthClientCollection : BaseCollection<OAuthClient>
  {
  }
}
