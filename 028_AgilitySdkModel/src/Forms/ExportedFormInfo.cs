namespace Agility.Sdk.Model.Forms
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;
    using System.Runtime.Serialization;    

    /// <summary>
    /// Provides a ways to export the capture forms into XML file.
    /// </summary>
    [DataContract(Name = "ExportedFormInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportedFormInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.ExportedFormInfo>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportedFormInfo"/> class.
        /// </summary>
        public ExportedFormInfo()
        {
            // Both conversion methods use ExportedForms directly, so it is created here.
            // DataContractSerializer does not run this constructor, so a deserialized instance has
            // ExportedForms only when the message carries it. ExportedProcesses has no default and
            // stays null.
            this.ExportedForms = new ExportedFormCollection();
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
                this.extensionDataObjectvalue = value;
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the exported forms xml.
        /// </summary>
        /// <value>The export Xml.</value>
        [DataMember(Name = "Xml", Order = 1, IsRequired = false)]
        public string FormInfoXml { get; set; }

        /// <summary>
        /// Gets or sets the exported forms collection.
        /// </summary>
        /// <value>The Exported Forms collection.</value>
        [DataMember(Name = "ExportedForms", Order = 2, IsRequired = false)]
        public ExportedFormCollection ExportedForms { get; set; }

        /// <summary>
        /// Gets or sets the exported processes.
        /// </summary>
        /// <value>
        /// The exported processes.
        /// </value>
        [DataMember(Name = "ExportedProcesses", Order = 3, IsRequired = false)]
        public ExportedProcessCollection ExportedProcesses { get; set; }

        #endregion

        #region ICoreModelConvertible implementation
        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The created core model item.</returns>
        public virtual DalsaTix.Core.Model.Forms.ExportedFormInfo ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.ExportedFormInfo coreModel = new DalsaTix.Core.Model.Forms.ExportedFormInfo();
            coreModel.FormInfoXml = this.FormInfoXml;
            // Items are added into the collection the new core object already holds, rather than
            // assigning a new collection.
            if (this.ExportedForms != null)
            {
                this.ExportedForms.ConvertCollectionToCoreModel(coreModel.ExportedForms);
            }

            // When ExportedProcesses is null, the core value is left as the core constructor set
            // it.
            if (this.ExportedProcesses != null)
            {
                coreModel.ExportedProcesses = new DalsaTix.Core.Model.Processes.ExportedProcessCollection();
                this.ExportedProcesses.ConvertCollectionToCoreModel(coreModel.ExportedProcesses);
            }

            coreModel.FormInfoXml = this.FormInfoXml;
            return coreModel;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object used to initialize the current instance.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.ExportedFormInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Converts into the existing ExportedForms instance, which must not be null.
            this.ExportedForms.ConvertFromCoreModel(coreModelObject.ExportedForms);

            if (coreModelObject.ExportedProcesses != null)
            {
                // A new collection replaces any current one. When the core processes are null, the
                // current value is kept, not cleared.
                this.ExportedProcesses = new Model.Processes.ExportedProcessCollection();
                this.ExportedProcesses.ConvertFromCoreModel(coreModelObject.ExportedProcesses);
            }

            this.FormInfoXml = coreModelObject.FormInfoXml;            
        }
        #endregion
    }
}
