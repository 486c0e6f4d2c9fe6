namespace Agility.Sdk.Model.Forms.BuildForms
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents <see cref="BuildForms"/>
    /// </summary>
    [DataContract(Name = "BuildFormInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BuildFormInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.BuildForms.BuildFormInfo>
    {
        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the type of the form.
        /// </summary>
        /// <value>
        /// The type of the form.
        /// </value>
        [DataMember(Name = "FormType", IsRequired = false, Order = 0)]
        public short FormType { get; set; }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        [DataMember(Name = "BuildFormData", IsRequired = false, Order = 1)]
        public BuildFormData BuildFormData { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>
        /// Instance of BuildForms.
        /// </returns>
        public DalsaTix.Core.Model.Forms.BuildForms.BuildFormInfo ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.BuildForms.BuildFormInfo buildFormInfo = new DalsaTix.Core.Model.Forms.BuildForms.BuildFormInfo();
            // The enum cast does no range check. A number with no matching FormType member passes
            // through unchanged as an unnamed value.
            buildFormInfo.FormType = (FormType)this.FormType;
            // Without form data, the core object keeps whatever BuildFormData its constructor
            // leaves.
            if (this.BuildFormData != null)
            {
                // Dispatches to the override of the runtime subtype, so each subtype produces its
                // own core type.
                buildFormInfo.BuildFormData = this.BuildFormData.ConvertToCoreModel();
            }

            return buildFormInfo;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.BuildForms.BuildFormInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The short keeps the numeric value of the enum member.
            this.FormType = (short)coreModelObject.FormType;
            // Null core form data leaves BuildFormData on this instance as it was.
            if (coreModelObject.BuildFormData != null)
            {
                this.GetBuildFormData(coreModelObject);
            }
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Build Data will be created depending on FormType provided.
        /// </summary>
        /// <param name="coreModelObject">Core data like <see cref="DalsaTix.Core.Model.Forms.BuildForms.BuildFormInfo"/></param>
        private void GetBuildFormData(DalsaTix.Core.Model.Forms.BuildForms.BuildFormInfo coreModelObject)
        {
            // This is the default for form types with no case below. Such types are read back with
            // only the base fields.
            this.BuildFormData = new BuildFormData();

            // The checks test disjoint values, so at most one branch replaces the default. The
            // subtype chosen for a form type must match the core subtype the server sends for it,
            // because each subtype conversion casts the core object to its own type.
            if (coreModelObject.FormType == DalsaTix.Core.Model.Enumerations.FormType.Acquisition || coreModelObject.FormType == DalsaTix.Core.Model.Enumerations.FormType.Query)
            {
                this.BuildFormData = new BuildTakeActivityFormData();
            }

            if (coreModelObject.FormType == DalsaTix.Core.Model.Enumerations.FormType.Multiview)
            {
                this.BuildFormData = new BuildMultiviewFormData();
            }

            if (coreModelObject.FormType == DalsaTix.Core.Model.Enumerations.FormType.Validation || coreModelObject.FormType == DalsaTix.Core.Model.Enumerations.FormType.Indexing)
            {
                this.BuildFormData = new BuildValidationFormData();
            }

            if (coreModelObject.FormType == DalsaTix.Core.Model.Enumerations.FormType.DocumentVerification || coreModelObject.FormType == DalsaTix.Core.Model.Enumerations.FormType.DataVerification)
            {
                this.BuildFormData = new BuildVerificationFormData();
            }

            if (coreModelObject.FormType == DalsaTix.Core.Model.Enumerations.FormType.DocumentReview || coreModelObject.FormType == DalsaTix.Core.Model.Enumerations.FormType.DataReview)
            {
                this.BuildFormData = new BuildDocReviewFormData();
            }

            if (coreModelObject.FormType == DalsaTix.Core.Model.Enumerations.FormType.CaptureFormsDesigner || coreModelObject.FormType == DalsaTix.Core.Model.Enumerations.FormType.MobileCaptureDesigner)
            {
                this.BuildFormData = new BuildScanActivityFormData();
            }

            // This runs after the type is chosen, so the subtype's override reads its own fields.
            this.BuildFormData.ConvertFromCoreModel(coreModelObject.BuildFormData);
        }
    }
}
