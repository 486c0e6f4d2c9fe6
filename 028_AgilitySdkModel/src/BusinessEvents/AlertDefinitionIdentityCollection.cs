using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessEvents
{
   /// <summary>
   /// Alert Definition Identity Collection.
   /// </summary>
   [CollectionDataContract(Name = "AlertDefinitionIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
   public class AlertDefinitionIdentityCollection : BaseCollection<AlertDefinitionIdentity, DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentity>
   {
   }
}
