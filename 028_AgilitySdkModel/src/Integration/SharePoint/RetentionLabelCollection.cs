using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Integration;

namespace Agility.Sdk.Model.Integration.SharePoint
{
  /// <summary>
  /// This class represents a collection of sharepoint retention labels.
  /// </summary>
  [CollectionDataContract(Name = "RetentionLabelCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class RetentionLabelCollection : BaseCollection<RetentionLabel, DalsaTix.Core.Model.Integration.RetentionLabel>
  {
  }
}
