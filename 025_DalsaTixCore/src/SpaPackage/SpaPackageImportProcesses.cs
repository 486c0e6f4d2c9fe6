/*
 * Imports the process maps carried in a SPA package, one exported process at a time, and records
 * the outcome of each one in the import result. For every entry the process XML is read for its
 * id, version, name, category, classification group and custom service group. Its version is
 * aligned with any matching business rule in the package, and the map is checked against existing
 * maps, categories and groups before ProcessesImporterExporter.InternalImportMap is called. A
 * local collection of process versions keeps any id and version from being handled twice; it is
 * fed by this loop and by the maps and rules reported back on the shared process import options.
 * Work queue definitions named by each map are gathered into the caller's collection, and when the
 * server allows solution rollback, newly imported items are added to the rollback log.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Variables;
using DalsaTix.Core.Model.Processes.Test;


#endregion Using Directives

namespace DalsaTix.Core.SpaPackage
{
    public partial class SpaPackageImport
    {
        
        /// <summary>
        /// Failures inside the per-process try block become error or warning entries on
        /// spaPackageImportResult instead of ending the loop. importOptions.ProcessImportOptions is
        /// replaced before every imported process, so afterwards the caller holds the options
        /// object from the last import. connectorDeploymentPropertyCollection is passed straight to
        /// InternalImportMap and may be null. childPackagesToImport and
        /// workQueueDefinitionIdentityCollection are not part of the guard below.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Double.ToString", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "6", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Okay for now")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        public void InternalImportProcesses(ExportedProcessCollection exportedProcessCollection,
            SpaPackageImportOptions importOptions,
            SpaPackageImportResult spaPackageImportResult,
            ProcessesImporterExporter processImporterExporter,
            SpaPackageImportExportData spaPackageImportExportData,
            IList<SpaPackageImportExportData> childPackagesToImport,
            WorkQueueDefinitionIdentityCollection workQueueDefinitionIdentityCollection,
            ConnectorDeploymentPropertyCollection connectorDeploymentPropertyCollection = null)
        {
            // Nothing is returned, because every outcome is written into spaPackageImportResult;
            // when this guard fails, the result is left unchanged.
            if (exportedProcessCollection != null && exportedProcessCollection.Count > 0 && processImporterExporter != null &&
                importOptions != null && spaPackageImportResult != null && spaPackageImportExportData != null)
            {
                // Readers for existing maps and categories, and for capture configuration, are
                // created once and reused for every exported process.
                ProcessReader processReader = new ProcessReader();
                CategoryReader categoryReader = new CategoryReader();
                // Holds the id and version of every process handled in this call, plus the maps
                // and business rules that the options report as imported. An entry here makes any
                // later exported process with the same id and version skip the import.
                ProcessIdentityCollection processVersions = new ProcessIdentityCollection();
                // Read once from the global server settings; when false, nothing is written to the
                // rollback log during this call.
                bool allowSolutionRollBack = Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback;
                // May be null, in which case the rollback step is skipped even when rollback is
                // allowed.
                RollbackLog rollbackLog = spaPackageImportResult.RollbackLog;
              
                CaptureConfigurationReader captureReader = new CaptureConfigurationReader();
                foreach (ExportedProcess exportedProcess in exportedProcessCollection)
                {
                    string processId;
                    ProcessIdentity identity;
                    string categoryId;
                    ClassificationGroupIdentity classificationGroupIdentity;
                    string customserviceGroupId;
                    var version = 0.0;
                    // Each process XML is parsed into its own document, and the navigator also
                    // serves as the XmlData node, so InnerXml below serialises the whole document,
                    // edits included.
                    XmlData xmlData = new XmlData(exportedProcess.Xml);
                    XPathNavigator xPath = xmlData.XmlDocument.CreateNavigator();
                    xmlData.XmlNode = xPath;
                    XPathNavigator processMapsXPath = xmlData.XmlNode.SelectSingleNode("processmaps");
                    // An entry without a processmaps element is skipped and gets no result entry.
                    // Inside, the processmap, procdata, mapid, version, mapname and categoryid
                    // nodes are expected to be present. A missing one throws here, outside the try
                    // blocks below, and ends the whole call.
                    if (processMapsXPath != null)
                    {
                        XPathNavigator procdataXPath = processMapsXPath.SelectSingleNode("processmap").SelectSingleNode("procdata");
                        processId = procdataXPath.SelectSingleNode("mapid").Value;
                        // Parsed with the invariant culture, so "2.5" reads as 2.5 whatever the
                        // server's culture is.
                        version = Convert.ToDouble(procdataXPath.SelectSingleNode("version").Value, CultureInfo.InvariantCulture);
                        string processName = procdataXPath.SelectSingleNode("mapname").Value;
                        categoryId = procdataXPath.SelectSingleNode("categoryid").Value;
                        BusinessProcessSettings settings = new BusinessProcessSettings();
                        // Without a settingsxml node, the default settings object created above is
                        // used.
                        XPathNavigator settingsXPathNavigator = procdataXPath.SelectSingleNode("settingsxml");
                        if (settingsXPathNavigator != null)
                        {
                            settings = (BusinessProcessSettings)XmlConverter.ConvertFromXml(settingsXPathNavigator.Value, typeof(BusinessProcessSettings));
                        }
                        // The classification group from the capture settings is kept for the group
                        // checks and for the message of a ClassificationGroupNameClash error.
                        classificationGroupIdentity = new ClassificationGroupIdentity();
                        classificationGroupIdentity.Id = settings.CaptureProcessSettings.ClassificationGroup.Id;
                        classificationGroupIdentity.Name = settings.CaptureProcessSettings.ClassificationGroup.Name;
                        classificationGroupIdentity.Version = settings.CaptureProcessSettings.ClassificationGroup.Version;
                        XPathNavigator customServiceGroupidentityXPathNavigator = procdataXPath.SelectSingleNode("customservicegroupidentity");
                        // Stays empty when the map has no customservicegroupidentity node; the
                        // empty id is still looked up in the result's custom service groups before
                        // the map is imported.
                        customserviceGroupId = String.Empty;
                        if (customServiceGroupidentityXPathNavigator != null)
                        {
                            customserviceGroupId = customServiceGroupidentityXPathNavigator.SelectSingleNode("customservicegroupid").Value;
                        }
                        identity = new ProcessIdentity();
                        identity.Id = processId;
                        identity.Name = processName;
                        identity.Version = version;

                        //if data rule version is not matching with processmap version, modify it.
                        foreach (ImportExportPackageSummary<BusinessRuleIdentity> dataRule in spaPackageImportExportData.BusinessRules)
                        {
                            // Only the XML changes: the local version and identity keep the value
                            // read above. Example: a map with id A and version 1, and a package
                            // business rule for process a with version 3, gets its version node
                            // set to 3 and its XML written back, while identity and the duplicate
                            // checks still use 1. If several rules match, the last one in the loop
                            // decides the written version.
                            if (string.Equals(processId, dataRule.Identity.ProcessId, StringComparison.OrdinalIgnoreCase) && version != dataRule.Identity.Version)
                            {
                                procdataXPath.SelectSingleNode("version").SetValue(dataRule.Identity.Version.ToString());

                                // Writing back matters because InternalImportMap receives
                                // exportedProcess, not this navigator.
                                exportedProcess.Xml = xmlData.XmlNode.InnerXml.ToString();  // reset xml to exportProcess.
                            }
                        }

                        // Built from the values as first read, and used only for the error entry
                        // of the general catch handler at the end.
                        SpaPackageItemImportOptions<ProcessIdentity> spaPackageItemImportOptions = new SpaPackageItemImportOptions<ProcessIdentity>
                        {
                            Identity = new ProcessIdentity
                            {
                                Id = processId,
                                Name = processName,
                                Version = version
                            }
                        };

                        // CanImportItem decides from the package data, child packages and options
                        // whether this process is selected. A process already recorded on the
                        // options as an imported business rule with the same id and version is
                        // passed over.
                        if (this.CanImportItem(processId, SpaPackageArtifactType.ProcessDefinition, spaPackageImportExportData, childPackagesToImport, importOptions) &&
                            !importOptions.ProcessImportOptions.ImportedBusinessRules.Any(i => i.Id == processId && i.Version == version))
                        {
                            // A new ProcessImportOptions, built from the current one, replaces it
                            // on importOptions before each import with category import switched
                            // on; the imported lists and rollback data read after the import come
                            // from this new object.
                            importOptions.ProcessImportOptions = new ProcessImportOptions(importOptions.ProcessImportOptions);
                            importOptions.ProcessImportOptions.ImportCategories = true;
                            // Every server variable selected for the package is handed to the
                            // process import as a Variable that carries only its identity.
                            foreach (SpaPackageItemImportOptions<Model.Variables.Variable> selectedServerVariable in importOptions.ServerVariablesCollection)
                            {
                                Model.Variables.Variable variable = new Model.Variables.Variable {Identity = selectedServerVariable.Identity.Identity};
                                importOptions.ProcessImportOptions.ServerVariables.Add(variable);
                            }
                            try
                            {
                                // The first time an id and version is seen, it is recorded and
                                // imported. A second exported entry with, say, id A and version 2
                                // is then passed over with no result entry.
                                if (processVersions.Find(x => x.Id == identity.Id && x.Version == identity.Version) == null)
                                {
                                    processVersions.Add(identity);

                                    // This is the result entry for this process; it is added to
                                    // the result only when a warning or an error is attached to
                                    // it.
                                    SpaPackageItemImportError<ProcessIdentity> processItem = new SpaPackageItemImportError<ProcessIdentity> { Identity = identity };
                                    // Starts as an empty object so the checks after the try block
                                    // can read it even when InternalImportMap is never called.
                                    ProcessImportError processImportError = new ProcessImportError();
                                    try
                                    {
                                        CategoryIdentity categoryIdentity = new CategoryIdentity {Id = categoryId};
                                       
                                        // Check for process name
                                        if (processReader.ProcessMapVersionExists(identity))
                                        {
                                            // An existing map with the same id and version is
                                            // turned by the catch below into a name-clash warning
                                            // rather than an error, and no import takes place.
                                            throw ExceptionHandler.CreateUserException(ErrorCode.BusinessProcessMapExists, null, identity.Name);
                                        }
                                        else
                                        {
                                            // The same name with a different version is only a
                                            // warning, and the import continues.
                                            if (processReader.ProcessMapNameExists(identity))
                                            {
                                                processItem.Warning = new ImportWarningsInfo();
                                                processItem.Warning.Warnings.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ProcessMapExistsImportWarning), identity.Name));
                                                spaPackageImportResult.Processes.Add(processItem);
                                            }
                                        }
                                        // Check for category
                                        if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId) == -1)
                                        {

                                            // An unknown category id ends this process with a
                                            // category error entry.
                                            if (!categoryReader.CheckCategoryIdExists(categoryIdentity))
                                            {
                                                throw ExceptionHandler.CreateUserException(ErrorCode.NoCategoryExists, null);
                                            }

                                            int indexItem = spaPackageImportResult.ClassificationGroups.FindIndex(x => x.Identity.Id == classificationGroupIdentity.Id);
                                            // A classification group that is already in the result
                                            // is accepted only when it has no error and either no
                                            // Warning or a Warning with a Warnings list.
                                            bool isCaptureProcess = (indexItem > -1
                                                && spaPackageImportResult.ClassificationGroups[indexItem].Error == null
                                                && (spaPackageImportResult.ClassificationGroups[indexItem].Warning == null
                                                    || spaPackageImportResult.ClassificationGroups[indexItem].Warning.Warnings != null)) ? true : false;
                                            // A group that is absent from the results, or that
                                            // passes the test above, lets the import go ahead. A
                                            // group that is present with an error, or with a
                                            // Warning whose list is null, stops it with a
                                            // classification group error.
                                            if ((indexItem == -1) || (isCaptureProcess))
                                            {
                                                // Processes with an empty classification group id
                                                // skip the lookup. The lookup's return value is
                                                // discarded, and any exception it raises is handled
                                                // by the catch blocks below.
                                                if (!string.IsNullOrEmpty(classificationGroupIdentity.Id))
                                                    captureReader.GetClassificationGroup(classificationGroupIdentity);
                                                // Check for custom service group references.
                                                if (spaPackageImportResult.CustomServiceGroups.FindIndex(x => x.Identity.Id == customserviceGroupId) == -1)
                                                {
                                                    // When a group with this custom service group id is
                                                    // already in the result, the map is not imported
                                                    // here and processImportError stays the empty
                                                    // object.
                                                    processImportError = processImporterExporter.InternalImportMap(exportedProcess, importOptions.ProcessImportOptions, connectorDeploymentPropertyCollection, true);
                                                }

                                            }
                                            else
                                            {
                                                // Reached only when the classification group is
                                                // already in the results but fails the test above.
                                                throw ExceptionHandler.CreateUserException(ErrorCode.CaptureProcessMapNoClassificationGroup, null);
                                            }
                                        }
                                    }
                                    catch (UserException uex)
                                    {
                                        // User exceptions with codes not handled below are
                                        // recorded as errors with their message. Execution then
                                        // continues to the queue and rollback steps.
                                        switch (uex.ErrorCode)
                                        {
                                            // A map that already exists with this id and version
                                            // becomes a warning entry on the result.
                                            case ErrorCode.BusinessProcessMapExists:
                                                processItem.Warning = new ImportWarningsInfo();
                                                processItem.Warning.Warnings.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ImportProcessMapNameClash), identity.Name));
                                                spaPackageImportResult.Processes.Add(processItem);
                                                break;
                                            // The category error goes into a new entry, so
                                            // processItem itself carries no error and is not added
                                            // at the end unless the import result gives it one.
                                            case ErrorCode.NoCategoryExists:
                                                SpaPackageItemImportError<ProcessIdentity> categoryClash = new SpaPackageItemImportError<ProcessIdentity> { Identity = identity };
                                                categoryClash.Error = new ImportErrorsInfo();
                                                categoryClash.Error.Errors.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.SpaPackageImportFailureCategory)));
                                                spaPackageImportResult.Processes.Add(categoryClash);
                                                break;
                                            // As with the category error, the message goes into a
                                            // separate entry, and processItem stays without an
                                            // error.
                                            case ErrorCode.CaptureProcessMapNoClassificationGroup:
                                                SpaPackageItemImportError<ProcessIdentity> classError = new SpaPackageItemImportError<ProcessIdentity>()
                                                {
                                                    Identity = identity,
                                                    Error = new ImportErrorsInfo()
                                                };
                                                classError.Error.Errors.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CaptureProcessMapNoClassificationGroup)));
                                                spaPackageImportResult.Processes.Add(classError);
                                                break;
                                            case ErrorCode.ClassificationGroupNameClash:
                                                // Rethrown as a new user exception carrying the
                                                // group name, which leaves this catch and is caught
                                                // by the general handler at the end. That handler
                                                // records it by message, and the version, work queue
                                                // and rollback steps for this process are skipped.
                                                throw ExceptionHandler.CreateUserException(ErrorCode.ClassificationGroupNameClash, null, classificationGroupIdentity.Name);
                                            // Any other user error code, including one raised by
                                            // the group lookup or the map import, is recorded with
                                            // the exception's own message.
                                            default:
                                                SpaPackageItemImportError<ProcessIdentity> otherError = new SpaPackageItemImportError<ProcessIdentity>()
                                                {
                                                    Identity = identity,
                                                    Error = new ImportErrorsInfo()
                                                };
                                                otherError.Error.Errors.Add(uex.Message);
                                                spaPackageImportResult.Processes.Add(otherError);
                                                break;
                                        }
                                    }

                                    // Business rules reported on the options as imported join the
                                    // handled versions, so later exported entries with the same id
                                    // and version are not imported again.
                                    foreach (ProcessIdentity importedProcessIdentity in importOptions.ProcessImportOptions.ImportedBusinessRules)
                                    {
                                        if (processVersions.Find(x => x.Id == importedProcessIdentity.Id && x.Version == importedProcessIdentity.Version) == null)
                                        {
                                            processVersions.Add(importedProcessIdentity);
                                        }
                                    }

                                    // The same merge for imported maps; both loops run even when
                                    // this process failed its checks.
                                    foreach (ProcessIdentity importedProcessIdentity in importOptions.ProcessImportOptions.ImportedMaps)
                                    {
                                        if (processVersions.Find(x => x.Id == importedProcessIdentity.Id && x.Version == importedProcessIdentity.Version) == null)
                                        {
                                            processVersions.Add(importedProcessIdentity);
                                        }
                                    }

                                    // Build work queue definition list with associated processes
                                    if (xPath.SelectSingleNode("processmaps").SelectSingleNode("workqueuedefinitionid") != null)
                                    {
                                        // The processmaps level is read first, and the procdata
                                        // level only when processmaps has no workqueuedefinitionid
                                        // node. An empty id is ignored. This step runs whether or
                                        // not the import succeeded.
                                        string workQueuedefinitionId = xPath.SelectSingleNode("processmaps").SelectSingleNode("workqueuedefinitionid").Value;
                                        if (!string.IsNullOrEmpty(workQueuedefinitionId))
                                        {
                                            workQueueDefinitionIdentityCollection.AddUnique(new WorkQueueDefinitionIdentity { Id = workQueuedefinitionId });
                                        }
                                    }

                                    else if (procdataXPath.SelectSingleNode("workqueuedefinitionid") != null)
                                    {
                                        // Technically this code should never execute anymore, but it is here to make sure nothing is missed when importing a process map
                                        string workQueuedefinitionId = procdataXPath.SelectSingleNode("workqueuedefinitionid").Value;
                                        if (!string.IsNullOrEmpty(workQueuedefinitionId))
                                        {
                                            workQueueDefinitionIdentityCollection.AddUnique(new WorkQueueDefinitionIdentity { Id = workQueuedefinitionId });
                                        }
                                    }

                                    // The value is null here only if InternalImportMap returned
                                    // null; otherwise it is either the importer's result or the
                                    // empty object created above.
                                    if (processImportError != null)
                                    {
                                        // Set identity with the entire string. Incase the id has moved.
                                        if (!string.IsNullOrEmpty(processImportError.Process.Id))
                                        {
                                            // The version stays the one read from procdata, not
                                            // one reported by the importer.
                                            processItem.Identity = new ProcessIdentity { Id = processImportError.Process.Id, Name = processImportError.Process.Name, Version = version };
                                        }

                                        // Only the first error reported by the importer is kept on
                                        // the entry.
                                        if (processImportError.Errors != null && processImportError.Errors.Count > 0)
                                        {
                                            processItem.Error = new ImportErrorsInfo();
                                            processItem.Error = processImportError.Errors[0];
                                        }

                                        // Only the first warning is kept, and none is kept when
                                        // that first one is the not-latest-version business rule
                                        // warning, even if others follow it.
                                        if (processImportError.Warnings != null && processImportError.Warnings.Count > 0 &&
                                            processImportError.Warnings[0].ImportWarningType != ImportWarningType.NotTheLatestVersionBusinessRule)
                                        {
                                            processItem.Warning = new ImportWarningsInfo();
                                            processItem.Warning = processImportError.Warnings[0];
                                        }

                                        if (processItem.Error != null || processItem.Warning != null)
                                        {
                                            // Avoids a second entry for the same id and version.
                                            if (spaPackageImportResult.Processes.FindIndex(x => x == processItem || (x.Identity.Id == processItem.Identity.Id && x.Identity.Version == processItem.Identity.Version)) == -1)
                                            {
                                                // processItem may already be in the result from the
                                                // name-exists warning, which the reference test
                                                // catches.
                                                spaPackageImportResult.Processes.Add(processItem);
                                            }
                                        }

                                    }

                                    if (allowSolutionRollBack)       //if process imported,add to rolback log.
                                    {
                                        // A process is logged only when the importer marked it as
                                        // imported and it is neither a business rule nor a service
                                        // process.
                                        if (processImportError.IsProcessImported && rollbackLog != null && !exportedProcess.ProcessType.IsBusinessRule() && exportedProcess.ProcessType != ProcessType.ServiceProcess)
                                        {
                                            // Called before each set of additions to NewItems for
                                            // this process.
                                            rollbackLog.InitializeNewItems();

                                            // The collected rollback data is tagged with this
                                            // process's identity and logged only when it holds at
                                            // least one role, process note, test case or export
                                            // connector mapping.
                                            if (importOptions.ProcessImportOptions.ProcessRollbackLogData.Roles.Count > 0 || importOptions.ProcessImportOptions.ProcessRollbackLogData.ProcessNotes.Count > 0
                                                || importOptions.ProcessImportOptions.ProcessRollbackLogData.TestCases.Count > 0 ||
                                                importOptions.ProcessImportOptions.ProcessRollbackLogData.ExportConnectorMappings.Count > 0)
                                            {
                                                importOptions.ProcessImportOptions.ProcessRollbackLogData.ProcessIdentity = exportedProcess.Process;
                                                rollbackLog.NewItems.AddUniqueProcessRollbackData(importOptions.ProcessImportOptions.ProcessRollbackLogData);
                                            }

                                            // Case definitions and case fragments go to their own
                                            // lists. Any other process type is logged as a
                                            // process, unless NewItems already has a business rule
                                            // whose ProcessId matches it or a custom service with
                                            // its id.
                                            if (exportedProcess.ProcessType == ProcessType.CaseDefinition)
                                                rollbackLog.NewItems.AddUniqueCaseDefinition(exportedProcess.Process);
                                            else if (exportedProcess.ProcessType == ProcessType.CaseFragment)
                                                rollbackLog.NewItems.AddUniqueCaseFragment(exportedProcess.Process);
                                            else
                                            {
                                                BusinessRuleIdentity existingRule = rollbackLog.NewItems.BusinessRules.Where(item => item.ProcessId == exportedProcess.Process.Id).FirstOrDefault();
                                                CustomServiceIdentity customService = rollbackLog.NewItems.CustomServices.Where(item => item.Id == exportedProcess.Process.Id).FirstOrDefault();
                                                if (existingRule == null && customService == null)
                                                      rollbackLog.NewItems.AddUniqueProcess(exportedProcess.Process);
                                            }
                                        }
                                    }
                                    
                                }
                              
                            }
                            catch (System.Exception ex)
                            {
                                // Catch all THIS SHOULD NEVER HAPPEN
                                SpaPackageItemImportError<ProcessIdentity> errorItem = new SpaPackageItemImportError<ProcessIdentity> { Identity = spaPackageItemImportOptions.Identity };
                                // The entry uses the identity as first read from the XML and
                                // records only the exception message; the loop then moves on to
                                // the next exported process.
                                errorItem.Error = new ImportErrorsInfo();
                                errorItem.Error.Errors.Add(ex.Message);
                                spaPackageImportResult.Processes.Add(errorItem);
                            }
                        }
                    }
                }
            }
        }
    }
}
