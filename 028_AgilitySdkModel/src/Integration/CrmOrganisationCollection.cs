/*
 * Serializable list of CrmOrganisation items, paired through BaseCollection with the core
 * CrmOrganisation type so a list can convert between the SDK and core models.
 */
namespace Agility.Sdk.Model.Integration
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// This class provides contract for the CrmOrganisation collection.
    /// </summary>
    [CollectionDataContractAttribute(Name = "CrmOrganisationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Organisation", Justification = "Valid Data")]
    public class CrmOrganisationCollection : BaseCollection<CrmOrganisation, DalsaTix.Core.Model.Integration.CrmOrganisation>
    {
        /// <summary>
        /// The serializer needs this parameterless constructor to rebuild the list on
        /// deserialization, and it adds nothing to the base setup.
        /// </summary>
        public CrmOrganisationCollection() : base()
        {

        }
    }
}
