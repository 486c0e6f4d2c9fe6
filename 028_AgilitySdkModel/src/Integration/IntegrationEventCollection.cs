/*
 * Serializable list of IntegrationEvent items. Each IntegrationEvent's own conversion carries its
 * Identity, EventSource and RuntimeData along and skips any that are null.
 */
namespace Agility.Sdk.Model.Integration
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// This class provides contract for the integration event collection.
    /// </summary>
    [CollectionDataContractAttribute(Name = "IntegrationEventCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationEventCollection : BaseCollection<IntegrationEvent, DalsaTix.Core.Model.Integration.IntegrationEvent>
    {
        /// <summary>
        /// Parameterless constructor, needed to rebuild the list on deserialization.
        /// </summary>
        public IntegrationEventCollection() : base()
        {

        }
    }
}
