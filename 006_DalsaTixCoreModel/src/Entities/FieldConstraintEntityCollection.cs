using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
    /// <summary>
    /// Serialized as a collection contract, so its elements travel as a plain list of field
    /// constraints.
    /// </summary>
    [CollectionDataContract]
    public class FieldConstraintEntityCollection : BaseCollection<FieldConstraintEntity>
    {
        public FieldConstraintEntityCollection()
        {
        }

    }
}
