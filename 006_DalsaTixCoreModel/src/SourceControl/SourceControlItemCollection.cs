/*
 * Collection of source-control items whose AddUnique skips an item when a stored item has the same
 * Identity.Id. The comparison reads Identity on both items.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SourceControl
{
    [CollectionDataContract]
    public class SourceControlItemCollection : BaseCollection<SourceControlItem>
    {
        public void AddUnique(SourceControlItem sourceControlItem)
        {
            if (this.Find(x => x.Identity.Id == sourceControlItem.Identity.Id) == null)
            {
                this.Add(sourceControlItem);
            }
        }
    }
}
