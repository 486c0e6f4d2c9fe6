using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Resources;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// A class representing a tool bar on a form
    /// </summary>
    [DataContract]
    [KnownType(typeof(TouchToolBarControl))]
    [XmlInclude(typeof(TouchToolBarControl))]
    public class ToolBarControl : FormControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBarControl" /> class. Used for json and xml seralization.
        /// </summary>
        public ToolBarControl()
        {
            // The constructor creates an empty button list; deserialized data may still replace it
            // with its own value.
            ChildItems = new ToolBarButtonCollection();
            ControlType = FormControlType.ToolBar;
        }

        /// <summary>
        /// The child items of the toolbar. They are either Buttons or ToolBarMenuItems
        /// </summary>
        [DataMember]
        public ToolBarButtonCollection ChildItems { get; set; }

        /// <summary>
        /// The default background color for all tool bar items. This can be overridden by
        /// each individual item.
        /// </summary>
        [DataMember]
        public string BackgroundColor { get; set; }

        /// <summary>
        /// The default width for all tool bar Buttons. This can be overridden by individual items.
        /// </summary>
        [DataMember]
        public double DefaultItemWidth { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ideal to keep this as a method")]
        public IEnumerable<ToolBarControlItem> GetAllToolBarControlItems()
        {
            List<ToolBarControlItem> toolBarControlItems = new List<ToolBarControlItem>();
            // Only entries whose ItemType is Item are returned; any other item type is skipped,
            // together with all of its menu items.
            foreach (ToolBarButton button in this.ChildItems.Where((x) => { return x.ItemType == Enumerations.ToolBarControlItemType.Item; }))
            {
                toolBarControlItems.Add(button);
                // Each button is followed directly by its own qualifying menu items, so the order
                // is button, its items, then the next button.
                foreach (ToolBarMenuItem menuItem in button.ChildItems.Where((x) => { return x.ItemType == Enumerations.ToolBarControlItemType.Item; }))
                {
                    toolBarControlItems.Add(menuItem);
                }
            }

            // Returns a new list each time, so changing the result leaves ChildItems unchanged.
            return toolBarControlItems;
        }
    }
}
