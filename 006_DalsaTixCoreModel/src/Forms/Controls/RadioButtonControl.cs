using System.Xml.Serialization;
using System.Runtime.Serialization;
using DalsaTix.Common;
using System.Drawing;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Both attributes are needed: KnownType lets DataContractSerializer accept a
    /// TouchRadioButtonControl where this type is declared, and XmlInclude does the same for
    /// XmlSerializer.
    /// </summary>
    [DataContract]
    [XmlInclude(typeof(TouchRadioButtonControl))]
    [KnownType(typeof(TouchRadioButtonControl))]
    public class RadioButtonControl
    {
        public RadioButtonControl()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the text for the radio button.
        /// </summary>
        [DataMember()]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the name of the control as it appears in HTML.
        /// </summary>
        [DataMember()]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the id of the control as it appears in HTML.
        /// </summary>
        [DataMember()]
        public string Id { get; set; }

        /// <summary>
        /// Typed as object, so the stored runtime type must be one the serializers know, or
        /// serializing this control fails.
        /// </summary>
        [DataMember()]
        public object ButtonValue { get; set; }

        /// <summary>
        /// Gets or sets the width for the <see cref="RadioButtonControl"/>.
        /// </summary>
        [DataMember()]
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height for the <see cref="RadioButtonControl"/>.
        /// </summary>
        [DataMember()]
        public double Height { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="FontInfo"/> for the <see cref="RadioButtonControl"/>.
        /// </summary>
        [DataMember()]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the checked status of the radio button.
        /// </summary>
        [DataMember()]
        public bool IsChecked { get; set; }

        /// <summary>
        /// Get or sets whether or not the radio button should be enabled.
        /// </summary>
        [DataMember()]
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the group for which to group the radio buttons.
        /// </summary>
        [DataMember()]
        public string GroupName { get; set; }

        #region Initialization/Constructor
        void Initialize()
        { }

        /// <summary>
        /// DataContractSerializer does not run the constructor, so this hook runs Initialize before
        /// members are read, matching a constructed instance.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }
}
