/*
 * Imports process-map packages from XML and gathers business-rule dependencies for export.
 * ConvertFromXml reads one processmaps element and saves its parts in a fixed order, converting
 * older package formats on the way, then tags only the items that were actually imported.
 * InternalMultipleImportMaps sorts many exported processes by kind and feeds them one by one to
 * ImportMaps, with skins handled last. The instance fields carry state between these calls:
 * importExportHelper receives the package's database version during ConvertFromXml, and
 * captureProjects is replaced by each multiple import.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;

using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Rules;
using DalsaTix.Core.Tags;
using DalsaTix.Core.Upgrade;
using Galtarix.TaldeRo.Install.Common;
using Microsoft.IdentityModel.Tokens;
using System.Diagnostics.CodeAnalysis;
using SystemException = DalsaTix.Common.ErrorHandling.SystemException;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;


namespace DalsaTix.Core.ImportExport
{
	public partial class ProcessesImporterExporter : IXmlConvertible
	{
		#region Private Data Members

		/// <summary>
		/// Starts empty and is replaced wholesale by InternalMultipleImportMaps with the capture
		/// projects of the exported data being imported.
		/// </summary>
		private CaptureProjectDataCollection captureProjects = new CaptureProjectDataCollection();
		/// <summary>
		/// Shared across calls: ConvertFromXml sets its DatabaseVersionInfo for non-SPA imports,
		/// and InternalMultipleImportMaps uses it to import skins.
		/// </summary>
		private ImportExportHelper importExportHelper = new ImportExportHelper();
		private RuleUpgrader ruleUpgrader = new RuleUpgrader();
		private ConditionRuleParser ruleParser = new ConditionRuleParser();
		#endregion Private Data Members


		#region Constructors

		/// <summary>
		/// Only this constructor stores a zipped stream; the other constructors leave zippedStream
		/// at its default.
		/// </summary>
		public ProcessesImporterExporter(ResourceIdentity resource, Stream zippedStream)
		{
			this.resource = resource;
			this.zippedStream = zippedStream;
		}

		public ProcessesImporterExporter(ResourceIdentity resource)
		{
			this.resource = resource;
		}

        /// <summary>
        /// isSpaImport makes ConvertFromXml skip custom service groups, data models and entity
        /// definitions, and leave importExportHelper's DatabaseVersionInfo untouched.
        /// </summary>
        public ProcessesImporterExporter(ResourceIdentity resource, bool isSpaImport)
        {
            this.resource = resource;
            this.isSpaImport = isSpaImport;
        }

        public ProcessesImporterExporter(ResourceIdentity resource, bool isSpaImport, bool isSourceControl)
        {
            this.resource = resource;
            this.isSpaImport = isSpaImport;
            this.isSourceControl = isSourceControl;
        }

		#endregion

        #region Public Properties

        /// <summary>
        /// When set, ConvertFromXml keeps only the entries whose ProcessId matches the package's
        /// parent process map id and passes them to the connector-mapping import; when null, that
        /// import receives an empty collection.
        /// </summary>
        public ConnectorDeploymentPropertyCollection ExportConnectorDeploymentPropertyCollection 
        { 
            get;
            set;
        }
        #endregion

		#region Private Methods


        /// <summary>
        /// Adds every business rule referenced by the folder type's field and folder validators to
        /// businessRuleIdentityCollection, stamping each rule with the version the server reports
        /// for it. The flag getBusinessRuleProcessIds gates only the process collection; rule
        /// identities are added either way. A rule whose lookup fails with InvalidConnection is
        /// reported as a package association warning and left out of both collections; any other
        /// SystemException propagates.
        /// </summary>
        private void GetFolderTypeBusinessRules(FolderType folderType, BusinessRuleIdentityCollection businessRuleIdentityCollection,
            ProcessIdentityCollection businessRuleProcessCollection, SpaPackageData spaPackageData, IServerRepository serverRepository, bool getBusinessRuleProcessIds)
        {
            ProcessIdentity businessRuleProcess = null;
            // FindAll returns a new list, so the loop below can change validators without altering
            // the collection being enumerated.
            List<FieldValidator> businessRuleFieldValidators = folderType.FieldValidators.FindAll(x => x.FieldValidatorType == FieldValidatorType.BusinessRule);
            
            foreach (FieldValidator fieldValidator in businessRuleFieldValidators)
            {
                BusinessRuleFieldValidator businessRuleFieldValidator = fieldValidator as BusinessRuleFieldValidator;
                // Cleared before the lookup so a rule whose lookup fails keeps version 0 rather
                // than a version left from an earlier pass.
                businessRuleFieldValidator.BusinessRule.Version = 0;

                try
                {
                    businessRuleProcess = serverRepository.GetProcessIdentityForBusinessRule(businessRuleFieldValidator.BusinessRule);
                    businessRuleFieldValidator.BusinessRule.Version = businessRuleProcess.Version;
                }
                catch (SystemException invalidConnectionException)
                {
                    if (invalidConnectionException.ErrorCode == ErrorCode.InvalidConnection)
                    {
                        AddToPackageAssociationsWarning(spaPackageData, businessRuleFieldValidator.BusinessRule);
                        // Skips the add below, so an unreachable rule is only reported as a
                        // warning and never counted as a dependency.
                        continue;
                    }
                    throw;
                }

                businessRuleIdentityCollection.AddUnique(businessRuleFieldValidator.BusinessRule);

                // The null check avoids duplicates when several validators share one process; for
                // example two fields validated by the same rule give one process entry.
                if (businessRuleProcessCollection.FindProcessIdentity(businessRuleProcess) == null
                    && getBusinessRuleProcessIds)
                {
                    businessRuleProcessCollection.AddUnique(businessRuleProcess);
                }
            }

            // Same pattern as the field loop, applied to folder-level validators; the duplicate
            // guard below uses Add instead of AddUnique, and FindProcessIdentity returning null
            // already keeps entries distinct.
            List<FolderValidator> folderValidators = folderType.FolderValidatorCollection.FindAll(x => x.FolderValidatorType == FolderValidatorType.BusinessRule);
            foreach (FolderValidator folderValidator in folderValidators)
            {
                BusinessRuleFolderValidator businessRuleFolderValidator = folderValidator as BusinessRuleFolderValidator;
                businessRuleFolderValidator.BusinessRule.Version = 0;

                try
                {
                    businessRuleProcess = serverRepository.GetProcessIdentityForBusinessRule(businessRuleFolderValidator.BusinessRule);
                    businessRuleFolderValidator.BusinessRule.Version = businessRuleProcess.Version;
                }
                catch (SystemException invalidConnectionException)
                {
                    if (invalidConnectionException.ErrorCode == ErrorCode.InvalidConnection)
                    {
                        AddToPackageAssociationsWarning(spaPackageData, businessRuleFolderValidator.BusinessRule);
                        continue;
                    }
                    throw;
                }

                businessRuleIdentityCollection.AddUnique(businessRuleFolderValidator.BusinessRule);

                if (businessRuleProcessCollection.FindProcessIdentity(businessRuleProcess) == null
                    && getBusinessRuleProcessIds)
                {
                    businessRuleProcessCollection.Add(businessRuleProcess);
                }
            }

            // Recursively check child folder validator's
            GetChildFolderTypeBusinessRules(folderType, businessRuleIdentityCollection, businessRuleProcessCollection, spaPackageData, serverRepository);
        }

        /// <summary>
        /// Same collection pattern as GetFolderTypeBusinessRules, applied to a document type's
        /// field validators and its document validators. The post-validation handler's process is
        /// added to businessRuleProcessCollection whenever it has a non-empty id, even when
        /// getBusinessRuleProcessIds is false. The handler's process is added without looking up
        /// the business rules inside it.
        /// </summary>
        private void GetDocumentTypeBusinessRulesAndPostValidatorIds(DocumentType documentType, BusinessRuleIdentityCollection businessRuleIdentityCollection,
            ProcessIdentityCollection businessRuleProcessCollection, SpaPackageData spaPackageData, IServerRepository serverRepository, bool getBusinessRuleProcessIds)
        {
            // Holds the last successfully looked-up process; each iteration overwrites it before
            // use, because a failed lookup continues the loop before the value is read.
            ProcessIdentity businessRuleProcess = null;
            List<FieldValidator> businessRuleFieldValidators = documentType.FieldValidators.FindAll(x => x.FieldValidatorType == FieldValidatorType.BusinessRule);
            foreach (FieldValidator fieldValidator in businessRuleFieldValidators)
            {
                BusinessRuleFieldValidator businessRuleFieldValidator = fieldValidator as BusinessRuleFieldValidator;
                businessRuleFieldValidator.BusinessRule.Version = 0;

                try
                {
                    businessRuleProcess = serverRepository.GetProcessIdentityForBusinessRule(businessRuleFieldValidator.BusinessRule);
                    businessRuleFieldValidator.BusinessRule.Version = businessRuleProcess.Version;
                }
                catch (SystemException invalidConnectionException)
                {
                    if (invalidConnectionException.ErrorCode == ErrorCode.InvalidConnection)
                    {
                        AddToPackageAssociationsWarning(spaPackageData, businessRuleFieldValidator.BusinessRule);
                        continue;
                    }
                    throw;
                }

                businessRuleIdentityCollection.AddUnique(businessRuleFieldValidator.BusinessRule);

                if (businessRuleProcessCollection.FindProcessIdentity(businessRuleProcess) == null
                    && getBusinessRuleProcessIds)
                {
                    businessRuleProcessCollection.Add(businessRuleProcess);
                }
            }

            // Check document validator
            if (documentType.DocumentTypeValidator != null)
            {
                // Selected by runtime type rather than by a type enum, unlike the field and folder
                // validators.
                List<DocumentValidator> documentValidators = documentType.DocumentTypeValidator.DocumentValidators.FindAll(x => x is BusinessRuleDocumentValidator);
                foreach (DocumentValidator documentValidator in documentValidators)
                {
                    BusinessRuleDocumentValidator businessRuleDocumentValidator = documentValidator as BusinessRuleDocumentValidator;
                    businessRuleDocumentValidator.BusinessRule.Version = 0;

                    try
                    {
                        businessRuleProcess = serverRepository.GetProcessIdentityForBusinessRule(businessRuleDocumentValidator.BusinessRule);
                        businessRuleDocumentValidator.BusinessRule.Version = businessRuleProcess.Version;
                    }
                    catch (SystemException invalidConnectionException)
                    {
                        if (invalidConnectionException.ErrorCode == ErrorCode.InvalidConnection)
                        {
                            AddToPackageAssociationsWarning(spaPackageData, businessRuleDocumentValidator.BusinessRule);
                            continue;
                        }
                        throw;
                    }

                    businessRuleIdentityCollection.AddUnique(businessRuleDocumentValidator.BusinessRule);

                    if (businessRuleProcessCollection.FindProcessIdentity(businessRuleProcess) == null
                        && getBusinessRuleProcessIds)
                    {
                        businessRuleProcessCollection.Add(businessRuleProcess);
                    }
                }
            }

            // Check post validator
            if (documentType.PostValidationHandler != null && documentType.PostValidationHandler.ProcessIdentity != null
                && !string.IsNullOrEmpty(documentType.PostValidationHandler.ProcessIdentity.Id))
            {
                // Add the post validator process id only
                // A problem is that we won't be able to spot the missing business rules in the post
                // validator should we wish to do so.
                businessRuleProcessCollection.AddUnique(documentType.PostValidationHandler.ProcessIdentity);
            }
        }

        /// <summary>
        /// Loads every skin built on the process's template and returns the classification groups
        /// those skins override, each at most once through AddUnique. As a side effect it fills
        /// exportOptions.SkinData, creating it when null, with the template id and the loaded
        /// skins, so callers need no second read.
        /// </summary>
        private ClassificationGroupIdentityCollection GetSkinOverrideClassificationGroups(Process process, ProcessExportOptions exportOptions)
		{	
			ClassificationGroupIdentityCollection classificationGroups = new ClassificationGroupIdentityCollection();
			var processReader = new ProcessReader();

			// A process with no skins gives an empty collection, so the method returns an empty
			// result while still recording the empty skin list in SkinData.
			SkinCollection skinCollection = processReader.GetSkinsByTemplate(process.ProcessIdentity.Id);

			if (exportOptions.SkinData == null)
			{
				exportOptions.SkinData = new SkinInfo();
			}

			//update data structure
			exportOptions.SkinData.TemplateId = process.ProcessIdentity.Id;
			exportOptions.SkinData.Skins = skinCollection;

			foreach (Skin skin in skinCollection)
			{
				//check the skin's profile properties for any CG overrides
				if (skin.PropertyData.ClassificationGroupModified && skin.PropertyData.ClassificationGroup != null
					&& !string.IsNullOrEmpty(skin.PropertyData.ClassificationGroup.Id))
				{
					// Profile-level overrides count only when flagged as modified and pointing to
					// a group with a non-empty id.
					classificationGroups.AddUnique(skin.PropertyData.ClassificationGroup);
				}

				//check the Skin Nodes for any CG overrides
				foreach (SkinNodeEntity skinNode in skin.SkinNodes)
				{
					// Node overrides count only at Node level and when the node's inheritance from
					// the process was changed; nodes that inherit the process's group contribute
					// nothing.
					if (skinNode.ClassificationGroupLevel == ClassificationGroupLevel.Node &&  
						skinNode.InheritClassificationGroupFromProcessModified && skinNode.ClassificationGroup != null
					    && !string.IsNullOrEmpty(skinNode.ClassificationGroup.Id))
					{
						classificationGroups.AddUnique(skinNode.ClassificationGroup);
					}

				}

			}

			return classificationGroups;
		}
		#endregion

		#region IXmlConvertible members

        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification="needed")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate parameter value before using it", Justification="Parameter value can be null.")]
		public object ConvertFromXml(XmlData xmlData, object converterFilter)
		{
			// converterFilter must be a ProcessImportOptions; the cast throws InvalidCastException
			// for any other type, and ImportOutput is the object this method fills and returns.
			var processImportOptions = (ProcessImportOptions)converterFilter;
			var processImportOutput = processImportOptions.ImportOutput;
			ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            XPathNavigator navigator = xmlData.XmlDocument.CreateNavigator();
			// Later XPath selections run from this navigator, starting at the document root.
			xmlData.XmlNode = navigator;

			// Schema checking is optional and runs before anything is read, so an invalid document
			// fails before any data is saved.
			if (processImportOptions.ValidateSchema)
				new XmlValidation().SchemaValidation(xmlData.XmlDocument, "mapschema.xsd");

            XPathNavigator navigatorProcessMaps = xmlData.XmlNode.SelectSingleNode("processmaps");

            var processReader = new ProcessReader();
            ProcessIdentity parentProcessIdentity = new ProcessIdentity();
            parentProcessIdentity.Id = navigatorProcessMaps.GetAttribute("parentprocessmapid", string.Empty);
            parentProcessIdentity.Version = Convert.ToDouble(navigatorProcessMaps.GetAttribute("parentprocessmapversion", string.Empty), CultureInfo.InvariantCulture);
            // When this id and version already exist on the server, the whole save sequence below
            // is skipped; the else branch decides whether that is an error.
            bool parentProcessMapVersionExists = processReader.DoesProcessMapVersionExists(parentProcessIdentity);

			// Stays empty when the save sequence is skipped, so the tagging loop at the end then
			// does nothing.
			TaggedItemCollection tagsCollection = new TaggedItemCollection();
            if (parentProcessMapVersionExists == false)
            {
                ProcessImportDuplicateItemCollection duplicateItemCollection = new ProcessImportDuplicateItemCollection();

                if (processImportOptions.ImportCategories)
                {
                    // Without category import the package's categories are replaced by the default
                    // category, so maps never point to categories that were not created.
                    ImportAndSaveCategoryData(navigatorProcessMaps, xmlData);
                }
                else
                {
                    ReplaceWithDefaultCategory(navigatorProcessMaps);
                }

                ImportAndSaveChecklistData(navigatorProcessMaps, xmlData, processImportOptions);
                ImportAndSaveServerGroupings(navigatorProcessMaps, xmlData);                
                VariableCollection compositeServerVariables = new VariableCollection();
                if(processImportOptions.ServerVariables != null)
                {
                    // Variables passed in by the caller are merged first; the server-variable
                    // import then adds the package's own through the ref parameter, and the merged
                    // set is handed to the process-map import.
                    compositeServerVariables.AddUniqueRange(processImportOptions.ServerVariables);
                }
                processImportOutput.ClashingTypesVariables = ImportAndSaveServerVariables(navigatorProcessMaps, xmlData, converterFilter,  ref compositeServerVariables);
                
                // Any variable defined with clashing data types stops the import here, after the
                // steps above have already saved their data and before process maps are saved.
                if (processImportOutput.ClashingTypesVariables.Count > 0)
                {
                    
                    // Throw exception.
                    throw ExceptionHandler.CreateUserException(ErrorCode.ClashingTypesVariableDataTypes, null);
                }
                processImportOutput.ThreadPoolsImported = ImportAndSaveThreadPools(navigatorProcessMaps, xmlData);
                tagsCollection = ImportAndSaveTags(navigatorProcessMaps, xmlData);
                ImportAndSaveReportingTags(navigatorProcessMaps,  processImportOptions.OverwriteReportingTags);
                // Passed as false so references are imported as process-map references rather than
                // library assemblies.
                bool isLibraryDotNetAssemblies = false;
                processImportOptions.ImportOutput.LocalDotNetAssemblies = ImportAndSaveReferences(navigatorProcessMaps, xmlData, processImportOptions, isLibraryDotNetAssemblies);
                var serverInstalledDbVersion = navigatorProcessMaps.GetAttribute("dbversion", string.Empty);
                var dbVersion = navigatorProcessMaps.GetAttribute("dbversion", string.Empty);

				// DBVersion might contain -SP1. There's no need for any conversion activities for SPn version packages
                dbVersion = new ProcessReader().GetMajorMinorDBVersion(dbVersion);

                // Used by several format conversions below and by the version comparisons that
                // decide whether maps are redrawn.
                var databaseVersionInfo = DBHelper.GetProductVersionInfo(dbVersion);

				// this section is not necessary for SpaImporter. In case of SPA zip file, import/export helper is initalized out side of main process zip package
				if(!isSpaImport)
					importExportHelper.DatabaseVersionInfo = databaseVersionInfo;

                // Using the DBVersion of the XML is the way that we can determine if the XML was coming from a pre 5.5 server. If the XML is
                // pre 5.5, then auto-redraw should be enabled when the data is imported.
                if (databaseVersionInfo.Compare(new ProductVersionInfo(5, 5, 0, 0)) == ProductVersionComparisonResult.Greater)
                {
                    processImportOptions.Redraw = true;
                }

                // Set true by the resource import and possibly by the entity-definition import
                // through its ref parameter; it gates the resource-extension import below.
                bool resourcesImported = false;
                if (processImportOptions.ImportResources)
                {
                    processImportOptions.ImportOutput.ResourceWarningCollection = ImportAndSaveResources(navigatorProcessMaps, xmlData, processImportOptions, dbVersion);
                    // this is legacy behaviour - forms are only saved if resources are saved too!
                    resourcesImported = true;
                }

                ImportAndSaveWorkQueueDefinitions(navigatorProcessMaps, xmlData, processImportOptions.OverwriteExistingWQDefinitions, dbVersion);
                bool includeBusinessRuleProcess = true;
                // The returned duplicates are read later by GetDuplicateBusinessRuleCollection, so
                // duplicateItemCollection must not be reassigned between here and that call.
                duplicateItemCollection = ImportAndSaveBusinessRules(navigatorProcessMaps, xmlData, processImportOptions.OverwriteExistingBusinessRules, includeBusinessRuleProcess, processImportOptions.FormBusinessRules);

                ConnectorDeploymentPropertyCollection importConnectorDeploymentData;
                if (!isSpaImport)
                {
                    Dictionary<CustomServiceGroup, CustomServiceGroup> duplicateCustomServiceGroupDictionary = null;
                    // The ref dictionary starts null and is filled by the call.
                    var customServiceGroupDuplicateItems = ImportAndSaveCustomServiceGroups(navigatorProcessMaps, xmlData, ref duplicateCustomServiceGroupDictionary);
                }

                if (!isSpaImport)
                {
                    processImportOutput.DataModelWarningCollection = ImportAndSaveDataModels(navigatorProcessMaps, xmlData, processImportOptions);
                }              

                // This reads the duplicates from the business rule import, which
                // duplicateItemCollection still holds at this point.
                GetDuplicateBusinessRuleCollection(duplicateItemCollection, processImportOptions, processImportOutput.BusinessRulesWarningCollection);
                if (!isSpaImport)
                {
                    duplicateItemCollection = ImportAndSaveEntityDefinitions(navigatorProcessMaps, xmlData, processImportOptions, ref resourcesImported);
                }
                // With isSpaImport set, entity definitions are not imported, so this reads
                // whatever the business-rule import left in duplicateItemCollection.
                processImportOutput.EntityDefinitionsWarningCollection = duplicateItemCollection.GetDuplicateItemNameCollection();

                // Extensions need both the option and a resource import that actually ran in this
                // call.
                if (processImportOptions.ImportResources && resourcesImported)
                {
                    processImportOptions.ImportOutput.ResourceExtensionWarningCollection = ImportAndSaveResourceExtensions(navigatorProcessMaps);
                }
                if (processImportOptions.ImportResources)
                {
                    processImportOptions.ImportOutput.PersonasWarningCollection = ImportAndSavePersonaCollection(navigatorProcessMaps);
                }
                // Each later step reassigns duplicateItemCollection, so its warnings must be
                // copied out right after the call that produced them.
                duplicateItemCollection = ImportAndSaveStaticDataLists(navigatorProcessMaps, xmlData, processImportOptions.OverwriteExistingStaticDataLists);
                processImportOutput.StaticDataWarningCollection = duplicateItemCollection.GetDuplicateItemNameCollection();
                processImportOptions.ImportOutput.WebServicesWarningCollection = ImportAndSaveWebServices(navigatorProcessMaps, xmlData, dbVersion);
                processImportOptions.ImportOutput.OAuthServersWarningCollection = ImportAndSaveOauthServers(navigatorProcessMaps, xmlData);
                // The capture results are read again by the tagging loop for the capture item
                // types.
                processImportOptions.ImportOutput.CaptureImportResults = ImportAndSaveCaptureData(navigatorProcessMaps, xmlData, processImportOptions, serverInstalledDbVersion);
                importConnectorDeploymentData = new ConnectorDeploymentPropertyCollection();
                if (ExportConnectorDeploymentPropertyCollection != null)
                {
                    // Only deployment properties for this package's parent process are passed on;
                    // for example, entries for other process ids in a multi-package import are
                    // left out.
                    importConnectorDeploymentData.AddRange(ExportConnectorDeploymentPropertyCollection.FindAll(a => a.ProcessId == parentProcessIdentity.Id));
                }

                if (processImportOptions.IncludeExportConnectorMappings)
                {
                    ExportConnectorMappingCollection exportConnectorMappingCollection = null;
                    // A collection is created only when solution rollback is allowed; the mapping
                    // import fills it and it is stored in the rollback log, otherwise null is
                    // passed and the log is untouched.
                    if (DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback)
                    {
                        exportConnectorMappingCollection = new ExportConnectorMappingCollection();
                    }
                    processImportOptions.ImportOutput.ExportConnectorMappingWarningCollection = ImportAndSaveConnectorMappings(navigatorProcessMaps, xmlData,
                        importConnectorDeploymentData, exportConnectorMappingCollection);
                    if(exportConnectorMappingCollection != null)
                    {
                        processImportOptions.ProcessRollbackLogData.ExportConnectorMappings = exportConnectorMappingCollection;
                    }

                }

                duplicateItemCollection = ImportAndSaveDocumentTypeVariants(navigatorProcessMaps, xmlData);
                processImportOutput.DocumentTypeVariantWarningCollection = duplicateItemCollection.GetDuplicateItemNameCollection();

                //while importing-upgrade to hidden landing BusinessRule activity
                if(databaseVersionInfo.Compare(new ProductVersionInfo(5, 5, 0, 0)) == ProductVersionComparisonResult.Greater)
                {
                    LibraryActivitiesConverter libraryActivitiesConverter = new LibraryActivitiesConverter();
                    libraryActivitiesConverter.ImportLibraryActivitiesAsOrdinaryActivities(navigatorProcessMaps);

                    //upgrade custom nodes--145575
                    CustomNodesConverter customNodesConverter = new CustomNodesConverter();
                    customNodesConverter.UpdateCustomNodesFrom55To60(navigatorProcessMaps);

                    //while importing update the Activity.Notifications in processmaps
                    navigatorProcessMaps = UpdateActivityNotifications(navigatorProcessMaps);
                    UpdateScriptText(navigatorProcessMaps);
                    processImportOptions.Redraw = true;
                }

                if (databaseVersionInfo.Compare(new ProductVersionInfo(7, 11, 0, 0)) == ProductVersionComparisonResult.Equal)
                {
                    CustomNodesConverter customNodesConverter = new CustomNodesConverter();
                    customNodesConverter.UpdateCreateZipActivity(navigatorProcessMaps);
                }

                // Process maps are saved last so the categories, variables, rules, resources and
                // other items they refer to already exist.
                processImportOutput.ProcessWarningCollection = ImportAndSaveProcessMaps(navigatorProcessMaps, xmlData, processImportOptions, compositeServerVariables);

                // Reset so a redraw turned on for this package does not carry over to the next
                // import that reuses the same options object.
                processImportOptions.Redraw = false;

                // Including imported process definition ids in the collection to later be compared to the tag item ids
                processImportOptions.ImportedMaps.AddUnique(parentProcessIdentity);
			}
			else if (processImportOptions.ImportedMaps.Find(x => x.Id == parentProcessIdentity.Id && x.Version == parentProcessIdentity.Version) == null)
			{
				// The version already exists on the system, and the version was not imported, this is an error
				throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateParentProcessVersion, null);
			}

            // Comparing the tagged item ids from the converted xml tags element to the ids imported above and kept in ProcessImportOptions
            TagWriter tagWriter = new TagWriter();
            // Tags are written only for items this run imported: processes, business rules and
            // data models must appear in the matching Imported list, while capture jobs, export
            // profiles and post-export scripts are tagged when no capture import result has their
            // id. Other tag item types are not written here.
            foreach (var taggedItem in tagsCollection)
            {
                if (taggedItem.ItemIdentity.ItemType == TagItemType.Process)
                {
                    if (processImportOptions.ImportedMaps.FirstOrDefault(item => item.Id == taggedItem.ItemIdentity.Id) != null)
                    {
                        tagWriter.TagItem(taggedItem);
                    }
                }
                else if (taggedItem.ItemIdentity.ItemType == TagItemType.BusinessRule)
                {
                    if (processImportOptions.ImportedBusinessRules.FirstOrDefault(item => item.Id == taggedItem.ItemIdentity.Id) != null)
                    {
                        tagWriter.TagItem(taggedItem);
                    }
                }
                else if (taggedItem.ItemIdentity.ItemType == TagItemType.DataModel)
                {
                    if (processImportOptions.ImportedDataModels.FirstOrDefault(item => item.Id == taggedItem.ItemIdentity.Id) != null)
                    {
                        tagWriter.TagItem(taggedItem);
                    }
                }
                else if (taggedItem.ItemIdentity.ItemType == TagItemType.CaptureJob)
                {
                    if (processImportOutput.CaptureImportResults.FirstOrDefault(item => item.Id == taggedItem.ItemIdentity.Id) == null)
                    {
                        tagWriter.TagItem(taggedItem);
                    }
                }
                else if (taggedItem.ItemIdentity.ItemType == TagItemType.CaptureExportProfile)
                {
                    if (processImportOutput.CaptureImportResults.FirstOrDefault(item => item.Id == taggedItem.ItemIdentity.Id) == null)
                    {
                        tagWriter.TagItem(taggedItem);
                    }
                }
                else if (taggedItem.ItemIdentity.ItemType == TagItemType.CapturePostExportScript)
                {
                    if (processImportOutput.CaptureImportResults.FirstOrDefault(item => item.Id == taggedItem.ItemIdentity.Id) == null)
                    {
                        tagWriter.TagItem(taggedItem);
                    }
                }
            }
            // Not adding "scriptobject" to be compared to the captured imported scriptobjectIds as we cannot export a "scriptobject" alone, it will always be linked to a ParentProcessMapId

            return processImportOutput;
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Valid Data")]
		// This is used by multiple import data (from source control) 
		public ProcessImportErrorCollection InternalMultipleImportMaps(ExportedProcessData exportedProcessData, ProcessImportOptions importOptions)
		{
			// Both arguments are checked before any work, so a null argument fails before
			// captureProjects is replaced.
			ArgumentValidator.ValidateForNotNull("exportedProcessData", exportedProcessData);
			ArgumentValidator.ValidateForNotNull("importOptions", importOptions);

			ExportedProcessCollection exportedProcessCollection = exportedProcessData.ExportedProcessCollection;
			// Replaces the instance's capture projects, so the per-process imports below work with
			// this data set.
			captureProjects = exportedProcessData.CaptureProjectDataCollection;

			// sorting ImportedProcessCollection by type
			var libraryaReferenceProcessDataCollection = new ExportedProcessCollection();
			var subProcessCollection = new ExportedProcessCollection();
			var parentProcessCollection = new ExportedProcessCollection();
			var skinCollection = new ExportedProcessCollection();

			// Skin detection comes before the ProcessType checks, so a skin is never imported as a
			// map; entries of any other ProcessType are dropped without an error entry.
			foreach (var exportedProcess in exportedProcessCollection)
			{
				if (IsSkinFile(exportedProcess.Xml) || Is55SkinFile(exportedProcess.Xml))
				{
					skinCollection.Add(exportedProcess);
					continue;
				}

				if (exportedProcess.ProcessType == ProcessType.Parent)
				{
					parentProcessCollection.Add(exportedProcess);
					continue;
				}
				if (exportedProcess.ProcessType == ProcessType.Library)
				{
					libraryaReferenceProcessDataCollection.Add(exportedProcess);
					continue;
				}

				if (exportedProcess.ProcessType == ProcessType.Reference)
				{
					subProcessCollection.Add(exportedProcess);
				}
			}

			// process library first away so external references are always 
			// dependent on their libraries
			var processImportErrorCollection = new ProcessImportErrorCollection();
			// Libraries go first, then parent maps, then referenced sub-processes, so each import
			// finds what it depends on already saved; the error collection follows that same
			// order.
			foreach (var exportedProcess in libraryaReferenceProcessDataCollection)
			{
				var processImportError = new ProcessImportError();

				processImportError = ImportMaps(exportedProcess, importOptions);
				processImportErrorCollection.Add(processImportError);
			}

			foreach (var exportedProcess in parentProcessCollection)
			{
				var processImportError = new ProcessImportError();

				processImportError = ImportMaps(exportedProcess, importOptions);
				processImportErrorCollection.Add(processImportError);
			}

			foreach (var exportedProcess in subProcessCollection)
			{
				var processImportError = new ProcessImportError();

				processImportError = ImportMaps(exportedProcess, importOptions);
				processImportErrorCollection.Add(processImportError);
			}

            RollbackLog rollbackLog = null;
            // Skins are imported after all maps; a null rollback log is passed by reference for
            // the helper to use, and any skin errors are added to the same collection.
            importExportHelper.ImportSkins(skinCollection, processImportErrorCollection, ref rollbackLog);

			return processImportErrorCollection;
		}

		/// <summary>
		/// Imports one exported process by delegating to InternalImportMap with null and false as
		/// its last two arguments, and returns that call's error record.
		/// </summary>
		public ProcessImportError ImportMaps(ExportedProcess exportedProcess, ProcessImportOptions importOptions)
		{
			return InternalImportMap(exportedProcess, importOptions, null, false);
		}
		#endregion
	}
}
