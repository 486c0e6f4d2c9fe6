#pragma warning disable CS1591, CS0419, CS1574, CS1580, CS1581, CS1584, CS1711, CS1717, CS4014, CS0219, CS8073, CS3021, CS8981, CS1570, CS1584
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Variables;
using System.Diagnostics.CodeAnalysis;
using Galtarix.TaldeRo.Install.Common;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Server;
using System.Xml;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Processes
{
    /// <summary>
    /// A class for accessing process
    /// </summary>
    public partial class ProcessReader
    {

        /// <summary>
        /// Gets the entity definitions that are associated with a process map
        /// </summary>
        /// <param name="processIdentity">The ProcessIdentity of the process</param>        
        /// <param name="getResourceExtensionEntityDefinition">Specifies whether to get the resourceExtensionEntityDefinition</param>
        /// <param name="allEntityDefIds">Entity definitions associated with the process map and its sub-processes</param>
        /// <param name="allEntityDefinitionsCollection">An entity definition collection</param>
        public void GetEntityDefinitionAssociatedWithMap(ProcessIdentity processIdentity, bool getResourceExtensionEntityDefinition, StringCollection allEntityDefIds, SPPEntityDefinitionCollection allEntityDefinitionsCollection)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateForNotNull("allEntityDefIds", allEntityDefIds);
            ArgumentValidator.ValidateForNotNull("allEntityDefinitonsCollection", allEntityDefinitionsCollection);

            // Every read here suppresses any ambient transaction, so the repository queries never
            // enlist in or roll back with a caller's transaction. The same applies to each method
            // below.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                // The repository fills the two collections passed in rather than returning new
                // ones. Callers can pass collections already holding ids from earlier calls, which
                // lets results build up across the map and its sub-processes.
                RepositoryFactory.CreateProcessRepository().GetEntityDefinitionAssociatedWithMap(processIdentity, getResourceExtensionEntityDefinition, allEntityDefIds, allEntityDefinitionsCollection);
                // Complete is called only after the repository call returns. If that call throws,
                // the scope is disposed without completing and the exception propagates.
                scope.Complete();
            }
        }

        /// <summary>
        /// Gets the entity definitions that are associated with the given entity definitions
        /// </summary>
        /// <param name="allEntityDefinitions">A collection of all entity definitions</param>
        /// <param name="newEntityDefinitions">A collection of newly found entity definitions</param>
        /// <param name="allEntityDefinitionIds">A collection of all entity definition ids</param>
        public void GetEntityDefinitionAssociatedWithEntity(SPPEntityDefinitionCollection allEntityDefinitions, SPPEntityDefinitionCollection newEntityDefinitions, StringCollection allEntityDefinitionIds)
        {
            // Only the id list and the full collection are checked here. newEntityDefinitions goes
            // to the repository without a null check.
            ArgumentValidator.ValidateForNotNull("allEntityDefIds", allEntityDefinitionIds);
            ArgumentValidator.ValidateForNotNull("allEntityDefinitions", allEntityDefinitions);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                // The repository adds to both newEntityDefinitions and allEntityDefinitionIds.
                // Callers can repeat this call until no new definitions appear, so that
                // definitions referenced only by other definitions are also gathered.
                RepositoryFactory.CreateProcessRepository().GetEntityDefAssociatedWithEntityDef(allEntityDefinitions, newEntityDefinitions, allEntityDefinitionIds);
                scope.Complete();
            }
        }

        /// <summary>
        /// Gets a list of static data that is associated with the given entity definitions.
        /// </summary>
        /// <param name="entityDefinitions">A collection of entity definitions</param>
        /// <returns>Returns a LookupCollection</returns>
        public LookupCollection GetStaticDataListsAssociatedWithMap(SPPEntityDefinitionCollection entityDefinitions)
        {
            ArgumentValidator.ValidateForNotNull("entityDefinitions", entityDefinitions);

            // This empty collection is always replaced by the repository result, so the return
            // value is whatever the repository gives.
            LookupCollection staticDataLists = new LookupCollection();
            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                staticDataLists = RepositoryFactory.CreateProcessRepository().GetStaticDataListsAssociatedWithMap(entityDefinitions);
                scope.Complete();
            }

            return staticDataLists;
        }

        /// <summary>
        /// Gets checklist variables, templates, checklist item usages of a process / sub-process.
        /// </summary>
        /// <param name="processIdentity">The unique identifier of the process, the usages of which is to be found</param> 
        /// <param name="templateIds">TemplateId Collection associated with the process/sub-processes</param>
        /// <param name="checklistItemIds">Checklist Item collection associated with the process/sub-processes</param>
        public void GetChecklistVariablesAssociatedWithMap(ProcessIdentity processIdentity, StringCollection templateIds, StringCollection checklistItemIds)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // This checks only that the id is not null. Unlike the other methods, an empty id
            // string passes through to the repository.
            ArgumentValidator.ValidateForNotNull("processId", processIdentity.Id);
            ArgumentValidator.ValidateForNotNull("templateIds", templateIds);
            ArgumentValidator.ValidateForNotNull("checkListItemIds", checklistItemIds);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateProcessRepository().GetChecklistVariablesAssociatedWithMap(processIdentity, templateIds, checklistItemIds);
                scope.Complete();
            }
        }

        /// <summary>
        /// Gets checklist - templates, check list items of a process and its sub-processes. 
        /// </summary>
        /// <param name="existingXmlData">The XmlData that contains the details of variables, templates and check list items</param>
        /// <param name="templateIds">A collection of template ids</param>
        /// <param name="checklistItemIds">A collection of check list item ids</param>
        /// <param name="getCategories">True, if a collection of categories needs to be fetched; otherwise False</param>
        /// <param name="categoryIds">A collection of category ids</param>
        /// <param name="categories">A collection of categories</param>
        /// <returns>The Xml with the queried data</returns>
        public string GetChecklistAsXml(XmlData existingXmlData, StringCollection templateIds, StringCollection checklistItemIds,
            Boolean getCategories, StringCollection categoryIds, CategoryCollection categories)
        {
            // This method checks no arguments, so null inputs reach the repository unchanged.
            string checklistXml = string.Empty;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                checklistXml = RepositoryFactory.CreateProcessRepository().GetChecklistAsXML(existingXmlData, templateIds, checklistItemIds, getCategories, categoryIds, categories);
                scope.Complete();
            }
            return checklistXml;
        }

        /// <summary>
        /// Gets variables, categories of a given map
        /// </summary>
        /// <param name="processIdentity">Map identity of which the file definitions need to be fetched</param>
        /// <param name="getCategories">specifies whether to fetch a collection of categories</param>
        /// <param name="categoryIds">A collection of category ids</param>
        /// <param name="categories">A collection of categories</param>
        /// <param name="dataGroupIds">A collection of data group ids</param>
        /// <param name="dataGroupingCollection">A collection of data group</param>
        /// <param name="serverVariableIds">A collection of server variable ids</param>
        /// <param name="serverVariableCollection">A collection of server variables</param>
        /// <param name="serverXmlExpressionVarIds">A collection of XML expression variable ids</param>
        /// <param name="serverXmlExpressionVariables">A collection of Xml Expression Variables</param>
        public void GetServerVariablesAssociatedWithMap(ProcessIdentity processIdentity, Boolean getCategories, StringCollection categoryIds, CategoryCollection categories,
            StringCollection dataGroupIds, GroupingCollection dataGroupingCollection, StringCollection serverVariableIds, VariableCollection serverVariableCollection,
            StringCollection serverXmlExpressionVarIds, XmlExpressionVariableCollection serverXmlExpressionVariables)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                // Every collection argument is filled by the repository, and none of them is
                // checked for null here. Only the process identity and its id are validated.
                RepositoryFactory.CreateProcessRepository().GetServerVariablesAssociatedWithMap(processIdentity, getCategories, categoryIds, categories,
                    dataGroupIds, dataGroupingCollection, serverVariableIds, serverVariableCollection, serverXmlExpressionVarIds, serverXmlExpressionVariables);
                scope.Complete();
            }
        }

        /// <summary>
        /// This looks up the category ids for the given groupings and returns the repository's
        /// collection.
        /// </summary>
        public GroupingCollection GetCategoryIdAssociatedWithEntity(GroupingCollection groupingCollection)
        {
            ArgumentValidator.ValidateForNotNull("groupingCollection", groupingCollection);

            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                // The method returns the repository's collection. This may not be the same
                // instance that was passed in.
                groupingCollection = RepositoryFactory.CreateProcessRepository().GetCategoryIdAssociatedWithEntity(groupingCollection);
                scope.Complete();
            }
            return groupingCollection;
        }

        #region Process Map Import/Export

        /// <summary>
        /// Gets all process Ids and process name from the XMl string.
        /// </summary>
        /// <param name="xmlMaps">An xml in the format of a process map.</param>
        /// <returns>[out] List of map Ids from the XML.</returns>
        public ImportProcessData GetMapsInXml(string xmlMaps)
        {
            ImportProcessData allProcessesData = new ImportProcessData();

            try
            {
                XmlData xmlDataObj = new XmlData(xmlMaps);
                XPathNavigator rootNode = xmlDataObj.XmlDocument.CreateNavigator();
                xmlDataObj.XmlNode = rootNode;

                // The processmaps navigator is used only for the child iteration below. The
                // version check reads the DocumentElement instead, so both must refer to the same
                // root element.
                XPathNavigator processMaps = xmlDataObj.XmlNode.SelectSingleNode("processmaps");
                XmlElement processMapsElement = xmlDataObj.Document.DocumentElement;

                // The database version is checked before schema validation. An export from an
                // unsupported version is therefore reported as InvalidDatabaseVersion rather than
                // as a schema error.
                bool isVersionOk = this.CheckIfDBVersionIsCorrect(processMapsElement);

                // This is reported as a user exception, not a system fault, because the input file
                // is what is wrong.
                if (isVersionOk == false)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidDatabaseVersion, null);                    
                }

                XmlValidation xmlValidation = new XmlValidation();
                // Schema validation runs before any processmap node is read. The loop below relies
                // on it and dereferences procdata, mapid and mapname without null checks.
                xmlValidation.SchemaValidation(xmlDataObj.Document, "mapschema.xsd");

                // Parent Process details
                ProcessIdentity processIdentity = new ProcessIdentity();
                // This fills in processIdentity from the root element, so it has to run before the
                // identity is stored as the parent process.
                this.CheckIfParentMapVersionExists(processMapsElement, processIdentity);
                allProcessesData.ParentProcess = processIdentity;

                // Only direct processmap children of processmaps are visited. An export with no
                // processmap elements yields an empty, non-null Processes collection.
                XPathNodeIterator processIterator = processMaps.Select("processmap");

                //Gets all Process and Sub-Processes that are to imported on the server 
                allProcessesData.Processes = new ProcessIdentityCollection();                
                while (processIterator.MoveNext())
                {
                    // A new identity is created for each map, so every entry added to the
                    // collection is a separate object. Duplicate map ids in the XML are all kept.
                    ProcessIdentity processToImport = new ProcessIdentity();
                    XPathNavigator procData = processIterator.Current.SelectSingleNode("procdata");
                    XPathNavigator mapId = procData.SelectSingleNode("mapid");
                    processToImport.Id = mapId.Value;
                    XPathNavigator mapName = procData.SelectSingleNode("mapname");
                    processToImport.Name = mapName.Value;
                    allProcessesData.Processes.Add(processToImport);
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return allProcessesData;
        }
        #endregion


        /// <summary>
        /// Gets the list of incoming and outgoing variables.
        /// </summary>
        /// <param name="processIdentity">The unique identifier of the process</param>
        /// <param name="nodeId">Node id of the activity</param>
        /// <param name="activityType">Type of the activity</param>
        /// <param name="variableInputOutput">Specifies whether it is input variable or output variable</param>
        /// <returns>Returns the InputOutputVariables</returns>
        public InputOutputVariables GetInputOutputVariables(ProcessIdentity processIdentity, Int16 nodeId, ActivityType activityType,  VariableInputOutput variableInputOutput)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            // This stays null if the repository returns null, and callers get that value directly.
            InputOutputVariables inOutvariables = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                inOutvariables = RepositoryFactory.CreateProcessRepository().GetInputOutputVariables(processIdentity, nodeId, activityType, variableInputOutput);
                scope.Complete();
            }
            return inOutvariables;
        }

        /// <summary>
        /// Check if the given Node is a Dependant Node of any of the "Start A Process" Activity
        /// </summary>
        /// <param name="processIdentity">Identity of the Process to which this Node belongs</param>
        /// <param name="nodeId">Id of the Node to check if its is a Dependant Node</param>
        /// <returns>True if the Node is a Dependant Node otherwise False </returns>
        public Boolean IsNodeADependant(ProcessIdentity processIdentity, Int16 nodeId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            Boolean isDependant = false;
            // The repository takes a NodeIdentity, so the Int16 node id is wrapped in one here.
            // Only Id is set.
            NodeIdentity nodeIdentity = new NodeIdentity();
            nodeIdentity.Id = nodeId;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                isDependant = RepositoryFactory.CreateProcessRepository().IsNodeADependant(processIdentity, nodeIdentity);
                scope.Complete();
            }
            return isDependant;
        }

        /// <summary>
        /// Get the Process Summary Details per a given map i.e, the expected duration, time spent on the process etc.,
        /// </summary>
        /// <param name="processIdentity">A map whose summary details need to be found</param>
        /// <param name="skinId">A Skin Id for which this process summary details need to be found</param>
        /// <returns>A Process Summary</returns>
        public ProcessSummary GetExpectedDurationDetailsOfProcess(ProcessIdentity processIdentity, string skinId)
        {
            // No argument validation is done here. A null identity or skinId goes straight to the
            // repository.
            ProcessSummary processSummary = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                processSummary = RepositoryFactory.CreateProcessRepository().GetExpectedDurationDetailsOfProcess(processIdentity, skinId);
                scope.Complete();
            }
            return processSummary;
        }

        /// <summary>
        /// Checks if a given Scan VRS Profile has been used in any process
        /// </summary>
        /// <param name="scanVrsProfile">Identity of the Scan Vrs Profile</param>
        /// <returns>True if the Scan VRS Profile has been used in any process; Otherwise False</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct the Spelling", Justification = "This name should be required")]
        public Boolean IsScanVrsProfileInUse(ScanVrsProfileIdentity scanVrsProfile)
        {
            // The profile must have a non-empty id, so an unsaved profile is rejected before any
            // query runs.
            ArgumentValidator.ValidateForNotNull("scanVrsProfile", scanVrsProfile);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("scanVrsProfileId", scanVrsProfile.Id);

            Boolean isInUse = false;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                isInUse = RepositoryFactory.CreateProcessRepository().IsScanVrsProfileInUse(scanVrsProfile);
                scope.Complete();
            }
            return isInUse;
        }

        /// <summary>
        /// Checks if a given Separation Profile has been used in any process
        /// </summary>
        /// <param name="separationProfile">Identity of the Separation Profile</param>
        /// <returns>True if the Separation Profile has been used in any process; Otherwise False</returns>
        public Boolean IsSeparationProfileInUse(SeparationProfileIdentity separationProfile)
        {
            // The same rule applies as for scan profiles: a null identity or an empty id is
            // rejected before the usage query.
            ArgumentValidator.ValidateForNotNull("separationProfile", separationProfile);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("separationProfileId", separationProfile.Id);

            Boolean isInUse = false;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                isInUse = RepositoryFactory.CreateProcessRepository().IsSeparationProfileInUse(separationProfile);
                scope.Complete();
            }
            return isInUse;
        }

        /// <summary>
        ///  Checks if a given BarcodePatchcodeProfile has been used in any process
        /// </summary>
        /// <param name="barcodePatchcodeProfile">Identity of the BarcodePatchcodeProfile</param>
        /// <returns>True if the BarcodePatchcodeProfile has been used in any process; Otherwise False</returns>
        public Boolean IsBarcodePatchcodeProfileInUse(BarcodePatchcodeProfileIdentity barcodePatchcodeProfile)
        {
            // A null identity or an empty id is rejected before the usage query.
            ArgumentValidator.ValidateForNotNull("barcodePatchcodeProfile", barcodePatchcodeProfile);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("barcodePatchcodeProfileId", barcodePatchcodeProfile.Id);

            Boolean isInUse = false;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                isInUse = RepositoryFactory.CreateProcessRepository().IsBarcodePatchcodeProfileInUse(barcodePatchcodeProfile);
                scope.Complete();
            }
            return isInUse;
        }

        /// <summary>
        /// Checks if a given PDF Generation Profile has been used in any process
        /// </summary>
        /// <param name="pdfGenerationProfile">Identity of the PDF Generation Profile</param>
        /// <returns>True if the PDF Generation Profile has been used in any process; Otherwise False</returns>
        public Boolean IsPdfGenerationProfileInUse(PdfGenerationProfileIdentity pdfGenerationProfile)
        {
            // A null identity or an empty id is rejected before the usage query.
            ArgumentValidator.ValidateForNotNull("pdfGenerationProfile", pdfGenerationProfile);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("pdfGenerationProfile", pdfGenerationProfile.Id);

            Boolean isInUse = false;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                isInUse = RepositoryFactory.CreateProcessRepository().IsPdfGenerationProfileInUse(pdfGenerationProfile);
                scope.Complete();
            }
            return isInUse;
        }

        /// <summary>
        /// Returns a Boolean to indicate whether a given skin version exists in the database
        /// </summary>
        /// <param name="skinIdentity">A skin identity, which contains a skin Id and version</param>   
        /// <returns>true if the given skin version exists; otherwise, false</returns>
        /// <remarks>This skin version could be either a draft or a published one</remarks> 
        public Boolean DoesSkinVersionExists(SkinIdentity skinIdentity)
        {
            // skinIdentity is not validated, so a null value reaches the repository.
            Boolean versionExists = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                versionExists = RepositoryFactory.CreateProcessRepository().DoesSkinVersionExists(skinIdentity);
                scope.Complete();
            }
            return versionExists;
        }

        /// <summary>
        /// Gets the name of the given skin id and version
        /// </summary>
        /// <param name="skinId">Id of the Skin</param> 
        /// <param name="version">Version of the SKin</param>
        /// <returns>name of the skin for the given skinId and version</returns>
        public string GetSkinName(string skinId, double version)
        {
            // The repository result replaces this default, so a missing skin gives whatever the
            // repository returns, not necessarily an empty string.
            string skinName = string.Empty;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                skinName = RepositoryFactory.CreateProcessRepository().GetSkinName(skinId, version);
                scope.Complete();
            }
            return skinName;
        }

        /// <summary>
        /// resource is passed through unchecked. Only the filter is required to be non-null.
        /// </summary>
        public ProcessIdentityCollection GetProcessIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);

            // The repository result replaces this empty collection.
            var maps = new ProcessIdentityCollection();
            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                maps = RepositoryFactory.CreateProcessRepository().GetProcessIdentitiesForCategories(packageArtifactFilter, resource);
                scope.Complete();
            }
            return maps;
        }

        /// <summary>
        /// This has the same pattern as the process lookup. The filter is required, and the
        /// returned collection comes from the repository.
        /// </summary>
        public BusinessRuleIdentityCollection GetBusinessRuleIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);

            var businessRules = new BusinessRuleIdentityCollection();
            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                businessRules = RepositoryFactory.CreateProcessRepository().GetBusinessRuleIdentitiesForCategories(packageArtifactFilter);
                scope.Complete();
            }
            return businessRules;
        }

        /// <summary>
        /// The filter must be non-null. The empty collection created below is overwritten by the
        /// repository result.
        /// </summary>
        public CustomServiceIdentityCollection GetCustomServiceIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);

            var customServices = new CustomServiceIdentityCollection();
            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                customServices = RepositoryFactory.CreateProcessRepository().GetCustomServiceIdentitiesForCategories(packageArtifactFilter);
                scope.Complete();
            }
            return customServices;
        }

        /// <summary>
        /// The filter must be non-null. The result comes straight from the repository inside a
        /// suppressed scope.
        /// </summary>
        public CustomServiceGroupIdentityCollection GetCustomServiceGroupIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);

            var customServiceGroups = new CustomServiceGroupIdentityCollection();
            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                customServiceGroups = RepositoryFactory.CreateProcessRepository().GetCustomServiceGroupIdentitiesForCategories(packageArtifactFilter);
                scope.Complete();
            }
            return customServiceGroups;
        }

        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode",
        Justification = "This is required as both process import and package import should use this validation")]
        public bool CheckIfDBVersionIsCorrect(XmlElement processMaps)
        {
            ArgumentValidator.ValidateForNotNull("processMaps", processMaps);

            bool isVersionCorrect = false;

            // A missing dbversion attribute on the root element gives a null attribute here, so
            // this line throws rather than returning false.
            string recievedDBVersionFullString = processMaps.Attributes["dbversion"].InnerXml;
            // Only the major and minor parts of the version take part in the comparison, so
            // exports from builds that differ below that level are treated alike.
            string recievedDBVersionMajorMinor = GetMajorMinorDBVersion(recievedDBVersionFullString);

            var serverReader = new ServerReader();
            string coreServerDBVersionFullString = serverReader.GetProductDatabaseVersion();
            string coreServerDBVersionMajorMinor = GetMajorMinorDBVersion(coreServerDBVersionFullString);

            // The received and server versions are parsed by the same helper, so the two
            // ProductVersionInfo values can be compared field by field.
            var receivedDBVersionInfo = Galtarix.TaldeRo.Install.Common.DBHelper.GetProductVersionInfo(recievedDBVersionMajorMinor);
            var coreServerDBVersionInfo = DBHelper.GetProductVersionInfo(coreServerDBVersionMajorMinor);

            //If the imported version is greater than 5.5, the server version should be either greater or equal.
            if (receivedDBVersionInfo.Compare(new ProductVersionInfo(5, 5, 0, 0)) == ProductVersionComparisonResult.Greater)
            {
                // The server may be equal to or newer than the export but never older. For
                // example, a 7.1 export against a 7.0 server gives false.
                if (coreServerDBVersionInfo.Compare(receivedDBVersionInfo) == ProductVersionComparisonResult.Greater || coreServerDBVersionInfo.Compare(receivedDBVersionInfo) == ProductVersionComparisonResult.Equal)
                {
                    isVersionCorrect = true;
                }
            }

            // The result is false unless both checks above pass. Process import and package import
            // both call this method, so changing the rule affects both.
            return isVersionCorrect;
        }

        /// <summary>
        /// Gets the Minimum Process Capture Settings.
        /// </summary>
        /// <param name="processIdentity">The process</param>
        public ProcessCaptureMinSettings GetMinProcessCaptureSettings(ProcessIdentity processIdentity)
        {
            // Only the identity object is checked here. Its Id is not validated before the
            // repository call.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            var minSettings = new ProcessCaptureMinSettings();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                minSettings = RepositoryFactory.CreateProcessRepository().GetMinProcessCaptureSettings(processIdentity);
                scope.Complete();
            }

            return minSettings;
        }

        /// <summary>
        /// Gets the .NET assembly references of a process
        /// </summary>
        /// <param name="processIdentity">The process</param>
        public DotNetReferenceIdentityCollection GetProcessDotNetAssemblies(ProcessIdentity processIdentity)
        {
            // processIdentity is not validated, and the repository result replaces this empty
            // collection.
            DotNetReferenceIdentityCollection assemblies = new DotNetReferenceIdentityCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                assemblies = RepositoryFactory.CreateProcessRepository().GetProcessDotNetAssemblies(processIdentity);
                scope.Complete();
            }

            return assemblies;
        }

    }
}
