/*
 * Builds the XML export of a process map, and fills caller-supplied collections with the capture
 * profiles and business rules that a process and its associated processes use. ConvertToXml loads
 * the selected process and, for an AllFragments export, each associated fragment. It then calls a
 * long series of exporter helpers. Each helper writes its result into the shared XmlData's Xml
 * property, so the caller reads that property straight after the call and either stores it or
 * appends it to a detached "processmaps" element. For SPA exports most of that XML is left out,
 * and .NET references and tagged items go to the SPA export helper instead. The main process and
 * fragment XML are gathered in a StringBuilder and appended after every other section.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.SpaPackage;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.ImportExport
{
    /// <summary>
    /// Helper class for process export and import.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ProcessesImporterExporter : IXmlConvertible
    {
        /// <summary>
        /// XPath relative to a release setup data adapter node, selecting its UserName child; the
        /// next constant selects the Password child in the same way.
        /// </summary>
        private const string UserNamePath = "ReleaseSetupDataAdapter/UserName";
        private const string PasswordPath = "ReleaseSetupDataAdapter/Password";
        /// <summary>
        /// Absolute XPath selecting the Value of any PropertyAdapter whose Name child equals
        /// Runtime_Username; the next constant does the same for Runtime_Password.
        /// </summary>
        private const string RuntimeUsernamePath = @"//PropertyAdapter[Name='Runtime_Username']/Value";
        private const string RuntimePasswordPath = @"//PropertyAdapter[Name='Runtime_Password']/Value";

        private WebServiceCollection webServiceCollection;
        private ResourceIdentity resource;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = @"Testing")]
#pragma warning disable CS0414
        private Stream zippedStream;
#pragma warning restore CS0414
        private bool isSpaImport;
        /// <summary>
        /// When set, ConvertToXml rejects a process whose loaded status is ProcessStatusType.Any by
        /// throwing a user exception with InvalidProcessStatus.
        /// </summary>
        private bool isSourceControl;

        /// <summary>
        /// Convert to xml.
        /// </summary>
        /// <param name="existingXmlData">The xmlData.</param>
        /// <param name="options">The options.</param>
        /// <returns>The xml data.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Class need to have more methods")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // Both arguments must be non-null. The options must also be a ProcessExportOptions,
            // because the cast below throws InvalidCastException for any other type.
            ArgumentValidator.ValidateForNotNull("XmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            // create variable collection to add variables from all associated process
            VariableCollection variables = new VariableCollection();
            ProcessExportOptions exportOptions = (ProcessExportOptions)options;
            // A null DocumentTemplates is replaced with an empty collection. This changes the
            // caller's options object, not a copy.
            if (exportOptions.DocumentTemplates == null)
            {
                exportOptions.DocumentTemplates = [];
            }
            // These strings and the assets collection receive XML fragments and data from
            // ExportCaptureData through ref parameters. They are appended near the end of the
            // export in a fixed order.
            string bpmApplications = string.Empty;
            string documentTypes = string.Empty;
            string reportingTags = string.Empty;
            string taggedItems = string.Empty;
            AssetIdentityCollection assets = [];
            // Registers a schema carrying the urn:schemas-microsoft-com:xml-data namespace in the
            // shared document's schema set.
            XmlSchema xmlSchema = new XmlSchema();
            xmlSchema.Namespaces.Add("xmlns", "urn:schemas-microsoft-com:xml-data");
            existingXmlData.Document.Schemas.Add(xmlSchema);
            // The root element is never attached to the document. Every exported section is
            // concatenated into its InnerXml, and its OuterXml becomes the final result.
            XmlElement processMapElement = existingXmlData.Document.CreateElement("processmaps");
            processMapElement.SetAttribute("xmlns:dt", "urn:schemas-microsoft-com:datatypes");
            XmlAttribute attr = existingXmlData.Document.CreateAttribute("dbversion");
            // The dbversion attribute carries the server's product database version, as formatted
            // by StringHelper.FormatProductDatabaseVersion.
            ServerReader serverReader = new ServerReader();
            string dbVersion = serverReader.GetProductDatabaseVersion();
            ProcessReader processReader = new ProcessReader();
            string formattedDbVersion = StringHelper.FormatProductDatabaseVersion(dbVersion);
            attr.Value = formattedDbVersion;
            processMapElement.Attributes?.Append(attr);
            XmlAttribute parentprocessmapversion = existingXmlData.Document.CreateAttribute("parentprocessmapversion");
            // The version is written with six decimals in invariant culture, so a version of 2.5
            // becomes "2.500000" on every machine.
            parentprocessmapversion.Value = exportOptions.ProcessIdentity.Version.ToString("0.000000", CultureInfo.InvariantCulture);
            processMapElement.Attributes?.Append(parentprocessmapversion);
            XmlAttribute parentprocessmapid = existingXmlData.Document.CreateAttribute("parentprocessmapid");
            parentprocessmapid.Value = exportOptions.ProcessIdentity.Id;
            processMapElement.Attributes?.Append(parentprocessmapid);
            // The export flags are set through the nested Data initializer before
            // LoadFromRepository runs. IsPackageExport is set only on the main process, not on the
            // fragments loaded below.
            Process processDetails = new Process(exportOptions.ProcessIdentity)
            {
                Data =
                {
                    IsExport = true,
                    IsPackageExport = exportOptions.IsSpaExport
                }
            };
            processDetails.LoadFromRepository();
            if (processDetails.Data.Status == ProcessStatusType.Any && this.isSourceControl)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidProcessStatus, null);
            }
            // Variables start with the main process's variables. Each fragment's variables are
            // added in the loop below, and the combined set is passed to the capture and
            // data-model exports.
            variables.AddRange(processDetails.Variables);
            // The process type is copied back into the options, so each later helper that receives
            // exportOptions can read it.
            exportOptions.ProcessType = processDetails.ProcessSummary.ProcessType;

            // if WorkQueueDefinitionId is not available in processDetail, need to check user
            // permission for WorkQueue
            if (processDetails.Data.WorkQueueDefinition != null && !string.IsNullOrEmpty(processDetails.Data.WorkQueueDefinition.Id) && !string.IsNullOrEmpty(exportOptions.SessionId))
            {
                // Validate takes the session id by ref, so a local copy is passed and the
                // SessionId on the options is not reassigned by the call.
                string sessionId = exportOptions.SessionId;
                SessionValidator.Validate(ref sessionId, false, AclType.Queue, PermissionType.Read);
            }

            processDetails.ConvertToXml(existingXmlData, exportOptions);
            // The main process XML is held aside, and the shared buffer is then cleared so that
            // the next writer starts from an empty Xml value.
            string exportedXmlData = existingXmlData.Xml;
            existingXmlData.Xml = string.Empty;
            // These collections are filled by the helpers below. associatedProcesses is populated
            // only for AllFragments exports, so for any other export type the loops over it do
            // nothing.
            ProcessIdentityCollection associatedProcesses = new ProcessIdentityCollection();
            ResourceCollection resources = new ResourceCollection();
            ResourceCollection clonedResources = new ResourceCollection();
            BusinessRuleIdentityCollection businessRuleIdentityCollection = new BusinessRuleIdentityCollection();
            StringBuilder builder = new StringBuilder();
            if (exportOptions.ExportType == ProcessExportType.AllFragments)
            {
                // Get all the fragment/maps associated with process; these will not include all the data that is associated
                processReader.GetAssociatedMapsWithCaseProcess(exportOptions.ProcessIdentity, exportOptions.ExportCaseFragments, associatedProcesses, businessRuleIdentityCollection);
                // Looked up only when fragments exist; otherwise it stays 0.0 and the loop below
                // has nothing to visit.
                var latestVenrsionOfExportingMap = 0.0;

                if (associatedProcesses != null && associatedProcesses.Count > 0)
                {
                    latestVenrsionOfExportingMap = processReader.GetLatestProcessVersion(exportOptions.ProcessIdentity,ProcessStatusType.Authored, loadFromCache: false).LatestVersion;
                }

                var isExportVersionIsLessThanLatestVersion = false;
                // Exporting an older version switches fragment resolution to the case-compatible
                // lookup. For example, exporting version 1.0 of a map whose latest authored
                // version is 3.0 makes this true, and each fragment resolves to the version
                // compatible with that case.
                isExportVersionIsLessThanLatestVersion = (exportOptions.Version < latestVenrsionOfExportingMap);
                foreach (ProcessIdentity processIdentity in associatedProcesses!)
                {
                    // The fragment version is resolved inside the try block so that only the
                    // NoProcessVersionWithExportVersion error falls back to the fragment's latest
                    // authored version.
                    double latestFragmentProcessVersion = 0;
                    if (isExportVersionIsLessThanLatestVersion)
                    {
                        try
                        {
                            latestFragmentProcessVersion = processReader.GetCompatibleVersionOfFragmentForCase(
                                exportOptions.ProcessIdentity, processIdentity.Id);
                        }
                        catch (UserException exception)
                        {
                            // Only the "no process version with export version" error is handled,
                            // by falling back to the fragment's latest authored version. Any other
                            // UserException is rethrown.
                            if (exception.ErrorCode == ErrorCode.NoProcessVersionWithExportVersion)
                            {
                                latestFragmentProcessVersion = processReader.GetLatestProcessVersion(processIdentity, ProcessStatusType.Authored, loadFromCache: false).LatestVersion;
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                    else
                    {
                        latestFragmentProcessVersion = processReader.GetLatestProcessVersion(
                                processIdentity, ProcessStatusType.Authored, loadFromCache: false).LatestVersion;
                    }

                    // The identity's Version is overwritten in place. The same identity objects
                    // inside associatedProcesses carry this resolved version to every later
                    // helper.
                    processIdentity.Version = latestFragmentProcessVersion;
                    Process processDetail = new Process(processIdentity)
                    {
                        Data =
                        {
                            IsExport = true,
                        }
                    };
                    processDetail.LoadFromRepository();
                    variables.AddRange(processDetail.Variables);
                    // Each fragment's XML is copied into the builder at once, before the next
                    // ConvertToXml call overwrites the shared buffer.
                    processDetail.ConvertToXml(existingXmlData, exportOptions);
                    builder.Append(existingXmlData.Xml);
                }
            }

            CategoryCollection categories = [];
            // Stays null unless server variables are exported, because only that helper assigns it
            // through its out parameter.
            GroupingCollection? groupings = null;
            StringCollection categoryIds = [];

            // For non-SPA exports the list-variable XML is the first section placed in the root
            // element. The categoryIds and categories passed here can be filled by that helper.
            if (!exportOptions.IsSpaExport)
            {
                string listVariablesAsXML = this.GetAndCheckListVariablesAsXML(existingXmlData, exportOptions, categoryIds, categories, associatedProcesses);
                processMapElement.InnerXml += listVariablesAsXML;
            }

            // Fragment XML is already in the builder at this point. With fragments F1 and F2 and
            // main process M, the builder ends as F1F2M when ExportCaseFragments is false and as
            // MF1F2 when it is true.
            if (!exportOptions.ExportCaseFragments)
            {
                builder.Append(exportedXmlData); //// this is to ensure the order of the xml elements when we are exporting the case fragments
            }
            else
            {
                builder.Insert(0, exportedXmlData);
            }

            //// Overwrite the category from selected UI if a new category has been selected from UI.
            if (exportOptions.CategoryIds != null && exportOptions.CategoryIds.Count > 0)
            {
                // The collection is replaced, not merged, so any ids gathered by the list-variable
                // step are discarded when the UI supplies its own ids.
                categoryIds = exportOptions.CategoryIds;
            }

            string taggedItemsXML = string.Empty;

            string onlineHelpDocumentsXml = string.Empty;
            BusinessRuleCollection businessRules = [];
            LookupCollection lookups = [];
            string webReferencesXmlData = string.Empty;
            string customServiceGroupsXmlData = string.Empty;
            string customServicesXmlData = string.Empty;
            string dataModelsXmlData = string.Empty;
            string tagsXmlData = string.Empty;

            TaggedItemCollection taggedItemCollection = [];
            // True for every non-SPA export, and for SPA exports only when the package type is
            // GlobalLogic. The same test guards server variables, threadpools, tags and reporting
            // tags below.
            if (!exportOptions.IsSpaExport || (exportOptions.IsSpaExport && exportOptions.SpaPackageExportHelper.SpaPackageType == SpaPackageType.GlobalLogic))
            {
                // Fills the ref strings and collections with capture-related XML and data, and can
                // append to the builder. The lookups it returns later decide whether static data
                // is exported.
                this.ExportCaptureData(existingXmlData, processDetails, associatedProcesses, variables, categoryIds, categories, exportOptions, builder, ref bpmApplications, ref documentTypes, ref taggedItemsXML, ref businessRules, ref lookups, ref onlineHelpDocumentsXml, ref assets, this.zippedStream, ref reportingTags, ref taggedItems, ref tagsXmlData, ref taggedItemCollection);
            }
            if (!exportOptions.IsSpaExport)
            {
                // Business rules are collected in this order: rules on document containers, rules
                // from AddDocument nodes, then processes referenced by the rules. The last step
                // can add to associatedProcesses and the builder. Only after that is the rule XML
                // written into the buffer.
                this.GetBusinessRulesInDocumentContainer(existingXmlData, exportOptions, processDetails, businessRules, associatedProcesses, builder);
                this.PopulateBusinessrulesFromAddDocumentNode(existingXmlData, exportOptions, processDetails, businessRules, associatedProcesses, builder);
                this.GetAssociatedProcessesInBusinessRules(associatedProcesses, ref businessRules, exportOptions, existingXmlData, builder);
                this.GetAndExportBusinessRulesAsXML(existingXmlData, exportOptions, associatedProcesses, businessRules);
                // Read permission on business classes is checked only when a session id exists and
                // the business-rule XML now in the buffer is longer than 31 characters.
                if (!string.IsNullOrEmpty(exportOptions.SessionId) && existingXmlData.Xml.Length > 31)
                {
                    string sessionId = exportOptions.SessionId;
                    SessionValidator.Validate(ref sessionId, false, AclType.BusinessClasses, PermissionType.Read);
                }
                // webReferencesXmlData holds the output of GetAndExportBusinessRulesAsXML. Each
                // later snapshot is taken at once because the next helper overwrites the buffer.
                webReferencesXmlData = existingXmlData.Xml;
                this.GetAndExportCustomServiceGroupsAsXML(existingXmlData, exportOptions, associatedProcesses, categories);
                customServiceGroupsXmlData = existingXmlData.Xml;
                this.GetAndExportCustomServicesAsXML(existingXmlData, exportOptions, associatedProcesses);
                customServicesXmlData = existingXmlData.Xml;
                this.GetAndExportDataModelsAsXML(existingXmlData, exportOptions, variables, ref taggedItemCollection);
                dataModelsXmlData = existingXmlData.Xml;
            }

            //// Server variables and ExpressionTypeExternalOperatorCollection.
            if (exportOptions.ExportServerVariables)
            {
                if (!exportOptions.IsSpaExport || (exportOptions.IsSpaExport && exportOptions.SpaPackageExportHelper.SpaPackageType == SpaPackageType.GlobalLogic))
                {
                    // Both server variables and server XML expressions are written into the buffer
                    // in a single call, which is appended to the root straight away.
                    this.GetAndExportServerVariablesAndServerXmlExpressionsAsXML(existingXmlData, exportOptions, associatedProcesses, categoryIds, categories, out groupings);
                    processMapElement.InnerXml += existingXmlData.Xml;
                }
            }

            if (!exportOptions.IsSpaExport)
            {
                // Because of this placement, non-SPA output runs in this order: list variables,
                // server variables, business rules, custom service groups, custom services and
                // data models.
                processMapElement.InnerXml += webReferencesXmlData;

                //// Custom Service Groups.
                processMapElement.InnerXml += customServiceGroupsXmlData;

                //// Custom Services.
                processMapElement.InnerXml += customServicesXmlData;

                //// Data Models.
                processMapElement.InnerXml += dataModelsXmlData;
            }

            //// Entity Definition.
            SPPEntityDefinitionCollection entityDefinitions = [];

            if (!exportOptions.IsSpaExport)
            {
                // Also returns, through an out parameter, the resources cloned from entity
                // definitions. These are handed to the resource export below.
                entityDefinitions = this.GetAndExportEntityDefinitionAsXML(existingXmlData, exportOptions, associatedProcesses, out clonedResources);
                if (entityDefinitions != null && entityDefinitions.Count > 0)
                {
                    processMapElement.InnerXml += existingXmlData.Xml;
                }
            }

            string adObjects = string.Empty;
            string adUserGroups = string.Empty;
            if (exportOptions.ExportResources)
            {
                // Runs for SPA exports as well, so that resources are available for the extension
                // export, but its XML is kept only for non-SPA exports.
                this.GetAndExportResourcesAsXML(existingXmlData, exportOptions, associatedProcesses, categoryIds, categories, clonedResources, out resources);
                if (!exportOptions.IsSpaExport)
                {
                    //// Resources.
                    adObjects = existingXmlData.Xml;

                    // Persona export replaces the buffer, which is why the resource XML was saved
                    // into adObjects first.
                    this.GetAndExportPersonaCollectionAsXML(existingXmlData, resources, exportOptions);
                    adUserGroups = existingXmlData.Xml;
                }
            }

            string resourceExtensions = string.Empty;
            // Extensions need both the option and at least one exported resource. When they are
            // not generated, resourceExtensions stays empty, so the append below adds nothing.
            if (exportOptions.ExportResourcesExtensions && resources != null && resources.Count > 0)
            {
                this.GetAndExportResourceExtensionsAsXML(existingXmlData, resources, DataFormat.Export);
                resourceExtensions = existingXmlData.Xml;
            }

            if (!exportOptions.IsSpaExport)
            {
                // Resource and persona sections are appended only when non-blank, and they come
                // after the extensions were built but before the categories.
                if (!string.IsNullOrWhiteSpace(adObjects))
                {
                    processMapElement.InnerXml += adObjects;
                }
                if (!string.IsNullOrWhiteSpace(adUserGroups))
                {
                    processMapElement.InnerXml += adUserGroups;
                }
            }
            if (exportOptions.ExportResourcesExtensions)
            {
                processMapElement.InnerXml += resourceExtensions;
            }

            DotNetReferenceCollection localDotNetReferenceCollection = [];
            // Gathers the .NET references of the main process and its associated processes. They
            // supply the ids for the category export, go to the SPA helper for SPA exports, and
            // are serialized as XML in the tag section.
            localDotNetReferenceCollection = this.GetLocalDotNetReferencesOfProcessAndAssociated(exportOptions.ProcessIdentity, associatedProcesses);
            if (!exportOptions.IsSpaExport)
            {
                //// Categories.
                if (exportOptions.ExportCategories)
                {
                    StringCollection referenceIds = [];
                    // The reference ids of these .NET references are passed to the category export
                    // together with the category ids.
                    referenceIds.AddRange(localDotNetReferenceCollection.Select(a => a.ReferenceInfo.ReferenceId));
                    this.GetAndExportCategoriesAsXML(existingXmlData, exportOptions, associatedProcesses, referenceIds, categoryIds, categories);
                    if (!exportOptions.IsSpaExport)
                    {
                        processMapElement.InnerXml += existingXmlData.Xml;
                    }
                }

                //// Static Data
                if ((entityDefinitions != null && entityDefinitions.Count > 0) || lookups.Count > 0)
                {
                    this.GetAndExportStaticDataAsXML(existingXmlData, exportOptions, entityDefinitions, lookups);
                    if (!exportOptions.IsSpaExport)
                    {
                        processMapElement.InnerXml += existingXmlData.Xml;
                    }
                }

                if (!exportOptions.IsSpaExport)
                {
                    //// Export lookups used in Process Variables
                    LookupIdentityCollection lookupUsedInProcessVariables = [];
                    SpaPackageItemAssociations spaPackageItemAssociations = new SpaPackageItemAssociations();
                    // Collects the lookups referenced by the main process's variable display
                    // properties. Only those lookups are exported here, and only the main
                    // process's settings are read.
                    spaPackageItemAssociations.GetLookupsUsedInProcessVariables(processDetails.Data.Settings.VariableDisplayPropertiesCollection, ref lookupUsedInProcessVariables);
                    if (lookupUsedInProcessVariables.Count > 0)
                    {
                        this.GetLookupsUsedInProcess(lookupUsedInProcessVariables).ConvertToXml(existingXmlData, exportOptions);
                        processMapElement.InnerXml += existingXmlData.Xml;
                    }
                }
            }
            else
            {
                if (localDotNetReferenceCollection.Count > 0)
                {
                    // For SPA exports the references are merged uniquely into the package helper
                    // instead of being written as XML.
                    exportOptions.SpaPackageExportHelper.DotNetReferences.AddUniqueRange(localDotNetReferenceCollection);
                }
            }

            // Web services and OAuth servers are exported for every export type. Their XML is
            // appended only for non-SPA exports.
            this.GetAndExportWebServicesAsXML(existingXmlData, exportOptions, associatedProcesses);
            if (!exportOptions.IsSpaExport)
            {
                processMapElement.InnerXml += existingXmlData.Xml;
            }

            //// OAuth.
            this.GetAndExportOAuthServersAsXML(existingXmlData, exportOptions);
            if (!exportOptions.IsSpaExport)
            {
                processMapElement.InnerXml += existingXmlData.Xml;
            }

            if (processDetails.Data.WorkQueueDefinition != null && !string.IsNullOrWhiteSpace(processDetails.Data.WorkQueueDefinition.Id))
            {
                /// add workqueue information
                XmlElement workqueuedefinitionid = existingXmlData.Document.CreateElement(@"workqueuedefinitionid");
                workqueuedefinitionid.InnerText = Convert.ToString(processDetails.Data.WorkQueueDefinition.Id, CultureInfo.InvariantCulture);
                existingXmlData.Document.AppendChild(workqueuedefinitionid);
                existingXmlData.Xml = existingXmlData.Document.OuterXml;
                processMapElement.InnerXml += existingXmlData.Xml;
            }

            //// Threadpool
            if (!exportOptions.IsSpaExport || (exportOptions.IsSpaExport && exportOptions.SpaPackageExportHelper.SpaPackageType == SpaPackageType.GlobalLogic))
            {
                this.GetAndExportThreadpoolsAsXML(existingXmlData, exportOptions, associatedProcesses);
            }
            // For non-SPA exports the buffer appended here holds the threadpool output just
            // produced.
            if (!exportOptions.IsSpaExport)
            {
                processMapElement.InnerXml += existingXmlData.Xml;
            }

            //// tags
            ProcessIdentityCollection processIdentities = [];
            processIdentities.Add(exportOptions.ProcessIdentity);
            ProcessIdentityCollection mapAndBusinessRuleIdentities = [];
            foreach (ProcessIdentity processIdentity in associatedProcesses!)
            {
                BusinessRuleIdentity? businessRuleIdentity = businessRuleIdentityCollection.FirstOrDefault(item => item.ProcessId == processIdentity.Id);
                if (businessRuleIdentity == null)
                {
                    processIdentities.AddUnique(processIdentity);
                    continue;
                }

                mapAndBusinessRuleIdentities.AddUnique(processIdentity);
            }
            if (!exportOptions.IsSpaExport || (exportOptions.IsSpaExport && exportOptions.SpaPackageExportHelper.SpaPackageType == SpaPackageType.GlobalLogic))
            {
                // Adds tags for these artifacts into taggedItemCollection, which may already hold
                // items added by the capture and data-model exports through their ref parameters.
                this.importExportHelper.GetTagsForArtifacts(taggedItemCollection, processIdentities, mapAndBusinessRuleIdentities, null, null, null, null);
                if (taggedItemCollection.Count > 0)
                {
                    if (exportOptions.IsSpaExport)
                    {
                        // SPA exports hand the tagged items to the package helper, merged without
                        // duplicates, instead of serializing them.
                        exportOptions.SpaPackageExportHelper.TaggedItems.AddUniqueData(taggedItemCollection);
                    }
                    else
                    {
                        taggedItemCollection.ConvertToXml(existingXmlData, exportOptions);
                        processMapElement.InnerXml += existingXmlData.Xml;
                    }
                }
                if ((localDotNetReferenceCollection != null) && (localDotNetReferenceCollection.Count > 0))
                {
                    XmlData xmlData = new XmlData();
                    // XmlConverter returns its own XmlData, and its Xml is copied into the shared
                    // buffer before it is appended.
                    xmlData = XmlConverter.ConvertToXml(localDotNetReferenceCollection, existingXmlData, exportOptions);
                    existingXmlData.Xml = xmlData.Xml;
                    processMapElement.InnerXml += existingXmlData.Xml;
                }
            }
            if (!exportOptions.IsSpaExport)
            {
                // The capture-derived sections collected earlier through ref parameters are
                // appended here for non-SPA exports, in a fixed order.
                processMapElement.InnerXml += bpmApplications;
                processMapElement.InnerXml += documentTypes;
                processMapElement.InnerXml += taggedItemsXML;
            }
            if (!exportOptions.IsSpaExport)
            {
                processMapElement.InnerXml += onlineHelpDocumentsXml;
            }
            if (!exportOptions.IsSpaExport)
            {
                processMapElement.InnerXml += reportingTags;
            }
            // Unlike the capture-derived reportingTags string, this exports every reporting tag
            // read from the server.
            if (exportOptions.ExportReportingTags)
            {
                if (!exportOptions.IsSpaExport || (exportOptions.IsSpaExport && exportOptions.SpaPackageExportHelper.SpaPackageType == SpaPackageType.GlobalLogic))
                {
                    ServerReader serverReader1 = new ServerReader();
                    ReportingTagCollection reportingTagCollection = serverReader1.GetReportingTags();
                    reportingTagCollection.ConvertToXml(existingXmlData, exportOptions);
                    processMapElement.InnerXml += existingXmlData.Xml;
                }
            }
            if (!exportOptions.IsSpaExport)
            {
                processMapElement.InnerXml += taggedItems;
            }
            if (!exportOptions.IsSpaExport)
            {
                processMapElement.InnerXml += tagsXmlData;
            }
            // The process map XML from the builder goes last, after all supporting sections.
            processMapElement.InnerXml += builder.ToString();
            existingXmlData.Xml = processMapElement.OuterXml;
            // The assets collected by the capture export are returned to the caller through the
            // options object.
            exportOptions.Assets = assets;

            return existingXmlData;
        }

        /// <summary>
        /// This method returns list of Capture Profiles used by keyword type of document group in the given process.
        /// </summary>
        /// <param name="processDetails">The process to get document group associations</param>
        /// <param name="associatedProcesses">The associated processes</param>
        /// <param name="classificationGroupIdentityCollection">The collection of classification group ids</param>
        /// <param name="scanProfiles">On return it contains all scan profiles referred in document group</param>
        /// <param name="separationProfiles">On return it contains all separation profiles referred in document group</param>
        /// <param name="pdfGenerationProfileIdentityCollection">On return it contains all PDF generation profiles referred in document group</param>
        /// <param name="docConversionProfileIdentityCollection">The out doc conversion profiles.</param>
        /// <param name="barcodePatchcodeProfileIdentityCollection">The barcode patchcode profiles</param>
        /// <returns>True if document group to export has capture profile associations, otherwise returns false</returns>
        public bool GetCaptureProfiles(
            Process processDetails,
            ProcessIdentityCollection associatedProcesses, ClassificationGroupIdentityCollection classificationGroupIdentityCollection,
            ScanVrsProfileIdentityCollection scanProfiles,
            SeparationProfileIdentityCollection separationProfiles,
            PdfGenerationProfileIdentityCollection pdfGenerationProfileIdentityCollection,
            DocConversionProfileIdentityCollection docConversionProfileIdentityCollection,
            BarcodePatchcodeProfileIdentityCollection barcodePatchcodeProfileIdentityCollection)
        {
            bool hasCaptureProfileAssociations = false;
            // Returns false without touching anything if the process, its Data or any of these
            // four collections is null. The PDF generation and classification group collections
            // are not part of this check.
            if (processDetails != null && processDetails.Data != null && scanProfiles != null && separationProfiles != null && docConversionProfileIdentityCollection != null && barcodePatchcodeProfileIdentityCollection != null)
            {
                // Settings is read without a null check. Only CaptureProcessSettings itself may be
                // null.
                ProcessCaptureSettings captureSettings = processDetails.Data.Settings.CaptureProcessSettings;
                if (captureSettings != null)
                {
                    // Every add goes through AddUnique or AddUniqueData, so a profile shared by
                    // several processes is collected once.
                    scanProfiles.AddUniqueData(captureSettings.ScanVrsProfiles);
                    separationProfiles.AddUnique(captureSettings.SeparationProfile);
                    docConversionProfileIdentityCollection.AddUniqueData(captureSettings.DocConversionProfiles);
                    barcodePatchcodeProfileIdentityCollection.AddUnique(captureSettings.BarcodePatchcodeProfile);
                    if (captureSettings.DeviceScanVrsProfile != null)
                    {
                        scanProfiles.AddUnique(captureSettings.DeviceScanVrsProfile);
                    }
                    if (captureSettings.DeviceSeparationProfile != null)
                    {
                        separationProfiles.AddUnique(captureSettings.DeviceSeparationProfile);
                    }
                    // A classification group is added only when it has a non-blank id and the
                    // caller supplied a collection for it.
                    if (captureSettings.ClassificationGroup != null && !string.IsNullOrWhiteSpace(captureSettings.ClassificationGroup.Id) && classificationGroupIdentityCollection != null)
                    {
                        classificationGroupIdentityCollection.AddUnique(captureSettings.ClassificationGroup);
                    }
                    // The main process's activity-level profiles are read using both its identity
                    // and the loaded Process. Associated processes below pass null for the
                    // Process, so only their identity is used.
                    this.GetProcessActivityCaptureProfiles(scanProfiles, separationProfiles, classificationGroupIdentityCollection, pdfGenerationProfileIdentityCollection, processDetails.ProcessIdentity, docConversionProfileIdentityCollection, barcodePatchcodeProfileIdentityCollection, processDetails);
                    // The result becomes true whenever capture settings exist, even if no profile
                    // was actually added.
                    hasCaptureProfileAssociations = true;
                }

                //// This scan profile id is a default nonexistent id saved in the scan profile dropdown 
                //// when there is no existing profile and the user has still clicked on the checkbox.
                //// By removing it here we always ensure that this will be excluded when the scan profile count is added.
                ScanVrsProfileIdentity scanIdentity = scanProfiles.Find(profile => profile.Id == "C525FA863EB74348961543C740ED00A0");
                if (scanIdentity != null)
                {
                    int index = scanProfiles.IndexOf(scanIdentity);
                    scanProfiles.RemoveAt(index);
                }

                // Any associated process makes the result true, whether or not it contributes a
                // profile.
                if (associatedProcesses != null && associatedProcesses.Count > 0)
                {
                    foreach (ProcessIdentity processIdentity in associatedProcesses)
                    {
                        // Both the process-level and activity-level capture settings of each
                        // associated process are merged into the same collections.
                        this.GetAssociatedProcessCaptureSettings(scanProfiles, separationProfiles, classificationGroupIdentityCollection, docConversionProfileIdentityCollection, processIdentity);
                        this.GetProcessActivityCaptureProfiles(scanProfiles, separationProfiles, classificationGroupIdentityCollection, pdfGenerationProfileIdentityCollection, processIdentity, docConversionProfileIdentityCollection, barcodePatchcodeProfileIdentityCollection, null);
                        hasCaptureProfileAssociations = true;
                    }
                }
            }

            return hasCaptureProfileAssociations;
        }

        /// <summary>
        /// This method returns list of Business Rules used by the containers in the given process.
        /// </summary>
        /// <param name="folderTypes">Folder Type Document Container</param>
        /// <param name="documentGroups">Document Group Document Container</param>
        /// <param name="associatedProcessCollection">The associated process collection.</param>
        /// <param name="businessRuleProcessCollection">Process included as business until whose business rules are exported.</param>
        /// <param name="spaPackageData">The capture data used in SPA packages.</param>
        /// <param name="getBusinessRuleProcessIds">Identifies if to get process ids for the document folder type business rules or not.</param>
        /// <returns>List of Business Rules used in a process</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "required to add the warnings when retrieving associations for package item")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public BusinessRuleIdentityCollection GetDocumentAndFolderTypesBusinessRuleIdsAndPostValidatorIds(FolderTypeCollection folderTypes, DocumentGroupCollection documentGroups, ProcessIdentityCollection associatedProcessCollection, ProcessIdentityCollection businessRuleProcessCollection, SpaPackageData spaPackageData, bool getBusinessRuleProcessIds = false)
        {
            BusinessRuleIdentityCollection businessRuleIdentityCollection = [];

            // Only businessRuleProcessCollection is required. Null folder types or document groups
            // are skipped, and a null associatedProcessCollection yields an empty result.
            ArgumentValidator.ValidateForNotNull("businessRuleProcessCollection", businessRuleProcessCollection);
            // A single server repository is created here and shared by all the folder-type and
            // document-type lookups below.
            IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();

            if (associatedProcessCollection != null)
            {
                if (folderTypes != null)
                {
                    foreach (FolderType folderType in folderTypes!)
                    {
                        // Each folder type adds its rules to the shared result. The processes it
                        // finds go into businessRuleProcessCollection, and process ids are
                        // gathered only when getBusinessRuleProcessIds is true.
                        this.GetFolderTypeBusinessRules(folderType, businessRuleIdentityCollection, businessRuleProcessCollection, spaPackageData, serverRepository, getBusinessRuleProcessIds);
                    }
                }

                if (documentGroups != null)
                {
                    foreach (DocumentGroup documentGroup in documentGroups!)
                    {
                        //// iterate thru the document types
                        foreach (DocumentType documentType in documentGroup.DocumentTypes!)
                        {
                            // Each document type adds its business rules and post-validator ids to
                            // the same result and process collections as the folder types do.
                            this.GetDocumentTypeBusinessRulesAndPostValidatorIds(documentType, businessRuleIdentityCollection, businessRuleProcessCollection, spaPackageData, serverRepository, getBusinessRuleProcessIds);
                        } // for over document types
                    }
                }

                // Processes found through the rules are merged into the associated process
                // collection without duplicates, which changes the caller's collection.
                associatedProcessCollection.AddUniqueRange(businessRuleProcessCollection);
            }

            return businessRuleIdentityCollection;
        }
    }
}
