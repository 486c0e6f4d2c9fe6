using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessEvents
{
   /// <summary>
   /// Alert Definition Identity Collection.
   /// </summary>
   [CollectionDataContract(Name = "AlertDefinitionIdentityCollection", Namespace = SdkNamespaces.ModelNamespace)]
   public class AlertDefinitionIdentityCollection : BaseCollection<AlertDefinitionIdentity, Server.Core.Model.BusinessEvents.AlertDefinitionIdentity>
   {
   }
}
