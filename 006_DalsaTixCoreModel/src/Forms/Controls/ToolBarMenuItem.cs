/*
 * Defines the menu entries that a ToolBarButton holds in its ChildItems, which
 * ToolBarControl.GetAllToolBarControlItems lists after their button when ItemType is Item.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Enumerations;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// The KnownType and XmlInclude attributes let a TouchToolBarMenuItem be serialized wherever a
    /// ToolBarMenuItem is declared.
    /// </summary>
    [DataContract]
    [KnownType(typeof(TouchToolBarMenuItem))]
    [XmlInclude(typeof(TouchToolBarMenuItem))]
    public class ToolBarMenuItem : ToolBarControlItem
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBarMenuItem"/> class.
        /// </summary>
        public ToolBarMenuItem()
        {
            // This overrides whatever control type the base constructors set.
            this.ControlType = FormControlType.ToolBarMenuItem;
        }
        #endregion Constructors
    }

    [CollectionDataContract]
    public class ToolBarMenuItemCollection : BaseCollection<ToolBarMenuItem>
    {
    }
}
