namespace Agility.Sdk.Model.Forms
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;    

    /// <summary>
    /// Represents an error that occurred during forms import. 
    /// </summary>
    [DataContract(Name = "FormImportError", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormImportError : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormImportError>
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FormImportError" /> class.
        /// </summary>
        public FormImportError()
        {
            // Form and Warnings start non-null because ConvertFromCoreModel converts into them
            // rather than creating them. DataContractSerializer does not run this constructor, so
            // a deserialized instance has them only when the message carries them.
            this.Form = new FormIdentity();
            // Starts empty rather than null, but ConvertFromCoreModel copies the core Error even
            // when it is null.
            this.Error = string.Empty;
            this.Warnings = new FormsImportWarningsInfoCollection();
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
        /// Gets or sets the Error from Import Form.
        /// </summary>       
        [DataMember(Name = "Error", Order = 1, IsRequired = false)]
        public string Error { get; set; }

        /// <summary>
        /// Gets or sets form.
        /// </summary>            
        [DataMember(Name = "Form", Order = 2, IsRequired = false)]
        public FormIdentity Form { get; set; }

        /// <summary>
        /// Gets or sets form warnings while importing the form.
        /// </summary>            
        [DataMember(Name = "Warnings", Order = 3, IsRequired = false)]
        public FormsImportWarningsInfoCollection Warnings { get; set; }

        /// <summary>
        /// Gets or sets Error Code while importing the form.
        /// </summary>            
        [DataMember(Name = "ErrorCode", Order = 4, IsRequired = false)]
        public int ErrorCode { get; set; }
        #endregion

        #region ICoreModelConvertible implementation
        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The created core model item.</returns>
        public DalsaTix.Core.Model.Forms.FormImportError ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.FormImportError coreModel = new DalsaTix.Core.Model.Forms.FormImportError();

            coreModel.Error = this.Error;
            // ErrorCode is passed through unchanged, with 0 as the default when none was set.
            coreModel.ErrorCode = this.ErrorCode;
            
            if (this.Form != null)
            {
                // When Form is null, the core Form stays as the core constructor set it.
                coreModel.Form = this.Form.ConvertToCoreModel();
            }

            if (this.Warnings != null)
            {
                // Items are added into the core object's own Warnings collection, so the core
                // FormImportError must create that collection.
                this.Warnings.ConvertCollectionToCoreModel(coreModel.Warnings);
            }

            return coreModel;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object used to initialize the current instance.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormImportError coreModelObject)
        {
            // Throws for a null argument before any field of this instance changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            this.Error = coreModelObject.Error;
            this.ErrorCode = coreModelObject.ErrorCode;
                        
            if (coreModelObject.Form != null)
            {
                // Converts into the existing Form instance instead of creating a new one. When the
                // core Form is null, the current identity is kept.
                this.Form.ConvertFromCoreModel(coreModelObject.Form);
            }

            if (coreModelObject.Warnings != null)
            {
                // Converts into the existing Warnings collection, which must not be null. When the
                // core warnings are null, the current ones are kept.
                this.Warnings.ConvertFromCoreModel(coreModelObject.Warnings);
            }
        }
        #endregion
    }
}
