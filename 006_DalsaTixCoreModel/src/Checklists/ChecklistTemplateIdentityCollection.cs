using Agility.Common.Validation;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Checklists
{
    /// <summary>
    /// Checklist template identities kept unique by Id.
    /// </summary>
    [CollectionDataContract]
    public class ChecklistTemplateIdentityCollection : BaseCollection<ChecklistTemplateIdentity>
    {

        /// <summary>
        /// Add data to existing collection
        /// </summary>
        /// <param name="checklistTemplateCollection">collection of checklist template Identity to be added</param>
        public void AddUniqueData(ChecklistTemplateIdentityCollection checklistTemplateCollection)
        {
            // A null source throws, unlike the currency code merge.
            ArgumentValidator.ValidateForNotNull("checklistTemplateCollection", checklistTemplateCollection);

            // Null items in the source would throw on item.Id.
            foreach (ChecklistTemplateIdentity item in checklistTemplateCollection)
            {
                // Items already present by Id are skipped; the first one added is kept.
                if (Find(ep => ep.Id == item.Id) == null)
                {
                    Add(item);
                }
            }
        }

        /// <summary>
        /// Add single checklist template Identity to existing collection
        /// </summary>
        /// <param name="checklistTemplateIdentity">checklist template Identity</param>
        public void AddUniqueTemplateIdentity(ChecklistTemplateIdentity checklistTemplateIdentity)
        {
            // Null is rejected rather than ignored.
            ArgumentValidator.ValidateForNotNull("checklistTemplateIdentity", checklistTemplateIdentity);

            if (Find(ep => ep.Id == checklistTemplateIdentity.Id) == null)
            {
                Add(checklistTemplateIdentity);
            }
        }
    }
}
