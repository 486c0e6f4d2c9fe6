/*
 * Imports capture configuration and process maps from an exported XML document into the server.
 * ImportAndSaveCaptureData drives the capture side. It imports document and folder types, capture
 * profiles and classification groups, and collects project descriptors from "projectlist", pairing
 * each with binary data held in the captureProjects field. It then writes the gathered
 * CaptureDataExport through CaptureConfigurationWriter, followed by field formatters, validators,
 * their regular expressions and field zoom settings. ImportAndSaveProcessMaps converts each
 * "processmap" element into a Process, adjusts roles, category, work queue definition and older
 * rule text according to the source database version, and saves it while recording imported
 * identities and rollback data in the import options. ReplaceWithDefaultCategory edits category
 * ids in the XML in place, so its changes only reach conversions that read the XML after it runs.
 */
#region Using namespaces

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Nodes;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Rules;
using DalsaTix.Core.Scripting;
using DalsaTix.Core.Server;
using DalsaTix.Core.WorkQueueDefinitions;
using DalsaTix.Integration.Model;
using Galtarix.TaldeRo.Install.Common;


#endregion Using namespaces

namespace DalsaTix.Core.ImportExport
{
    public partial class ProcessesImporterExporter : IXmlConvertible
    {
        /// <summary>
        /// Runs the capture import steps in a fixed order: the steps that take the shared
        /// captureDataExport fill it before the group, project and folder type counts are checked,
        /// and only then is it written. Returns the profile import results plus any results from
        /// the configuration writer, wrapped in a Collection. Any writer failure is rethrown as a
        /// system exception, so in that case the caller gets the exception rather than the
        /// collection.
        /// </summary>
        private Collection<CaptureImportResult> ImportAndSaveCaptureData(XPathNavigator processMapsXmlNode,
            XmlData xmlData, ProcessImportOptions importOptions, string databaseVersion)
        {
            // This initial list is replaced by the list returned from profile import. Results from
            // later writer calls are appended to that returned list.
            var captureImportResults = new List<CaptureImportResult>();

            var captureDataExport = new CaptureDataExport();
            var captureConfigurationWriter = new CaptureConfigurationWriter();

            // Parsed from the raw databaseVersion before it is formatted below. This value is the
            // one passed to profile import.
            var productVersionInfo = DBHelper.GetProductVersionInfo(databaseVersion);
            if (captureDataExport.Version == null && !string.IsNullOrWhiteSpace(databaseVersion))
            {
                databaseVersion = DBHelper.FormatDBVersion(databaseVersion);
                if (DBHelper.GetProductVersionInfo(databaseVersion).Compare(new ProductVersionInfo(7, 3, 1, 0)) !=
                        ProductVersionComparisonResult.Lesser)
                {
                    captureDataExport.Version =
                        new ProductVersionInfo(7, 3, 1, 0);
                }
            }

            // Receives the shared export object. The checks below read its DocumentGroups and
            // FolderTypes counts, so this step has to come before them.
            ImportAndSaveDocumentAndFolderTypes(processMapsXmlNode, xmlData, captureDataExport, importOptions);

            bool overwriteExistingProfiles = importOptions.OverwriteExistingProfiles;
            // Existing profiles are replaced only when the import options ask for it.
            captureImportResults =
                ImportAndSaveCaptureProfiles(processMapsXmlNode, overwriteExistingProfiles, productVersionInfo);

            // Adds to the same export object, and its ClassificationGroups count decides the
            // branch below.
            ImportAndSaveClassificationGroups(processMapsXmlNode, xmlData, captureDataExport, importOptions);

            // Appends one CaptureProjectData per project descriptor. Each one carries binary data
            // only if a matching entry exists in captureProjects.
            GetProjectsDataFromXml(processMapsXmlNode, xmlData, captureDataExport, importOptions);

            // Builds one "Name - ProjectType" line per capture project in the export.
            StringBuilder captureProjectsMismatchMessage = new StringBuilder();
            foreach (var captureProject in captureDataExport.CaptureProjects)
            {
                captureProjectsMismatchMessage.AppendLine(captureProject.ProjectInfo.Name + " - " +
                                                          captureProject.ProjectInfo.ProjectType
                                                              .ToString());
            }

            // A full write needs at least one project together with at least one classification or
            // document group. For example, 2 classification groups, 0 document groups and 1
            // project take this branch, while 0 groups with 3 folder types take the folder-only
            // branch.
            if ((captureDataExport.ClassificationGroups.Count > 0 || captureDataExport.DocumentGroups.Count > 0) &&
                captureDataExport.CaptureProjects.Count > 0)
            {
                try
                {
                    captureImportResults.AddRange(captureConfigurationWriter.Import(captureDataExport));
                }
                catch (System.Exception ex)
                {
                    // An Error result carrying the exception message is appended before the
                    // exception is rethrown wrapped as a system exception.
                    var captureImportResult = new CaptureImportResult();
                    captureImportResult.ResultType = ImportResultType.Error;
                    captureImportResult.Message = ex.Message;
                    captureImportResults.Add(captureImportResult);
                    throw ExceptionHandler.CreateSystemException(ex);
                }
            }
            else if (captureDataExport.FolderTypes.Count > 0)
            {
                // Projects and groups are cleared so only folder types are written. A file with
                // projects but no groups ends up here and its projects are dropped from the write.
                captureDataExport.CaptureProjects.Clear();
                captureDataExport.ClassificationGroups.Clear();
                captureDataExport.DocumentGroups.Clear();
                try
                {
                    captureImportResults.AddRange(captureConfigurationWriter.Import(captureDataExport));
                }
                catch (System.Exception ex)
                {
                    var captureImportResult = new CaptureImportResult();
                    captureImportResult.ResultType = ImportResultType.Error;
                    captureImportResult.Message = ex.Message;
                    captureImportResults.Add(captureImportResult);
                    throw ExceptionHandler.CreateSystemException(ex);
                }
            }

            // Formatters and validators are imported whichever branch ran above, including when
            // neither did.
            ImportAndSaveFieldFormatters(processMapsXmlNode, xmlData, importOptions);
            ImportAndSaveGlobalValidators(processMapsXmlNode, xmlData, importOptions);
            // Collects regular expressions from validators in the export after the writer has run.
            ImportAndSaveRegularExpressionsUsedInValidators(captureDataExport);
            // The rollback log starts as null and is passed by reference so the helper can supply
            // one.
            RollbackLog fieldZoomRollBackLog = null;
            importExportHelper.ImportFieldZoomSettings(captureDataExport, resource, false, ref fieldZoomRollBackLog);
            return new Collection<CaptureImportResult>(captureImportResults);
        }

