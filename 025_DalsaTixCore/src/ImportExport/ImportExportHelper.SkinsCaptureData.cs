/*
 * Imports one exported skin from its XML and collects capture configuration (document groups,
 * folder types, classification groups and capture projects) into a CaptureDataExport before saving
 * it. InternalImportSkin returns problems as a ProcessImportError instead of throwing, and saves
 * tags only when that error holds no errors. SaveCaptureData drives the package path in a fixed
 * order: zoom settings, then filling the export through the UpdateCaptureDataExportWith methods,
 * then capture profiles, the configuration save, rollback details, formatters, validators and
 * regular expressions. The Update methods skip items already in the export, so repeated calls do
 * not add duplicates. Rollback entries are written only when the server allows solution rollback
 * and a RollbackLog is present.
 */
namespace DalsaTix.Core.ImportExport {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Linq;
    using System.Transactions;
    using System.Xml;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Security;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Activities;
    using DalsaTix.Core.Capture;
    using DalsaTix.Core.Categories;
    using DalsaTix.Core.Integration;
    using DalsaTix.Core.Licensing;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Export;
    using DalsaTix.Core.Model.Capture.Formatting;
    using DalsaTix.Core.Model.Capture.Projects;
    using DalsaTix.Core.Model.Capture.Validation;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Constants;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Package;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Rules;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.Tags;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Nodes;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Reporting;
    using DalsaTix.Core.Rules;
    using DalsaTix.Core.Security;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.SpaPackage;
    using DalsaTix.Core.Tags;
    using DalsaTix.Core.Variables;
    using Rule = DalsaTix.Core.Model.Rules.Rule;
    using Enumerations = DalsaTix.Core.Model.Enumerations;
    using ImportWarningType = DalsaTix.Core.Model.Enumerations.ImportWarningType;
    using SimpleDataType = DalsaTix.Core.Model.Enumerations.SimpleVariableType;
    using TagItemType = DalsaTix.Core.Model.Enumerations.TagItemType;


