using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreEntities = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Forms.Controls.MobileControls
{
    #region Data Contract

    /// <summary>
    /// Defines a Touch Html Control.
    /// </summary>
    [DataContract(Name = "TouchHtmlControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TouchHtmlControl : HtmlControl, IExtensibleDataObject, ICoreModelConvertible<CoreEntities.Forms.Controls.FormControl>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TouchHtmlControl" /> class.
        /// </summary>
        public TouchHtmlControl()
        {
            // Overrides the control type after the base constructor runs, so this control
            // serializes and converts as TouchHtml rather than as a plain HTML control.
            this.ControlType = (int)DalsaTix.Core.Model.Enumerations.ControlType.TouchHtml;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TouchHtmlControl" /> class.
        /// </summary>
        /// <param name="formIdentity">The form instance identity.</param>
        public TouchHtmlControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            // Set after base(formIdentity) for the same reason, so the touch type wins over
            // whatever the base assigned.
            this.ControlType = (int)DalsaTix.Core.Model.Enumerations.ControlType.TouchHtml;
        }

        #endregion

        #region ICoreModelConversion<CoreEntities.Forms.Controls.FormControl> Members

        /// <summary>
        /// Converts the object to its CoreModel equivalent.
        /// </summary>
        /// <returns>A core model equivalent if this object.</returns>
        public override CoreEntities.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // The core TouchHtmlControl is created here and then filled by the inherited overload,
            // which copies the HTML control fields into it.
            var result = new CoreEntities.Forms.Controls.MobileControls.TouchHtmlControl();
            this.ConvertToCoreModel(result);

            return result;
        }

        /// <summary>
        /// Populates this SdkObject &amp; its entity properties from the equivalent core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(CoreEntities.Forms.Controls.FormControl coreModelObject)
        {
            // This adds no fields of its own, so the base conversion restores everything.
            base.ConvertFromCoreModel(coreModelObject);
        }

        #endregion
    }
}
