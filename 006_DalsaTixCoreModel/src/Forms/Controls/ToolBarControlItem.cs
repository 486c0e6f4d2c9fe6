using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Enumerations;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// A class representing a tool bar control in a form container.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ToolBarButton))]
    [XmlInclude(typeof(ToolBarButton))]
    [KnownType(typeof(ToolBarMenuItem))]
    [XmlInclude(typeof(ToolBarMenuItem))]
    public class ToolBarControlItem : FormControl
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBarControlItem"/> class.
        /// </summary>
        public ToolBarControlItem()
        {
        }
        #endregion Constructors


        /// <summary>
        /// Gets or sets the text for the ToolbarControlItem
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets a boolean value to determine if Information Capture validation should be performed when clicking the ToolbarControlItem
        /// </summary>
        [DataMember]
        public bool CausesValidation { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="ConfirmationDetails"/>, which determines whether or not a pop-up should prompt the user to confirm their click action.
        /// </summary>
        [DataMember]
        public ConfirmationDetails Confirmation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the ToolBarControlItem should resize to fit its content.
        /// </summary>
        [DataMember]
        public bool ResizeToFit { get; set; }

        /// <summary>
        /// Gets or sets a Text Alignment, which determines the alignment of the text content within the ToolbarControlItem
        /// </summary>
        [DataMember]
        public TextAlignment TextAlignment { get; set; }

        /// <summary>
        /// Gets or sets a Font, which determines the Font settings used when rendering the text within the ToolbarControlItem
        /// </summary>
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets a system relative image path to a local image. This could be an image in the web application or a document from the document store.
        /// </summary>
        /// <value>
        /// The system relative image path.
        /// </value>
        /// <example>
        /// ~/styleManager.axd/Content/Images/Add.gif - Get the "Add.gif" from the  current "/global1/main/" interface
        /// </example>
        [DataMember]
        public string ImagePath { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the image provided is stored in the document store
        /// </summary>
        [DataMember]
        public bool LoadFromStore { get; set; }

        /// <summary>
        /// Gets or sets a the type of the tool bar item
        /// </summary>
        [DataMember]
        public ToolBarControlItemType ItemType { get; set; }
    }
}
