namespace Agility.Sdk.Model.Server
{
  using System.Runtime.Serialization;
  using Agility.Sdk.Model.Interfaces;


  /// <summary>
  /// Represents the RegularExpressionCollection class.
  /// </summary>
  [CollectionDataContract(Name = "RegularExpressionCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class RegularExpressionCollection : BaseCollection<RegularExpression, DalsaTix.Core.Model.Server.RegularExpression>
  {
  }
}
