#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Transactions;
using System.Xml.XPath;
using System.Xml;

using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;

using Agility.Common.Validation;

using ErrorCode = DalsaTix.Common.ErrorHandling.ErrorCode;

using DalsaTix.Core.Categories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Skins;

using DalsaTix.Core.Model.CustomException;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Activities;

#endregion
namespace DalsaTix.Core.Processes
{
    /// <summary>
    /// Reads process maps and their related settings from the repository.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ProcessReader
    {
        /// <summary>
        /// Method which gets the map milestone.
        /// </summary>
        /// <param name="processIdentity">process Identity.</param>
        /// <returns>Milestone collection.</returns>
        public MilestoneCollection GetMapMilestones(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            MilestoneCollection milestoneCollection = new MilestoneCollection();
            // Every read in this class runs in a Suppress scope, so the repository call executes
            // outside any ambient transaction the caller holds. A failed read therefore cannot
            // doom the caller's transaction, and the read does not enlist in it.
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The empty collection created above is replaced by whatever the repository
                // returns. It only stands as the result if this call is never reached.
                milestoneCollection = RepositoryFactory.CreateProcessRepository().GetMapMilestones(processIdentity);
                // Complete is called before the scope is disposed at the end of the using block.
                // If the repository throws, Complete is skipped and the exception propagates.
                scope.Complete();
            }
            return (milestoneCollection);
            
        }
        /// <summary>
        /// Method to retrieve map milestone triggers.
        /// </summary>
        /// <param name="processIdentity">Process Identity.</param>
        /// <param name="parentProcessIdentity">Parent process identity.</param>
        /// <returns>Milestone escalation collection.</returns>
        public MilestoneEscalationCollection GetMapMilestoneTriggers(ProcessIdentity processIdentity, ProcessIdentity parentProcessIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            var milestoneEscalationCollection = new MilestoneEscalationCollection();        
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Only processIdentity is validated. parentProcessIdentity is passed through as
                // given, so any null handling for it belongs to the repository.
                milestoneEscalationCollection = RepositoryFactory.CreateProcessRepository().GetMapMilestoneTriggers(processIdentity, parentProcessIdentity);
                scope.Complete();
            }
            return (milestoneEscalationCollection);
            
        }

        /// <summary>
        /// Method which gets the process skin rule ID.
        /// </summary>
        /// <param name="processIdentity">Process Identity.</param>
        /// <returns>Process skin rule ID.</returns>
        public string GetProcessSkinRulesAssemblyId(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            string skinRulesAssemblyId = string.Empty;
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Only the Id of the identity is sent to the repository. Version and Name play no
                // part in the lookup.
                skinRulesAssemblyId = RepositoryFactory.CreateProcessRepository().GetProcessSkinRulesAssemblyId(processIdentity.Id);
                scope.Complete();
            }
            return (skinRulesAssemblyId);
        }

        /// <summary>
        /// Gets the process details for a specified process id and version.
        /// </summary>
        /// <param name="processIdentity">processId</param>
        /// <param name="processSummary">processSummary</param>
        /// <param name="processData">processData</param>
        /// <param name="milestoneSummary">milestone</param>
        public void GetProcessDetails(ProcessIdentity processIdentity, ProcessSummary processSummary, ProcessData processData, MilestoneSummary milestoneSummary)
        {
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The three output objects are filled in place by the repository. The caller must
                // therefore pass instances and read them after this method returns.
                RepositoryFactory.CreateProcessRepository().GetProcessDetails(processIdentity, processSummary, processData, milestoneSummary);
                scope.Complete();
            }
        }
       
        /// <summary>
        /// Retrieves all information of an activity node from the database.
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="nodeId">Node Id of the activity node</param>
        public ActivityNode GetActivityInfo(ProcessIdentity processIdentity, short nodeId)
        {
            // There is no argument validation here. processIdentity and nodeId reach the
            // repository exactly as given.
            ActivityNode activityNode = new ActivityNode();            
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                activityNode = RepositoryFactory.CreateProcessRepository().GetActivityInfo(processIdentity, nodeId);
                scope.Complete();
            }
            return activityNode;
        }
        /// <summary>
        /// This method retrieves all the details of the process from the xml provided.
        /// </summary>
        /// <param name="xmlMaps">xml document containing all the process details.</param>
        /// <param name="faultOnDuplicateCategory">Indicates whether to throw an error if 
        /// there are duplicate categories present</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        public ImportProcessData GetMapsAndInfoInXml(string xmlMaps, bool faultOnDuplicateCategory)
        {
            // The result is built up step by step. HasCategories and HasResources stay false
            // unless the matching nodes are found below.
            ImportProcessData importProcessData = new ImportProcessData();
            try
            {
                //Create a object of xmldata and convert the xml to XPathNavigator.                
                XmlData xmlMapsData = new XmlData(xmlMaps);
                // The navigator is stored back on the XmlData so that the child XmlData built for
                // the categories below shares the same document context.
                XPathNavigator navigator = xmlMapsData.XmlDocument.CreateNavigator();
                xmlMapsData.XmlNode = navigator;
                //Get all the processes node
                XPathNavigator processMapsNode = xmlMapsData.XmlNode.SelectSingleNode("processmaps");
                // The document element is read separately because both the schema version check
                // and the parent map lookup work on the root element rather than on the
                // processmaps navigator.
                XmlElement element = xmlMapsData.Document.DocumentElement;

                //Check if the Database version is the same as the Version of the Map XML
                if (!(CheckIfDBVersionIsCorrect(element)))
                {
                    // The import stops here, before any category or map node is examined, so
                    // nothing is reported for an XML whose schema does not match the database.
                    throw ExceptionHandler.CreateUserException(ErrorCode.ProcessDBSchemaNotMatched, null);
                }
                
                // Check if the Map XML contains category information
                // If yes, then the category details shoud be retrieved and set in the Property of the ProcessData object

                XPathNavigator categoriesNode = processMapsNode.SelectSingleNode("categorydetailslist");
                // Category handling is optional. An export without a categorydetailslist node
                // skips the duplicate check entirely.
                if (categoriesNode != null)
                {
                    importProcessData.HasCategories = true;
                    CategoryReader categoryReader = new CategoryReader();
                    //retrieve all categoires and put them in a collection.
                    CategorySummaryCollection categoryCollection = categoryReader.RetrieveAllCategories();
                    //Get the category identities from Xml and put them in the collection.
                    CategorySummaryCollection categoryCollectionForMapXml = new CategorySummaryCollection();
                    // The categories declared in the XML are loaded into their own collection so
                    // they can be matched against the ones already on the server.
                    XmlConverter.ConvertFromXml(new XmlData(categoriesNode, xmlMapsData), categoryCollectionForMapXml, null);

                    // Every server category is compared with every XML category. With 40 server
                    // categories and 5 in the XML, that makes 200 comparisons, so the cost grows
                    // with the product of the two counts.
                    foreach (CategorySummary category1 in categoryCollection)
                    {
                        foreach (CategorySummary category2 in categoryCollectionForMapXml)
                        {
                            //Names of the category is same, but the Id is different
                            if (string.Compare(category2.Identity.Name, category1.Identity.Name, StringComparison.Ordinal) == 0 &&
                                string.Compare(category2.Identity.Id, category1.Identity.Id, StringComparison.Ordinal) != 0)
                            {
                                // A clash is a category with the same name but a different Id,
                                // compared ordinally and case-sensitively. When
                                // faultOnDuplicateCategory is false, clashes are found but
                                // ignored, and the loop has no effect on the result.
                                if (faultOnDuplicateCategory)
                                {
                                    //the categories are not the same in the client and the server                                  
                                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidFolderLevels, null);
                                }
                            }
                        }
                    }
                }
                // Only the presence of the resource list is recorded. Its contents are not read
                // here.
                if (processMapsNode.SelectSingleNode("resourcedetailslist") != null)
                {
                    importProcessData.HasResources = true;
                }

                ProcessIdentity parentProcessIdentity = new ProcessIdentity();

                // The parent identity starts empty and is passed to CheckIfParentMapVersionExists
                // along with the root element. What it holds afterwards determines which
                // processmap below counts as the parent.
                CheckIfParentMapVersionExists(element, parentProcessIdentity);
                importProcessData.ParentProcess = parentProcessIdentity;

                //Get all the processmap nodes.
                XPathNodeIterator processNodeIterator = processMapsNode.Select("processmap");
                importProcessData.Processes = new ProcessIdentityCollection();
                //For each process map node, get the process details
                while (processNodeIterator.MoveNext())
                {
                    ProcessIdentity processIdentity = new ProcessIdentity();
                    // Each processmap is expected to contain procdata with mapid and mapname
                    // children. Their text values become the Id and Name of the identity.
                    XPathNavigator generalNavigator = processNodeIterator.Current.SelectSingleNode("procdata");
                    XPathNavigator processIdNavigator = generalNavigator.SelectSingleNode("mapid");
                    processIdentity.Id = processIdNavigator.Value;
                    XPathNavigator processNameNavigator = generalNavigator.SelectSingleNode("mapname");
                    processIdentity.Name = processNameNavigator.Value;
                    // The parent is recognised by an ordinal, case-sensitive match of map Ids. The
                    // parent's name comes from its processmap entry, not from the root element.
                    if (string.Compare(processIdentity.Id, importProcessData.ParentProcess.Id, StringComparison.Ordinal) == 0)
                    {
                        //Its the parent process so
                        //set the name 
                        importProcessData.ParentProcess.Name = processIdentity.Name;
                        // processtype is optional. When it is absent, ParentProcessType keeps its
                        // default.
                        XPathNavigator processTypeNavigator = generalNavigator.SelectSingleNode("processtype");
                        if (processTypeNavigator != null)
                        {
                            // The value is parsed with the invariant culture and must be a whole
                            // number between -32768 and 32767. A value such as "2" becomes 2,
                            // while "40000" or "abc" throws and aborts the import.
                            importProcessData.ParentProcessType = Convert.ToInt16(processTypeNavigator.Value, CultureInfo.InvariantCulture);
                        }
                    }
                    // AddUnique keeps a map listed twice in the XML from appearing twice in
                    // Processes. The parent map is also included in this collection.
                    importProcessData.Processes.AddUnique(processIdentity);
                }
            }
            catch (System.Exception)
            {
                // Any failure, including the user exceptions above, reaches the caller unchanged
                // and with its original stack trace.
                throw;
            }

            return importProcessData;
        }

        /// <summary>
        /// This method is used to retrieve the Process Business Settigns data.
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity representing process whose details are to be retrieved</param>
        /// <returns>ProcessData containing all the Processes related setting for the specified process.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification="Required")]
        public ProcessData GetMapSTAndTXSettingsUsingVersion(ProcessIdentity processIdentity, bool retrieveSkinRulesAssemblyId, bool retrieveRoles = false)
        {
            ProcessData processData = new ProcessData();
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // retrieveRoles defaults to false, so callers that omit it get no role data.
                processData = RepositoryFactory.CreateProcessRepository().GetMapSTAndTXSettingsUsingVersion(processIdentity, retrieveSkinRulesAssemblyId, retrieveRoles);
                scope.Complete();
            }
            return processData;
        }
        
        /// <summary>
        /// Method which calls repository to get the Budget escalations associated with a ProcessBusinessSettings
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        public TriggerCollection GetBudgetEscalations(ProcessIdentity processIdentity)
        {
            // The result stays null only if the repository call throws. Otherwise the repository's
            // return value is passed back as is.
            TriggerCollection escalations = null;
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                escalations = RepositoryFactory.CreateProcessRepository().GetBudgetEscalations(processIdentity);
                scope.Complete();
            }
            return escalations;
        }
        /// <summary>
        /// Sets the latest map version for the specified process status on the process identity.
        /// </summary>
        /// <param name="processIdentity">Information on the process.</param>
        /// <param name="processStatusType">Process status as Draft/Published.</param>
        public void GetLatestMapVersion(ProcessIdentity processIdentity, ProcessStatusType processStatusType)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The trailing false is passed to the repository on every call from this class.
                ProcessVersion processVersion = RepositoryFactory.CreateProcessRepository().GetLatestMapVersion(processIdentity, processStatusType,false);
                // The caller's identity is changed in place. After this call,
                // processIdentity.Version holds the latest version for the given status, and the
                // method returns nothing.
                processIdentity.Version = processVersion.LatestVersion;
                scope.Complete();
            }
            return;
        }

        /// <summary>
        /// Retreives the latest managed map version as per the processStatus the parameter specified.
        /// For activity forms retrieval.
        /// </summary>
        /// <param name="processIdentity">Information on the process.</param>
        /// <param name="processStatusType">Process status as Draft/Published.</param>
        /// <returns>Latest map Version details.</returns>
        public string GetLatestMapVersionForActivityForms(ProcessIdentity processIdentity, ProcessStatusType processStatusType)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            string businessProcessSettingsXmlString = string.Empty;
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                ProcessVersion processVersion = RepositoryFactory.CreateProcessRepository().GetLatestMapVersion(processIdentity, processStatusType, false);
                // As in GetLatestMapVersion, the caller's identity is updated in place. The
                // settings XML from the same lookup is returned, so the version and the XML come
                // from one read.
                processIdentity.Version = processVersion.LatestVersion;
                businessProcessSettingsXmlString = processVersion.BusinessProcessSettingsXmlString;
                scope.Complete();
            }
            return businessProcessSettingsXmlString;
        }

        /// <summary>
        /// Retrieves the map type and the latest map version for the specified process status.
        /// </summary>
        /// <param name="processIdentity">Information on the process.</param>
        /// <param name="status">Process status as Draft/Published.</param>
        /// <returns>The type of the map.</returns>
        public ProcessType GetLatestMapTypeAndVersion(ProcessIdentity processIdentity, ProcessStatusType status)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ProcessType processType = ProcessType.None;

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository returns the type and also sets the version on processIdentity.
                // The initial None is returned only if this call throws.
                processType = RepositoryFactory.CreateProcessRepository().GetMapTypeAndVersion(processIdentity, status);
                scope.Complete();
            }
            return processType;
        }

        
        /// <summary>
        /// This method returns the .NET activity details of the specified node.
        /// </summary>
        /// <param name="processId">Process id of the process.</param>
        /// <param name="version">Version of the process.</param>
        /// <param name="nodeId">Node of the node whose info is required.</param>
        /// <returns>The .NET activity details.</returns>      
        public DotNetActivity GetDotNetInfo(string processId, double version, short nodeId)
        {
            // Only the process id is checked. version and nodeId go to the repository unvalidated.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);
            DotNetActivity dotNetActivity = null;
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                dotNetActivity = RepositoryFactory.CreateProcessRepository().GetDotNetInfo(processId, version, nodeId);
                scope.Complete();
            }
            return dotNetActivity;
        }

        /// <summary>
        /// Retrieves info about the web service address, web service method name,
        ///  timeout and retryCount from the database for a given node. 
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="nodeId">Node Id of the web service activity</param>
        public WebServiceActivitySummary GetWebServiceInfo(ProcessIdentity processIdentity, short nodeId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // The identity must exist and must also carry a non-empty Id. The message name
            // "processId" refers to processIdentity.Id.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            WebServiceActivitySummary webServiceWister = null;
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                webServiceWister = RepositoryFactory.CreateProcessRepository().GetWebServiceInfo(processIdentity, nodeId);
                scope.Complete();
            }
            return webServiceWister;
        }

        public void GetXmlActivity(XmlActivity xmlActivity, bool getRuntimeData)
        {
            ArgumentValidator.ValidateForNotNull("xmlActivity", xmlActivity);
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // xmlActivity is filled in place by the activity repository. getRuntimeData is
                // passed through to decide what is loaded.
                RepositoryFactory.CreateActivityRepository().GetXmlActivity(xmlActivity, getRuntimeData);
                scope.Complete();
            }
        }

        public void GetResourceInfoActivity(ResourceInfoActivity resourceInfoActivity)
        {
            ArgumentValidator.ValidateForNotNull("resourceInfoActivity", resourceInfoActivity);
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The activity object is filled in place, so the caller reads the results from the
                // same instance it passed in.
                RepositoryFactory.CreateActivityRepository().GetResourceInfoActivity(resourceInfoActivity);
                scope.Complete();
            }
        }
        /// <summary>
        /// Method to get the time period for which the node has to sleep 
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="nodeId">The Node ID</param>
        /// <returns>Time period</returns>
        public int GetSleepInfo(ProcessIdentity processIdentity, short nodeId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

            int sleepTime = 0;
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The returned value is passed on unchanged. Units and meaning are whatever the
                // repository stores for the sleep node.
                sleepTime = RepositoryFactory.CreateProcessRepository().GetSleepInfo(processIdentity, nodeId);
                scope.Complete();
            }
            return sleepTime;
        }
        /// <summary>
        /// Method to get the Job Variables ssoaciated with a job task node.
        /// </summary>
        /// <param name="processIdentity">Identifies the Process</param>
        /// <param name="nodeId">Identifies the job task node</param>
        /// <returns>Job variable collection</returns>
        public JobVariableMappingCollection GetJobVariableNodeInfo(ProcessIdentity processIdentity, short nodeId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            JobVariableMappingCollection jobVariableCollection = new JobVariableMappingCollection();
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The collection created above is replaced by the repository result.
                jobVariableCollection = RepositoryFactory.CreateProcessRepository().GetJobVariableNodeInfo(processIdentity, nodeId);
                scope.Complete();
            }
            return jobVariableCollection;
        }
        /// <summary>
        /// This method populates the database query information against the 
        /// provided DataAccessActivity object.
        /// </summary>
        /// <param name="dataAccessActivity">The object is used to gather the database information, process id and node id are already set.</param>
        public void GetDataAccessActivity(DataAccessActivity dataAccessActivity)
        {
            ArgumentValidator.ValidateForNotNull("dataAccessActivity", dataAccessActivity);
            // The activity must already carry its process identity. Process itself is dereferenced
            // here, so it must be non-null before validation can run.
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", dataAccessActivity.Process.Identity);
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateActivityRepository().GetDataAccessActivity(dataAccessActivity);
                scope.Complete();
            }
        }
        /// <summary>
        /// This method populates the Job Owner policy information against the 
        /// provided JobOwnerActivity object supplied.
        /// </summary>
        /// <param name="jobOwnerActivity">The object is used to gather the job owner information, process id and node id are already set</param>
        public void GetJobOwnerActivity(JobOwnerActivity jobOwnerActivity)
        {
            ArgumentValidator.ValidateForNotNull("JobOwnerActivity", jobOwnerActivity);
            // As in GetDataAccessActivity, Process and its Identity must be set on the activity
            // before the call.
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", jobOwnerActivity.Process.Identity);
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateActivityRepository().GetJobOwnerActivity(jobOwnerActivity);
                scope.Complete();
            }
        }
        /// <summary>
        /// Retrieves the script progid and script contents for a specified scripty activity node_id, process_id and process version.
        /// </summary>
        /// <param name="processIdentity">ProcessId, Version etc in a processIdentity object</param>
        /// <param name="nodeId">node id</param>
        /// <param name="progId">out parameter for progId</param>
        /// <param name="preloadRunDataExchangeFunction">out parameter for preload function(obsolete)</param>
        /// <param name="script">out parameter for script code</param>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two return types")]
        public void GetScriptSettingsForActivity(ProcessIdentity processIdentity, short nodeId, out string progId, out bool preloadRunDataExchangeFunction, out string script)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The out parameters are assigned only by the repository call. If it throws, the
                // method exits with an exception and the caller never sees partially set values.
                RepositoryFactory.CreateProcessRepository().GetScriptSettingsForActivity(processIdentity, nodeId, out progId, out preloadRunDataExchangeFunction, out script);
                scope.Complete();
            }
        }

        /// <summary>
        /// Retrieves the _net script progid, start method and script contents for a specified script activity node_id, process_id and process version.
        /// </summary>
        /// <param name="processIdentity">ProcessId, Version etc in a processIdentity object</param>
        /// <param name="nodeId">node id</param>
        /// <param name="className">out parameter for className</param>
        /// <param name="startMethod">out parameter for startMethod</param>
        /// <param name="script">out parameter for script code</param>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two return types")]
        public void GetNetScriptSettingsForActivity(ProcessIdentity processIdentity, short nodeId, out string className, out string startMethod, out string script)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The three out values come from one repository read, so className, startMethod
                // and script always belong to the same node and version.
                RepositoryFactory.CreateProcessRepository().GetNetScriptSettingsForActivity(processIdentity, nodeId, out className, out startMethod, out script);
                scope.Complete();
            }

        }

        /// <summary>
        /// Returns a version number for the case fragment that is compatible with the given case
        /// definition. Neither argument is validated here.
        /// </summary>
        public double GetCompatibleVersionOfFragmentForCase(ProcessIdentity caseDefinitionIdentity, string caseFragmentProcessId)
        {
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The value is returned from inside the Suppress scope, so the repository read
                // still runs outside any ambient transaction.
                return RepositoryFactory.CreateProcessRepository().GetCompatibleVersionOfFragmentForCase(caseDefinitionIdentity, caseFragmentProcessId);
            }
        }

        /// <summary>
        /// This is the counterpart of GetCompatibleVersionOfFragmentForCase. Given a fragment, it
        /// returns a case definition version, with no argument validation.
        /// </summary>
        public double GetCompatibleVersionOfCaseForFragment(ProcessIdentity caseFragment, string caseDefId)
        {
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                return RepositoryFactory.CreateProcessRepository().GetCompatibleVersionOfCaseForFragment(caseFragment, caseDefId);
            }
        }

        /// <summary>
        /// Gets the thread pools associated with the specified map
        /// </summary>
        /// <param name="processIdentity">The map for which thread pools are required.</param>
        /// <param name="threadPoolCollection">A collection that receives the thread pools associated with the map</param>
        public void GetThreadPoolsAssociatedWithMap(ProcessIdentity processIdentity, ThreadPoolCollection threadPoolCollection)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            // The repository also receives this local list, but its contents are discarded once
            // the method returns. Only threadPoolCollection carries results back.
            StringCollection newThreadPoolNames = new StringCollection();
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
                {
                    // threadPoolCollection is filled in place and is not validated, so the caller
                    // must supply an instance.
                    RepositoryFactory.CreateProcessRepository().GetThreadPoolsAssociatedWithMap(processIdentity, threadPoolCollection, newThreadPoolNames);
                    scope.Complete();
                }
        }

        /// <summary>
        /// Retrieves the Business Rules associated with a Process Business Settings
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        public BusinessRuleCollection GetBusinessRulesAssociatedWithMap(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // Only a null Id is rejected here, unlike the NotNullOrEmpty check used elsewhere. An
            // empty Id reaches the repository.
            ArgumentValidator.ValidateForNotNull("processId", processIdentity.Id);
            BusinessRuleCollection businessRules = new BusinessRuleCollection();
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                businessRules = RepositoryFactory.CreateProcessRepository().GetBusinessRulesAssociatedWithMap(processIdentity);
                scope.Complete();
            }
            return businessRules;
        }

        /// <summary>
        /// Gets the categories associated with the specified map
        /// </summary>
        /// <param name="processIdentity">The map for which the categories are retrieved.</param>
        /// <param name="categoryIdCollection">List of category Ids that are associated with the specified process.</param>
        /// <param name="categories">Collection that receives the categories.</param>
        public void GetCategoriesAssociatedWithMap(ProcessIdentity processIdentity, StringCollection categoryIdCollection, CategoryCollection categories)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);
            ArgumentValidator.ValidateForNotNull("categoryIdCollection", categoryIdCollection);
            ArgumentValidator.ValidateForNotNull("categories", categories);
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // categoryIdCollection and categories are both supplied by the caller, and the
                // repository fills categories in place.
                RepositoryFactory.CreateProcessRepository().GetCategoriesAssociatedWithMap(processIdentity, categoryIdCollection, categories);
                scope.Complete();
            }
        }
        /// <summary>
        /// This method populates categories with their levels and full name details.
        /// </summary>
        /// <param name="categoryCollection">Collection of categories for which the levels are required</param>
        /// <returns>Collection of categories with their levels populated in them.</returns>
        public CategoryCollection GetLevelsForCategory(CategoryCollection categoryCollection)
        {
            ArgumentValidator.ValidateForNotNull("CategoryIdentityCollection", categoryCollection);
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository may return a different instance than the one passed in, so
                // callers should use the returned collection.
                categoryCollection = RepositoryFactory.CreateCategoryRepository().GetLevelsForCategory(categoryCollection);
                scope.Complete();
            }
            return (categoryCollection);
        }

        /// <summary>
        /// Retrieves the actual webservice names(cached saperately to improve performance) 
        /// and populate the webservice names with the webservices.
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="webServiceNames">Web Service Names</param>
        /// <param name="webServiceCollection">Web Service Collection</param>
        public void GetWebServicesAssociatedWithMap(ProcessIdentity processIdentity, StringCollection webServiceNames, WebServiceCollection webServiceCollection)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("webServiceNames", webServiceNames);
            // A null Id is rejected, but an empty one is not. webServiceCollection is not
            // validated and is filled in place by the repository.
            ArgumentValidator.ValidateForNotNull("processId", processIdentity.Id);
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateProcessRepository().GetWebServicesAssociatedWithMap(processIdentity, webServiceNames, webServiceCollection);
                scope.Complete();
            }
        }
        /// <summary>
        /// Loads the property data for one skin by its id. The id is not validated, and null is
        /// returned only if the repository returns null.
        /// </summary>
        public SkinPropertyData GetSkinPropertyData(string skinId)
        {
            SkinPropertyData result = null;
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateProcessRepository().GetSkinPropertyData(skinId);
                scope.Complete();
            }
            return result;
        }
        /// <summary>
        /// Returns the latest version of the given skin as reported by the repository. The initial
        /// zero is returned only if the call throws.
        /// </summary>
        public double GetLatestVersionForSkin(SkinIdentity skinIdentity)
        {
            double versionId = 0;

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                versionId = RepositoryFactory.CreateProcessRepository().GetLatestVersionForSkin(skinIdentity);
                scope.Complete();
            }
            return versionId;
        }
    }
}
