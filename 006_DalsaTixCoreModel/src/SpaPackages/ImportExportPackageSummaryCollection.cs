/*
 * Flattens a collection of package summaries into a plain list of their Identity values. The type
 * parameter is the identity type of each summary, so GetCollection returns identities, not
 * summaries.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    [CollectionDataContract]
    public class ImportExportPackageSummaryCollection<TPackageSummary> : BaseCollection<ImportExportPackageSummary<TPackageSummary>>
    {
        /// <summary>
        /// Gets TPackageSummary collection.
        /// </summary>
        /// <returns>TPackageSummary list</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "required")]
        public List<TPackageSummary> GetCollection()
        {
            List<TPackageSummary> res = new List<TPackageSummary>();
            // Enumeration order is kept, and an empty collection yields an empty list.
            foreach (ImportExportPackageSummary<TPackageSummary> item in this)
            {
                res.Add(item.Identity);
            }

            return res;
        }
    }
}
