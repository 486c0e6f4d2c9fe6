/*
 * Serialized list of SDK action-menu items; BaseCollection supplies all behaviour, and this class
 * only fixes the SDK and core element types.
 */
namespace Agility.Sdk.Model.Forms.ActionMenus;
using System.Runtime.Serialization;
using CoreCollections = DalsaTix.Core.Model;
using DalsaTix.Core.Model.Forms.ActionMenus;

[CollectionDataContract(Name = "ActionMenuItemCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
public class ActionMenuItemCollection : BaseCollection<ActionMenuItem, DalsaTix.Core.Model.Forms.ActionMenus.ActionMenuItem>
{
    public ActionMenuItemCollection() :base()
    {
    }
}
