using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// This class represents a collection of FormatterAssociation objects.
    /// </summary>
    [CollectionDataContract]
    public class FormatterAssociationCollection : BaseCollection<FormatterAssociation>
    {
        /// <summary>
        /// Adds the unique formatter association.
        /// </summary>
        /// <param name="formatterAssociation">The formatter association.</param>
        public void AddUniqueFormatterAssociation(FormatterAssociation formatterAssociation)
        {
            // Duplicates are matched on AssociationInfo equality plus the formatter name, so the
            // first association with that pair is kept.
            if (Find(x => (x.AssociationInfo == formatterAssociation.AssociationInfo) && (x.FormatterIdentity.Name == formatterAssociation.FormatterIdentity.Name)) == null)
            {
                Add(formatterAssociation);
            }
        }
    }
}
