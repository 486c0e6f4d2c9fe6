using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Forms.Controls;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Linq;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// Represents the HtmlControl element.
    /// </summary>
    [DataContract(Name = "HtmlControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class HtmlControl : FormControl, System.Runtime.Serialization.IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        #region Constructors
        /// <summary>
        /// Constructs a new instance of the HtmlControl class.
        /// </summary>
        public HtmlControl()
        {
            // Sets the same control type, 97, that the FormIdentity constructor passes to the
            // base; keep the two in step.
            ControlType = 97;
        }

        /// <summary>
        /// Constructs a new instance of the HtmlControl class.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        public HtmlControl(FormIdentity formIdentity)
            : base(formIdentity, (short)97)
        {
        }
        #endregion

        #region Data contract members


        /// <summary>
        /// The Html text
        /// </summary>
        [DataMember(Name = "HtmlText", Order = 1, IsRequired = false)]
        public MappedItem HtmlText { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Convert to core model.
        /// </summary>
        /// <returns></returns>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.HtmlControl coreModelObject = new
                DalsaTix.Core.Model.Forms.Controls.HtmlControl();

            // Overload resolution picks the protected overload below that takes a core
            // HtmlControl. It copies the base members first and then HtmlText.
            ConvertToCoreModel(coreModelObject);

            return coreModelObject;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            DalsaTix.Core.Model.Forms.Controls.HtmlControl htmlControlModel = coreModelObject as DalsaTix.Core.Model.Forms.Controls.HtmlControl;

            base.ConvertFromCoreModel(htmlControlModel);

            // No constructor creates HtmlText, so a new MappedItem is made here. A null core
            // HtmlText leaves the current value as it is, which may be null.
            if (htmlControlModel.HtmlText != null)
            {
                HtmlText = new MappedItem();
                HtmlText.ConvertFromCoreModel(htmlControlModel.HtmlText);
            }
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        protected void ConvertToCoreModel(DalsaTix.Core.Model.Forms.Controls.HtmlControl coreModelObject)
        {
            base.ConvertToCoreModel(coreModelObject);

            // A null HtmlText is written through as null, which clears the core member rather than
            // leaving it at its constructed value.
            coreModelObject.HtmlText = (HtmlText != null) ? HtmlText.ConvertToCoreModel() : null;
        }
        #endregion
    }
}
