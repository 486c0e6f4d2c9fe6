namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessImportOptions"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProcessImportOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessImportOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessImportOptions>
    {
        /// <summary>
        /// Gets or sets the import categories.
        /// </summary>
        [DataMember(Name = "ImportCategories", Order = 1, IsRequired = false)]
        public bool ImportCategories { get; set; }

        /// <summary>
        /// Gets or sets the import resources.
        /// </summary>
        [DataMember(Name = "ImportResources", Order = 2, IsRequired = false)]
        public bool ImportResources { get; set; }

        /// <summary>
        /// Gets or sets the import groups with resource members.
        /// </summary>
        [DataMember(Name = "ImportGroupsWithResourceMembers", Order = 3, IsRequired = false)]
        public bool ImportGroupsWithResourceMembers { get; set; }

        /// <summary>
        /// Gets or sets the import event process maps.
        /// </summary>
        [DataMember(Name = "ImportEventProcessMaps", Order = 4, IsRequired = false)]
        public bool ImportEventProcessMaps { get; set; }

        /// <summary>
        /// Gets or sets the overwrite existing WQdefinitions.
        /// </summary>
        [DataMember(Name = "OverwriteExistingWQDefinitions", Order = 5, IsRequired = false)]
        public bool OverwriteExistingWQDefinitions { get; set; }

        /// <summary>
        /// Gets or sets the overwrite existing checklist data.
        /// </summary>
        [DataMember(Name = "OverwriteExistingChecklistData", Order = 6, IsRequired = false)]
        public bool OverwriteExistingChecklistData { get; set; }

        /// <summary>
        /// Gets or sets the overwrite existing roles.
        /// </summary>
        [DataMember(Name = "OverwriteExistingRoles", Order = 7, IsRequired = false)]
        public bool OverwriteExistingRoles { get; set; }

        /// <summary>
        /// Gets or sets the overwrite existing business rules.
        /// </summary>
        [DataMember(Name = "OverwriteExistingBusinessRules", Order = 8, IsRequired = false)]
        public bool OverwriteExistingBusinessRules { get; set; }

        /// <summary>
        /// Gets or sets the overwrite existing entity definitions.
        /// </summary>
        [DataMember(Name = "OverwriteExistingEntityDefinitions", Order = 9, IsRequired = false)]
        public bool OverwriteExistingEntityDefinitions { get; set; }

        /// <summary>
        /// Gets or sets the overwrite existing static data lists.
        /// </summary>
        [DataMember(Name = "OverwriteExistingStaticDataLists", Order = 10, IsRequired = false)]
        public bool OverwriteExistingStaticDataLists { get; set; }

        /// <summary>
        /// Gets or sets the save library items as ordinary.
        /// </summary>
        [DataMember(Name = "SaveLibraryItemsAsOrdinary", Order = 11, IsRequired = false)]
        public bool SaveLibraryItemsAsOrdinary { get; set; }

        /// <summary>
        /// Gets or sets the save and release.
        /// </summary>
        [DataMember(Name = "SaveAndRelease", Order = 12, IsRequired = false)]
        public bool SaveAndRelease { get; set; }

        /// <summary>
        /// Gets or sets the own maps.
        /// </summary>
        [DataMember(Name = "OwnMaps", Order = 13, IsRequired = false)]
        public bool OwnMaps { get; set; }

        /// <summary>
        /// Gets or sets the ignore duplicate name check.
        /// </summary>
        [DataMember(Name = "IgnoreDuplicateNameCheck", Order = 14, IsRequired = false)]
        public bool IgnoreDuplicateNameCheck { get; set; }

        /// <summary>
        /// Gets or sets the overwrite existing profiles.
        /// </summary>
        [DataMember(Name = "OverwriteExistingProfiles", Order = 15, IsRequired = false)]
        public bool OverwriteExistingProfiles { get; set; }

        /// <summary>
        /// Gets or sets the redraw.
        /// </summary>
        [DataMember(Name = "Redraw", Order = 16, IsRequired = false)]
        public bool Redraw { get; set; }

        /// <summary>
        /// Gets or sets the imported maps.
        /// </summary>
        [DataMember(Name = "ImportedMaps", Order = 17, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentityCollection ImportedMaps { get; set; }

        /// <summary>
        /// Gets or sets the ignore business rules for forms.
        /// </summary>
        [DataMember(Name = "IgnoreBusinessRulesForForms", Order = 18, IsRequired = false)]
        public bool IgnoreBusinessRulesForForms { get; set; }

        /// <summary>
        /// Gets or sets the form business rules.
        /// </summary>
        [DataMember(Name = "FormBusinessRules", Order = 19, IsRequired = false)]
        public Agility.Sdk.Model.BusinessRules.BusinessRuleCollection FormBusinessRules { get; set; }

        /// <summary>
        /// Gets or sets the validate schema.
        /// </summary>
        [DataMember(Name = "ValidateSchema", Order = 20, IsRequired = false)]
        public bool ValidateSchema { get; set; }

        /// <summary>
        /// Gets or sets the overwrite page renditions.
        /// </summary>
        [DataMember(Name = "OverwritePageRenditions", Order = 21, IsRequired = false)]
        public bool OverwritePageRenditions { get; set; }

        /// <summary>
        /// Gets or sets the overwrite reporting tags.
        /// </summary>
        [DataMember(Name = "OverwriteReportingTags", Order = 22, IsRequired = false)]
        public bool OverwriteReportingTags { get; set; }

        /// <summary>
        /// Gets or sets the include export connector mappings.
        /// </summary>
        [DataMember(Name = "IncludeExportConnectorMappings", Order = 23, IsRequired = false)]
        public bool IncludeExportConnectorMappings { get; set; }

        /// <summary>
        /// Gets or sets the imported business rules.
        /// </summary>
        [DataMember(Name = "ImportedBusinessRules", Order = 24, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentityCollection ImportedBusinessRules { get; set; }

        /// <summary>
        /// Gets or sets the server variables.
        /// </summary>
        [DataMember(Name = "ServerVariables", Order = 25, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableCollection ServerVariables { get; set; }

        /// <summary>
        /// Gets or sets the imported data models.
        /// </summary>
        [DataMember(Name = "ImportedDataModels", Order = 26, IsRequired = false)]
        public Agility.Sdk.Model.Server.DataModelIdentityCollection ImportedDataModels { get; set; }

        /// <summary>
        /// Gets or sets the process rollback log data.
        /// </summary>
        [DataMember(Name = "ProcessRollbackLogData", Order = 27, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessRollbackLogData ProcessRollbackLogData { get; set; }

        /// <summary>
        /// Gets or sets the quick workflow process identity.
        /// </summary>
        [DataMember(Name = "QuickWorkflowProcessIdentity", Order = 28, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity QuickWorkflowProcessIdentity { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessImportOptions ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessImportOptions();
            coreModelObject.ImportCategories = this.ImportCategories;
            coreModelObject.ImportResources = this.ImportResources;
            coreModelObject.ImportGroupsWithResourceMembers = this.ImportGroupsWithResourceMembers;
            coreModelObject.ImportEventProcessMaps = this.ImportEventProcessMaps;
            coreModelObject.OverwriteExistingWQDefinitions = this.OverwriteExistingWQDefinitions;
            coreModelObject.OverwriteExistingChecklistData = this.OverwriteExistingChecklistData;
            coreModelObject.OverwriteExistingRoles = this.OverwriteExistingRoles;
            coreModelObject.OverwriteExistingBusinessRules = this.OverwriteExistingBusinessRules;
            coreModelObject.OverwriteExistingEntityDefinitions = this.OverwriteExistingEntityDefinitions;
            coreModelObject.OverwriteExistingStaticDataLists = this.OverwriteExistingStaticDataLists;
            coreModelObject.SaveLibraryItemsAsOrdinary = this.SaveLibraryItemsAsOrdinary;
            coreModelObject.SaveAndRelease = this.SaveAndRelease;
            coreModelObject.OwnMaps = this.OwnMaps;
            coreModelObject.IgnoreDuplicateNameCheck = this.IgnoreDuplicateNameCheck;
            coreModelObject.OverwriteExistingProfiles = this.OverwriteExistingProfiles;
            coreModelObject.Redraw = this.Redraw;
            if (this.ImportedMaps != null)
            {
                coreModelObject.ImportedMaps = new DalsaTix.Core.Model.Processes.ProcessIdentityCollection();
                this.ImportedMaps.ConvertCollectionToCoreModel(coreModelObject.ImportedMaps);
            }
            coreModelObject.IgnoreBusinessRulesForForms = this.IgnoreBusinessRulesForForms;
            if (this.FormBusinessRules != null)
            {
                coreModelObject.FormBusinessRules = new DalsaTix.Core.Model.BusinessRules.BusinessRuleCollection();
                this.FormBusinessRules.ConvertCollectionToCoreModel(coreModelObject.FormBusinessRules);
            }
            coreModelObject.ValidateSchema = this.ValidateSchema;
            coreModelObject.OverwritePageRenditions = this.OverwritePageRenditions;
            coreModelObject.OverwriteReportingTags = this.OverwriteReportingTags;
            coreModelObject.IncludeExportConnectorMappings = this.IncludeExportConnectorMappings;
            if (this.ImportedBusinessRules != null)
            {
                coreModelObject.ImportedBusinessRules = new DalsaTix.Core.Model.Processes.ProcessIdentityCollection();
                this.ImportedBusinessRules.ConvertCollectionToCoreModel(coreModelObject.ImportedBusinessRules);
            }
            if (this.ServerVariables != null)
            {
                coreModelObject.ServerVariables = new DalsaTix.Core.Model.Variables.VariableCollection();
                this.ServerVariables.ConvertCollectionToCoreModel(coreModelObject.ServerVariables);
            }
            if (this.ImportedDataModels != null)
            {
                coreModelObject.ImportedDataModels = new DalsaTix.Core.Model.Server.DataModelIdentityCollection();
                this.ImportedDataModels.ConvertCollectionToCoreModel(coreModelObject.ImportedDataModels);
            }
            if (this.ProcessRollbackLogData != null)
            {
                coreModelObject.ProcessRollbackLogData = this.ProcessRollbackLogData.ConvertToCoreModel();
            }
            if (this.QuickWorkflowProcessIdentity != null)
            {
                coreModelObject.QuickWorkflowProcessIdentity = this.QuickWorkflowProcessIdentity.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessImportOptions coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ImportCategories = coreModelObject.ImportCategories;
            this.ImportResources = coreModelObject.ImportResources;
            this.ImportGroupsWithResourceMembers = coreModelObject.ImportGroupsWithResourceMembers;
            this.ImportEventProcessMaps = coreModelObject.ImportEventProcessMaps;
            this.OverwriteExistingWQDefinitions = coreModelObject.OverwriteExistingWQDefinitions;
            this.OverwriteExistingChecklistData = coreModelObject.OverwriteExistingChecklistData;
            this.OverwriteExistingRoles = coreModelObject.OverwriteExistingRoles;
            this.OverwriteExistingBusinessRules = coreModelObject.OverwriteExistingBusinessRules;
            this.OverwriteExistingEntityDefinitions = coreModelObject.OverwriteExistingEntityDefinitions;
            this.OverwriteExistingStaticDataLists = coreModelObject.OverwriteExistingStaticDataLists;
            this.SaveLibraryItemsAsOrdinary = coreModelObject.SaveLibraryItemsAsOrdinary;
            this.SaveAndRelease = coreModelObject.SaveAndRelease;
            this.OwnMaps = coreModelObject.OwnMaps;
            this.IgnoreDuplicateNameCheck = coreModelObject.IgnoreDuplicateNameCheck;
            this.OverwriteExistingProfiles = coreModelObject.OverwriteExistingProfiles;
            this.Redraw = coreModelObject.Redraw;
            if (coreModelObject.ImportedMaps != null)
            {
                this.ImportedMaps = new Agility.Sdk.Model.Processes.ProcessIdentityCollection();
                this.ImportedMaps.ConvertFromCoreModel(coreModelObject.ImportedMaps);
            }
            this.IgnoreBusinessRulesForForms = coreModelObject.IgnoreBusinessRulesForForms;
            if (coreModelObject.FormBusinessRules != null)
            {
                this.FormBusinessRules = new Agility.Sdk.Model.BusinessRules.BusinessRuleCollection();
                this.FormBusinessRules.ConvertFromCoreModel(coreModelObject.FormBusinessRules);
            }
            this.ValidateSchema = coreModelObject.ValidateSchema;
            this.OverwritePageRenditions = coreModelObject.OverwritePageRenditions;
            this.OverwriteReportingTags = coreModelObject.OverwriteReportingTags;
            this.IncludeExportConnectorMappings = coreModelObject.IncludeExportConnectorMappings;
            if (coreModelObject.ImportedBusinessRules != null)
            {
                this.ImportedBusinessRules = new Agility.Sdk.Model.Processes.ProcessIdentityCollection();
                this.ImportedBusinessRules.ConvertFromCoreModel(coreModelObject.ImportedBusinessRules);
            }
            if (coreModelObject.ServerVariables != null)
            {
                this.ServerVariables = new Agility.Sdk.Model.Variables.VariableCollection();
                this.ServerVariables.ConvertFromCoreModel(coreModelObject.ServerVariables);
            }
            if (coreModelObject.ImportedDataModels != null)
            {
                this.ImportedDataModels = new Agility.Sdk.Model.Server.DataModelIdentityCollection();
                this.ImportedDataModels.ConvertFromCoreModel(coreModelObject.ImportedDataModels);
            }
            if (coreModelObject.ProcessRollbackLogData != null)
            {
                this.ProcessRollbackLogData = new Agility.Sdk.Model.Processes.ProcessRollbackLogData();
                this.ProcessRollbackLogData.ConvertFromCoreModel(coreModelObject.ProcessRollbackLogData);
            }
            if (coreModelObject.QuickWorkflowProcessIdentity != null)
            {
                this.QuickWorkflowProcessIdentity = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.QuickWorkflowProcessIdentity.ConvertFromCoreModel(coreModelObject.QuickWorkflowProcessIdentity);
            }
        }
    }
}
