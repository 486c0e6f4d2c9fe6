namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.FormFilePaths"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FormFilePaths", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormFilePaths : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormFilePaths>
    {
        /// <summary>
        /// Gets or sets the form JS.
        /// </summary>
        [DataMember(Name = "FormJS", Order = 1, IsRequired = false)]
        public string FormJS { get; set; }

        /// <summary>
        /// Gets or sets the form main JS.
        /// </summary>
        [DataMember(Name = "FormMainJS", Order = 2, IsRequired = false)]
        public string FormMainJS { get; set; }

        /// <summary>
        /// Gets or sets the header form.
        /// </summary>
        [DataMember(Name = "HeaderForm", Order = 3, IsRequired = false)]
        public string HeaderForm { get; set; }

        /// <summary>
        /// Gets or sets the horizontal navigation.
        /// </summary>
        [DataMember(Name = "HorizontalNavigation", Order = 4, IsRequired = false)]
        public string HorizontalNavigation { get; set; }

        /// <summary>
        /// Gets or sets the vertical navigation.
        /// </summary>
        [DataMember(Name = "VerticalNavigation", Order = 5, IsRequired = false)]
        public string VerticalNavigation { get; set; }

        /// <summary>
        /// Gets or sets the tool bars enabled.
        /// </summary>
        [DataMember(Name = "ToolBarsEnabled", Order = 6, IsRequired = false)]
        public bool ToolBarsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the form name.
        /// </summary>
        [DataMember(Name = "FormName", Order = 7, IsRequired = false)]
        public string FormName { get; set; }

        /// <summary>
        /// Gets or sets the capture control layout.
        /// </summary>
        [DataMember(Name = "CaptureControlLayout", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Capture.CaptureControlLayout CaptureControlLayout { get; set; }

        /// <summary>
        /// Gets or sets the locked layout.
        /// </summary>
        [DataMember(Name = "LockedLayout", Order = 9, IsRequired = false)]
        public bool LockedLayout { get; set; }

        /// <summary>
        /// Gets or sets whether the form files are the touch version.
        /// </summary>
        [DataMember(Name = "IsTouch", Order = 10, IsRequired = false)]
        public bool IsTouch { get; set; }

        /// <summary>
        /// Gets or sets whether the form is a multiview form.
        /// </summary>
        [DataMember(Name = "IsMultiview", Order = 11, IsRequired = false)]
        public bool IsMultiview { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.FormFilePaths ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.FormFilePaths();
            coreModelObject.FormJS = this.FormJS;
            coreModelObject.FormMainJS = this.FormMainJS;
            coreModelObject.HeaderForm = this.HeaderForm;
            coreModelObject.HorizontalNavigation = this.HorizontalNavigation;
            coreModelObject.VerticalNavigation = this.VerticalNavigation;
            coreModelObject.ToolBarsEnabled = this.ToolBarsEnabled;
            coreModelObject.FormName = this.FormName;
            if (this.CaptureControlLayout != null)
            {
                coreModelObject.CaptureControlLayout = this.CaptureControlLayout.ConvertToCoreModel();
            }
            coreModelObject.LockedLayout = this.LockedLayout;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormFilePaths coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.FormJS = coreModelObject.FormJS;
            this.FormMainJS = coreModelObject.FormMainJS;
            this.HeaderForm = coreModelObject.HeaderForm;
            this.HorizontalNavigation = coreModelObject.HorizontalNavigation;
            this.VerticalNavigation = coreModelObject.VerticalNavigation;
            this.ToolBarsEnabled = coreModelObject.ToolBarsEnabled;
            this.FormName = coreModelObject.FormName;
            if (coreModelObject.CaptureControlLayout != null)
            {
                this.CaptureControlLayout = new Agility.Sdk.Model.Capture.CaptureControlLayout();
                this.CaptureControlLayout.ConvertFromCoreModel(coreModelObject.CaptureControlLayout);
            }
            this.LockedLayout = coreModelObject.LockedLayout;
        }
    }
}
