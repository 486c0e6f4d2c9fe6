using Agility.Common.Validation;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Checklists
{
    /// <summary>
    /// Checklist item identities kept unique by Id.
    /// </summary>
    [CollectionDataContract]
    public class ChecklistItemIdentityCollection : BaseCollection<ChecklistItemIdentity>
    {
        /// <summary>
        /// Add data to existing collection
        /// </summary>
        /// <param name="checklistItemCollection">collection of checklist item Identities to be added</param>
        public void AddUniqueData(ChecklistItemIdentityCollection checklistItemCollection)
        {
            // A null source throws.
            ArgumentValidator.ValidateForNotNull("checklistItemCollection", checklistItemCollection);

            foreach (ChecklistItemIdentity item in checklistItemCollection)
            {
                // Skips any item whose Id is already present; each check scans the whole list.
                if (Find(ep => ep.Id == item.Id) == null)
                {
                    Add(item);
                }
            }
        }

        /// <summary>
        /// Add single checklist item Identity to existing collection
        /// </summary>
        /// <param name="checklistItemIdentity">checklist item Identity</param>
        public void AddUniqueItemIdentity(ChecklistItemIdentity checklistItemIdentity)
        {
            // Null is rejected rather than ignored.
            ArgumentValidator.ValidateForNotNull("checklistItemIdentity", checklistItemIdentity);

            // The first identity with a given Id wins; later ones are dropped.
            if (Find(ep => ep.Id == checklistItemIdentity.Id) == null)
            {
                Add(checklistItemIdentity);
            }
        }
    }
}
