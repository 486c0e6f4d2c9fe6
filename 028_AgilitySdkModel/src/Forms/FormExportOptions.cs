namespace Agility.Sdk.Model.Forms
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Security;
    using Agility.Common.Validation;

    /// <summary>
    /// Provides a way to code for exporting a form from a data source.
    /// </summary>
    [DataContract(Name = "FormExportOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormExportOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormExportOptions>
    {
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

        #region Public properties

        /// <summary>
        /// Gets or sets a value indicating whether to export the dependent header.
        /// </summary>
        /// <value><c>true</c> if dependent header is exported; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ExportHeader", Order = 1, IsRequired = false)]
        public bool ExportHeader { get; set; }        

        /// <summary>
        /// Gets or sets a value indicating whether to export navigation.
        /// </summary>
        /// <value><c>true</c> if exporting form navigation; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ExportNavigation", Order = 2, IsRequired = false)]
        public bool ExportNavigation { get; set; }        

        /// <summary>
        /// Gets or sets a value indicating whether to export global variables.
        /// </summary>
        /// <value><c>true</c> if exporting global variables; otherwise, <c>false</c>.</value>    
        [DataMember(Name = "ExportGlobalVariables", Order = 3, IsRequired = false)]
        public bool ExportGlobalVariables { get; set; }        

        /// <summary>
        /// Gets or sets a value indicating whether to export web services.
        /// </summary>
        /// <value><c>true</c> if exporting web services; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ExportWebServices", Order = 4, IsRequired = false)]
        public bool ExportWebServices { get; set; }        

        /// <summary>
        /// Gets or sets a value indicating whether to export business rules.
        /// </summary>
        /// <value><c>true</c> if exporting business rules; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ExportBusinessRules", Order = 5, IsRequired = false)]
        public bool ExportBusinessRules { get; set; }        

        /// <summary>
        /// Gets or sets a value indicating whether to export security tokens.
        /// </summary>
        /// <value><c>true</c> if exporting security tokens; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ExportSecurityTokens", Order = 6, IsRequired = false)]
        public bool ExportSecurityTokens { get; set; }        

        /// <summary>
        /// Gets or sets a value indicating whether to export security roles.
        /// </summary>
        /// <value><c>true</c> if exporting security roles; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ExportSecurityRoles", Order = 7, IsRequired = false)]
        public bool ExportSecurityRoles { get; set; }        

        /// <summary>
        /// Gets or sets a value indicating whether to export role members.
        /// </summary>
        /// <value><c>true</c> if exporting role members; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ExportRoleMembers", Order = 8, IsRequired = false)]
        public bool ExportRoleMembers { get; set; }        

        /// <summary>
        /// Gets or sets the process export options.
        /// </summary>
        /// <value>The process export options.</value>
        [DataMember(Name = "ProcessExportOptions", Order = 9, IsRequired = false)]
        public ProcessExportOptions ProcessExportOptions { get; set; }
        
        /// <summary>
        /// Gets or set the list of  protected items.
        /// </summary>
        /// <value>List of protected items.</value>
        [DataMember(Name = "ProtectedItems", Order = 10, IsRequired = false)]
        public ProtectedItemCollection ProtectedItems { get; set; }
        #endregion

        #region ICoreModelConvertible implementation
        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The created core model item.</returns>
        public DalsaTix.Core.Model.Forms.FormExportOptions ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.FormExportOptions coreModel = new DalsaTix.Core.Model.Forms.FormExportOptions();
            // Each flag is copied by name, in both directions. A flag added to this class reaches
            // the server only if it is added to both conversions.
            coreModel.ExportHeader = this.ExportHeader;
            coreModel.ExportNavigation = this.ExportNavigation;
            coreModel.ExportGlobalVariables = this.ExportGlobalVariables;
            coreModel.ExportWebServices = this.ExportWebServices;
            coreModel.ExportBusinessRules = this.ExportBusinessRules;
            coreModel.ExportSecurityTokens = this.ExportSecurityTokens;
            coreModel.ExportSecurityRoles = this.ExportSecurityRoles;
            coreModel.ExportRoleMembers = this.ExportRoleMembers; 
            // The core object always receives non-null process options. This default is replaced
            // by the converted value only when ProcessExportOptions is set.
            coreModel.ProcessExportOptions = new DalsaTix.Core.Model.Processes.ProcessExportOptions();

            if (this.ProcessExportOptions != null)
            {
                coreModel.ProcessExportOptions = this.ProcessExportOptions.ConvertToCoreModel();                
            }

            // Converting modifies this instance: a null ProtectedItems is replaced by an empty
            // collection and stays that way afterwards.
            if (this.ProtectedItems == null)
            {
                this.ProtectedItems = new ProtectedItemCollection();
            }
            
            DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Security.ProtectedItem> coreProtectedItems = this.ProtectedItems.ConvertToCoreModel();

            foreach (DalsaTix.Core.Model.Security.ProtectedItem item in coreProtectedItems)
            {
                // The core collection is created only when there is at least one item. For an
                // empty input, core ProtectedItems stays as the core constructor left it.
                if (coreModel.ProtectedItems == null)
                {
                    coreModel.ProtectedItems = new DalsaTix.Core.Model.Security.ProtectedItemCollection();
                }

                // Items are appended, so anything already in the core collection remains.
                coreModel.ProtectedItems.Add(item);
            }

            return coreModel;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object used to initialize the current instance.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormExportOptions coreModelObject)
        {
            // Throws for a null argument before any field of this instance changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ExportHeader = coreModelObject.ExportHeader;
            this.ExportNavigation = coreModelObject.ExportNavigation;
            this.ExportGlobalVariables = coreModelObject.ExportGlobalVariables;
            this.ExportWebServices = coreModelObject.ExportWebServices;
            this.ExportBusinessRules = coreModelObject.ExportBusinessRules;
            this.ExportSecurityTokens = coreModelObject.ExportSecurityTokens;
            this.ExportSecurityRoles = coreModelObject.ExportSecurityRoles;
            this.ExportRoleMembers = coreModelObject.ExportRoleMembers;
            // Always replaced with a new instance, so ProcessExportOptions is never null after
            // this call, even when the core value is null.
            this.ProcessExportOptions = new Agility.Sdk.Model.Processes.ProcessExportOptions();

            if (coreModelObject.ProcessExportOptions != null)
            {
                this.ProcessExportOptions.ConvertFromCoreModel(coreModelObject.ProcessExportOptions);
            }

            // Replaced before filling, so items from an earlier state do not carry over. It is
            // empty when the core list is null.
            this.ProtectedItems = new Sdk.Model.Security.ProtectedItemCollection();

            if (coreModelObject.ProtectedItems != null)
            {
                this.ProtectedItems.ConvertFromCoreModel(coreModelObject.ProtectedItems);
            }
        }
        #endregion
    }
}
