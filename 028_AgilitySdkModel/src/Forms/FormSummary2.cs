namespace Agility.Sdk.Model.Forms
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Common;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Resources;

    /// <summary>
    /// Represents a lightweight implementation of a form object.
    /// </summary>
    [DataContract(Name = "FormSummary2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormSummary2 : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormSummary2>
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FormSummary2"/> class.
        /// </summary>
        public FormSummary2()
        {
            // FormIdentity and Category start non-null because ConvertFromCoreModel converts into
            // them. LockedBy has no default and stays null unless a lock is reported.
            this.FormIdentity = new FormIdentity();
            this.Category = new CategoryIdentity();
        }
        #endregion

        #region PropertyChanged Event Handling

        /// <summary>
        /// Event handling for the case where property of this object changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate {};

        #endregion

        #region IExtensibleDataObject implementation

        /// <summary>
        /// private data member of extension data objects.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }
            set
            {
                // Keeps contract elements this type does not declare, so they are written back out
                // on reserialization.
                this.extensionDataObjectvalue = value;
            }
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets the form identity.
        /// </summary>
        [DataMember(Name = "FormIdentity", Order = 1, IsRequired = false)]
        public FormIdentity FormIdentity { get; set; }

        /// <summary>
        /// Gets or sets the object that locked the form.
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 2, IsRequired = false)]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Gets or sets the categories to which the form belongs.
        /// </summary>
        [DataMember(Name = "Category", Order = 3, IsRequired = false)]
        public CategoryIdentity Category { get; set; }

        #endregion

        #region ICoreModelConvertible implementation
        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The created core model item.</returns>
        public DalsaTix.Core.Model.Forms.FormSummary2 ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.FormSummary2 coreModel = new DalsaTix.Core.Model.Forms.FormSummary2();

            // Each nested identity is converted only when it is set. A null leaves the matching
            // core property as the core constructor set it.
            if (this.FormIdentity != null)
            {
                coreModel.FormIdentity = this.FormIdentity.ConvertToCoreModel();
            }

            if (this.LockedBy != null)
            {
                coreModel.LockedBy = this.LockedBy.ConvertToCoreModel();
            }

            if (this.Category != null)
            {
                coreModel.Category = this.Category.ConvertToCoreModel();
            }

            return coreModel;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object used to initialize the current instance.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormSummary2 coreModelObject)
        {
            // Throws for a null argument before any field of this instance changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.LockedBy != null)
            {
                // LockedBy gets a new instance. When the core LockedBy is null, the current value
                // is kept, so a lock reported earlier is not cleared.
                this.LockedBy = new ResourceIdentity();
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }

            if (coreModelObject.FormIdentity != null)
            {
                // Converts into the existing FormIdentity, which must not be null. When the core
                // identity is null, the current one is kept.
                this.FormIdentity.ConvertFromCoreModel(coreModelObject.FormIdentity);
            }

            if (coreModelObject.Category != null)
            {
                // Converts into the existing Category, which must not be null. When the core
                // category is null, the current one is kept.
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
        }
        #endregion
    }
}
