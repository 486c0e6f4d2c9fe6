namespace Agility.Sdk.Model.Entities
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines an SDK Model EntityField collection type.
    /// </summary>
    [CollectionDataContract(Name = "EntityFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EntityFieldCollection : BaseCollection<EntityField, DalsaTix.Core.Model.Entities.EntityField>
    {
    }
}
