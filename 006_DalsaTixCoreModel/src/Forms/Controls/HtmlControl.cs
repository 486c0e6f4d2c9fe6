using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// HTMLControl class.
    /// </summary>
    [DataContract]
    public class HtmlControl : FormControl
    {
        #region Public properties
        /// <summary>
        /// The parameterless constructor sets ControlType itself, because it does not go through
        /// the base constructor that takes a control type.
        /// </summary>
        public HtmlControl()
        {
            // There is no OnDeserializing hook, so a deserialized instance relies on ControlType
            // being in the stream.
            ControlType = FormControlType.HtmlControl;
        }
        /// <summary>
        /// Initializes a new instance of the HtmlControl class.
        /// </summary>
        /// <param name="formIdentity">Form identity.</param>
        public HtmlControl(FormIdentity formIdentity)
			: base(formIdentity, FormControlType.HtmlControl)
        {
        }

        /// <summary>
        /// Gets or sets a mapped item for Html.
        /// </summary>
        [DataMember]
        public MappedItem HtmlText { get; set; }

        #endregion


    }
}
