/*
 * Collects the settings and deployment-related entities of a package export. Some methods only add
 * summary entries, each identity at most once, to SpaPackageImportExportData for the import/export
 * dialog and return the stream unchanged. Others serialize a collection to XML and use the package
 * helper to add it to the package stream as a named file inside a named folder. Where a deployment
 * is present, its values are applied to the exported objects, matched by identity id: global
 * variable values, web service URLs and credentials, and capture project configuration-set values.
 * ExportDeployments writes DeploymentConfiguration XML, either for all deployments or only for the
 * one named by the given identity in a child package. Most methods skip their work and hand back
 * the stream as given when an input is null or an input collection is empty.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Variables;

/// <summary>
/// This class is meant to export all entities associated with spa package export to xml stream
/// </summary>
namespace DalsaTix.Core.SpaPackage
{
    public partial class SpaPackageExport
    {
        /// <summary>
        /// The ExportGlobalVariables method exports the global variables present in the platform
        /// </summary>
        /// <param name="memoryStream">Memory stream to write into</param>
        /// <param name="spaPackageImportExportData">Data to be displayed in import/export dialog</param>
        /// <param name="spaPackageExportHelper">Details of the entities to be exported</param>
        /// <returns>Stream with xml</returns>
        public Stream ExportGlobalVariablesPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // The stream is never written here; the only effect is on the dialog data and on the
            // exported variable objects, so the caller gets back exactly the stream it passed in.
            if (spaPackageExportHelper != null && spaPackageExportHelper.GlobalVariables.Count > 0 && spaPackageImportExportData != null)
            {
                // Checked once before the loop so each variable can safely look up a deployment
                // value only when a deployment is attached.
                var isDeploymentExisting = spaPackageImportExportData.Deployment != null;
                foreach (var variable in spaPackageExportHelper.GlobalVariables)
                {
                    // A variable whose id already has a summary entry is skipped entirely,
                    // including the deployment override, so repeated calls or duplicate helper
                    // entries never add a second row.
                    if (spaPackageImportExportData.GlobalVariablesCollection.Find(x => x.Identity.Identity.Id == variable.Identity.Id) == null)
                    {
                        if (isDeploymentExisting)
                        {
                            // The deployment's global variable list is searched by identity id;
                            // the first match wins if the deployment holds duplicates.
                            var deployedVariable = spaPackageImportExportData.Deployment.PackageDeploymentItems.GlobalVariables.FirstOrDefault(deploymentVariable => deploymentVariable.Identity.Id == variable.Identity.Id);
                            if (deployedVariable != null)
                            {
                                // This assigns to the variable object held in the helper's list,
                                // so the deployment value is what later export steps see as well,
                                // not only the dialog.
                                variable.Value = deployedVariable.Value;
                            }
                        }

                        // The summary wraps the whole SessionVariable, not just its identity,
                        // which is why the duplicate check above goes through
                        // Identity.Identity.Id.
                        var importExportPackageSummaryCollection = new ImportExportPackageSummary<SessionVariable>
                        {
                            Identity = variable,
                            LastModified = variable.LastModifiedDateTime
                        };

                        spaPackageImportExportData.GlobalVariablesCollection.Add(importExportPackageSummaryCollection);
                    }
                }
            }

            return memoryStream;
        }

        /// <summary>
        /// The ExportCaptureProjectSettingsPackage method applies the deployment's capture project settings to the exported capture projects
        /// </summary>
        /// <param name="memoryStream">Memory stream to write into</param>
        /// <param name="spaPackageImportExportData">Data to be displayed in import/export dialog</param>
        /// <param name="spaPackageExportHelper">Details of the entities to be exported</param>
        /// <returns>Stream with xml</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public Stream ExportCaptureProjectSettingsPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // These three hold the current group name, configurable item name and property name
            // while the XML is walked; they are declared outside every loop, so a value found in
            // one group, model or project stays in effect until the next Name element replaces it.
            var type = string.Empty;
            var configurableItem = string.Empty;
            var property = string.Empty;

            // Nothing happens unless a deployment is attached, because every value written into
            // the configuration sets comes from that deployment's capture project settings.
            if (spaPackageExportHelper != null && spaPackageExportHelper.CaptureProjectDataCollection.Count > 0 && spaPackageImportExportData != null && spaPackageImportExportData.Deployment != null)
            {
                //Encrypt transformation settings
                var spaHelper = new SpaPackageHelper();
                // Called once per export, before any project's configuration set is touched, and
                // it acts on the deployment object itself.
                spaHelper.EncryptTransformationSettings(spaPackageImportExportData.Deployment);

                foreach (var data in spaPackageExportHelper.CaptureProjectDataCollection)
                {
                    // Projects without a configuration set are left as they are; for the rest the
                    // set is parsed as XML, and LoadXml throws if the text is not well-formed.
                    if (!string.IsNullOrEmpty(data.ProjectInfo.ConfigurationSet))
                    {
                        var configSet = data.ProjectInfo.ConfigurationSet;
                        var xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(configSet);

                        // Every ConfigSetGroup under any Groups under any ConfigSetFile is
                        // selected, at any depth, so nested groups are visited too.
                        var selectConfigSetNodesString = "//ConfigSetFile//Groups//ConfigSetGroup";
                        XmlNodeList selectConfigSetNodes = xmlDoc.SelectNodes(selectConfigSetNodesString);

                        // Settings are matched to the project by project identity id; when the
                        // deployment has none for this project, the XML is still reserialized
                        // below without changes.
                        var captureProjectSettings = spaPackageImportExportData.Deployment.PackageDeploymentItems.CaptureProjectSettings
                            .FirstOrDefault(x => x.ProjectIdentity.Id == data.ProjectInfo.Identity.Id);

                        if (captureProjectSettings != null && captureProjectSettings.CaptureProjectSettingCollection != null && captureProjectSettings.CaptureProjectSettingCollection.Count > 0)
                        {
                            // Every deployment setting is checked against every group, so the cost
                            // grows with settings times nodes; a setting changes each Value
                            // element that matches it, not only the first.
                            foreach (var model in captureProjectSettings.CaptureProjectSettingCollection)
                            {
                                foreach (var item in selectConfigSetNodes)
                                {
                                    foreach (XmlNode node in ((XmlNode)item).ChildNodes)
                                    {
                                        // Once a child of a group has the inner text
                                        // OnlineLearning, the rest of that group's children are
                                        // skipped for this setting, and the walk moves to the next
                                        // group.
                                        if (node.Name != null && string.Equals(node.InnerText, "OnlineLearning", StringComparison.OrdinalIgnoreCase))
                                        {
                                            break;
                                        }

                                        // The group's Name child gives the group type that a
                                        // setting's ItemType must match; a group with no Name
                                        // child keeps the type of the group seen before it.
                                        if (node.Name.Equals("Name", StringComparison.OrdinalIgnoreCase))
                                        {
                                            type = node.InnerText;
                                        }

                                        // ScriptVariables settings use a flatter layout, with
                                        // property entries right under the group child and no
                                        // configurable item level, so they are handled here and
                                        // the continue skips the nested path below.
                                        if (string.Equals(model.ItemType, "ScriptVariables", StringComparison.OrdinalIgnoreCase))
                                        {
                                            foreach (var obj in node.ChildNodes)
                                            {
                                                var obj1 = ((XmlNode)obj).ChildNodes;
                                                // Entries without an Index element default to index
                                                // 0, so a setting with Index 0 matches them.
                                                // Convert.ToInt16 throws FormatException on text
                                                // such as "abc" and OverflowException on values
                                                // outside -32768 to 32767, such as "40000".
                                                short index = 0;
                                                foreach (XmlNode item1 in obj1)
                                                {
                                                    if (item1.Name != null && item1.Name.Equals("Index", StringComparison.OrdinalIgnoreCase))
                                                    {
                                                        index = Convert.ToInt16(item1.InnerText, CultureInfo.InvariantCulture);
                                                        break;
                                                    }
                                                }

                                                // The second pass relies on document order: the Name
                                                // element must come before its Value, because
                                                // property is only set when Name is seen.
                                                foreach (XmlNode item1 in obj1)
                                                {
                                                    if (item1.Name != null)
                                                    {
                                                        if (item1.Name.Equals("Name", StringComparison.OrdinalIgnoreCase))
                                                        {
                                                            property = item1.InnerText;
                                                        }
                                                        else if (item1.Name.Equals("Value", StringComparison.OrdinalIgnoreCase) && string.Equals(model.ItemType, type, StringComparison.OrdinalIgnoreCase) && string.Equals(model.Property, property, StringComparison.OrdinalIgnoreCase) && model.Index == index)
                                                        {
                                                            // Both the ItemType and the group type must match,
                                                            // so a ScriptVariables setting only changes Value
                                                            // elements in a group whose Name is also
                                                            // ScriptVariables.
                                                            item1.InnerText = model.Value;
                                                            // Clearing property after a write stops a later
                                                            // Value element in the same entry from matching
                                                            // again without a fresh Name.
                                                            property = string.Empty;
                                                        }
                                                    }
                                                }
                                            }
                                            continue;
                                        }

                                        // The nested layout is group child, then item, then item
                                        // fields; an element called Name at the field level gives
                                        // the configurable item name, and the entries under the
                                        // other fields carry Index, Name and Value.
                                        foreach (var childNode in node.ChildNodes)
                                        {
                                            foreach (XmlNode childNode1 in ((XmlNode)childNode).ChildNodes)
                                            {
                                                // The configurable item name persists across items,
                                                // like type and property, until another Name element
                                                // at this level replaces it.
                                                if (childNode1.Name != null && childNode1.Name.Equals("Name", StringComparison.OrdinalIgnoreCase))
                                                {
                                                    configurableItem = childNode1.InnerText;
                                                }

                                                // For a field such as the Name element itself, each
                                                // child is a text node with no children, so the
                                                // inner loops find nothing and no value changes.
                                                foreach (var obj in childNode1.ChildNodes)
                                                {
                                                    var obj1 = ((XmlNode)obj).ChildNodes;
                                                    short index = 0;
                                                    foreach (XmlNode item1 in obj1)
                                                    {
                                                        if (item1.Name != null && item1.Name.Equals("Index", StringComparison.OrdinalIgnoreCase))
                                                        {
                                                            index = Convert.ToInt16(item1.InnerText, CultureInfo.InvariantCulture);
                                                            break;
                                                        }
                                                    }

                                                    foreach (XmlNode item1 in obj1)
                                                    {
                                                        if (item1.Name != null)
                                                        {
                                                            if (item1.Name.Equals("Name", StringComparison.OrdinalIgnoreCase))
                                                            {
                                                                property = item1.InnerText;
                                                            }
                                                            else if (item1.Name.Equals("Value", StringComparison.OrdinalIgnoreCase) && string.Equals(model.Property, property, StringComparison.OrdinalIgnoreCase) && string.Equals(model.ItemType, type, StringComparison.OrdinalIgnoreCase) && string.Equals(model.ConfigurableItem, configurableItem, StringComparison.OrdinalIgnoreCase) && model.Index == index)
                                                            {
                                                                item1.InnerText = model.Value;
                                                                property = string.Empty;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The document is written back even when no setting matched, so the stored
                        // configuration set may differ in formatting from the original text while
                        // holding the same values.
                        data.ProjectInfo.ConfigurationSet = xmlDoc.InnerXml.ToString();
                    }
                }
            }

            return memoryStream;
        }
        /// <summary>
        /// The ExportDataModelsPackage method exports the data models present in the platform
        /// </summary>
        /// <param name="memoryStream">Memory stream to write into</param>
        /// <param name="spaPackageImportExportData">Data to be displayed in import/export dialog</param>
        /// <param name="spaPackageExportHelper">Details of the entities to be exported</param>
        /// <returns>Stream with xml</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "required")]
        public Stream ExportDataModelsPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // Data models are recorded only in the dialog data, one summary per identity id,
            // carrying the last modified date and user; no package file is written here.
            if (spaPackageExportHelper.DataModels.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (var dataModel in spaPackageExportHelper.DataModels)
                {
                    // The lookup compares identity ids, so a data model already listed by an
                    // earlier call is not added again.
                    if (spaPackageImportExportData.DataModels.Find(x => x.Identity.Id == dataModel.Identity.Id) == null)
                    {
                        var importExportPackageSummaryDetail = new ImportExportPackageSummary<DataModelIdentity>
                        {
                            Identity = dataModel.Identity,
                            LastModified = dataModel.LastModifiedDate,
                            LastModifiedBy = dataModel.LastModifiedBy
                        };

                        spaPackageImportExportData.DataModels.Add(importExportPackageSummaryDetail);
                    }
                }
            }

            return memoryStream;
        }

        /// <summary>
        /// The ExportScanVrsProfilesPackage method exports the scan vrs profiles present in the platform
        /// </summary>
        /// <param name="memoryStream">Memory stream to write into</param>
        /// <param name="spaPackageImportExportData">Data to be displayed in import/export dialog</param>
        /// <param name="spaPackageExportHelper">Details of the entities to be exported</param>
        /// <returns>Stream with xml</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "Required")]
        public Stream ExportScanVrsProfilesPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // Scan VRS profiles go into the dialog data only, one summary per identity id, with no
            // modification details and no file in the package.
            if (spaPackageExportHelper != null && spaPackageExportHelper.ScanVrsProfiles.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (var scanVrsProfile in spaPackageExportHelper.ScanVrsProfiles)
                {
                    if (spaPackageImportExportData.ScanVrsProfiles.Find(x => x.Identity.Id == scanVrsProfile.Identity.Id) == null)
                    {
                        var importExportPackageSummaryCollection = new ImportExportPackageSummary<ScanVrsProfileIdentity>
                        {
                            Identity = scanVrsProfile.Identity
                        };

                        spaPackageImportExportData.ScanVrsProfiles.Add(importExportPackageSummaryCollection);
                    }
                }
            }

            return memoryStream;
        }

        /// <summary>
        /// The ExportPageRenditionsPackage method exports selected page renditions present in the platform
        /// </summary>
        /// <param name="memoryStream">Memory stream to write into</param>       
        /// <param name="pageRenditions">Details of the entities to be exported</param>
        /// <returns>Stream with xml</returns>
        public Stream ExportPageRenditionsPackage(Stream memoryStream, PageRenditionCollection pageRenditions)
        {
            // An empty or null collection adds nothing to the package. Otherwise the whole
            // collection becomes a single XML file, the helper builds a stream containing it under
            // the given folder and file name, and that stream is copied into memoryStream, which
            // is what the caller receives.
            if (pageRenditions != null && pageRenditions.Count > 0)
            {
                var folder = "PageRenditions";
                var fileName = "PageRenditions.xml";
                var xml = XmlConverter.ConvertToXml(pageRenditions);

                var packageHelper = new PackageHelper();
                var zipStream = packageHelper.CreatePackageStreamFromString(fileName, xml, memoryStream, folder);
                packageHelper.CopyStream(zipStream, memoryStream);
            }

            return memoryStream;
        }

        /// <summary>
        /// The ExportDocumentTypeRetentionPolicies method exports selected document type retention policies present in the platform
        /// </summary>
        /// <param name="memoryStream">Memory stream to write into</param>       
        /// <param name="documentTypeRetentionPolicies">Details of the entities to be exported</param>
        /// <returns>Stream with xml</returns>
        public Stream ExportDocumentTypeRetentionPolicies(Stream memoryStream, DocumentTypeRetentionPolicyCollection documentTypeRetentionPolicies)
        {
            // Uses the same single-file pattern as page renditions, writing all selected retention
            // policies into one XML file in the DocumentTypeRetentionPolicy folder.
            if (documentTypeRetentionPolicies != null && documentTypeRetentionPolicies.Count > 0)
            {
                var folder = "DocumentTypeRetentionPolicy";
                var fileName = "DocumentTypeRetentionPolicy.xml";
                var xml = XmlConverter.ConvertToXml(documentTypeRetentionPolicies);

                var packageHelper = new PackageHelper();
                var zipStream = packageHelper.CreatePackageStreamFromString(fileName, xml, memoryStream, folder);
                packageHelper.CopyStream(zipStream, memoryStream);
            }

            return memoryStream;
        }


        /// <summary>
        /// The ExportDocumentTypesChunkingConfigurations method exports selected Chunking Configurations present
        /// in the platform
        /// </summary>
        /// <param name="memoryStream">Memory stream to write into</param>       
        /// <param name="documentTypeChunkingConfigurations">Details of the entities to be exported</param>
        /// <returns>Stream with xml</returns>
        public Stream ExportDocumentTypesChunkingConfigurations(Stream memoryStream,
            DocumentTypeChunkingConfigurationCollection documentTypeChunkingConfigurations)
        {
            // All chunking configurations are serialized together, so importing the package yields
            // one DocumentTypeChunking.xml holding every selected document type's configuration.
            if (documentTypeChunkingConfigurations != null && documentTypeChunkingConfigurations.Count > 0)
            {
                var folder = "DocumentTypeChunking";
                var fileName = "DocumentTypeChunking.xml";
                var xml = XmlConverter.ConvertToXml(documentTypeChunkingConfigurations);

                var packageHelper = new PackageHelper();
                var zipStream = packageHelper.CreatePackageStreamFromString(fileName, xml, memoryStream, folder);
                packageHelper.CopyStream(zipStream, memoryStream);
            }

            return memoryStream;
        }
        /// <summary>
        /// The ExportTextCodes methods exports the text codes present in the platform
        /// </summary>
        /// <param name="memoryStream">Memory stream to write into</param>
        /// <param name="textCodes">Text Codes collection</param>
        /// <returns>Stream with xml</returns>
        public Stream ExportTextCodesPackage(Stream memoryStream, TextCodeCollection textCodes)
        {
            // Text codes are written under the ErrorCodes folder and file name, so those are the
            // names that must be read back from the package.
            if (textCodes != null && textCodes.Count > 0)
            {
                var folder = "ErrorCodes";
                var fileName = "ErrorCodes.xml";
                var xml = XmlConverter.ConvertToXml(textCodes);

                var packageHelper = new PackageHelper();
                var zipStream = packageHelper.CreatePackageStreamFromString(fileName, xml, memoryStream, folder);
                packageHelper.CopyStream(zipStream, memoryStream);
            }

            return memoryStream;
        }

        /// <summary>
        /// The ExportTestSuites methods exports the test suites present in the platform
        /// </summary>
        /// <param name="memoryStream">Memory stream to write into</param>
        /// <param name="testSuites">Test suites collection</param>
        /// <returns>Stream with xml</returns>
        public Stream ExportTestSuitesPackage(Stream memoryStream, TestSuiteCollection testSuites)
        {
            // Unlike the single-file exports, each test suite gets its own file, and one package
            // helper is reused for every entry.
            if (testSuites != null && testSuites.Count > 0)
            {
                var folder = "TestSuites";

                var packageHelper = new PackageHelper();
                foreach (var testSuite in testSuites)
                {
                    // The file name joins the suite id, "_V" and the version formatted with
                    // invariant culture; for example id "suite1" at version 3 gives
                    // "suite1_V3.xml", so two versions of the same suite land in separate files.
                    var fileName = testSuite.TestSuiteIdentity.Id + "_V" + testSuite.TestSuiteIdentity.Version.ToString(CultureInfo.InvariantCulture) + ".xml";
                    var xml = XmlConverter.ConvertToXml(testSuite);

                    var zipStream = packageHelper.CreatePackageStreamFromString(fileName, xml, memoryStream, folder);
                    packageHelper.CopyStream(zipStream, memoryStream);
                }
            }

            return memoryStream;
        }

        /// <summary>
        /// The ExportNodeColors methods exports the node colors present in the platform
        /// </summary>
        /// <param name="memoryStream">Memory stream to write into</param>
        /// <param name="nodeColors">Node Colors collection</param>
        /// <returns>Stream with xml</returns>
        public Stream ExportNodeColors(Stream memoryStream, NodeColorCollection nodeColors)
        {
            // Node colors use the same single-file pattern, one NodeColors.xml in the NodeColors
            // folder for the whole collection.
            if (nodeColors != null && nodeColors.Count > 0)
            {
                var folder = "NodeColors";
                var fileName = "NodeColors.xml";
                var xml = XmlConverter.ConvertToXml(nodeColors);

                var packageHelper = new PackageHelper();
                var zipStream = packageHelper.CreatePackageStreamFromString(fileName, xml, memoryStream, folder);
                packageHelper.CopyStream(zipStream, memoryStream);
            }

            return memoryStream;
        }

        /// <summary>
        /// The ExportReportingTagCollectionPackage method exports selected reporting tags
        /// </summary>
        /// <param name="memoryStream">Memory stream to write into</param>
        /// <param name="reportingTagCollection">Reporting tags collection</param>
        /// <returns>Stream with xml</returns>
        public Stream ExportReportingTagCollectionPackage(Stream memoryStream, ReportingTagCollection reportingTagCollection)
        {
            // Every selected reporting tag goes into one ReportingTags.xml in the ReportingTags
            // folder.
            if (reportingTagCollection != null && reportingTagCollection.Count > 0)
            {
                var folder = "ReportingTags";
                var fileName = "ReportingTags.xml";
                var xml = XmlConverter.ConvertToXml(reportingTagCollection);
                var packageHelper = new PackageHelper();
                var zipStream = packageHelper.CreatePackageStreamFromString(fileName, xml, memoryStream, folder);
                packageHelper.CopyStream(zipStream, memoryStream);
            }

            return memoryStream;
        }

        /// <summary>
        /// The ExportDeployments method exports the deployments present in the platform
        /// </summary>
        /// <param name="memoryStream">Memory stream to write into</param>
        /// <param name="spaPackage">Spa Packages</param>
        /// <param name="spaPackageImportExportData">Data to be displayed in import/export dialog</param>
        /// <param name="spaPackageExportHelper">Details of the entities to be exported</param>
        /// <returns>Stream with xml</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Cases should be required")]
        public Stream ExportDeployments(Stream memoryStream, DalsaTix.Core.Model.SpaPackages.SpaPackage spaPackage, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper, bool isChildPackage, PackageDeploymentIdentity deploymentIdentity)
        {
            // Any null input or an empty deployment list returns the stream unchanged, with no
            // deployment file and no change to the dialog data.
            if (spaPackageExportHelper != null && spaPackage != null && spaPackage.Data != null && spaPackageImportExportData != null && spaPackage.Data.Deployments.Count > 0)
            {
                var spaPackageDeployments = spaPackage.Data.Deployments;
                var processExportOption = spaPackage.Data.ProcessExportOption;
                var formExportOption = spaPackage.Data.FormExportOptions;
                // Both export option objects are needed because they decide which variable lists
                // stay in the deployments.
                if (spaPackageDeployments != null && spaPackageDeployments.Count > 0 && processExportOption != null && formExportOption != null)
                {
                    var fileName = "DeploymentConfiguration.xml";

                    // isConflict is true when either server variables or global variables are
                    // excluded from the export, meaning at least one variable list is emptied in
                    // the loop below.
                    var isConflict = !processExportOption.ExportServerVariables || !formExportOption.ExportGlobalVariables;

                    var clonedCollection = new PackageDeploymentCollection();
                    foreach (var spaDeployment in spaPackageDeployments)
                    {
                        var temp = new PackageDeployment();

                        temp = spaDeployment;

                        // Server variable values are removed when the process export option leaves
                        // server variables out.
                        if (!processExportOption.ExportServerVariables)
                        {
                            temp.PackageDeploymentItems.ServerVariables.Clear();
                        }

                        // Global variable values are removed when the form export option leaves
                        // global variables out.
                        if (!formExportOption.ExportGlobalVariables)
                        {
                            temp.PackageDeploymentItems.GlobalVariables.Clear();
                        }

                        clonedCollection.Add(temp);
                    }

                    // When neither kind of variable is excluded, the package's own deployment
                    // collection is used as is.
                    if (!isConflict)
                    {
                        clonedCollection = spaPackageDeployments;
                    }

                    // Save all deployments in xml
                    if (IsBaseDeployment(deploymentIdentity))
                    {
                        // When IsBaseDeployment reports true for the given identity, every
                        // deployment in the collection goes into one XML file.
                        var xml = XmlConverter.ConvertToXml(clonedCollection);

                        // In child package, file name comes as exported package name
                        if (isChildPackage)
                        {
                            // For a child package the name carries the package id; for example id
                            // "P1" gives "DeploymentConfiguration_P1.xml", so several child
                            // packages do not collide on the default name.
                            fileName = "DeploymentConfiguration_" + spaPackage.SpaPackageIdentity.Id + ".xml";
                        }

                        // SaveDeploymentAsXml returns the stream to use next, so memoryStream is
                        // reassigned and the caller must use the returned stream.
                        memoryStream = this.SaveDeploymentAsXml(memoryStream, xml, fileName);
                    }

                    // This logic will work only when it's NOT export all
                    else
                    {
                        // The selected deployment is recorded in the dialog data before anything
                        // is written; outside a child package this is the only effect of this
                        // branch.
                        this.SetExportedPackageDeployment(spaPackageImportExportData, clonedCollection, deploymentIdentity);
                        if (isChildPackage)
                        {
                            foreach (var item in clonedCollection)
                            {
                                // Deployment names are compared case-insensitively with
                                // ToUpperInvariant, so "Prod" matches "PROD"; a null
                                // deploymentIdentity matches nothing and no file is written.
                                if (deploymentIdentity != null && item.Identity.Name.ToUpperInvariant() == deploymentIdentity.Name.ToUpperInvariant())
                                {
                                    var deploymentCollection = new PackageDeploymentCollection();
                                    deploymentCollection.Add(item);
                                    // Only the matching deployment is wrapped in a new collection,
                                    // so the child package file holds that one deployment instead
                                    // of all of them.
                                    var xml = XmlConverter.ConvertToXml(deploymentCollection);
                                    fileName = "DeploymentConfiguration_" + spaPackage.SpaPackageIdentity.Id + ".xml";
                                    memoryStream = this.SaveDeploymentAsXml(memoryStream, xml, fileName);
                                }
                            }
                        }
                    }
                }
            }

            return memoryStream;
        }

        /// <summary>
        /// The ExportWebServices method exports the web services present in the platform
        /// </summary>
        /// <param name="memoryStream">Memory Stream to write into</param>
        /// <param name="spaPackageImportExportData">Data to be displayed in import/export dialog</param>
        /// <param name="spaPackageExportHelper">Details of the entities to be exported</param>
        /// <returns>Stream with xml</returns>
        public Stream ExportWebServices(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // Web services are both listed in the dialog data and written to the package, so a
            // null or empty helper list skips both.
            if (spaPackageImportExportData != null && spaPackageExportHelper != null && spaPackageExportHelper.WebServices != null && spaPackageExportHelper.WebServices.Count > 0)
            {
                var isDeploymentExisting = spaPackageImportExportData.Deployment != null;

                foreach (var webService in spaPackageExportHelper.WebServices)
                {
                    if (isDeploymentExisting)
                    {
                        // The deployment's web service entry is found by web service identity id;
                        // services without one keep their own URL and settings.
                        var deployedWebService = spaPackageImportExportData.Deployment.PackageDeploymentItems.WebServices.FirstOrDefault(deploymentWebService => deploymentWebService.WebServiceIdentity.Id == webService.WebServiceIdentity.Id);
                        if (deployedWebService != null)
                        {
                            webService.Url = deployedWebService.Url;

                            var webServiceSettingsEntity = new WebServiceSettingsEntity();
                            // The stored settings XML is parsed into an entity so that only the
                            // endpoint URL and user name are replaced from the deployment, and the
                            // password is set to empty before the settings are serialized back.
                            var webServiceSettingsXmlData = new XmlData(webService.WebServiceSettings);
                            webServiceSettingsEntity.ConvertFromXml(webServiceSettingsXmlData, null);
                            webServiceSettingsEntity.EndPointUrl = deployedWebService.WebServiceSettingsEntity.EndPointUrl;
                            webServiceSettingsEntity.UserName = deployedWebService.WebServiceSettingsEntity.UserName;
                            webServiceSettingsEntity.Password = string.Empty;
                            webService.WebServiceSettings = XmlConverter.ConvertToXml(webServiceSettingsEntity);
                        }
                    }

                    // This is called for every service, whether or not the deployment supplied
                    // values, and before the service is added to the summary and serialized.
                    importExportHelper.RemoveSensitiveDataFromWebService(webService);
                    var importExportPackageSummaryCollection = new ImportExportPackageSummary<WebService>
                    {
                        Identity = webService
                    };

                    // Each service is added without checking for an existing entry, unlike the
                    // other summary methods here.
                    spaPackageImportExportData.WebServices.Add(importExportPackageSummaryCollection);
                }

                var folder = "WebServices";
                var fileName = "WebServiceReferences.xml";
                // Serialization runs after the loop, so the written references file contains the
                // deployment overrides and the changes made by the sensitive-data step.
                var xml = XmlConverter.ConvertToXml(spaPackageExportHelper.WebServices);

                var packageHelper = new PackageHelper();
                var zipStream = packageHelper.CreatePackageStreamFromString(fileName, xml, memoryStream, folder);
                packageHelper.CopyStream(zipStream, memoryStream);
            }

            return memoryStream;
        }

        /// <summary>
        /// The ExportSeparationProfilesPackage method exports the separation profiles present in the platform
        /// </summary>
        /// <param name="memoryStream">Memory stream to write into</param>
        /// <param name="spaPackageImportExportData">Data to be displayed in import/export dialog</param>
        /// <param name="spaPackageExportHelper">Details of the entities to be exported</param>
        /// <returns>Stream with xml</returns>
        public Stream ExportSeparationProfilesPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // Separation profiles are added to the dialog data once per identity id, and no
            // package file is written for them.
            if (spaPackageExportHelper != null && spaPackageExportHelper.SeparationProfiles.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (var separationProfile in spaPackageExportHelper.SeparationProfiles)
                {
                    if (spaPackageImportExportData.SeparationProfiles.Find(x => x.Identity.Id == separationProfile.Identity.Id) == null)
                    {
                        var importExportDependencyCollection = new ImportExportPackageSummary<SeparationProfileIdentity>
                        {
                            Identity = separationProfile.Identity
                        };

                        spaPackageImportExportData.SeparationProfiles.Add(importExportDependencyCollection);
                    }
                }
            }

            return memoryStream;
        }
    }
}
