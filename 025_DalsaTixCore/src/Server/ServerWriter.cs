using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.RetentionPolicy;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Upgrade;
using DalsaTix.Integration.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Transactions;

namespace DalsaTix.Core.Server
{
    /// <summary>
    /// Provides server level methods for writing/ saving to the database
    /// </summary>
    [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "For now it is ok")]
    public partial class ServerWriter
    {
        #region Methods

        #region Public Methods

        /// <summary>
        /// Adds/Updates DotNet Reference to database.
        /// </summary>
        /// <param name="dotNetReferences">DotNetReferences to be added</param>
        /// <param name="raisePrimaryKeyError">Denotes whether to raise error for duplicate item.</param>
        /// <param name="isImport">Denotes weather it is import or not</param>
        public void AddDotNetReferences(DotNetReferenceCollection dotNetReferences, bool raisePrimaryKeyError, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("DotNetReferenceCollection", dotNetReferences);
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                // One repository is shared by all items. Because all of them are in one
                // transaction, a failure on any reference rolls back all of them. An empty
                // collection commits nothing.
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                foreach (DotNetReference dotNetReference in dotNetReferences)
                {
                    serverRepository.AddDotNetReference(dotNetReference, raisePrimaryKeyError, isImport);
                }
                transaction.Complete();
            }
            // This return is redundant in a void method.
            return;
        }

        /// <summary>
        /// Adds/Updates DotNet Reference to database.
        /// </summary>
        /// <param name="dotNetReference">DotNetReference to be added</param>
        /// <param name="raisePrimaryKeyError">Denotes whether to raise error for duplicate item.</param>
        /// <param name="isImport">Denotes weather it is import or not</param>
        public void AddDotNetReference(DotNetReference dotNetReference, bool raisePrimaryKeyError, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("DotNetReference", dotNetReference);
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                serverRepository.AddDotNetReference(dotNetReference, raisePrimaryKeyError, isImport);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Updates noteType to the database.
        /// </summary>
        /// <param name="noteType">note type to be updated</param>
        /// <param name="isImport">Denotes weather it is import or not</param>
        public void UpdateNoteType(NoteType noteType, bool isImport)
        {
            // noteType is not null-checked here. Any null handling is left to the repository.
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();

                serverRepository.UpdateNoteType(noteType, isImport);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Adds client usage count for time, date and hour to the database.
        /// </summary>
        /// <returns>Added monitor reporting count Details</returns>
        public void AddMonitorReportingDetails()
        {
            // The counts are read before the transaction opens and are not part of it.
            MonitorReportingCount monitorReportingCount = (new ServerReader()).GetMonitorReportingCountDetails();

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();

                serverRepository.AddMonitorReportingDetails(monitorReportingCount);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Deletes monitor reporting record from database i.e records with the date less than current date.
        /// </summary>
        public void DeleteMonitorReportingRecord()
        {
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();

                serverRepository.DeleteMonitorReportingRecord();
                transaction.Complete();
            }
        }

        /// <summary>
        /// Deletes a time category from the database
        /// </summary>
        /// <param name="timeCategory">the timeCategory to be deleted</param>
        public void DeleteTimeCategory(TimeCategoryEntity timeCategory)
        {
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();

                serverRepository.DeleteTimeCategory(timeCategory);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Deletes capture profile access tokens.
        /// </summary>
        /// <param name="profileId">profile id</param>
        public void DeleteCaptureProfileResourceAccessTokens(string profileId)
        {
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                ISecurityRepository securityRepository = RepositoryFactory.CreateSecurityRepository();

                // This deletes the tokens for the given profile in its own transaction.
                securityRepository.DeleteResourceAccessTokens(profileId, 0d, true);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Modifies event defnition
        /// </summary>
        /// <param name="resourceIdentity">Identity of the resource requesting this operation</param>
        /// <param name="eventDefinition">event definition information</param>
        /// <param name="isImport">Denotes weather it is import or not</param>
        /// <returns>the modified event definition</returns>
        public EventDefinition ModifyEventDefinition(ResourceIdentity resourceIdentity, EventDefinition eventDefinition, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("eventDefinition", eventDefinition);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                // Only the resource Id is passed on. The repository's returned definition replaces
                // the argument and is what gets returned.
                eventDefinition = serverRepository.ModifyEventDefinition(resourceIdentity.Id, eventDefinition, isImport);
                transaction.Complete();
            }

            return eventDefinition;
        }

        /// <summary>
        /// Adds or updates a time category to the database
        /// </summary>
        /// <param name="timeCategory">the time category that has to be added/updated</param>
        /// <param name="overwrite">tells if overwrite option is choosed or not</param>
        public void UpdateTimeCategory(TimeCategory timeCategory, bool overwrite)
        {
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();

                // Note that the repository takes the overwrite flag first, in the reverse order
                // from this method's parameters.
                serverRepository.UpdateTimeCategory(overwrite, timeCategory);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Adds a time category to the database
        /// </summary>
        /// <param name="timeCategory">the time category to be added</param>
        /// <returns>the added time category</returns>
        public TimeCategory AddTimeCategory(TimeCategory timeCategory)
        {
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();

                timeCategory = serverRepository.AddTimeCategory(timeCategory);
                transaction.Complete();
            }
            return timeCategory;
        }

        /// <summary>
        /// No transaction is opened here, so the update joins whatever ambient transaction the
        /// caller has, if any. The "Update Event" actions run before the instance is written, so
        /// changes they make to the instance are saved with it.
        /// </summary>
        public SPPEntityInstance InternalUpdateEntityInstance(SPPEntityInstance entityInstance, bool overwrite, DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("entityInstance", entityInstance);
            IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();

            EntityVariableProcessor entityActionProcessor = new EntityVariableProcessor();
            // Actions run only when the definition exists and has at least one event. Otherwise
            // the instance is saved as given.
            if (entityInstance.DefinitionEntity != null && entityInstance.DefinitionEntity.Events != null
                    && entityInstance.DefinitionEntity.Events.Length > 0)
            {

                entityActionProcessor.PerformActions(entityInstance, "Update Event");

            }

            return serverRepository.UpdateEntityInstance(entityInstance, overwrite, dataFormat);
        }

        /// <summary>
        /// Updates skill level within server database.
        /// </summary>
        /// <param name="skillLevel"> skillLevel to be updated</param>
        /// <param name="overwrite"> overwrite the skill level if already existing</param>
        public void UpdateSkillLevel(SkillLevel skillLevel, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("skillLevel", skillLevel);
            // The resource and its Id are checked up front because the repository save depends on
            // a non-empty LastModifiedResource Id.
            ArgumentValidator.ValidateForNotNull("LastModifiedResource", skillLevel.LastModifiedResource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("LastModifiedResourceId", skillLevel.LastModifiedResource.Id);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();

                serverRepository.UpdateSkillLevel(skillLevel, overwrite);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Adds/Updates WebService reference to database.
        /// </summary>
        /// <param name="webService">WebService to be added</param>
        /// <param name="lastModifiedResource">Resource which is responsible for Current modification</param>
        /// <param name="isImport">Denotes weather it is import or not</param>
        public void AddWebService(WebService webService, ResourceIdentity lastModifiedResource, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("WebService", webService);
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                serverRepository.AddWebService(webService, lastModifiedResource, isImport);
                // The integration references are updated inside the same transaction, so they
                // commit or roll back together with the web service.
                UpdateIntegrationReferencesForWebService(webService);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Adds WebServices to database.
        /// </summary>
        /// <param name="webServices">WebServices to be added</param>
        /// <param name="lastModifiedResource">Resource which is responsible for Current modification</param>
        public StringCollection AddWebServices(WebServiceCollection webServices, ResourceIdentity lastModifiedResource)
        {
            ArgumentValidator.ValidateForNotNull("WebServiceCollection", webServices);

            // This initial value is always replaced by the repository result.
            StringCollection duplicateItems = new StringCollection();
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                // All web services are added in one transaction. The returned strings report the
                // duplicates the repository found.
                duplicateItems = RepositoryFactory.CreateServerRepository().AddWebServices(webServices, lastModifiedResource);
                transaction.Complete();
            }

            return duplicateItems;
        }

        /// <summary>
        /// Adds/Updates a Business Rule Item
        /// </summary>
        /// <param name="businessRules">Business Rule to be added/updated.</param>
        /// <param name="isOverwriteRule">Boolean variable to overwrite logic rule</param>
        /// <param name="isFromImportSolution">Denotes whether added from import solution</param>
        /// <param name="resourceIdentity">resource identity</param>
        /// <returns>ProcessImportItemValidationData which represent whether added or not</returns>
        /// <exception cref="DalsaTix.Common.ErrorHandling.CoreException">
        /// This exception raised on
        /// error while performing operations in the Repository
        /// and also if repository raised
        /// </exception>
        public ProcessImportItemValidationData AddBusinessRules(BusinessRuleCollection businessRules, bool isOverwriteRule, bool isFromImportSolution, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("BusinessRules", businessRules);
            ProcessImportItemValidationData processImportItemValidationData = new ProcessImportItemValidationData();

            foreach (var item in businessRules)
            {

                ProcessImportItemValidationData itemResult = null;
                // Logic Rule types have been deprecated, ensure all rules are converted.
                try
                {
                    // Rules with a RuleType other than None take the legacy repository path. Rules
                    // with RuleType None are converted.
                    if (item.RuleType != RuleType.None)
                    {
                        //Legacy path used to import current 5.5 solutions
                        using (var transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.RequiresNew))
                        {
                            itemResult = RepositoryFactory.CreateServerRepository().AddBusinessRule(item, isFromImportSolution, isOverwriteRule);
                            transaction.Complete();
                        }
                    }
                    else
                    {
                        //convert any logic rules encountered on the fly to Agnostic Rules (if it does not exist)
                        //if it exists then the server will ensure it is updated
                        LogicRuleConvertor logicRuleConvertor = new LogicRuleConvertor(item, resourceIdentity);
                        // The converter adds or updates the agnostic rule itself. No transaction
                        // is opened here for this path.
                        itemResult = logicRuleConvertor.ImportLogicRule();
                    }
                    // Only the first duplicate entry and the first modified entry from each rule's
                    // result are collected.
                    if (itemResult.DuplicateData != null && itemResult.DuplicateData.Count > 0)
                    {
                        processImportItemValidationData.DuplicateData.Add(itemResult.DuplicateData[0]);
                    }
                    if (itemResult.ModifiedData != null && itemResult.ModifiedData.Count > 0)
                    {
                        processImportItemValidationData.ModifiedData.Add(itemResult.ModifiedData[0]);
                    }
                }
                catch (DbException dbException)
                {
                    // Only database errors are wrapped as a system error. Other exceptions
                    // propagate unchanged. In both cases, rules already committed earlier in the
                    // loop are not rolled back.
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseCallFailed, dbException);
                }
            }

            return processImportItemValidationData;
        }


        /// <summary>
        /// Adds StaticDataLists to database.
        /// </summary>
        /// <param name="staticDataLists">Static Data Lists to be added</param>
        /// <param name="lastModifiedResource">Resource which is responsible for Current modification</param>
        /// <param name="overwrite">Specifies whether
        ///     both the item has to be created(false) or the existing item should be overwritten(true).
        /// </param>
        public ProcessImportItemValidationData AddStaticDataLists(LookupCollection staticDataLists, ResourceIdentity lastModifiedResource, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("staticDataLists", staticDataLists);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
            ProcessImportItemValidationData processImportItemValidationData = new ProcessImportItemValidationData();
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                // The result created above is replaced by the repository's result.
                processImportItemValidationData = RepositoryFactory.CreateServerRepository().AddStaticDataLists(staticDataLists, lastModifiedResource, overwrite);
                transaction.Complete();
            }
            return processImportItemValidationData;
        }

        /// <summary>
        /// Adds EntityDefinitions to database.
        /// </summary>
        /// <param name="entityDefinitions">EntityDefinitions to be added</param>
        /// <param name="lastModifiedResource">Resource which is responsible for Current modification</param>
        /// <param name="overwrite">Specifies whether
        /// both the item has to be created(false) or the existing item should be overwritten(true).</param>
        public ProcessImportItemValidationData AddEntityDefinitions(SPPEntityDefinitionCollection entityDefinitions, ResourceIdentity lastModifiedResource, bool overwrite, bool isImportingFrom55)
        {
            ArgumentValidator.ValidateForNotNull("entityDefinitions", entityDefinitions);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
            ProcessImportItemValidationData processImportItemValidationData = new ProcessImportItemValidationData();
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                // Definitions are always stored in the Xml format from this entry point, all in
                // one transaction.
                processImportItemValidationData = RepositoryFactory.CreateServerRepository().AddEntityDefinitions(entityDefinitions, lastModifiedResource, overwrite, DataFormat.Xml, isImportingFrom55);
                transaction.Complete();
            }
            return processImportItemValidationData;
        }

        /// <summary>
        /// Adds EntityDefinition to database.
        /// </summary>
        /// <param name="entityDefinition">EntityDefinition to be added</param>
        /// <param name="lastModifiedResource">Resource which is responsible for Current modification</param>
        /// <returns>Id associated with the newly added entity definition</returns>
        public SPPEntityDefinitionIdentity AddEntityDefinition(SPPEntityDefinition entityDefinition, ResourceIdentity lastModifiedResource, bool isImport, bool overwrite, DataFormat dataFormat, bool isImportingFrom55)
        {
            ArgumentValidator.ValidateForNotNull("entityDefinition", entityDefinition);
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                if (!isImport)
                {
                    // Only non-import saves are stamped with the current local time. Imports keep
                    // the modified date they arrive with.
                    entityDefinition.LastModifiedDate = DateTime.Now;
                }
                serverRepository.AddEntityDefinition(entityDefinition, lastModifiedResource, isImport, overwrite, dataFormat, isImportingFrom55);
                transaction.Complete();
            }
            // Returns the Identity of the passed definition after the add, read after the
            // transaction has completed.
            return entityDefinition.Identity;
        }

        /// <summary>
        /// Adds EntityInstance along with its relationship instance to database.
        /// </summary>
        /// <param name="entityInstance">Instance to be added</param>
        /// <param name="dataFormat">Denotes whether data should be inserted in xml or normalized tables</param>
        /// <returns>The entity instances</returns>
        public SPPEntityInstance AddEntityInstance(SPPEntityInstance entityInstance, DataFormat dataFormat)
        {
            ArgumentValidator.ValidateForNotNull("entityInstance", entityInstance);
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().AddEntityInstance(entityInstance, dataFormat);
                transaction.Complete();
            }
            return entityInstance;
        }

        /// <summary>
        /// Deletes SPPEntityInstance.
        /// </summary>
        /// <param name="entityInstanceIdentity">The given EntityInstanceIdentity to be deleted</param>
        public void DeleteEntityInstance(SPPEntityInstanceIdentity entityInstanceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("entityInstanceIdentity", entityInstanceIdentity);
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                // Deletion always targets the Xml data format.
                RepositoryFactory.CreateServerRepository().DeleteEntityInstance(entityInstanceIdentity, DataFormat.Xml);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Updates ServerSettings to server database.
        /// </summary>
        /// <param name="serverSettings">ServerSettings</param>
        /// <param name="callerResource">Resource Information of the caller resource</param>
        /// <param name="isImport">Denotes weather it is import or not</param>
        public void UpdateServerSettings(ServerSettings serverSettings, ResourceIdentity callerResource, bool isImport)
        {
            LicenseAPIKeyCollection apiKeys = new LicenseAPIKeyCollection();
            // A fresh, empty key collection is passed by ref. The helper can fill it, but this
            // overload does not use the result.
            InternalUpdateServerSettings(serverSettings, callerResource, isImport, ref apiKeys);
        }

        /// <summary>
        /// Updates ServerSettings2 to server database.
        /// </summary>
        /// <param name="serverSettings2">ServerSettings2</param>
        /// <param name="callerResource">Resource Information of the caller resource</param>
        /// <param name="isImport">Denotes weather it is import or not</param>
        public void UpdateServerSettings2(ServerSettings2 serverSettings2, ResourceIdentity callerResource, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("serverSettings2", serverSettings2);

            LicenseAPIKeyCollection apiKeys = new LicenseAPIKeyCollection();
            // The settings are saved first. The licensing update then uses the keys returned
            // through the ref parameter.
            InternalUpdateServerSettings(serverSettings2.ServerSettings, callerResource, isImport, ref apiKeys);
            // This runs after the helper returns, so it is not part of any transaction the helper
            // uses.
            UpdateLicensingData(serverSettings2, apiKeys);
        }

        /// <summary>
        /// Updates ServerSettings2 to server database.
        /// </summary>
        /// <param name="serverSettings2">ServerSettings2</param>
        /// <param name="callerResource">Resource Information of the caller resource</param>
        /// <param name="settingsSection">Section of settings to update.</param>
        public string UpdateServerSettings4(ServerSettings2 serverSettings2, ResourceIdentity callerResource, ServerSettingsSection settingsSection)
        {
            ArgumentValidator.ValidateForNotNull("serverSettings2", serverSettings2);
            ArgumentValidator.ValidateForNotNull("callerResource", callerResource);

            string cacheMessage = string.Empty;
            LicenseAPIKeyCollection originalLicenseAPIKeys = null;
            bool requiresFreeUpdateCacheMessage = true;

            // Validation happens before any transaction is opened, so a rejected algorithm touches
            // nothing.
            ValidateUnSupportedPasswordHashingAlgorithm(serverSettings2.ServerSettings.ServerEntity.PasswordHashingAlgorithm);

            // Start transaction
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();

                ServerSettings2 previousServerSettings2 = new ServerSettings2();
                previousServerSettings2.ServerSettings = serverRepository.GetServerSettings(true);
                RetentionPolicyAuditLogger retentionPolicyAuditLogger = new RetentionPolicyAuditLogger();
                // The audit entry compares the stored settings with the submitted ones. For that
                // reason it is written before the stored copy is overwritten, and only for the
                // retention policy section.
                if (settingsSection == ServerSettingsSection.RetentionPolicy)
                {
                    retentionPolicyAuditLogger.AddAuditLogForRetentionPolicySettings(previousServerSettings2, serverSettings2, callerResource);
                }

                // New API keys arrive without an Id. Each one is given a GUID here, before the
                // section is copied and saved, so every stored key has an identifier. Keys that
                // already have an Id keep it.
                foreach (var apiKey in serverSettings2.ServerSettings.ServerEntity.LicenseAPIKeys.Where(apiKey => string.IsNullOrEmpty(apiKey.Id)))
                {
                    apiKey.Id = BinaryConverter.GenerateGuid();
                }

                // This is captured from the stored settings before the update is written. It is
                // the only reference to the old keys that is still available after the
                // transaction.
                originalLicenseAPIKeys = previousServerSettings2.ServerSettings.ServerEntity.LicenseAPIKeys;
                var section = settingsSection;
                // One timestamp is taken so the section stamp and the repository update record the
                // same time.
                var datetimeNow = DateTime.Now;

                // Guarantees the section identity collection exists before the section is copied
                // into it.
                if (previousServerSettings2.ServerSettings.ServerEntity.ServerSettingsSectionIdentityCollection == null)
                {
                    previousServerSettings2.ServerSettings.ServerEntity.ServerSettingsSectionIdentityCollection = new ServerSettingsSectionIdentityCollection();
                }

                // This copies only the requested section from the submitted settings into the
                // stored copy, stamping it with datetimeNow and the caller. A false result means
                // nothing changed. It may also clear requiresFreeUpdateCacheMessage.
                if (!PopulateServerSettingsForSpecifiedSection(section, serverSettings2, previousServerSettings2, datetimeNow, callerResource, ref requiresFreeUpdateCacheMessage))
                {
                    // No updates required.
                    return cacheMessage;
                }

                previousServerSettings2.ServerSettings.LastModifiedBy = callerResource.Id;

                // Check for Default password hash change.               
                bool updateUsers = false;
                // This is called while DefaultPasswordForChangedHashingAlgorithm still holds its
                // value. The next line clears that value so it is never persisted, so the order of
                // these two lines must not be swapped.
                var usersToBeUpdated = GetResourcesToBeUpdatedWithDefaultPassword(previousServerSettings2.ServerSettings, callerResource, out updateUsers);

                // The default password is used only to work out which users to update. It is
                // cleared so it is not stored with the settings.
                previousServerSettings2.ServerSettings.ServerEntity.DefaultPasswordForChangedHashingAlgorithm = null;

                // The stored settings object, with the chosen section copied into it, is what gets
                // saved. The submitted object is not saved directly.
                serverRepository.UpdateServerSettings2(previousServerSettings2.ServerSettings, datetimeNow, section);

                if (updateUsers)
                {
                    // The user updates run inside the same transaction as the settings save, so
                    // either both are committed or neither is.
                    UpdateResourcesWithDefaultPassword(usersToBeUpdated);
                }

                if (requiresFreeUpdateCacheMessage)
                {
                    cacheMessage = GenerateCachedSettingsUpdateMessage();
                }

                transaction.Complete();
            }

            // This runs after the settings transaction has committed. A failure in the licensing
            // update or the reporting steps below does not undo the saved settings.
            if (settingsSection == ServerSettingsSection.ApiKeys)
            {
                // Passes the API keys as they were stored before this save, so the licensing
                // update can compare them against the keys just submitted.
                UpdateLicensingData(serverSettings2, originalLicenseAPIKeys);
            }

            if (settingsSection == ServerSettingsSection.ReportingSettings)
            {
                // The old reporting process reference is always removed first. A new one is added
                // only when an escalation process with a non-empty Id is set.
                DeleteProcessReferenceForReportingServer();

                if (serverSettings2.ServerSettings.ReportingSettings.ReportingEscalationSettings != null
                    && serverSettings2.ServerSettings.ReportingSettings.ReportingEscalationSettings.EscalationProcess != null
                    && !string.IsNullOrEmpty(serverSettings2.ServerSettings.ReportingSettings.ReportingEscalationSettings.EscalationProcess.Id))
                {
                    ProcessIdentity processIdentity = new ProcessIdentity();
                    // The new instance is replaced immediately. Setting Version below changes the
                    // EscalationProcess object held in the submitted settings.
                    processIdentity = serverSettings2.ServerSettings.ReportingSettings.ReportingEscalationSettings.EscalationProcess;
                    ProcessVersion processVersion = RepositoryFactory.CreateProcessRepository().GetLatestMapVersion(processIdentity, ProcessStatusType.Published, false);
                    // The escalation reference is pinned to the latest published version at the
                    // time of saving.
                    processIdentity.Version = processVersion.LatestVersion;
                    AddProcessReferenceForReportingServer(processIdentity);
                }

                // A status of 1 means reporting is enabled (Disabled is false). A status of 0
                // means it is disabled.
                var status = serverSettings2.ServerSettings.ReportingSettings.Disabled == false ? 1 : 0;
                UpdateMonitorReportingTaskActiveStatus(status);
            }

            return cacheMessage;
        }

        /// <summary>
        /// Updates ServerSettings of ServerEntity to server database.
        /// </summary>
        /// <param name="serverSettings">ServerSettings</param>
        public void UpdateServerSettingsServerEntity(ServerSettings serverSettings)
        {
            ArgumentValidator.ValidateForNotNull("serverSettings", serverSettings);
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().UpdateHotKeyMappings(serverSettings);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Adds Lookup(Static Data list) to database.
        /// </summary>
        /// <param name="lookup">Lookup(Static Data list) to be added</param>
        /// <param name="lastModifiedResource">Resource which is responsible for Current modification</param>
        /// <param name="isImport">Denotes weather it is import or not</param>
        /// <param name="overwrite">Denotes weather it is overwrite or not</param>
        /// <returns>Current Lookup(Static Data list) which is updated if the same exist else null is passed</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1045:DoNotPassTypesByReference",
            MessageId = "4#",
            Justification = "It is required to pass currentLookup as ref parameter. ")]
        public ProcessImportItemValidationData AddLookup(Lookup lookup, ResourceIdentity lastModifiedResource, bool isImport, bool overwrite, ref Lookup currentLookup)
        {
            ArgumentValidator.ValidateForNotNull("lookup", lookup);
            ProcessImportItemValidationData processImportItemValidationData = null;
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                // currentLookup is passed by ref so the repository can hand back the existing
                // lookup when one with the same identity is found.
                processImportItemValidationData = RepositoryFactory.CreateServerRepository().AddLookup(lookup, lastModifiedResource, isImport, overwrite, ref currentLookup);
                transaction.Complete();
            }
            return processImportItemValidationData;
        }

        /// <summary>
        /// Adds List of access tokens for AccessToken Enabled Resource.
        /// </summary>
        /// <param name="profileId">Capture profile id</param>
        /// <param name="resourceAccessTokens">Access tokens to be added</param>
        public void AddResourceAccessTokensForCaptureProfile(string profileId, ResourceAccessCollection resourceAccessTokens)
        {
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                // All tokens for the profile are added in one transaction, so they are saved
                // together or not at all.
                RepositoryFactory.CreateServerRepository().AddCaptureProfileAccessTokens(profileId, resourceAccessTokens);
                transaction.Complete();
            }
        }

        #endregion

        /// <summary>
        /// AddTextCode
        /// </summary>
        /// <param name="textCode">The Text Code to be added</param>
        /// <param name="lastModifiedResource">Resource which is responsible for Current modification</param>
        public void AddTextCode(TextCode textCode, ResourceIdentity lastModifiedResource)
        {
            ArgumentValidator.ValidateForNotNull("textCode", textCode);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                RollbackLog addRollbackLog = null;
                // A null rollback log is passed by ref, and the result is discarded. The two false
                // flags are fixed for this entry point.
                serverRepository.AddTextCode(textCode, lastModifiedResource, false, false, ref addRollbackLog);
                transaction.Complete();
            }
        }

        /// <summary>
        /// UpdateTextCode
        /// </summary>
        /// <param name="textCode">The TextCode to be updated</param>
        /// <param name="lastModifiedResource">Resource which is responsible for Current modification</param>
        /// <param name="overwrite">Specifies whether overwrite required</param>
        public void UpdateTextCode(TextCode textCode, ResourceIdentity lastModifiedResource, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("textCode", textCode);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                // The last argument is always false here.
                RepositoryFactory.CreateServerRepository().UpdateTextCode(textCode, lastModifiedResource, overwrite, false);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Deletes TextCode.
        /// </summary>
        /// <param name="textCodeId">String</param>
        public void DeleteTextCode(string textCodeId)
        {
            ArgumentValidator.ValidateForNotNull("textCodeId", textCodeId);

            using (var transaction = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateServerRepository().DeleteTextCode(textCodeId);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Updates Lookup to database.
        /// </summary>
        /// <param name="lookup">Updated lookup</param>
        /// <param name="lastModifiedResource">Resource which is responsible for current modification</param>
        /// <param name="overwrite">Specifies whether
        ///     both the item has to be created(false) or the existing item should be overwritten(true)
        /// </param>
        public void UpdateLookup(Lookup lookup, ResourceIdentity lastModifiedResource, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("lookup", lookup);
            using (var transaction = TransactionFactory.CreateTransaction())
            {
                // The last argument is always false here, as in UpdateTextCode.
                RepositoryFactory.CreateServerRepository().UpdateLookup(lookup, lastModifiedResource, overwrite, false);
                transaction.Complete();
            }
        }

        #endregion
    }
}
