namespace Agility.Sdk.Model.Integration
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Defines an SDK Model IntegrationAssociation collection type.
    /// </summary>
    [CollectionDataContract(Name = "IntegrationAssociationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationAssociationCollection : BaseCollection<IntegrationAssociation, DalsaTix.Core.Model.Integration.IntegrationAssociation>
    {
    }
}
