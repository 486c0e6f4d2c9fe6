namespace Agility.Sdk.Model.Forms
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;

    /// <summary>
    /// Provides the parameters to import a form.
    /// </summary>
    [KnownType(typeof(Agility.Sdk.Model.Forms.Events.FormImportOptions2))]
    [XmlInclude(typeof(Agility.Sdk.Model.Forms.Events.FormImportOptions2))]
    [KnownType(typeof(Agility.Sdk.Model.Forms.Events.FormImportOptions3))]
    [XmlInclude(typeof(Agility.Sdk.Model.Forms.Events.FormImportOptions3))]
    [DataContract(Name = "FormImportOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormImportOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormImportOptions>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FormImportOptions"/> class.
        /// </summary>
        public FormImportOptions()
        {
            // Process options start non-null, so ConvertToCoreModel sends them unless a caller
            // sets this property to null.
            this.ProcessImportOptions = new ProcessImportOptions();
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
                // Keeps contract elements this type does not declare, so they are written back out
                // on reserialization.
                this.extensionDataObjectvalue = value;
            }
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets a value indicating whether dependency header should be imported.
        /// </summary>
        /// <value><c>true</c> if importing new dependency header; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ImportHeader", Order = 1, IsRequired = false)]
        public bool ImportHeader { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether exported form’s navigation should be imported.
        /// </summary>
        /// <value><c>true</c> exporting form navigation; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ImportNavigation", Order = 2, IsRequired = false)]
        public bool ImportNavigation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether global variables should be imported.
        /// </summary>
        /// <value><c>true</c> if importing global variables; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ImportGlobalVariables", Order = 3, IsRequired = false)]
        public bool ImportGlobalVariables { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether web services should be imported.
        /// </summary>
        /// <value><c>true</c> if importing web services should; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ImportWebServices", Order = 4, IsRequired = false)]
        public bool ImportWebServices { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether business rules should be imported.
        /// </summary>
        /// <value><c>true</c> if importing business rules; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ImportBusinessRules", Order = 5, IsRequired = false)]
        public bool ImportBusinessRules { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether security tokens should be imported.
        /// </summary>
        /// <value><c>true</c> if importing security tokens; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ImportSecurityTokens", Order = 6, IsRequired = false)]
        public bool ImportSecurityTokens { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether security roles should be imported.
        /// </summary>
        /// <value><c>true</c> if importing security roles; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ImportSecurityRoles", Order = 7, IsRequired = false)]
        public bool ImportSecurityRoles { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether role members should be imported.
        /// </summary>
        /// <value><c>true</c> if importing role members; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ImportRoleMembers", Order = 8, IsRequired = false)]
        public bool ImportRoleMembers { get; set; }

        /// <summary>
        /// Gets or sets the Process Import Options.
        /// </summary>
        /// <value>process import options.</value>
        [DataMember(Name = "ProcessImportOptions", Order = 9, IsRequired = false)]
        public ProcessImportOptions ProcessImportOptions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether overwrite the existing global variables.
        /// </summary>
        /// <value><c>true</c> if overwriting existing global variables; otherwise, <c>false</c>.</value>
        [DataMember(Name = "OverwriteExistingGlobalVariables", Order = 10, IsRequired = false)]
        public bool OverwriteExistingGlobalVariables { get; set; }
        
        #endregion

        #region ICoreModelConvertible implementation
        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The created core model item.</returns>
        public virtual DalsaTix.Core.Model.Forms.FormImportOptions ConvertToCoreModel()
        {
            // This method is virtual so that the derived FormImportOptions2 and FormImportOptions3
            // types can add their own fields. The KnownType attributes let the serializer accept
            // those derived types wherever FormImportOptions is declared.
            DalsaTix.Core.Model.Forms.FormImportOptions coreModel = new DalsaTix.Core.Model.Forms.FormImportOptions();

            // Each flag is copied by name, in both directions. A flag left out of this method
            // reaches the server with the core default. A flag left out of ConvertFromCoreModel
            // keeps its current value on this side.
            coreModel.ImportBusinessRules = this.ImportBusinessRules;
            coreModel.ImportGlobalVariables = this.ImportGlobalVariables;
            coreModel.ImportHeader = this.ImportHeader;
            coreModel.ImportNavigation = this.ImportNavigation;
            coreModel.ImportRoleMembers = this.ImportRoleMembers;
            coreModel.ImportSecurityRoles = this.ImportSecurityRoles;
            coreModel.ImportSecurityTokens = this.ImportSecurityTokens;
            coreModel.ImportWebServices = this.ImportWebServices;
            
            // This flag is carried separately from ImportGlobalVariables, so both must be copied
            // for the two to stay consistent.
            coreModel.OverwriteExistingGlobalVariables = this.OverwriteExistingGlobalVariables;

            // When ProcessImportOptions is null, the core value stays as the core constructor set
            // it.
            if (this.ProcessImportOptions != null)
            {
                coreModel.ProcessImportOptions = this.ProcessImportOptions.ConvertToCoreModel();                
            }            

            return coreModel;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object used to initialize the current instance.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormImportOptions coreModelObject)
        {
            // Throws for a null argument before any field of this instance changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.ImportBusinessRules = coreModelObject.ImportBusinessRules;
            this.ImportGlobalVariables = coreModelObject.ImportGlobalVariables;
            this.ImportHeader = coreModelObject.ImportHeader;
            this.ImportNavigation = coreModelObject.ImportNavigation;
            this.ImportRoleMembers = coreModelObject.ImportRoleMembers;
            this.ImportSecurityRoles = coreModelObject.ImportSecurityRoles;
            this.ImportSecurityTokens = coreModelObject.ImportSecurityTokens;
            this.ImportWebServices = coreModelObject.ImportWebServices;
            // Copied alongside ImportGlobalVariables so the two stay paired on this side.
            this.OverwriteExistingGlobalVariables = coreModelObject.OverwriteExistingGlobalVariables;

            if (coreModelObject.ProcessImportOptions != null)
            {
                // A new instance replaces the constructor default. When the core options are null,
                // the current options are kept, not cleared.
                this.ProcessImportOptions = new ProcessImportOptions();
                this.ProcessImportOptions.ConvertFromCoreModel(coreModelObject.ProcessImportOptions);
            }
        }
        #endregion
    }
}
