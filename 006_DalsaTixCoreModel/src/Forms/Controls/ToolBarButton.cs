using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Enumerations;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// KnownType and XmlInclude let a touch variant be serialized and deserialized wherever a
    /// ToolBarButton is declared.
    /// </summary>
    [DataContract]
    [KnownType(typeof(TouchToolBarButton))]
    [XmlInclude(typeof(TouchToolBarButton))]
    public class ToolBarButton : ToolBarControlItem
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBarButton"/> class.
        /// </summary>
        public ToolBarButton()
        {
            this.ControlType = FormControlType.ToolBarButton;
            // Starts with an empty menu so callers can iterate ChildItems without a null check.
            this.ChildItems = new ToolBarMenuItemCollection();
        }
        #endregion Constructors

        /// <summary>
        /// A collection of child ToolBarMenItems of this ToolBarButton
        /// </summary>
        [DataMember]
        public ToolBarMenuItemCollection ChildItems { get; set; }
    }

    /// <summary>
    /// Collection contract so the list serializes as a plain sequence of buttons.
    /// </summary>
    [CollectionDataContract]
    public class ToolBarButtonCollection : BaseCollection<ToolBarButton>
    {
    }
}
