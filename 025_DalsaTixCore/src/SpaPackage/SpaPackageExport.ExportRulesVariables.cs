/*
 * Turns the items gathered in a SpaPackageExportHelper into package summaries, appending each to
 * the matching list on a SpaPackageImportExportData. Every method takes the same three arguments
 * and returns the given stream without writing to it, so calls can be chained in any order. A
 * method does nothing when the helper or the data is null or its source collection is empty. Some
 * methods skip items already in the target list. The server variable, device setting and connector
 * methods first take values from an existing Deployment, and the connector method then blanks
 * credential and encrypted values.
 */
using DalsaTix.Core.Capture;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Devices;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Variables;
using DalsaTix.Integration.Common;
using Agility.Sdk.Model.Processes;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Reporting;

using System;
using System.IO;
using System.IO.Compression;

namespace DalsaTix.Core.SpaPackage
{
    using System.IO;
    using System.Linq;
    using System.Web.UI;
    using ExportedProcess = DalsaTix.Core.Model.Processes.ExportedProcess;
    using ThreadPoolIdentity = DalsaTix.Core.Model.Processes.ThreadPoolIdentity;


    public partial class SpaPackageExport
    {
        /// <summary>
        /// This method Export Miscellaneous Files.
        /// </summary>
        /// <returns>Return the given stream</returns>
        public Stream ExportMiscellaneousFilesPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // All three guards must pass before any work is done. A null helper, a null data
            // object or an empty MiscellaneousFiles list leaves the data unchanged, and the stream
            // still comes back.
            if (spaPackageImportExportData != null && spaPackageExportHelper != null && spaPackageExportHelper.MiscellaneousFiles.Count > 0)
            {
                foreach (var miscellaneousFile in spaPackageExportHelper.MiscellaneousFiles)
                {
                    // Find scans the target list again for each file, and the list grows as files
                    // are added. So if the helper holds two files with the same Identity.Id, only
                    // the first becomes a summary, and the same is true for ids the data already
                    // held before the call.
                    if (spaPackageImportExportData.MiscellaneousFiles.Find(x => x.Identity.Id == miscellaneousFile.Identity.Id) == null)
                    {
                        // Only the identity and last-modified date go into the summary. No
                        // LastModifiedBy is set for miscellaneous files.
                        ImportExportPackageSummary<AssetIdentity> assetIdentity = new ImportExportPackageSummary<AssetIdentity>();
                        assetIdentity.Identity = miscellaneousFile.Identity;
                        assetIdentity.LastModified = miscellaneousFile.LastModifiedDate;
                        spaPackageImportExportData.MiscellaneousFiles.Add(assetIdentity);
                    }
                }
            }


            // The stream is handed back untouched; the summaries live only in
            // spaPackageImportExportData.
            return memoryStream;
        }

        /// <summary>
        /// This method Export Thread Pool Files.
        /// </summary>
        /// <returns>Return the given stream</returns>
        public Stream ExportThreadPoolPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // Same guard pattern as the miscellaneous files, with the null check on the data
            // placed last. The short-circuit order still keeps the Count access from running on a
            // null helper.
            if (spaPackageExportHelper != null && spaPackageExportHelper.ThreadPools.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (var threadPool in spaPackageExportHelper.ThreadPools)
                {
                    // Duplicates are filtered by Identity.Id. A pool whose id is already in
                    // ThreadPools, from this call or an earlier one, is skipped.
                    if (spaPackageImportExportData.ThreadPools.Find(x => x.Identity.Id == threadPool.Identity.Id) == null)
                    {
                        // Thread pool summaries carry only the identity. Neither LastModified nor
                        // LastModifiedBy is filled.
                        ImportExportPackageSummary<ThreadPoolIdentity> threadPoolAssetSummary = new ImportExportPackageSummary<ThreadPoolIdentity>();
                        threadPoolAssetSummary.Identity = threadPool.Identity;
                        spaPackageImportExportData.ThreadPools.Add(threadPoolAssetSummary);
                    }
                }
            }
            
