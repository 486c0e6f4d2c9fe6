/*
 * Collection of associated items whose AddUnique adds an item only when no stored item has the
 * same Id. The Id comparison is case-sensitive, and two null Ids count as equal.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SourceControl
{
    [CollectionDataContract]
    public class SourceControlAssociatedItemCollection : BaseCollection<SourceControlAssociatedItem>
    {
        public void AddUnique(SourceControlAssociatedItem sourceControlAssociatedItem)
        {
            if (this.Find(x => x.Id == sourceControlAssociatedItem.Id) == null)
            {
                this.Add(sourceControlAssociatedItem);
            }
        }
    }
}
