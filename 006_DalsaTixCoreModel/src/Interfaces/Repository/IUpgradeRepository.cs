using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.LinkedServers;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    ///  This interface defines the functions for Upgrading Core
    /// </summary>
    public interface IUpgradeRepository
    {
        #region upgrade_web_services

        /// <summary>
        /// This will update web services during automatic upgrade.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "its ok")]
        void UpdateWebServicesForUpgrade(WebServiceCollection webServices);

        /// <summary>
        /// This will retrieve web services during automatic upgrade.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "its ok")]
        WebServiceCollection GetWebServicesForUpgrade();
        #endregion

        #region upgrade_import_connections
        /// <summary>
        /// This will update import connections during automatic upgrade.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "its ok")]
        void UpdateImportConnectionsForUpgrade(ImportConnectionCollection importConnections);

        /// <summary>
        /// This will retrieve import connections during automatic upgrade.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "its ok")]
        ImportConnectionCollection GetImportConnectionsForUpgrade();
        #endregion

        #region upgrade_connectors
        /// <summary>
        /// This will update export connector mappings during automatic upgrade.
        /// </summary>
        void UpdateExportConnectorsForUpgrade(ExportConnectorMappingForUpgradeCollection exportConnectorMappings);

        /// <summary>
        /// This will retrieve export connector mappings during automatic upgrade.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "It is Ok")]
        ExportConnectorMappingForUpgradeCollection GetExportConnectorMappingsForUpgrade();
        #endregion

        #region upgrade_integrations
        /// <summary>
        /// This will retrieve linked servers during automatic upgrade.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this is fine")]
        LinkedServerCollection GetLinkedServersForUpgrade();

        /// <summary>
        /// This will update linked servers during automatic upgrade.
        /// </summary>
        void UpdateLinkedServersForUpgrade(LinkedServerCollection linkedServers);
        #endregion

        #region upgrade_server_and_options_variables
        /// <summary>
        /// This will update server variables settings during automatic upgrade.
        /// </summary>
        void UpdateServerVariablesForUpgrade(VariableValueCollection updatedVariables);
        #endregion

        #region other tenant objects
        /// <summary>
        /// This will update tenants during automatic upgrade.
        /// </summary>
        void UpdateTenantsForUpgrade(TenantResourceCollection resources);

        /// <summary>
        /// This will update storage accounts during automatic upgrade.
        /// </summary>
        void UpdateStorageAccountsForUpgrade(StorageAccountCollection storageAccountCollection);

        /// <summary>
        /// This will retrieve storage accounts during automatic upgrade.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = " This is Ok")]
        StorageAccountCollection GetStorageAccountsForUpgrade();

        /// <summary>
        /// This will update tenant db servers during automatic upgrade.
        /// </summary>
        void UpdateTenantDBServersForUpgrade(TenantDBServerCollection tenantDBServerCollection);

        /// <summary>
        /// This will retrieve tenant db servers during automatic upgrade.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = " This is Ok")]
        TenantDBServerCollection GetDBServersForUpgrade();
        #endregion

        #region other server objects
        /// <summary>
        /// This will retrieve server variables info and value during automatic upgrade.
        /// </summary>
        VariableCollection GetServerVariablesInfoAndValue(ServerVariablesFilter serverVariablesFilter);
        #endregion

        #region upgrade_expression
        /// <summary>
        /// This will retrieve expression nodes during automatic upgrade.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "its ok")]
        DotNetActivityCollection GetExpressionNodes();
        /// <summary>
        /// Custom and non-custom expression nodes are updated by separate calls.
        /// </summary>
        void UpdateDesignTimeTypeForCustomNodes();
        void UpdateDesignTimeTypeForNonCustomNodes();
        /// <summary>
        /// This will update expression node during automatic upgrade.
        /// </summary>
        void UpdateExpressionNode(DotNetActivity expressionNode);

        #endregion

        #region forms and sites objects
        /// <summary>
        /// The legacy sites and themes are read here before their legacy columns are dropped. Once
        /// the columns are gone, that data can no longer be read.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "its ok")]
        System.Collections.Generic.List<Forms.Site> GetAllLegacySites();
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "its ok")]
        System.Collections.Generic.List<Forms.Theme> GetAllLegacyThemes();
        /// <summary>
        /// Call this only after the legacy sites have been read and migrated.
        /// </summary>
        void DropSiteLegacyColumns();
        /// <summary>
        /// Call this only after the legacy themes have been read and migrated.
        /// </summary>
        void DropThemeLegacyColumns();
        /// <summary>
        /// Writes form data back one form at a time.
        /// </summary>
        void UpdateFormData(Forms.Form form);
        #endregion

        #region CEBPM Settings

        /// <summary>
        /// Takes the settings as a single string, the same form that GetCEBPMSettings returns.
        /// </summary>
        void UpdateCEBPMSettings(string cebpmSettings);
        void UpdateServerSettings(ServerSettingsServerEntity serverSettings);
        /// <summary>
        /// Writes form template data back one template at a time.
        /// </summary>
        void UpdateFormTemplateData(Forms.FormTemplate formTemplate);

        #endregion

        #region workqueue Objects
        /// <summary>
        /// The CA1024 suppression keeps this as a method rather than a property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Needs to be a method")]
        WorkQueueDefinitionCollection GetWorkQueueBooleanMetadata();
        #endregion

        #region other workque objects
        /// <summary>
        /// Returns the settings as the string that UpdateCEBPMSettings accepts.
        /// </summary>
        string GetCEBPMSettings();
        /// <summary>
        /// This takes no arguments. The overload that takes a WorkQueueDefinition updates metadata
        /// one definition at a time.
        /// </summary>
        void UpdateFinishedJobData();

        /// <summary>
        /// Updates finished job metadata for one work queue definition.
        /// </summary>
        void UpdateFinishedJobMetadata(WorkQueueDefinition workQueueDefinition);

        #endregion

        #region jobHistory
        /// <summary>
        /// updateArchiveDB picks whether the archive database or the main database is written. Use
        /// it the same way as getFromArchiveDB in GetJobHistory.
        /// </summary>
        void UpdateJobHistory(JobHistory jobHistory, bool updateArchiveDB);
        /// <summary>
        /// getFromArchiveDB picks whether history is read from the archive database or the main
        /// database.
        /// </summary>
        JobHistoryCollection GetJobHistory(bool getFromArchiveDB);

        #endregion

        #region all document type forms
        /// <summary>
        /// Returns the forms of all document types so each can be passed to UpdateFormData.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        Forms.FormCollection GetAllDocumentTypeForms();

        #endregion

        #region localised string table
        /// <summary>
        /// This will update the localized string table
        /// </summary>
        void UpdateLocalizationData(string ownerId, double version, string language, LocalisedStringCollection localizedStringCollection);
        #endregion

        #region rules
        /// <summary>
        ///  This will retrieve the rules of the given editor type.
        /// </summary>
        RuleMetaDataCollection GetRules(RuleEditorType editorType);
        /// <summary>
        /// This will update rule nodes using rule input values csharp .
        /// </summary>
        void UpdateRule(RuleMetaData ruleMetaData);

        /// <summary>
        /// Converts columns to XML storage as part of the upgrade.
        /// </summary>
        void ConvertToXmlColumns();

        /// <summary>
        /// Writes one document type back during the rules upgrade.
        /// </summary>
        void UpdateDocumentType(DalsaTix.Core.Model.Capture.DocumentType documentType);
        #endregion

        /// <summary>
        /// Takes an explicit connection string and schema instead of the repository's own
        /// connection.
        /// </summary>
        void UpdateCEBPMSettingsOnUpgrade(string connectionString, string schema);

        #region integrations
        /// <summary>
        /// This works over all processes at once. The form references are added one form at a time
        /// through AddFormIntegrationSiteReference.
        /// </summary>
        void AddProcessIntegrationSiteReferences();
        void AddFormIntegrationSiteReference(Forms.Form form);
        /// <summary>
        /// Removes only the references a form holds to global variables.
        /// </summary>
        void DeleteFormReferencesForGlobalVariables(Forms.FormIdentity formIdentity);

        #endregion

        #region runtimesettings
        /// <summary>
        /// These apply to runtime settings. They take no arguments and run as single upgrade steps.
        /// </summary>
        void UpdateRuleInputData();
        void UpdateRuleVariableTypeForUpgrade();
        #endregion

        /// <summary>
        /// The CA1024 suppression keeps this as a method rather than a property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is ok")]
        ProcessRuntimeSettingsCollection GetRuntimeSettingsCollection();

        /// <summary>
        /// Updates the display properties of business process variables as part of the upgrade.
        /// </summary>
        void UpdateBusinessProcessVariableDisplayProperties();

        #region qapp tranconfig
        /// <summary>
        /// This will update work types for upgrade
        /// </summary>
        void UpgradeWorkTypesTo712();

        /// <summary>
        /// This will update capture solutions for upgrade
        /// </summary>
        void UpgradeCaptureSolutionsTo712();        

        /// <summary>
        /// This will update the quick app settings for the QCapture step value upgrade
        /// </summary>
        void UpdateQuickAppSettings();

        /// <summary>
        /// This upgrades quick capture setting values
        /// </summary>
        void UpdateQuickCaptureSettings();
               
        /// <summary>
        /// This will update QAppSettings for Upgrade to 7.1.2
        /// </summary>
        void UpgradeQuickAppSettingsTo712();
        #endregion

        #region validation rules
        /// <summary>
        /// Update the create Zip validation rule for ZipNode
        /// </summary>
        void UpdateCreateZipNodeParamXml();

        /// <summary>
        /// this update DataLists Nodes to new format (DataListItemInstances)
        /// </summary>
        void UpdateDataListNodes();
        #endregion

        /// <summary>
        /// Update Business Rule nodes to update the type for input variable
        /// </summary>
        void UpdateBusinessRuleNodes();

        /// <summary>
        /// Returns the packages whose data is then written back with UpdatePackageData.
        /// </summary>
        SpaPackageCollection GetPackageCollection();

        /// <summary>
        /// Takes an identity and returns an identity. Use the returned value, because it may differ
        /// from the argument.
        /// </summary>
        JobScheduleIdentity GetJobScheduleIdentity(JobScheduleIdentity jobScheduleIdentity);

        void UpdatePackageData(DalsaTix.Core.Model.SpaPackages.SpaPackage package);

        /// <summary>
        /// Returns the providers whose data is then written back with UpdateAIProviders.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is required")]
        AIProviderCollection GetAIProviders();

        /// <summary>
        /// Writes the whole provider collection back at once.
        /// </summary>
        void UpdateAIProviders(AIProviderCollection aiProviders);
    }
}
