namespace Agility.Sdk.Model.Entities
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model.Entities;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines an SDK Model FieldConstraint collection type.
    /// </summary>
    [CollectionDataContract(Name = "FieldConstraintCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldConstraintCollection : BaseCollection<FieldConstraint, FieldConstraintEntity>
    {
    }
}
