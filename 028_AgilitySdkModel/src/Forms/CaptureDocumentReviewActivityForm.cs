namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.CaptureDocumentReviewActivityForm"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CaptureDocumentReviewActivityForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureDocumentReviewActivityForm : Form, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Form>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureDocumentReviewActivityForm"/> class with its form type, as the core form sets it.
        /// </summary>
        public CaptureDocumentReviewActivityForm()
        {
            this.FormType = Agility.Sdk.Model.FormType.CaptureDocumentReviewActivity;
        }

        /// <summary>
        /// Gets or sets the override table rows auto height.
        /// </summary>
        [DataMember(Name = "OverrideTableRowsAutoHeight", Order = 1, IsRequired = false)]
        public Int16 OverrideTableRowsAutoHeight { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Form ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.CaptureDocumentReviewActivityForm();
            this.ConvertToCoreModel(coreModelObject);
            coreModelObject.OverrideTableRowsAutoHeight = (DalsaTix.Core.Model.Enumerations.TableRowAutoHeightType)this.OverrideTableRowsAutoHeight;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Form coreForm)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreForm);
            base.ConvertFromCoreModel(coreForm);
            var coreModelObject = (DalsaTix.Core.Model.Forms.CaptureDocumentReviewActivityForm)coreForm;
            this.OverrideTableRowsAutoHeight = (Int16)coreModelObject.OverrideTableRowsAutoHeight;
        }
    }
}
