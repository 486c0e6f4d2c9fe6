/*
 * Data contract for an action menu: its identity, whether it hides on tap, the height of its
 * items, and the items themselves.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.ActionMenus
{
    [DataContract]
    public class ActionMenu
    {
        [DataMember]
        public ActionMenuIdentity ActionMenuIdentity { get; set; }

        [DataMember]
        public bool HideOnTap { get; set; }

        [DataMember]
        public double MenuItemHeight { get; set; }

        /// <summary>
        /// No constructor fills this, so it stays null unless it is set or deserialized.
        /// </summary>
        [DataMember]
        public ActionMenuItemCollection ActionMenuItems { get; set; }
    }
}
