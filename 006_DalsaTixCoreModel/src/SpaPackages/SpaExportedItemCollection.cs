/*
 * Holds exported SPA items and merges more in by FileName. Both methods add an item only when no
 * item already held has the same FileName, so the first item seen for a name wins and later ones
 * are skipped.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Exported SPA Item Collection
    /// </summary>
    [CollectionDataContract]
    public class SpaExportedItemCollection : BaseCollection<SpaExportedItem>
    {
        /// <summary>
        /// Add Unique Data
        /// </summary>
        /// <param name="exportedSpaTemplateCollection">SPA Exported Item Collection</param>
        public void AddUniqueData(SpaExportedItemCollection exportedSpaTemplateCollection)
        {
            ArgumentValidator.ValidateForNotNull("exportedSpaTemplateCollection", exportedSpaTemplateCollection);

            foreach (SpaExportedItem item in exportedSpaTemplateCollection)
            {
                // Each added item is seen by later Find calls, so repeated file names inside the
                // incoming collection are also dropped.
                if (Find(ep => ep.FileName == item.FileName) == null)
                {
                    this.Add(item);
                }
            }
        }

        /// <summary>
        /// Add Unique Data
        /// </summary>
        /// <param name="spaExportedItem">Spa Exported Item</param>
        public void AddUniqueDataItem(SpaExportedItem spaExportedItem)
        {
            ArgumentValidator.ValidateForNotNull("spaExportedItem", spaExportedItem);

            // On a match the existing item stays unchanged and the new one is silently ignored.
            if (Find(tc => tc.FileName == spaExportedItem.FileName) == null)
            {
                this.Add(spaExportedItem);
            }
        }
    }
}
