/*
 * Serializable list of CrmField items, paired through BaseCollection with the core CrmField type
 * for conversion between layers.
 */
namespace Agility.Sdk.Model.Integration
{
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;

    [CollectionDataContractAttribute(Name = "CrmFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CrmFieldCollection : BaseCollection<CrmField, DalsaTix.Core.Model.Integration.CrmField>
    {
        /// <summary>
        /// The serializer needs this parameterless constructor to rebuild the list when reading it
        /// back.
        /// </summary>
        public CrmFieldCollection() : base()
        {

        }
    }
}
