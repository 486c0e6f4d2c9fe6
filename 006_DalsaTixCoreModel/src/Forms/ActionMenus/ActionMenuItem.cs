/*
 * Data contract for one action menu item: its identity, its name, its form actions, a numeric
 * style and its confirmation details.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms.ActionMenus
{
    [DataContract]
    public class ActionMenuItem
    {
        [DataMember]
        public ActionMenuItemIdentity ActionMenuItemIdentity { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public FormActionSummaryCollection Actions { get; set; }

        /// <summary>
        /// Style is a plain short, so any value from -32768 to 32767 is accepted here.
        /// </summary>
        [DataMember]
        public short Style { get; set; }

        [DataMember]
        public ConfirmationDetails Confirmation { get; set; }
    }
}