        /// <summary>
        /// Walks every document type of every document group, then every folder type, and gathers
        /// the regular expression formats of their validators. Nothing is written when the export
        /// is null or no expression is found.
        /// </summary>
        private void ImportAndSaveRegularExpressionsUsedInValidators(CaptureDataExport captureDataExport)
        {
            if (captureDataExport != null)
            {
                RegularExpressionCollection expressions = new RegularExpressionCollection();
                foreach (var documentGroup in captureDataExport.DocumentGroups)
                {
                    foreach (var documentType in documentGroup.DocumentTypes)
                    {
                        GetRegularExpressionsFromValidators(documentType.FieldValidators, expressions);
                    }
                }

                foreach (var folderType in captureDataExport.FolderTypes)
                {
                    GetRegularExpressionsFromValidators(folderType.FieldValidators, expressions);
                }

                if (expressions.Count > 0)
                {
                    // The expressions go to the server only when at least one was collected.
                    ServerWriter writer = new ServerWriter();
                    writer.AddRegularExpressions(expressions, true);
                }
            }
        }

        /// <summary>
        /// Reads the "exportConnectorProcessMappingList" element, converts it into a mapping
        /// collection and lets the helper apply it to the deployment properties and the rollback
        /// mappings. Returns the helper's warnings, or an empty collection when the element is
        /// absent. A UserException becomes a warning message, while any other exception propagates.
        /// </summary>
        private StringCollection ImportAndSaveConnectorMappings(XPathNavigator processMapsXmlNode, XmlData xmlData,
            ConnectorDeploymentPropertyCollection connectorDeploymentPropertyCollection,
            ExportConnectorMappingCollection rollBackExportConnectorMappings)
        {
            StringCollection warnings = new StringCollection();

            try
            {
                XPathNavigator exportConnectordppingListNode = processMapsXmlNode.SelectSingleNode("exportConnectorProcessMappingList");

                if (exportConnectordppingListNode != null)
                {
                    ExportConnectorProcessMappingCollection exportConnectorProcessMappingCollection = new ExportConnectorProcessMappingCollection();
                    XmlConverter.ConvertFromXml(new XmlData(exportConnectordppingListNode, xmlData), exportConnectorProcessMappingCollection, null);

                    // Assigning a new collection to the parameter gives the helper a non-null
                    // argument. The caller's reference is not changed, because the parameter is
                    // passed by value.
                    if (connectorDeploymentPropertyCollection == null)
                    {
                        connectorDeploymentPropertyCollection = new ConnectorDeploymentPropertyCollection();
                    }

                    // The helper's returned collection replaces the empty one, so only its
                    // warnings are returned.
                    warnings = importExportHelper.UpdateCaptureDataExportWithConnectorMappings(exportConnectorProcessMappingCollection, connectorDeploymentPropertyCollection, rollBackExportConnectorMappings);
                }
            }
            catch (UserException userException)
            {
                warnings.Add(userException.Message);
            }

            return warnings;
        }

