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

        /// <summary>
        /// Gets a value indicating whether any of the constraints marks the field as a key field.
        /// </summary>
        public bool IsKeyField
        {
            get { return this.Exists(constraint => constraint != null && constraint.IsKeyField); }
        }

        /// <summary>
        /// Gets a value indicating whether any of the constraints marks the field as unique.
        /// </summary>
        public bool IsUnique
        {
            get { return this.Exists(constraint => constraint != null && constraint.IsUnique); }
        }

    }
}
