/*
 * Serializable list of IntegrationData items. IntegrationEvent enumerates its ConvertToCoreModel
 * result into the core RuntimeData and fills a new instance through ConvertFromCoreModel.
 */
namespace Agility.Sdk.Model.Integration
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// This class provides contract for the integration data collection.
    /// </summary>
    [CollectionDataContractAttribute(Name = "IntegrationDataCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationDataCollection : BaseCollection<IntegrationData, DalsaTix.Core.Model.Integration.IntegrationData>
    {
        /// <summary>
        /// IntegrationEvent calls this in its constructor and again before converting non-null core
        /// RuntimeData.
        /// </summary>
        public IntegrationDataCollection() : base()
        {

        }
    }
}
