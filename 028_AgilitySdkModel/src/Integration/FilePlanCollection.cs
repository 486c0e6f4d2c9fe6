/*
 * Serializable list of FilePlan items, paired through BaseCollection with the core FilePlan type
 * for conversion between layers.
 */
namespace Agility.Sdk.Model.Integration
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// This class provides contract for the FilePlan collection.
    /// </summary>
    [CollectionDataContractAttribute(Name = "FilePlanCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FilePlanCollection : BaseCollection<FilePlan, DalsaTix.Core.Model.Integration.FilePlan>
    {
        /// <summary>
        /// Parameterless constructor, needed to rebuild the list on deserialization.
        /// </summary>
        public FilePlanCollection() : base()
        {

        }
    }
}