        /// <summary>
        /// Takes the validators whose type is RegularExpression and adds each one's distinct Format
        /// strings to the shared collection. Distinct removes repeats within one validator, and
        /// AddUniqueRegularExpressions handles repeats across validators.
        /// </summary>
        private void GetRegularExpressionsFromValidators(FieldValidatorCollection fieldValidatorCollection,
            RegularExpressionCollection regularExpressionCollection)
        {

            List<FieldValidator> regularExpressionValidators =
                fieldValidatorCollection.FindAll(x => x.FieldValidatorType == FieldValidatorType.RegularExpression);
            if (regularExpressionValidators != null && regularExpressionValidators.Count > 0)
            {
                foreach (var validator in regularExpressionValidators)
                {
                    var regExps = (validator as RegularExpressionValidator).Expressions.Select(exp => exp.Format)
                        .Distinct();
                    regularExpressionCollection.AddUniqueRegularExpressions(regExps);
                }
            }
        }

        /// <summary>
        /// Converts the "projectlist" element into ProjectInfo items and wraps each one in a
        /// CaptureProjectData appended to the export. A missing element or an empty list adds
        /// nothing.
        /// </summary>
        private void GetProjectsDataFromXml(XPathNavigator processMapsXmlNode, XmlData xmlData,
            CaptureDataExport captureDataExport, ProcessImportOptions importOptions)
        {
            XPathNavigator projectListXmlData = processMapsXmlNode.SelectSingleNode("projectlist");
            if (projectListXmlData != null)
            {
                var projectListData = new XmlData(projectListXmlData, xmlData);
                var projectInfoCollection = new ProjectInfoCollection();
                // The import options are passed to the converter here, unlike the connector
                // mapping conversion, which passes null.
                XmlConverter.ConvertFromXml(projectListData, projectInfoCollection, importOptions);
                if (projectInfoCollection != null && projectInfoCollection.Count > 0)
                {
                    foreach (var projectInfo in projectInfoCollection)
                    {
                        var captureProjectData = new CaptureProjectData();
                        captureProjectData.ProjectInfo = projectInfo;
                        // Binary data has to be attached before the project is added, because the
                        // export object is what the writer later consumes.
                        PopulateProjectBinaryData(captureProjectData);
                        captureDataExport.CaptureProjects.Add(captureProjectData);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the project file, project zip stream and training set zip stream from the first
        /// captureProjects entry whose identity matches on both Id and Version. If no entry
        /// matches, for example the same Id at a different Version, the streams stay unset.
        /// </summary>
        private void PopulateProjectBinaryData(CaptureProjectData captureProjectData)
        {
            if (captureProjects != null && captureProjects.Count > 0)
            {
                var projectBinaryData =
                    captureProjects.Find(x => x.ProjectInfo.Identity.Id == captureProjectData.ProjectInfo.Identity.Id && x.ProjectInfo.Identity.Version == captureProjectData.ProjectInfo.Identity.Version);
                if (projectBinaryData != null)
                {
                    captureProjectData.ProjectFile = projectBinaryData.ProjectFile;
                    captureProjectData.ProjectZipStream = projectBinaryData.ProjectZipStream;
                    captureProjectData.TrainingSetZipStream = projectBinaryData.TrainingSetZipStream;
                }
            }
        }

        /// <summary>
        /// Overwrites category id values in the XML with one fixed id, except for a small set of
        /// ids that are kept. Direct "categoryid" children keep two listed ids and direct
        /// "workingcategoryid" children keep one. Resource detail category ids keep the same two
        /// ids as "categoryid". Every entity definition's category id is replaced with no
        /// exception. SetValue needs an editable navigator, such as one created from an
        /// XmlDocument.
        /// </summary>
        private void ReplaceWithDefaultCategory(XPathNavigator processMapsXmlNode)
        {
            string xpath;
            XPathNodeIterator categoryIdIterator = processMapsXmlNode.Select("categoryid");
            while (categoryIdIterator.MoveNext())
            {
                XPathNavigator categoryIdNode = categoryIdIterator.Current;
                if (categoryIdNode.Value != "FBCB88103B4D414FAE8E38058F46CCF4" &&
                    categoryIdNode.Value != "549A927522564C22B8EBD178FA6805C3")
                {
                    categoryIdNode.SetValue("201F370CA5164F76ADDD8EEEFF666AF7");
                }
            }

            categoryIdIterator = processMapsXmlNode.Select("workingcategoryid");
            while (categoryIdIterator.MoveNext())
            {
                XPathNavigator categoryIdNode = categoryIdIterator.Current;
                if (categoryIdNode.Value != "549A927522564C22B8EBD178FA6805C3")
                {
                    categoryIdNode.SetValue("201F370CA5164F76ADDD8EEEFF666AF7");
                }
            }

            // The path starts with "//", so it is evaluated from the document root and matches
            // resource details anywhere in the document, not only under processMapsXmlNode.
            XPathNodeIterator resourceDetailsCategoryIdIterator =
                processMapsXmlNode.Select("//resourcedetailslist/resourcedetails/categoryid");
            while (resourceDetailsCategoryIdIterator.MoveNext())
            {
                XPathNavigator resourceDetailsCategoryIdNode = resourceDetailsCategoryIdIterator.Current;
                if (resourceDetailsCategoryIdNode.Value != "FBCB88103B4D414FAE8E38058F46CCF4" &&
                    resourceDetailsCategoryIdNode.Value != "549A927522564C22B8EBD178FA6805C3")
                {
                    resourceDetailsCategoryIdNode.SetValue("201F370CA5164F76ADDD8EEEFF666AF7");
                }
            }

            // Entity definitions are matched anywhere in the document, at any depth below an
            // entitydefinitionlist.
            xpath = "//entitydefinitionlist//entitydefinition";
            XPathNodeIterator nodes = processMapsXmlNode.Select(xpath);
            if (nodes != null)
            {
                while (nodes.MoveNext())
                {
                    XPathNavigator entityNode = nodes.Current;
                    XPathNavigator categoryIdNode =
                        entityNode.SelectSingleNode("categoryid");
                    categoryIdNode.SetValue("201F370CA5164F76ADDD8EEEFF666AF7");
                }
            }

        }

        /// <summary>
        /// Converts and saves each "processmap" element and returns the names of processes saved
        /// with a duplicate name. Business rules and other maps are recorded separately in the
        /// import options, along with rollback data. Processes checked out by another user, or
        /// already checked in and saved, are skipped without error; any other UserException stops
        /// the import.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok")]
        private StringCollection ImportAndSaveProcessMaps(XPathNavigator processMapsXmlNode, XmlData xmlData,
            ProcessImportOptions importOptions, VariableCollection serverVariables)
        {
            StringCollection warnings = new StringCollection();
            // The dbversion attribute is reduced to its major and minor parts. Those decide which
            // upgrade steps run below.
            var dbVersion = processMapsXmlNode.GetAttribute("dbversion", string.Empty);

            dbVersion = new ProcessReader().GetMajorMinorDBVersion(dbVersion);

            bool isQuickWorkflowProcess = false;
            // Quick workflow mode is turned on only when a quick workflow identity is set and more
            // than one mapid is present. With a single map the flag stays false even if its id
            // matches.
            if (!string.IsNullOrWhiteSpace(importOptions.QuickWorkflowProcessIdentity.Id))
            {
                var nodeIterator = processMapsXmlNode.Select("processmap/procdata/mapid");
                if (nodeIterator.Count > 1)
                {
                    while (nodeIterator.MoveNext())
                    {
                        if (nodeIterator.Current.Value == importOptions.QuickWorkflowProcessIdentity.Id)
                        {
                            isQuickWorkflowProcess = true;
                            break;
                        }
                    }
                }
            }

            XPathNodeIterator xpi = processMapsXmlNode.Select("processmap");
            while (xpi.MoveNext())
            {
                var xpath = "//processmap//procdata//associatedcaseid";
                XPathNavigator caseIdNode = xpi.Current.SelectSingleNode(xpath);
                // The missing-case error is raised only when the import holds at most one process
                // map. With two or more maps, the case's existence on the server is not checked
                // here.
                if (caseIdNode != null && !string.IsNullOrEmpty(caseIdNode.Value))
                {
                    var processReader = new ProcessReader();
                    var caseIdentity = new ProcessIdentity { Id = caseIdNode.Value };

                    // If number of processes being imported are less than 2 and the case model for fragment being imported does not exist -> Throw error
                    if (xpi.Count <= 1 && !processReader.ProcessMapExists(caseIdentity))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.MissingCaseModelForFragment, null);
                    }
                }

                // Save warnings are ignored and the map is marked as an import. It is released
                // only if the import options ask for it.
                var options = new SaveProcessOptions();
                options.IgnoreSaveWarnings = true;

                options.Release = importOptions.SaveAndRelease;
                options.IsImport = true;

                XmlData xmlData1 = new XmlData(xpi.Current, xmlData);
                Process process = new Process();
                // The duplicate name check is skipped during conversion, and IsDuplicateName is
                // read after the save to report a warning instead.
                process.Data.IgnoreDuplicateNameCheck = true;
                process.Data.States.IsSpaImport = this.isSpaImport;
                XmlConverter.ConvertFromXml(xmlData1, process, importOptions);
                // Since && binds tighter than ||, every non-system process is imported, and a
                // system process only when its version is whole. For example, version 2.0 gives
                // 2.0 % 1.0 = 0 and is imported, while 2.5 gives 0.5 and is skipped.
                bool importVersions = process.Data.ProcessSummary.ProcessType != ProcessType.System ||
                    process.Data.ProcessSummary.ProcessType == ProcessType.System &&
                    process.Data.Identity.Version % 1.0 == 0.0;
                // In quick workflow mode this overrides the rule above, so only the map whose id
                // equals the quick workflow identity is imported.
                if (isQuickWorkflowProcess)
                {
                    importVersions = importOptions.QuickWorkflowProcessIdentity.Id == process.ProcessIdentity.Id;
                }

                if (importVersions)
                {
                    // Category lookup for custom services runs only outside SPA imports.
                    if (!this.isSpaImport && process.ProcessSummary != null && process.ProcessSummary.ProcessType == ProcessType.CustomService)
                    {
                        SetCustomServiceCategoryOnImport(xmlData1, process);
                    }
                    var productVersionInfo = DBHelper.GetProductVersionInfo(dbVersion);
                    // Sources older than 7.11 have their rule text and label text upgraded before
                    // saving. For example, dbversion 7.10 compares Lesser and is upgraded, while
                    // 7.11 is not.
                    if (productVersionInfo.Compare(new ProductVersionInfo(7, 11, 0, 0)) == ProductVersionComparisonResult.Lesser)
                    {
                        UpdateSystemFieldVarTypeInRuleTextOnImport(process);
                        importExportHelper.UpdateLabelTextOnImport(process);
                    }
                    // Business rules and custom services keep their own work queue definition.
                    // Every other process takes the id of the top-level "workqueuedefinitionid"
                    // node when that node exists, creating the definition object first if needed.
                    bool updateWqdId = !process.ProcessSummary.ProcessType.IsBusinessRule() &&
                                    process.ProcessSummary.ProcessType != ProcessType.CustomService;
                    if (updateWqdId)
                    {
                        XPathNavigator wqdIdNode = processMapsXmlNode.SelectSingleNode("workqueuedefinitionid");
                        if (wqdIdNode != null)
                        {
                            if (process.Data.WorkQueueDefinition == null)
                            {
                                process.Data.WorkQueueDefinition = new WorkQueueDefinition();
                            }
                            process.Data.WorkQueueDefinition.Id = wqdIdNode.Value;
                        }
                    }

                    CheckProfilesExistence(process);

                    ProcessWriter processWriter = new ProcessWriter();
                    try
                    {
                        // Starts from the imported roles and, unless overwriting is allowed, swaps
                        // in the server copy of any role whose id matches case-insensitively. For
                        // example, if imported roles A and B are present and the server holds "a",
                        // then A is replaced by the server's role and moved to the end of the
                        // list.
                        var modifiedRoles = new RoleCollection();
                        ResourceReader roleResourceReader = new ResourceReader();
                        var serverRoles = roleResourceReader.GetRoleData(process.Data.Identity);
                        modifiedRoles.AddRange(process.Data.Roles);
                        // The server's current roles are logged before they can be replaced, so a
                        // rollback can restore them.
                        if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback)
                        {
                            importOptions.ProcessRollbackLogData.ProcessIdentity = process.Data.Identity;
                            importOptions.ProcessRollbackLogData.Roles.AddRange(serverRoles);
                        }
                        foreach (Role role in process.Data.Roles)
                        {
                            Role roleFromServer = serverRoles.FirstOrDefault(x => x.Identity.Id.Equals(role.Identity.Id, StringComparison.OrdinalIgnoreCase));
                            if (roleFromServer != null && !importOptions.OverwriteExistingRoles)
                            {
                                modifiedRoles.Remove(role);
                                modifiedRoles.Add(roleFromServer);
                            }
                        }
                        process.Data.Roles = modifiedRoles;
                        UpdateOwnerIdForComplexVarWithServVarContent(serverVariables, process);
                        // Start node design-time settings are filled in only when the import
                        // carries none.
                        if(process.Data.DesignTimeSettingsXml == null)
                        {
                            SetDesignTimeSettingsOfStartNodeForCreateProcess(process);
                        }

                        // The check on a fragment's case association applies to sources at 7.8 or
                        // later, and only to fragments not compatible with all case versions.
                        if (productVersionInfo.Compare(new ProductVersionInfo(7, 8, 0, 0)) == ProductVersionComparisonResult.Equal ||
                            productVersionInfo.Compare(new ProductVersionInfo(7, 8, 0, 0)) == ProductVersionComparisonResult.Greater)
                        {
                            if (process.Data.ProcessSummary.ProcessType == ProcessType.Fragment && !process.Data.CompatibleWithAllCaseVersions)
                            {
                                var processReader = new ProcessReader();
                                if (process.Data.CaseCompatibilityDataList != null && process.Data.CaseCompatibilityDataList.Count > 0)
                                {
                                    // If multiple associated cases are present -> New Import file -> Check if association exists
                                    processReader.GetCompatibleVersionOfCaseForFragment(process.Data.Identity, process.Data.AssociatedCase.CaseId);
                                }
                                else
                                {
                                    // If only a single associated case is present -> Old Import File  ->  Check if latest version of case id same as importing case version.
                                    if (process.Data.AssociatedCase.Version > 0)
                                    {
                                        // The comparison below reads caseIdentity.Version after
                                        // GetLatestMapVersion is called with the Released status.
                                        ProcessIdentity caseIdentity = new ProcessIdentity();
                                        caseIdentity.Id = process.Data.AssociatedCase.CaseId;
                                        processReader.GetLatestMapVersion(caseIdentity, ProcessStatusType.Released);

                                        // A mismatch between the stored case version and the one
                                        // read back raises a user error. That error passes through
                                        // the catch below, which rethrows it.
                                        if (process.Data.AssociatedCase.Version != caseIdentity.Version)
                                        {
                                            throw ExceptionHandler.CreateUserException(ErrorCode.CaseFragmentAlreadyDisassociatedForImport, null);
                                        }
                                    }
                                }
                            }
                        }
                        // The save uses the shared resource and the source control flag. Its
                        // rollback data supplies test cases and notes for the import options.
                        var response = processWriter.SaveProcess(resource, process, options, false, isSourceControl);


                        importOptions.ProcessRollbackLogData.TestCases = response.ProcessRollbackLogData.TestCases;
                        importOptions.ProcessRollbackLogData.ProcessNotes = response.ProcessRollbackLogData.ProcessNotes;

                        if (process.Data.IsDuplicateName)
                        {
                            warnings.Add(process.ProcessIdentity.Name);
                        }

                        // Business rules and other maps are recorded in separate lists of imported
                        // identities.
                        if (process.ProcessSummary.ProcessType.IsBusinessRule())
                        {
                            importOptions.ImportedBusinessRules.Add(process.ProcessIdentity);
                        }
                        else
                        {
                            importOptions.ImportedMaps.Add(process.ProcessIdentity);
                        }
                    }
                    catch (UserException ex)
                    {
                        // Only the two check-out related errors are swallowed, which skips that
                        // map; every other UserException is rethrown.
                        if (ex.ErrorCode != ErrorCode.ProcessIsCheckedOutByAnotherUser &&
                            ex.ErrorCode != ErrorCode.ProcessIsCheckedInAndSaved)
                        {
                            throw;
                        }
                    }
                }
            }

            return warnings;
        }

        /// <summary>
        /// Rewrites rule XML in a process so that classification and extraction system variables
        /// refer to folder and document system fields by their current type. It covers branching
        /// conditions and exit conditions of activity nodes, and If/Else decision text that starts
        /// with "&lt;Rule". Start timed events and stop events are skipped. Nothing changes when
        /// the process has no variables of those two types.
        /// </summary>
        public void UpdateSystemFieldVarTypeInRuleTextOnImport(Process process)
        {
            ArgumentValidator.ValidateForNotNull("Process", process);
            if (process.Variables.Count > 0)
            {
                List<Variable>
                    systemVariables =
                        process.Variables.FindAll(x => x.VariableType == (VariableType)VariableType.ClassificationSystem ||
                                                       x.VariableType == (VariableType)VariableType.ExtractionSystem);
                List<VariableSummary> systemVariableSummaries = new List<VariableSummary>();
                foreach (Variable variable in systemVariables)
                {
                    VariableSummary variableSummary = new VariableSummary();
                    variableSummary.Identity = new VariableIdentity();
                    variableSummary.Identity = variable.Identity;
                    variableSummary.VariableType = (VariableType)variable.VariableType;
                    systemVariableSummaries.Add(variableSummary);
                }
                if (systemVariableSummaries.Count > 0)
                {
                    // The folder type and document type system field summaries are loaded once and
                    // reused for every rule in the process.
                    FieldSummaryCollection folderTypeSummaries = new FieldSummaryCollection();
                    CaptureConfigurationConstants.GetFolderTypeSystemFieldSummaryCollection(folderTypeSummaries);
                    FieldSummaryCollection docTypeSummaries = new FieldSummaryCollection();
                    CaptureConfigurationConstants.GetDocumentTypeSystemFieldSummaryCollection(docTypeSummaries);

                    foreach (Node node in process.Nodes)
                    {
                        if (node.NodeType != NodeType.StartTimedEvent && node.NodeType != NodeType.StopEvent)
                        {
                            ActivityNode activityNode;
                            if ((activityNode = node as ActivityNode) != null)
                            {
                                if (activityNode.BranchingRules != null)
                                {
                                    // Each condition first goes through UpdateBranchingRule, then
                                    // is parsed as a Rule and upgraded. The parse therefore sees
                                    // the text as already changed by that helper.
                                    foreach (BranchingRule branchingRule in node.BranchingRules.Rules)
                                    {
                                        UpdateBranchingRule(branchingRule);
                                        Rule rule = ((Rule)XmlConverter.ConvertFromXml(branchingRule.ConditionText,
                                            typeof(Rule)));
                                        branchingRule.ConditionText =
                                            (ruleUpgrader.UpdateFolderAndDocSystemFieldType(systemVariableSummaries,
                                                folderTypeSummaries, docTypeSummaries, rule));
                                    }
                                }
                                // Exit conditions are upgraded only when resources, advance
                                // workflow rules and a non-blank exit condition are all present.
                                if (activityNode.Resources != null && activityNode.Resources.AdvanceWorkflowRules != null &&
                                    !(String.IsNullOrWhiteSpace(activityNode.Resources.AdvanceWorkflowRules
                                        .ExitCondition)))
                                {
                                    UpdateExitConditionRules(activityNode);
                                    Rule rule = ((Rule)XmlConverter.ConvertFromXml(activityNode.Resources.AdvanceWorkflowRules.ExitCondition, typeof(Rule)));
                                    activityNode.Resources.AdvanceWorkflowRules.ExitCondition =
                                        ruleUpgrader.UpdateFolderAndDocSystemFieldType(systemVariableSummaries,
                                            folderTypeSummaries, docTypeSummaries, rule);
                                }

                            }
                            else
                            {
                                if (node.NodeType == NodeType.IfElse)
                                {
                                    DecisionNode decisionNode;
                                    // Only decision text that is XML starting with "<Rule"
                                    // (case-insensitive) is parsed. Any other decision text is
                                    // left untouched.
                                    if ((decisionNode = node as DecisionNode) != null &&
                                        !String.IsNullOrWhiteSpace(decisionNode.DecisionText) &&
                                        decisionNode.DecisionText.StartsWith("<Rule",
                                            System.StringComparison.OrdinalIgnoreCase))
                                    {
                                        UpdateDecisionText(decisionNode);
                                        Rule rule = ((Rule)XmlConverter.ConvertFromXml(decisionNode.DecisionText,
                                            typeof(Rule)));
                                        decisionNode.DecisionText =
                                            (ruleUpgrader.UpdateFolderAndDocSystemFieldType(systemVariableSummaries,
                                                folderTypeSummaries, docTypeSummaries, rule));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads this map's "procdata/categoryid". When it is present and differs from the default
        /// category id, the process takes the identity of the matching server category. If the
        /// value is the default, the node is missing or no category is found, the process category
        /// stays as converted.
        /// </summary>
        private void SetCustomServiceCategoryOnImport(XmlData mapXmlData, Process process)
        {
            XPathNavigator procDataCategoryId = mapXmlData.XmlNode.SelectSingleNode("procdata/categoryid");
            //This should allow the map with a custom category id (the new category containing at least one custom activity) imported could be saved.
            if (procDataCategoryId != null && procDataCategoryId.Value != "201F370CA5164F76ADDD8EEEFF666AF7")
            {
                CategoryIdentity orchestrationId = new CategoryIdentity { Id = procDataCategoryId.Value };
                CategoryReader categoryReader = new CategoryReader();
                Category category = categoryReader.GetCategoryDetails(orchestrationId);
                if (category != null)
                {
                    process.Data.Category = category.Identity;
                }
            }
        }
    }
}
