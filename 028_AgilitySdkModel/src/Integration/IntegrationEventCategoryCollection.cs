/*
 * Serializable list of IntegrationEventCategory items, paired through BaseCollection with the core
 * IntegrationEventCategory type so a list of categories converts between the SDK and core models.
 */
namespace Agility.Sdk.Model.Integration
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// This class provides contract for the integration event category collection.
    /// </summary>
    [CollectionDataContractAttribute(Name = "IntegrationEventCategoryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationEventCategoryCollection : BaseCollection<IntegrationEventCategory, DalsaTix.Core.Model.Integration.IntegrationEventCategory>
    {
        /// <summary>
        /// Parameterless constructor, needed for deserialization.
        /// </summary>
        public IntegrationEventCategoryCollection() : base()
        {

        }
    }
}
