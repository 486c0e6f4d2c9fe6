/*
 * Serializable collection of ActionMenuItem objects, adding nothing to BaseCollection.
 */
namespace DalsaTix.Core.Model.Forms.ActionMenus
{
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class ActionMenuItemCollection : BaseCollection<ActionMenuItem>
    {
        public ActionMenuItemCollection()
        {
        }
    }
}
