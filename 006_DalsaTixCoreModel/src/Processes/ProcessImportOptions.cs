using System.Runtime.Serialization;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// Options for Process import.
    /// </summary>
    [DataContract]
    public class ProcessImportOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessImportOptions"/> class.
        /// </summary>
        public ProcessImportOptions()
        {
            // All flags start false except ValidateSchema, and ImportOutput starts null.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessImportOptions"/> class.
        /// </summary>
        /// <param name="processImportOptions">ProcessImportOptions instance.</param>
        public ProcessImportOptions(ProcessImportOptions processImportOptions)
        {
            // A null source is allowed and gives the same defaults as the parameterless
            // constructor. Only the members assigned here and below carry over; every other flag
            // takes its default, so ValidateSchema is true again even if the source had it false.
            if (processImportOptions != null)
            {
                this.IncludeExportConnectorMappings = processImportOptions.IncludeExportConnectorMappings;
                this.OverwriteExistingRoles = processImportOptions.OverwriteExistingRoles;
            }

            // Initialize replaces every collection property and QuickWorkflowProcessIdentity with
            // a new instance. Anything that must survive from the source has to be assigned after
            // this call.
            this.Initialize();

            if (processImportOptions != null)
            {
                // Assigned after Initialize so the new instances created there do not replace the
                // source's values.
                this.ImportedBusinessRules = processImportOptions.ImportedBusinessRules;
                this.QuickWorkflowProcessIdentity = processImportOptions.QuickWorkflowProcessIdentity;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether ImportCategories.
        /// </summary>
        [DataMember]
        public bool ImportCategories { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether ImportResources.
        /// </summary>
        [DataMember]
        public bool ImportResources { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether ImportGroupsWithResourceMembers.
        /// </summary>
        [DataMember]
        public bool ImportGroupsWithResourceMembers { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether ImportEventProcessMaps.
        /// </summary>
        [DataMember]
        public bool ImportEventProcessMaps { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether OverwriteExistingWQDefinitions.
        /// </summary>
        [DataMember]
        public bool OverwriteExistingWQDefinitions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether OverwriteExistingChecklistData.
        /// </summary>
        [DataMember]
        public bool OverwriteExistingChecklistData { get; set; }

        /// <summary>
        /// Gets or sets a value indicating OverwriteExistingRoles.
        /// </summary>
        [DataMember]
        public bool OverwriteExistingRoles { get; set; }

        /// <summary>
        /// Gets or sets a value indicating OverwriteExistingBusinessRules.
        /// </summary>
        [DataMember]
        public bool OverwriteExistingBusinessRules { get; set; }

        /// <summary>
        /// Gets or sets a value indicating OverwriteExistingEntityDefinitions.
        /// </summary>
        [DataMember]
        public bool OverwriteExistingEntityDefinitions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating OverwriteExistingStaticDataLists.
        /// </summary>
        [DataMember]
        public bool OverwriteExistingStaticDataLists { get; set; }

        /// <summary>
        /// Gets or sets a value indicating SaveLibraryItemsAsOrdinary.
        /// </summary>
        [DataMember]
        public bool SaveLibraryItemsAsOrdinary { get; set; }

        /// <summary>
        /// Gets or sets a value indicating SaveAndRelease.
        /// </summary>
        [DataMember]
        public bool SaveAndRelease { get; set; }

        /// <summary>
        /// Gets or sets a value indicating OwnMaps.
        /// </summary>
        [DataMember]
        public bool OwnMaps { get; set; }

        /// <summary>
        /// Gets or sets the Import Output used while importing process.
        /// </summary>
        [DataMember]
        public ProcessImportOutput ImportOutput { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to ignore duplicate name check during import.
        /// </summary>
        [DataMember]
        public bool IgnoreDuplicateNameCheck { get; set; }

        /// <summary>
        /// Gets or sets a value indicating OverwriteExistingProfiles.
        /// </summary>
        [DataMember]
        public bool OverwriteExistingProfiles { get; set; }

        /// <summary>
        /// Gets or sets a value indicating Redraw.
        /// </summary>
        [DataMember]
        public bool Redraw { get; set; }

        /// <summary>
        /// Gets or sets ImportedMaps.
        /// </summary>
        [DataMember]
        public ProcessIdentityCollection ImportedMaps { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IgnoreBusinessRulesForForms.
        /// </summary>
        [DataMember]
        public bool IgnoreBusinessRulesForForms { get; set; }

        /// <summary>
        /// Gets or sets the Form Business Rules.
        /// </summary>
        [DataMember]
        public DalsaTix.Core.Model.BusinessRules.BusinessRuleCollection FormBusinessRules { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether ValidateSchema.
        /// </summary>
        [DataMember]
        public bool ValidateSchema { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether OverwritePageRenditions.
        /// </summary>
        [DataMember]
        public bool OverwritePageRenditions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether OverwriteReportingTags.
        /// </summary>
        [DataMember]
        public bool OverwriteReportingTags { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IncludeExportConnectorMappings.
        /// </summary>
        [DataMember]
        public bool IncludeExportConnectorMappings { get; set; }

        /// <summary>
        /// Gets or sets a list of id of request AssociatedBusinessRules.
        /// </summary>
        [DataMember]
        public ProcessIdentityCollection ImportedBusinessRules { get; set; }

        /// <summary>
        /// Gets or sets a list of Variables.
        /// </summary>
        [DataMember]
        public DalsaTix.Core.Model.Variables.VariableCollection ServerVariables { get; set; }

        /// <summary>
        /// Gets or sets a list of DataModels.
        /// </summary>
        [DataMember]
        public DataModelIdentityCollection ImportedDataModels { get; set; }

        /// <summary>
        /// Gets or sets ProcessRollbackLogData.
        /// </summary>
        [DataMember]
        public ProcessRollbackLogData ProcessRollbackLogData { get; set; }

        /// <summary>
        /// Gets or sets QuickWorkflowProcessIdentity.
        /// </summary>
        [DataMember]
        public ProcessIdentity QuickWorkflowProcessIdentity { get; set; }

        /// <summary>
        /// Initializes data members.
        /// </summary>
        private void Initialize()
        {
            // Collections start empty, not null, so import code can add to them directly.
            // ImportOutput is not created here and stays null until it is set.
            this.ImportedMaps = new ProcessIdentityCollection();
            this.ImportedBusinessRules = new ProcessIdentityCollection();
            this.FormBusinessRules = new DalsaTix.Core.Model.BusinessRules.BusinessRuleCollection();
            this.ServerVariables = new DalsaTix.Core.Model.Variables.VariableCollection();
            this.ImportedDataModels = new DataModelIdentityCollection();
            // The only option that defaults to true. Because OnDeserializing also calls
            // Initialize, a payload that omits ValidateSchema leaves schema validation on.
            this.ValidateSchema = true;
            this.ProcessRollbackLogData = new ProcessRollbackLogData();
            this.QuickWorkflowProcessIdentity = new ProcessIdentity();
        }

        /// <summary>
        /// This method will be called when this instance is deserialized.
        /// </summary>
        /// <param name="context">StreamingContext object.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer does not run constructors, so this gives deserialized options the
            // same defaults. Members present in the payload then overwrite them.
            this.Initialize();
        }
    }
}
