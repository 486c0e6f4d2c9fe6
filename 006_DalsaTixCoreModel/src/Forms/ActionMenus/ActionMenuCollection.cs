/*
 * Serializable collection of ActionMenu objects, adding nothing to BaseCollection.
 */
namespace DalsaTix.Core.Model.Forms.ActionMenus
{
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class ActionMenuCollection : BaseCollection<ActionMenu>
    {
        public ActionMenuCollection()
        {
        }
    }
}
