using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// Contains a collection of variable Associations.
    /// </summary>
    [CollectionDataContract]
    public class VariableAssociationCollection : BaseCollection<VariableAssociation>
    {
        /// <summary>
        /// Adds the unique variable association.
        /// </summary>
        /// <param name="variableAssociation">The variable association.</param>
        public void AddUniqueVariableAssociation(VariableAssociation variableAssociation)
        {
            // A variable association counts as a duplicate only when both its name and its node
            // identity name match an existing entry; name comparison here is ordinal and
            // case-sensitive.
            if (Find(x => x.Name == variableAssociation.Name && x.NodeIdentity.Name == variableAssociation.NodeIdentity.Name) == null)
            {
                Add(variableAssociation);
            }
        }
    }
}