            return memoryStream;
        }

        /// <summary>
        /// This method Export Tag Files.
        /// </summary>
        /// <returns>Return the given stream</returns>
        public Stream ExportTagPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // TaggedItems is a list of items that each own several tags. The guard only checks
            // that the outer list is non-empty, so an item with no tags simply adds nothing.
            if (spaPackageExportHelper != null && spaPackageExportHelper.TaggedItems.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (var taggedItems in spaPackageExportHelper.TaggedItems)
                {
                    foreach (var taggedItem in taggedItems.Tags)
                    {
                        // Tags are matched by Name, not by id. A tag name shared by two tagged
                        // items yields one summary, built from whichever item is met first.
                        if (spaPackageImportExportData.Tags.Find(x => x.Identity.Name == taggedItem.Name) == null)
                        {
                            ImportExportPackageSummary<TagIdentity> TagsAssetSummary = new ImportExportPackageSummary<TagIdentity>();
                            TagsAssetSummary.Identity = taggedItem;
                            spaPackageImportExportData.Tags.Add(TagsAssetSummary);
                        }
                    }
                }

            }
            return memoryStream;
        }

        /// <summary>
        /// This method Export Skin Files.
        /// </summary>
        /// <returns>Return the given stream</returns>
        public Stream ExportSkinPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // Skins come in as ExportedProcess entries, and their history is read from the process
            // store before any summary is built.
            if (spaPackageExportHelper != null && spaPackageExportHelper.Skins.Count > 0 && spaPackageImportExportData != null)
            {
                ProcessReader processReader = new ProcessReader();
                Model.StringCollection processIDs = new Model.StringCollection();
                // AddUniqueRange collects the process ids of all skins in a single call, so the
                // store is queried once for the whole set.
                processIDs.AddUniqueRange(spaPackageExportHelper.Skins.Select(x => x.Process.Id));
                SkinCollection existingSkins = processReader.GetSkins(processIDs);
                // If the lookup returns null or nothing, no skin summaries are added at all, even
                // though the helper held skins.
                if (existingSkins != null && existingSkins.Count > 0)
                {
                    foreach (ExportedProcess skin in spaPackageExportHelper.Skins)
                    {
                        // Duplicates are detected by comparing the skin's FileName with an
                        // existing summary's id plus ".xml". For a summary whose id is abc, a skin
                        // with FileName abc.xml is skipped. Any other file name format never
                        // matches, so such a skin is added again on each call.
                        if (spaPackageImportExportData.Skins.Find(x => $"{x.Identity.Id}.xml" == skin.FileName) == null)
                        {
                            ImportExportPackageSummary<SkinIdentity> skinSummary = new ImportExportPackageSummary<SkinIdentity>();

                            // The identity is built from the process's id, name and version rather
                            // than taken from a stored skin object.
                            var processDetail = new SkinIdentity
                            {
                                Id = skin.Process.Id,
                                Name = skin.Process.Name,
                                Version = skin.Process.Version,
                            };

                            skinSummary.Identity = processDetail;
                            // The history entry is found by matching SkinId to the process id.
                            // When several entries share the id, only the first is used.
                            var processHistory = existingSkins.FirstOrDefault(x => x.SkinId == skin.Process.Id);
                            // Without a history entry, the summary is still added but LastModified
                            // and LastModifiedBy are left unset.
                            if (processHistory != null)
                            {
                                skinSummary.LastModified = processHistory.LastModifiedDate;
                                // The modifying user becomes a ResourceIdentity with
                                // AutomaticallyPopulate set to false, so only the stored id and
                                // name travel with the summary.
                                skinSummary.LastModifiedBy =
                                new ResourceIdentity()
                                {
                                    Id = processHistory.LastModifiedUser,
                                    AutomaticallyPopulate = false,
                                    Name = processHistory.LastModifiedUserName
                                };
                            }
                            spaPackageImportExportData.Skins.Add(skinSummary);
                        }
                    }
                }
            }
            return memoryStream;
        }

        /// <summary>
        /// This method Export Business Rule
        /// </summary>
        /// <returns>Return the given stream</returns>
        public Stream ExportBusinessRulePackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // Business rules follow the same guard, but this method builds no summaries itself.
            if (spaPackageExportHelper != null && spaPackageExportHelper.BusinessRules.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (var businessRule in spaPackageExportHelper.BusinessRules)
                {
                    // Each rule is handed, together with the data, to
                    // RemoveDuplicateBusinessRules. Adding the rule and any duplicate handling
                    // happen there.
                    RemoveDuplicateBusinessRules(spaPackageImportExportData, businessRule);
                }

            }
            return memoryStream;
        }

        /// <summary>
        /// This method Export CustomServiceGroup
        /// </summary>
        /// <returns>Return the given stream</returns>
        public Stream ExportCustomServiceGroupPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // Custom service groups are appended without looking at the target list. A group
            // listed twice in the helper, or a second call with the same helper, adds the group
            // again.
            if (spaPackageExportHelper != null && spaPackageExportHelper.CustomServiceGroups.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (var customServicesGroups in spaPackageExportHelper.CustomServiceGroups)
                {
                    // The summary copies the group's identity, last-modified date and
                    // last-modifying resource.
                    ImportExportPackageSummary<CustomServiceGroupIdentity> actioGroupSummary = new ImportExportPackageSummary<CustomServiceGroupIdentity>();
                    actioGroupSummary.Identity = customServicesGroups.Identity;
                    actioGroupSummary.LastModified = customServicesGroups.LastModifiedDate;
                    actioGroupSummary.LastModifiedBy = customServicesGroups.LastModifiedBy;
                    spaPackageImportExportData.CustomServiceGroups.Add(actioGroupSummary);
                }

            }
            return memoryStream;
        }

        /// <summary>
        /// This method Export CustomService
        /// </summary>
        /// <returns>Return the given stream</returns>
        public Stream ExportCustomServicePackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // Custom services are also appended without a duplicate check, one summary per helper
            // entry.
            if (spaPackageExportHelper != null && spaPackageExportHelper.CustomServices.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (var customServicesGroups in spaPackageExportHelper.CustomServices)
                {
                    ImportExportPackageSummary<CustomServiceIdentity> customServicesGroupSummary = new ImportExportPackageSummary<CustomServiceIdentity>();
                    customServicesGroupSummary.Identity = customServicesGroups.Identity;
                    customServicesGroupSummary.LastModified = customServicesGroups.LastModifiedDate;
                    customServicesGroupSummary.LastModifiedBy = customServicesGroups.LastModifiedBy;
                    spaPackageImportExportData.CustomServices.Add(customServicesGroupSummary);
                }
            }
            return memoryStream;
        }

        /// <summary>
        /// This method Export Child Packages
        /// </summary>
        /// <returns>Return the given stream</returns>
        public Stream ExportChildPackages(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // Child packages are appended without a duplicate check. Identity, date and resource
            // come from the package's SpaPackageIdentity, LastModifiedDateTime and
            // LastModifiedResource.
            if (spaPackageExportHelper != null && spaPackageExportHelper.Packages.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (var packages in spaPackageExportHelper.Packages)
                {
                    ImportExportPackageSummary<SpaPackageIdentity> packageSummary = new ImportExportPackageSummary<SpaPackageIdentity>();
                    packageSummary.Identity = packages.SpaPackageIdentity;
                    packageSummary.LastModified = packages.LastModifiedDateTime;
                    packageSummary.LastModifiedBy = packages.LastModifiedResource;
                    spaPackageImportExportData.Packages.Add(packageSummary);
                }
            }
            return memoryStream;
        }

        /// <summary>
        /// This method Export ChecklistData Packages
        /// </summary>
        /// <returns>Return the given stream</returns>
        public Stream ExportChecklistDataPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // The guards are nested here, but the effect matches the other methods. Nothing
            // happens unless the helper is non-null, at least one of its two checklist lists has
            // entries, and the data is non-null.
            if (spaPackageExportHelper != null)
            {
                // The "or" lets one list be empty. Its foreach below then adds nothing while the
                // other list is still exported.
                if (spaPackageExportHelper.ChecklistItems.Count > 0 || spaPackageExportHelper.ChecklistTemplates.Count > 0)
                {
                    if (spaPackageImportExportData != null)
                    {
                        foreach (var checklistTemplate in spaPackageExportHelper.ChecklistTemplates)
                        {
                            // Templates are deduplicated by Identity.Id against Checklists, and
                            // they carry the date and user that last changed them.
                            if (spaPackageImportExportData.Checklists.Find(x => x.Identity.Id == checklistTemplate.Identity.Id) == null)
                            {
                                ImportExportPackageSummary<ChecklistTemplateIdentity> checklistSummary = new ImportExportPackageSummary<ChecklistTemplateIdentity>();
                                checklistSummary.Identity = checklistTemplate.Identity;
                                checklistSummary.LastModified = checklistTemplate.LastModifiedDate;
                                checklistSummary.LastModifiedBy = checklistTemplate.LastModifiedUser;
                                spaPackageImportExportData.Checklists.Add(checklistSummary);
                            }
                        }

                        // Items go to a separate ChecklistItems list and are deduplicated by id
                        // against that list only. A template and an item with the same id
                        // therefore do not block each other.
                        foreach (var checklistItem in spaPackageExportHelper.ChecklistItems)
                        {
                            if (spaPackageImportExportData.ChecklistItems.Find(x => x.Identity.Id == checklistItem.Identity.Id) == null)
                            {
                                ImportExportPackageSummary<ChecklistItemIdentity> checklistSummary = new ImportExportPackageSummary<ChecklistItemIdentity>();
                                checklistSummary.Identity = checklistItem.Identity;
                                checklistSummary.LastModified = checklistItem.LastModifiedDate;
                                checklistSummary.LastModifiedBy = checklistItem.LastModifiedUser;
                                spaPackageImportExportData.ChecklistItems.Add(checklistSummary);
                            }
                        }
                    }
                }
            }
            return memoryStream;
        }


        /// <summary>
        /// Adds every server variable to ServerVariablesCollection, first copying in the value held
        /// for that variable in an existing deployment.
        /// </summary>
        public Stream ExportServerVariablesPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null && spaPackageExportHelper.ServerVariables.Count > 0 && spaPackageImportExportData != null)
            {

                // The Deployment check is done once before the loop. When it is non-null,
                // PackageDeploymentItems and its ServerVariables list are read without further
                // checks.
                var isDeploymentFound = spaPackageImportExportData.Deployment != null;

                foreach (var serverVariable in spaPackageExportHelper.ServerVariables)
                {
                    if (isDeploymentFound)
                    {
                        // A deployment variable matches by Identity.Id, and only the first match
                        // is used.
                        var deploymentServerVariable = spaPackageImportExportData.Deployment.PackageDeploymentItems.ServerVariables.FirstOrDefault(deploymentVariable => deploymentVariable.Identity.Id == serverVariable.Identity.Id);
                        if (deploymentServerVariable != null)
                        {
                            // The deployment value is written onto the helper's variable before it
                            // is wrapped. When no match is found, the variable keeps the value it
                            // had.
                            serverVariable.Value = deploymentServerVariable.Value;
                        }
                    }
                    // There is no duplicate check here, so each helper variable yields one summary
                    // per call.
                    var serverVariableSummary = new ImportExportPackageSummary<Variable>();
                    serverVariableSummary.Identity = serverVariable;
                    spaPackageImportExportData.ServerVariablesCollection.Add(serverVariableSummary);
                }

            }
            
            return memoryStream;

        }

        /// <summary>
        /// Export Device Overridable Settings  in manifest File
        /// </summary>
        /// <param name="memoryStream">memoryStream is stream of output</param>
        /// <param name="spaPackageImportExportData">spaPackageImportExportData is of type SpaPackageImportExportData that stort Overridable</param>
        /// <param name="spaPackageExportHelper">spaPackageExportHelper is of type SpaPackageExportHelper</param>
        /// <returns>Return the given stream</returns>
        public Stream ExportDeviceOverridableSettings(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // Device settings follow the same path as server variables. They may take values from
            // the deployment, and each setting is then always appended to DeviceSettings.
            if (spaPackageExportHelper != null && spaPackageExportHelper.DeviceOverridableSettings.Count > 0 && spaPackageImportExportData != null)
            {
                var isDeploymentFound = spaPackageImportExportData.Deployment != null;
                foreach (var deviceOverirdableSetting in spaPackageExportHelper.DeviceOverridableSettings)
                {
                    if (isDeploymentFound)
                    {
                        // A deployment setting matches only when both Name and Namespace are
                        // equal. A setting with the same name in another namespace is not used.
                        var deploymentOverridableSettings = spaPackageImportExportData.Deployment.PackageDeploymentItems.DeviceOverridableSettings.FirstOrDefault(deploymentDevice =>
                          deploymentDevice.Name == deviceOverirdableSetting.Name &&
                          deploymentDevice.Namespace == deviceOverirdableSetting.Namespace);

                        if (deploymentOverridableSettings != null)
                        {
                            // Both the value and the IsOverridable flag come from the deployment,
                            // so a deployment can also change whether a setting is overridable.
                            deviceOverirdableSetting.Value = deploymentOverridableSettings.Value;
                            deviceOverirdableSetting.IsOverridable = deploymentOverridableSettings.IsOverridable;
                        }
                    }
                    var deviceSettingsSummary = new ImportExportPackageSummary<DeviceOverridableSettings>();
                    deviceSettingsSummary.Identity = deviceOverirdableSetting;
                    spaPackageImportExportData.DeviceSettings.Add(deviceSettingsSummary);
                }
            }
            return memoryStream;
        }

        /// <summary>
        /// Export Connectors Mapping in manifest File
        /// </summary>
        /// <param name="memoryStream">memoryStream is stream of output</param>
        /// <param name="spaPackageImportExportData">spaPackageImportExportData is of type SpaPackageImportExportData that stort All Connectors</param>
        /// <param name="spaPackageExportHelper">spaPackageExportHelper is of type SpaPackageExportHelper</param>
        /// <returns>Return the given stream</returns>
        public Stream ExportConnectorMappings(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // Connector properties take deployment values first and then have sensitive values
            // cleared. That order means a value supplied by the deployment is also blanked.
            if (spaPackageExportHelper != null && spaPackageExportHelper.ExportConnectorDeploymentProperties.Count > 0 && spaPackageImportExportData != null)
            {
                var isDeploymentFound = spaPackageImportExportData.Deployment != null;
                foreach (var connectorDeploymentProperty in spaPackageExportHelper.ExportConnectorDeploymentProperties)
                {
                    if (isDeploymentFound)
                    {

                        // A match needs four equal fields: connector name, process id, property
                        // name and document type id. Two properties that differ only by document
                        // type are kept apart.
                        var deploymentConnectorDeploymentProperty = spaPackageImportExportData.Deployment.PackageDeploymentItems.ExportConnectorDeploymentProperties.FirstOrDefault(deploymentDevice =>
                                                              deploymentDevice.ConnectorName == connectorDeploymentProperty.ConnectorName &&
                                                              deploymentDevice.ProcessId == connectorDeploymentProperty.ProcessId &&
                                                              deploymentDevice.Property == connectorDeploymentProperty.Property &&
                                                              deploymentDevice.DocumentTypeId == connectorDeploymentProperty.DocumentTypeId);

                        if (deploymentConnectorDeploymentProperty != null)
                        {
                            // Value and Override are taken from the deployment entry. Unmatched
                            // properties keep their own.
                            connectorDeploymentProperty.Value = deploymentConnectorDeploymentProperty.Value;
                            connectorDeploymentProperty.Override = deploymentConnectorDeploymentProperty.Override;
                        }
                    }
                    // A property is treated as a credential when its name equals "Default
                    // Password" or "Default User Name", ignoring case, or when either Encrypted
                    // flag is set. For example, "default user name" matches through
                    // OrdinalIgnoreCase.
                    if (connectorDeploymentProperty.Property.Equals("Default Password", StringComparison.OrdinalIgnoreCase)
                        || connectorDeploymentProperty.Property.Equals("Default User Name", StringComparison.OrdinalIgnoreCase)
                        || connectorDeploymentProperty.Encrypted
                        || connectorDeploymentProperty.Encrypted2)
                    {
                        // The value is replaced with an empty string, so the summary still lists
                        // the property but without its value. An already null or empty value is
                        // left as it is.
                        if (!string.IsNullOrEmpty(connectorDeploymentProperty.Value))
                        {
                            connectorDeploymentProperty.Value = string.Empty;
                        }
                    }
                    // Every property, cleared or not, gets a summary in
                    // ExportConnectorDeploymentProperties. There is no duplicate check.
                    var connectorDeploymentSummaryProperty = new ImportExportPackageSummary<ConnectorDeploymentProperty>();
                    connectorDeploymentSummaryProperty.Identity = connectorDeploymentProperty;
                    spaPackageImportExportData.ExportConnectorDeploymentProperties.Add(connectorDeploymentSummaryProperty);
                }
            }
            return memoryStream;
        }

        /// <summary>
        /// Adds the identity of each server XML expression variable to
        /// ServerXmlExpressionVariables. Values are not copied, no deployment is consulted and no
        /// duplicate check is made.
        /// </summary>
        public Stream ExportServerXmlExpressionVariablesPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null && spaPackageExportHelper.ServerXmlExpressionVariables.Count > 0 && spaPackageImportExportData != null)
            {

                foreach (var serverXmlExpressionVariable in spaPackageExportHelper.ServerXmlExpressionVariables)
                {
                    // Only the VariableIdentity is stored, unlike server variables, whose whole
                    // Variable object becomes the summary's identity.
                    ImportExportPackageSummary<VariableIdentity> serverXmlExpressionVariableSummary = new ImportExportPackageSummary<VariableIdentity>();
                    serverXmlExpressionVariableSummary.Identity = serverXmlExpressionVariable.Identity;
                    spaPackageImportExportData.ServerXmlExpressionVariables.Add(serverXmlExpressionVariableSummary);


                }
            }
            // As in the other methods, the caller gets back the same stream it passed in.
            return memoryStream;
        }


    }
}
