namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.DocumentReviewActivityMultiviewForm"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DocumentReviewActivityMultiviewForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentReviewActivityMultiviewForm : CaptureDocumentReviewActivityForm, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Form>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentReviewActivityMultiviewForm"/> class with its form type, as the core form sets it.
        /// </summary>
        public DocumentReviewActivityMultiviewForm()
        {
            this.FormType = Agility.Sdk.Model.FormType.DocumentReviewActivityMultiviewForm;
        }

        /// <summary>
        /// Gets or sets the is horizontal navigation.
        /// </summary>
        [DataMember(Name = "IsHorizontalNavigation", Order = 1, IsRequired = false)]
        public bool IsHorizontalNavigation { get; set; }

        /// <summary>
        /// Gets or sets the navigation position.
        /// </summary>
        [DataMember(Name = "NavigationPosition", Order = 2, IsRequired = false)]
        public short NavigationPosition { get; set; }

        /// <summary>
        /// Gets or sets the navigation menu text.
        /// </summary>
        [DataMember(Name = "NavigationMenuText", Order = 3, IsRequired = false)]
        public string NavigationMenuText { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Form ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.DocumentReviewActivityMultiviewForm();
            this.ConvertToCoreModel(coreModelObject);
            coreModelObject.OverrideTableRowsAutoHeight = (DalsaTix.Core.Model.Enumerations.TableRowAutoHeightType)this.OverrideTableRowsAutoHeight;
            coreModelObject.IsHorizontalNavigation = this.IsHorizontalNavigation;
            coreModelObject.NavigationPosition = this.NavigationPosition;
            coreModelObject.NavigationMenuText = this.NavigationMenuText;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Form coreForm)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreForm);
            base.ConvertFromCoreModel(coreForm);
            var coreModelObject = (DalsaTix.Core.Model.Forms.DocumentReviewActivityMultiviewForm)coreForm;
            this.IsHorizontalNavigation = coreModelObject.IsHorizontalNavigation;
            this.NavigationPosition = coreModelObject.NavigationPosition;
            this.NavigationMenuText = coreModelObject.NavigationMenuText;
        }
    }
}