    /// <summary>
    /// Helper class to perform Import Export functionality.
    /// </summary>
    public partial class ImportExportHelper {
        #region Methods
        /// <summary>
        /// Imports data into the Screen Component Library for an individual skin file
        /// </summary>
        /// <param name="exportedProcess">Data in string format</param>
        /// <param name="rollbackLog">RollbackLog</param>
        /// <returns>Process Import Error</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "RollbackLog can be null.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Required to pass rollbackLog as ref parameter.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Its a long method.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to catch Exception and return it as soft error")]
        public ProcessImportError InternalImportSkin(ExportedProcess exportedProcess, ref RollbackLog rollbackLog) {
            // Only the argument is checked here; rollbackLog may be null, and every later use of
            // it checks for null first.
            ArgumentValidator.ValidateForNotNull("exportedProcessData", exportedProcess);
            ProcessImportError error = new ProcessImportError();
            // Starts as an empty Skin so the catch block can still read SkinId, SkinName and
            // Version when the XML conversion throws; in that case the error carries the empty
            // skin's default values.
            Skin skin = new Skin();

            try {
                // Any exception from here to the end of the try block, including a failed cast or
                // conversion, becomes a soft error in the returned ProcessImportError rather than
                // propagating.
                skin = (Skin)XmlConverter.ConvertFromXml(exportedProcess.Xml, typeof(Skin));

                // Both flags are set before AddSkin so the writer treats the skin as a new record
                // and does not reject it for a name that already exists.
                skin.IsNewSkin = true;
                skin.IgnoreDuplicateNameCheck = true;
                ProcessWriter skinWriter = new ProcessWriter();
                ProcessReader processManager = new ProcessReader();
                ProcessTemplate processTemplate = new ProcessTemplate();
                processTemplate.Id = skin.ProcessId;
                // The skin's ProcessId is checked as a process template in the database; only when
                // that template is found does the import go further. Otherwise the error branch
                // further down records a failure.
                bool skinIdExistsInDB = processManager.IsProcessTemplateExists(processTemplate);
                if (skinIdExistsInDB) {
                    // When CanSkinBeImported returns false, the skin is not written and only a
                    // warning is added. Because no error is recorded, the tag-saving step at the
                    // end still runs for this skin.
                    if (processManager.CanSkinBeImported(skin)) {
                        ////Skip updating the skin rule field from value ID to fully qualified name for IIS-2
                        if ((skin.RuleData == null) || string.IsNullOrEmpty(skin.RuleData.Script)) {
                            // A skin rule is built from the criterion only when RuleData is
                            // missing or its script is empty, so a script that is already present
                            // is kept as it is.
                            ConditionRuleParser ruleParser = new ConditionRuleParser();

                            skin.RuleData = ruleParser.GetSkinRuleFromCriterion(skin.SkinRuleData.criterion);
                        }

                        // These collections and the variable list stay empty unless the version
                        // branch below fills them; the node loop reads variablesToUpdate.Count, so
                        // with an empty list its rule upgrade is skipped.
                        var skinFolderTypeSystemFields = new FieldSummaryCollection();
                        var skinDocumentTypeSystemFields = new FieldSummaryCollection();
                        List<VariableSummary> variablesToUpdate = new List<VariableSummary>();
                        // The system field upgrade runs only when the database version compares
                        // exactly Equal to 7.11. Any higher or lower version skips it.
                        if (this.DatabaseVersionInfo.Compare(new ProductVersionInfo(7, 11)) == Enumerations.ProductVersionComparisonResult.Equal) {
                            VariableReader variableManager = new VariableReader();
                            processTemplate.ProcessSummary = new ProcessSummary();
                            processTemplate.ProcessSummary.Identity = new ProcessIdentity();
                            processTemplate.ProcessSummary.Identity.Id = processTemplate.Id;

                            // Only skin rule variables of the DocumentTypeId or FolderTypeId
                            // simple type are kept. For example, if the template has five rule
                            // variables and two are of those types, variablesToUpdate holds those
                            // two.
                            variablesToUpdate = variableManager.GetSkinRuleVariables(processTemplate).FindAll(x => x.SimpleVariableType == SimpleDataType.DocumentTypeId || x.SimpleVariableType == SimpleDataType.FolderTypeId);
                            // The system field collections are filled only when there is at least
                            // one variable to upgrade, so the skin rule is left untouched
                            // otherwise.
                            if (variablesToUpdate.Count > 0) {
                                CaptureConfigurationConstants.GetFolderTypeSystemFieldSummaryCollection(skinFolderTypeSystemFields);
                                CaptureConfigurationConstants.GetDocumentTypeSystemFieldSummaryCollection(skinDocumentTypeSystemFields);
                                this.ruleUpgrader.UpdateFolderAndDocSystemFieldType(variablesToUpdate, skinFolderTypeSystemFields, skinDocumentTypeSystemFields, skin.RuleData);
                            }
                        }

                        // Each node with a non-blank exit condition has its exit rules updated.
                        // Under the same 7.11 condition as above, its exit condition is also
                        // parsed into a Rule and replaced by the upgraded result.
                        if (skin.SkinNodes != null && skin.SkinNodes.Count > 0) {
                            foreach (SkinNodeEntity node in skin.SkinNodes) {
                                ////Skip updating the exit rule field from value ID to fully qualified name for IIS-2
                                if (node.Resources != null && node.Resources.AdvanceWorkflowRules != null && !string.IsNullOrWhiteSpace(node.Resources.AdvanceWorkflowRules.ExitCondition)) {
                                    // This runs before the version-specific upgrade, so the
                                    // upgrade below parses the exit condition as
                                    // UpdateExitConditionRules left it.
                                    this.UpdateExitConditionRules(node);

                                    if (this.DatabaseVersionInfo.Compare(new ProductVersionInfo(7, 11)) == Enumerations.ProductVersionComparisonResult.Equal && variablesToUpdate.Count > 0) {
                                        // The exit condition string is expected to be Rule XML
                                        // here; if it is not, the conversion throws and the whole
                                        // skin import falls into the catch block.
                                        Rule rule = (Rule)XmlConverter.ConvertFromXml(node.Resources.AdvanceWorkflowRules.ExitCondition, typeof(Rule));
                                        node.Resources.AdvanceWorkflowRules.ExitCondition = this.ruleUpgrader.UpdateFolderAndDocSystemFieldType(variablesToUpdate, skinFolderTypeSystemFields, skinDocumentTypeSystemFields, rule);
                                    }
                                }
                            }
                        }

                        // A non-blank result is stored as the skin's LockedByResource before
                        // saving, so the written skin carries the lock of the user returned here.
                        string lockedByUserId = processManager.IsSkinLocked(skin);
                        if (!string.IsNullOrWhiteSpace(lockedByUserId)) {
                            skin.LockedByResource = new ResourceIdentity();
                            skin.LockedByResource.Id = lockedByUserId;
                        }

                        // The skin is added only after the rules and lock have been set on it, so
                        // those changes reach the stored skin.
                        skinWriter.AddSkin(skin);

                        // The new skin is logged by its SkinId and Version so that a rollback can
                        // remove this exact version. Nothing is logged when rollback is off or no
                        // log was passed in.
                        if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && rollbackLog != null) {
                            rollbackLog.InitializeNewItems();
                            rollbackLog.NewItems.AddUniqueSkins(new SkinIdentity(skin.SkinId, skin.Version));
                        }
                    } else {
                        // The warning text is built from the
                        // SystemVariableNotAvailableInTargetSystem error string formatted with the
                        // skin name, using the invariant culture.
                        error.Process.Id = skin.SkinId;
                        error.Process.Name = skin.SkinName;
                        error.Process.Version = skin.Version;
                        ImportWarningsInfo warning = new ImportWarningsInfo();
                        warning.ImportWarningType = ImportWarningType.SkinVariableIsNotAvailableInTargetSystem;
                        warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.SystemVariableNotAvailableInTargetSystem), skin.SkinName));
                        error.Warnings.Add(warning);
                    }
                } else {
                    ////Add this error to the script and continue
                    ImportErrorsInfo errorInfo = new ImportErrorsInfo();
                    // Unlike the warning branch, this branch adds an entry to Errors, which stops
                    // the tag step below from running.
                    errorInfo.FailedReason = ErrorStrings.GetErrorString(ErrorCode.SkinIdAlreadyExist);
                    error.FileName = exportedProcess.FileName;
                    error.Errors.Add(errorInfo);
                    error.Process.Id = skin.SkinId;
                    error.Process.Name = skin.SkinName;
                    error.Process.Version = skin.Version;
                }
            } catch (Exception e) {
                // The exception message becomes the failure reason, and the file name is recorded
                // so the caller can tell which exported file failed.
                ImportErrorsInfo errorInfo = new ImportErrorsInfo();
                errorInfo.FailedReason = e.Message;
                error.FileName = exportedProcess.FileName;
                error.Errors.Add(errorInfo);
                error.Process.Id = skin.SkinId;
                error.Process.Name = skin.SkinName;
                error.Process.Version = skin.Version;
            }

            // Save the Tags if error.Errors are empty.
            if (error.Errors.Count == 0 && skin.Tags != null) {
                // Tags are saved first through SaveTag, which takes rollbackLog by reference. The
                // skin is then tagged with them as a Skin-type tagged item under its SkinId and
                // SkinName.
                TagWriter tagWriter = new TagWriter();
                this.SaveTag(skin.Tags, new ResourceIdentity() { Id = skin.ResourceId }, ref rollbackLog);

                TaggedItem taggedItem = new TaggedItem();
                taggedItem.ItemIdentity = new TagItemIdentity();
                taggedItem.ItemIdentity.Id = skin.SkinId;
                taggedItem.ItemIdentity.Name = skin.SkinName;
                taggedItem.ItemIdentity.ItemType = TagItemType.Skin;
                taggedItem.Tags = skin.Tags;
                tagWriter.TagItem(taggedItem);
            }

            // The caller receives an error object in every case; an import that fully succeeded
            // returns one with no errors and no warnings.
            return error;
        }

        /// <summary>
        /// Method to add Document Types and Folder Types to the capture data export.
        /// </summary>
        /// <param name="documentGroupCollection">Document Group Collection</param>
        /// <param name="folderTypeCollection">Folder Group Collection</param>
        /// <param name="captureDataExport">Capture Data Export.</param>
        /// <param name="importOptions">Import options</param>
        /// <param name="isSpaImport">Flag holds whether it is a SPA import or not</param>
        public void UpdateCaptureDataExportWithDocumentAndFolderTypes(DocumentGroupCollection documentGroupCollection, FolderTypeCollection folderTypeCollection, CaptureDataExport captureDataExport, ProcessImportOptions importOptions, bool isSpaImport) {
            // A single SpaPackageImport instance serves all document groups and folder types in
            // the SPA case.
            SpaPackageImport spaImport = new SpaPackageImport();
            // This fixed category Id replaces a document group's category when the import is not a
            // SPA import and the options turn category import off.
            CategoryIdentity categoryIdentity = new CategoryIdentity {
                Id = "201F370CA5164F76ADDD8EEEFF666AF7"
            };

            // Each document group gets its formatter inputs, child field formatters and predefined
            // columns updated before the duplicate check. This happens even when the group is
            // later skipped or captureDataExport is null.
            if (documentGroupCollection != null) {
                foreach (var documentGroup in documentGroupCollection) {
                    this.UpdateFieldFormattersInputs(documentGroup);
                    this.updateFormattersForNotOverridenChildDocumentTypeFields(documentGroup);
                    UpdateDocumentTypeForPredefinedColumns(documentGroup);

                    // A document group counts as a duplicate only when both Id and Version match
                    // one already in the export. For example, Id A version 2 is still added when
                    // only Id A version 1 is present.
                    if (captureDataExport != null && captureDataExport.DocumentGroups.Find(document => document.Identity.Id == documentGroup.Identity.Id && document.Identity.Version == documentGroup.Identity.Version) == null) {
                        // The SPA flag is checked first, so for SPA imports the category is
                        // updated in place and ImportCategories is never consulted. With null
                        // options, or options that import categories, the category is kept as it
                        // is.
                        if (isSpaImport) {
                            spaImport.UpdateCategory(documentGroup.Category);
                        } else if (importOptions != null && !importOptions.ImportCategories) {
                            documentGroup.Category = categoryIdentity;
                        }

                        // Access tokens are upgraded against the export's Version, which
                        // SaveCaptureData sets from the package version when one is given.
                        documentGroup.ResourceAccessTokens = UpgradeResourceAccessTokens(documentGroup.ResourceAccessTokens, captureDataExport.Version);
                        captureDataExport.DocumentGroups.Add(documentGroup);
                    }
                }
            }

            // Folder types follow the same category rules as document groups, with their own copy
            // of the fixed category Id.
            if (folderTypeCollection != null) {
                CategoryIdentity categoryIdentityFolderTypes = new CategoryIdentity {
                    Id = "201F370CA5164F76ADDD8EEEFF666AF7"
                };

                foreach (var folderType in folderTypeCollection) {
                    // Folder types are checked for duplicates by Id alone, so a second version of
                    // the same folder type Id is never added.
                    if (captureDataExport != null && captureDataExport.FolderTypes.Find(folder => folder.Identity.Id == folderType.Identity.Id) == null) {
                        if (isSpaImport) {
                            spaImport.UpdateCategory(folderType.Category);
                        } else if (importOptions != null && !importOptions.ImportCategories) {
                            folderType.Category = categoryIdentityFolderTypes;
                        }

                        // The same token upgrade as for document groups is applied before the
                        // folder type is added to the export.
                        folderType.ResourceAccessTokens = UpgradeResourceAccessTokens(folderType.ResourceAccessTokens, captureDataExport.Version);
                        captureDataExport.FolderTypes.Add(folderType);
                    }
                }
            }
        }

        /// <summary>
        /// Method to add Classification Groups to the capture data export.
        /// </summary>
        /// <param name="classificationGroupCollection">Classification Group Collection</param>
        /// <param name="captureDataExport">Capture Data Export.</param>
        /// <param name="importOptions">Import options.</param>
        /// <param name="isSpaImport">Flag holds whether it is a SPA import or not</param>
        public void UpdateCaptureDataExportWithClassificationGroup(ClassificationGroupCollection classificationGroupCollection, CaptureDataExport captureDataExport, ProcessImportOptions importOptions, bool isSpaImport) {
            // Classification groups use the same fixed category Id when category import is turned
            // off and the import is not a SPA import.
            CategoryIdentity categoryIdentity = new CategoryIdentity {
                Id = "201F370CA5164F76ADDD8EEEFF666AF7"
            };

            if (classificationGroupCollection != null) {
                foreach (ClassificationGroup classificationGroup in classificationGroupCollection) {
                    // Duplicates are checked by Id only. A null captureDataExport skips every
                    // group without raising an error.
                    if (captureDataExport != null && captureDataExport.ClassificationGroups.Find(classification => classification.Identity.Id == classificationGroup.Identity.Id) == null) {
                        if (isSpaImport) {
                            SpaPackageImport spaImport = new SpaPackageImport();
                            spaImport.UpdateCategory(classificationGroup.Category);
                        } else if (importOptions != null && !importOptions.ImportCategories) {
                            classificationGroup.Category = categoryIdentity;
                        }

                        // Tokens are upgraded with the export's Version before the group is added,
                        // as for document groups and folder types.
                        classificationGroup.ResourceAccessTokens = UpgradeResourceAccessTokens(classificationGroup.ResourceAccessTokens, captureDataExport.Version);
                        captureDataExport.ClassificationGroups.Add(classificationGroup);
                    }
                }
            }
        }

        /// <summary>
        /// Method to save connector mappings.
        /// </summary>
        /// <param name="exportConnectorProcessMappingCollection">Export connector process mapping collection to add to importData.</param>
        /// <param name="connectorDeploymentPropertyCollection">connector deployment properties</param>
        /// <param name="rollbackExportConnectorMappings">RollbackLog object.</param>
        /// <returns>Error message in case of error.</returns>
        public StringCollection UpdateCaptureDataExportWithConnectorMappings(ExportConnectorProcessMappingCollection exportConnectorProcessMappingCollection, ConnectorDeploymentPropertyCollection connectorDeploymentPropertyCollection, ExportConnectorMappingCollection rollbackExportConnectorMappings) {
            // An empty collection is returned when there are no mappings to save, or when only the
            // new-name warning below occurred.
            StringCollection warningsCollection = new StringCollection();
            try {
                if (exportConnectorProcessMappingCollection != null) {
                    // The factory is disposed when the using block ends, so the channel is used
                    // only inside it.
                    using (var coreFactory = CoreServicesCommunicator.CreateCoreExportConnectorServiceChannelFactory()) {
                        var coreChannel = coreFactory.CreateChannel();
                        // The service appends its warnings to warningsCollection through the ref
                        // parameter and takes the rollback mappings collection passed by the
                        // caller.
                        coreChannel.SaveExportConnectorMappings2(GlobalSettings.SystemSessionId, exportConnectorProcessMappingCollection, connectorDeploymentPropertyCollection, true, ref warningsCollection, rollbackExportConnectorMappings);
                    }
                }
            } catch (UserException ex) {
                // Only a UserException with the ExportConnectorNewNameNotDefined code is turned
                // into a warning. Any other UserException is rethrown, and other exception types
                // are not caught here.
                if (ex.ErrorCode == ErrorCode.ExportConnectorNewNameNotDefined) {
                    warningsCollection.Add(ex.Message);
                } else {
                    throw;
                }
            }

            return warningsCollection;
        }

        /// <summary>
        /// Method to update CaptureProject details to the captureData export collection
        /// </summary>
        /// <param name="projectInfoCollection">Project Info Collection</param>
        /// <param name="captureDataExport">Capture Data Export.</param>
        /// <param name="captureProjects">Capture Project Collection</param>
        public void UpdateCaptureDataExportWithCaptureProjects(ProjectInfoCollection projectInfoCollection, CaptureDataExport captureDataExport, CaptureProjectDataCollection captureProjects) {
            if (projectInfoCollection != null) {
                // Only project infos that CanImportProjectInfo accepts for this export are
                // processed; the rest are skipped.
                foreach (var projectInfo in projectInfoCollection.Where(x => CanImportProjectInfo(x, captureDataExport))) {
                    CategoryReader categoryReader = new CategoryReader();
                    // A project whose category Id is not in the database gets the fixed category
                    // Id written onto its existing Category object, so anything else holding that
                    // object sees the change.
                    if (!categoryReader.CheckCategoryIdExists(projectInfo.Category)) {
                        projectInfo.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                    }

                    CaptureProjectData captureProjectData = new CaptureProjectData();
                    captureProjectData.ProjectInfo = projectInfo;
                    // The project's binary data is filled from captureProjects before the project
                    // is added to the export.
                    this.PopulateProjectBinaryData(captureProjectData, captureProjects);

                    // With a null export the project data is still built, but it is not kept
                    // anywhere.
                    if (captureDataExport != null) {
                        captureDataExport.CaptureProjects.Add(captureProjectData);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the capture data of a package import.
        /// </summary>
        /// <param name="documentGroups">Document groups to import.</param>
        /// <param name="folderTypes">Folder types to import.</param>
        /// <param name="classificationGroups">Classification groups to import.</param>
        /// <param name="projectInfoCollection">Project info collection to import.</param>
        /// <param name="captureProfilesToImport">Capture profiles to import.</param>
        /// <param name="fieldFormattersToImport">Field formatters to import.</param>
        /// <param name="globalFieldValidatorsToImport">Global field validators to import.</param>
        /// <param name="resource">Resource performing the import.</param>
        /// <param name="captureProjectDataCollection">Capture project data collection.</param>
        /// <param name="spaPackageImportResult">Package import result.</param>
        /// <param name="isOverwriteImportData">Flag holds whether existing data is overwritten.</param>
        /// <param name="version">Version of the exported data.</param>
        /// <param name="exportedRegularExpressions">Exported regular expressions.</param>
        /// <returns>Capture import results.</returns>
        public Collection<CaptureImportResult> SaveCaptureData(DocumentGroupCollection documentGroups, FolderTypeCollection folderTypes, ClassificationGroupCollection classificationGroups, ProjectInfoCollection projectInfoCollection, CaptureProfiles captureProfilesToImport, FieldFormatterCollection fieldFormattersToImport, GlobalFieldValidatorCollection globalFieldValidatorsToImport, ResourceIdentity resource, CaptureProjectDataCollection captureProjectDataCollection, SpaPackageImportResult spaPackageImportResult, bool isOverwriteImportData, ProductVersionInfo version, SpaExportedItemCollection exportedRegularExpressions) {
            // This list is replaced by the result of SaveCaptureProfiles further down, and later
            // steps then append to that returned list.
            List<CaptureImportResult> captureImportResults = new List<CaptureImportResult>();
            // The export starts empty; its Version keeps its default unless a package version is
            // passed in.
            CaptureDataExport captureDataExport = new CaptureDataExport();
            if (version != null) {
                captureDataExport.Version = version;
            }

            // ImportCategories is false, but every call below passes isSpaImport as true, so
            // categories follow the SPA update instead of being replaced by the fixed category.
            ProcessImportOptions importOptions = new ProcessImportOptions();
            importOptions.ImportCategories = false;
            // Without a package import result there is no rollback log, and every rollback step
            // below is then skipped.
            RollbackLog rollbackLog = spaPackageImportResult != null ? spaPackageImportResult.RollbackLog : null;
            if (documentGroups != null) {
                // The groups are assigned before the zoom settings import, because that step reads
                // captureDataExport.DocumentGroups. The list is reset after that step, so that the
                // next call adds each group once.
                captureDataExport.DocumentGroups = documentGroups;
            }

            // The zoom step needs the document groups to be present in the export at this point,
            // which is why they were assigned just above.
            this.ImportFieldZoomSettings(captureDataExport, resource, isOverwriteImportData, ref rollbackLog);
            captureDataExport.DocumentGroups = new DocumentGroupCollection();
            // The groups are added back here after the reset, each document group or folder type
            // at most once.
            this.UpdateCaptureDataExportWithDocumentAndFolderTypes(documentGroups, folderTypes, captureDataExport, importOptions, true);
            // Capture profiles are saved before the configuration export, and their results become
            // the list that the later steps extend.
            captureImportResults = this.SaveCaptureProfiles(captureProfilesToImport, resource, isOverwriteImportData, version, ref rollbackLog, true);
            this.UpdateCaptureDataExportWithClassificationGroup(classificationGroups, captureDataExport, importOptions, true);
            this.UpdateCaptureDataExportWithCaptureProjects(projectInfoCollection, captureDataExport, captureProjectDataCollection);
            // This save may clear the export's projects, classification groups and document groups
            // when only folder types can be imported. The rollback details and the regular
            // expression step below then see the cleared export.
            this.SaveCaptureDataExport(captureDataExport, captureImportResults);
            // Rollback details are recorded after the save, using the import results gathered so
            // far.
            this.AddCaptureRollbackDetails(captureDataExport, captureImportResults, ref rollbackLog);

            // Field formatters and, after them, global field validators are saved one by one, with
            // the package import result passed to each call.
            if (fieldFormattersToImport != null) {
                foreach (FieldFormatter fieldFormatter in fieldFormattersToImport) {
                    this.SaveFieldFormatter(fieldFormatter, true, isOverwriteImportData, spaPackageImportResult);
                }
            }

            if (globalFieldValidatorsToImport != null) {
                foreach (GlobalFieldValidator globalFieldValidator in globalFieldValidatorsToImport) {
                    this.SaveGlobalFieldValidator(globalFieldValidator, true, isOverwriteImportData, spaPackageImportResult);
                }
            }

            // Regular expressions used by validators are imported last, after the formatters and
            // validators have been saved.
            this.ImportAndSaveRegularExpressionsUsedInValidators(captureDataExport, true, isOverwriteImportData, spaPackageImportResult, exportedRegularExpressions);
            return new Collection<CaptureImportResult>(captureImportResults);
        }

        /// <summary>
        /// Imports the custom zoom settings of the document types.
        /// </summary>
        /// <param name="captureDataExport">Capture Data Export.</param>
        /// <param name="resource">Resource performing the import.</param>
        /// <param name="overwrite">Flag holds whether existing settings are overwritten.</param>
        /// <param name="rollbackLog">RollbackLog</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "It is required to pass rollbackLog as ref parameter here.")]
        public void ImportFieldZoomSettings(CaptureDataExport captureDataExport, ResourceIdentity resource, bool overwrite, ref RollbackLog rollbackLog) {
            // Nothing is done when there are no document groups. Each document type that has a
            // custom zoom is written for the importing resource.
            if (captureDataExport != null && captureDataExport.DocumentGroups != null && captureDataExport.DocumentGroups.Count > 0) {
                ServerWriter serverWriter = new ServerWriter();
                foreach (DocumentGroup documentGroup in captureDataExport.DocumentGroups) {
                    foreach (DocumentType documentType in documentGroup.DocumentTypes) {
                        if (documentType.CustomZoom != null) {
                            // The returned zoom decides the rollback entry: a non-null result is
                            // logged as modified only when overwrite is on, and a null result logs
                            // the document type as a new item.
                            DocumentTypeCustomZoom existingCustomZoom = serverWriter.AddDocumentTypeCustomZoom(documentType.CustomZoom, resource, true, overwrite);
                            // A non-null result with overwrite off logs nothing, since no rollback
                            // entry is written for that document type.
                            if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && rollbackLog != null) {
                                if (existingCustomZoom != null) {
                                    if (overwrite) {
                                        rollbackLog.InitializeModifiedItems();
                                        rollbackLog.ModifiedItems.AddUniqueDocumentTypeCustomZoom(existingCustomZoom);
                                    }
                                } else {
                                    rollbackLog.InitializeNewItems();
                                    rollbackLog.NewItems.AddUniqueDocumentTypeCustomZoom(documentType.Identity);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the capture data export.
        /// </summary>
        /// <param name="captureDataExport">Capture Data Export.</param>
        /// <param name="captureImportResults">Capture import results to add to.</param>
        public void SaveCaptureDataExport(CaptureDataExport captureDataExport, List<CaptureImportResult> captureImportResults) {
            // Each call to this writer's Import adds its results to captureImportResults.
            CaptureConfigurationWriter captureConfigurationWriter = new CaptureConfigurationWriter();
            if (captureDataExport != null && captureImportResults != null) {
                // The whole export is imported in one call only when it has capture projects and
                // at least one classification group or document group. The method then returns
                // without the folder type step.
                if (captureDataExport.ClassificationGroups.Count > 0 || captureDataExport.DocumentGroups.Count > 0) {
                    if (captureDataExport.CaptureProjects.Count > 0) {
                        captureImportResults.AddRange(captureConfigurationWriter.Import(captureDataExport));
                        return;
                    }
                }

                // Otherwise only folder types can be imported. For example, two document groups,
                // no projects and three folder types leads to the groups being cleared and just
                // the three folder types being imported; with no folder types, nothing is
                // imported.
                if (captureDataExport.FolderTypes.Count > 0) {
                    // The lists are cleared on the caller's export object, so the import that
                    // follows sends only folder types.
                    captureDataExport.CaptureProjects.Clear();
                    captureDataExport.ClassificationGroups.Clear();
                    captureDataExport.DocumentGroups.Clear();
                    captureImportResults.AddRange(captureConfigurationWriter.Import(captureDataExport));
                }
            }
        }

        #endregion
    }
}
