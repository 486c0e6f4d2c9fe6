/*
 * Collection of item summaries whose AddUniqueItem adds a summary only when no stored summary has
 * the same SourceControlItemIdentity.Id. The comparison reads SourceControlItemIdentity on both
 * summaries, so each needs one set, and Id matching is case-sensitive.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SourceControl
{
    [CollectionDataContract]
    public class SourceControlItemSummaryCollection : BaseCollection<SourceControlItemSummary>
    {
        public void AddUniqueItem(SourceControlItemSummary sourceControlItemSummary)
        {
            if (this.Find(tempSourceControlItemSummary => tempSourceControlItemSummary.SourceControlItemIdentity.Id == sourceControlItemSummary.SourceControlItemIdentity.Id) == null)
            {
                this.Add(sourceControlItemSummary);
            }
        }
    }
}
