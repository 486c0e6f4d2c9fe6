namespace Agility.Sdk.Model.Forms
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Provides a way to exports a form from the data source.
    /// </summary>
    [DataContract(Name = "ExportedForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportedForm : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.ExportedForm>
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportedForm"/> class.
        /// </summary>
        public ExportedForm()
        {
            
        }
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
                // Holds elements the serializer read but this contract does not declare, so they
                // are written back out when the object is serialized again.
                this.extensionDataObjectvalue = value;
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the XML.
        /// </summary>
        /// <value>The Exported XML.</value>
        [DataMember(Name = "Xml", Order = 1, IsRequired = false)]
        public string Xml { get; set; }

        #endregion

        #region ICoreModelConvertible implementation
        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>
        /// The created core model item.
        /// </returns>
        public DalsaTix.Core.Model.Forms.ExportedForm ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.ExportedForm coreModel = new DalsaTix.Core.Model.Forms.ExportedForm();
            // Xml is passed through unchanged, and null stays null. No parsing or validation
            // happens here.
            coreModel.Xml = this.Xml;
            return coreModel;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object used to initialize the current instance.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.ExportedForm coreModelObject)
        {
            // Throws for a null argument before Xml is read, so this instance is left unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            // Overwrites the current Xml even when the core value is null.
            this.Xml = coreModelObject.Xml;
        }
        #endregion
    }
}
