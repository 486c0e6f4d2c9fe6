namespace DalsaTix.Core.Server
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Transactions;
    using Model.References.DotNet;
    using Model.Factories;
    using Model.Categories;
    using Model.Navigation;
    using Model.Entities;
    using Model.Processes;
    using Model.Activities;
    using Model.Server;
    using Model.Groupings;
    using Model;
    using Model.Variables;
    using Model.References.WebServices;
    using Model.BusinessEvents;
    using Common.Database;
    using Agility.Common.Validation;
    using Model.WorkQueueDefinitions;
    using Model.BusinessRules;
    using Model.Lookups;
    using Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;

    /// <summary>
    /// This class contains server based calls
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ServerReader
    {
        /// <summary>
        /// This operation is used to get DotNet references based on identities
        /// </summary>
        /// <param name="collection">Represents DotNet references identities</param>
        /// <returns>Returns DotNet reference collection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public DotNetReferenceCollection GetDotNetReferencesByIdentities(StringCollection collection)
        {
            DotNetReferenceCollection dotNetReferenceCollection = new DotNetReferenceCollection();

            // Every read in this class runs inside a scope created with
            // TransactionScopeOption.Suppress. The repository work therefore does not enlist in
            // any transaction the caller has open. If the repository throws, Complete is skipped,
            // the scope is disposed by the using block and the exception propagates.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                dotNetReferenceCollection = RepositoryFactory.CreateServerRepository().GetDotNetReferencesByIdentities(collection);
                // Complete is called only after the read succeeds. Each method in this class
                // follows the same pattern.
                transactionScope.Complete();
            }

            return dotNetReferenceCollection;
        }

        /// <summary>
        /// This operation is used to get categories which are associated with references
        /// </summary>
        /// <param name="dotNetReferenceIds">Represents the list of DotNet reference ids</param>
        /// <returns>Returns the list of categories based on DotNet reference ids</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public CategoryCollection GetCategoriesAssociatedWithReferences(StringCollection dotNetReferenceIds)
        {
            CategoryCollection categories = new CategoryCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                categories = RepositoryFactory.CreateServerRepository().GetCategoriesAssociatedWithReferences(dotNetReferenceIds);

                transactionScope.Complete();
            }

            return categories;
        }

        /// <summary>
        /// Gets the navigation menu association with category
        /// </summary>
        /// <param name="navigationIdentity">Represents the navigation menu identity</param>
        /// <returns>Returns the category identity based on navigaion menu id</returns>
        public CategoryIdentity GetAssociatedCategoryForNavigation(NavigationMenuIdentity navigationIdentity)
        {
            CategoryIdentity categoryIdentity = new CategoryIdentity();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                categoryIdentity = RepositoryFactory.CreateServerRepository().GetAssociatedCategoryForNavigation(navigationIdentity);

                transactionScope.Complete();
            }

            return categoryIdentity;
        }

        /// <summary>
        /// Gets the entity definitions association with category
        /// </summary>
        /// <param name="entityIdentity">Represents the entity identity</param>
        /// <returns>Returns the category identity based on entity id</returns>
        public CategoryIdentity GetAssociatedCategoryForEntityDefinition(EntityIdentity entityIdentity)
        {
            CategoryIdentity categoryIdentity = new CategoryIdentity();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                categoryIdentity = RepositoryFactory.CreateServerRepository().GetAssociatedCategoryForEntityDefinition(entityIdentity);

                transactionScope.Complete();
            }

            return categoryIdentity;
        }

        /// <summary>
        /// this operator is used to get process exceptions
        /// </summary>
        /// <param name="exceptionFilter">Represents exception filter</param>
        /// <returns>Returns exception collection</returns>
        public ProcessExceptionCollection GetExceptions(ExceptionFilter exceptionFilter)
        {
            ProcessExceptionCollection exceptionCollection = new ProcessExceptionCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                exceptionCollection = RepositoryFactory.CreateServerRepository().GetExceptions(exceptionFilter);
                transactionScope.Complete();
            }

            return exceptionCollection;
        }

        /// <summary>
        /// This operator is used to get monitor settings
        /// </summary>
        /// <returns>Returns monitor settings</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public MonitorSettings GetMonitorInfo()
        {
            MonitorSettings monitorSettings = new MonitorSettings();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                monitorSettings = RepositoryFactory.CreateServerRepository().GetMonitorInfo();

                transactionScope.Complete();
            }

            return monitorSettings;
        }

        /// <summary>
        /// This operator is used to get the integration DotNet activities to update
        /// </summary>
        /// <returns>Returns the integration activity details collection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public IntegrationActivityDetailsCollection GetIntegrationDotNetActivitiesToUpdate()
        {
            IntegrationActivityDetailsCollection integrationActivityCollection = new IntegrationActivityDetailsCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                integrationActivityCollection = RepositoryFactory.CreateServerRepository().GetIntegrationDotNetActivitiesToUpdate();

                transactionScope.Complete();
            }

            return integrationActivityCollection;
        }

        /// <summary>
        /// This operator is used to get Process activity variables
        /// </summary>
        /// <returns>Returns ActivityVariableEntityCollection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ActivityVariableEntityCollection GetProcessActivityVariables()
        {
            ActivityVariableEntityCollection activityVariableEntityCollection = new ActivityVariableEntityCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                activityVariableEntityCollection = RepositoryFactory.CreateServerRepository().GetProcessActivityVariables();
                transactionScope.Complete();
            }

            return activityVariableEntityCollection;
        }

        /// <summary>
        /// Retrieve the ServerEntities
        /// </summary>
        /// <param name="serverIdentity">Identity of the Server to which ServerEntities are assigned</param>
        /// <returns>Returns ServerEntities</returns>
        public GroupingCollection GetServerEntities(ServerIdentity serverIdentity)
        {
            GroupingCollection serverEntityCollection = new GroupingCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                serverEntityCollection = RepositoryFactory.CreateServerRepository().GetServerEntities(serverIdentity);
                transactionScope.Complete();
            }

            return serverEntityCollection;
        }

        /// <summary>
        /// This operator is used to get server id from database
        /// </summary>
        /// <returns>Returns server id from database</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public string GetServerId()
        {
            string serverId = string.Empty;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                serverId = RepositoryFactory.CreateServerRepository().GetServerId();

                transactionScope.Complete();
            }

            return serverId;
        }

        /// <summary>
        /// Gets the server variables from the server.
        /// </summary>
        /// <param name="serverIdentity">Represents the server identity</param>
        /// <param name="serverVariablesFilter">Represents the filter for server variables</param>
        /// <returns>Collection of server variables</returns>
        public VariableCollection GetServerVariables(ServerIdentity serverIdentity, ServerVariablesFilter serverVariablesFilter)
        {
            VariableCollection serverVariables = new VariableCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                serverVariables = RepositoryFactory.CreateServerRepository().GetServerVariables(serverIdentity, serverVariablesFilter);

                transactionScope.Complete();
            }

            return serverVariables;
        }


        /// <summary>
        /// Gets the database version from the server.
        /// </summary>
        /// <returns>string Represents the database version</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public string GetProductDatabaseVersion()
        {
            string databaseVersion = string.Empty;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                databaseVersion = RepositoryFactory.CreateServerRepository().GetProductDatabaseVersion();
                transactionScope.Complete();
            }

            return databaseVersion;
        }

        /// <summary>
        /// This operator is used to get TA data
        /// </summary>
        /// <param name="entityDefinitionIdentity">Represents the SPP Entity Definition for getting SPP Entity Model</param>
        /// <returns>Returns the SPP Entity Definitions for given identity</returns>
        public SPPEntityDefinition GetTAEntityDefinition(SPPEntityDefinitionIdentity entityDefinitionIdentity)
        {
            SPPEntityDefinition entityDefinition = new SPPEntityDefinition();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The entity definition is always requested in JSON format.
                entityDefinition = RepositoryFactory.CreateServerRepository().GetTAEntityDefinition(entityDefinitionIdentity, DataFormat.Json);

                transactionScope.Complete();
            }

            return entityDefinition;
        }

        /// <summary>
        /// This operator is used to get addin collection
        /// </summary>
        /// <returns>Returns the available addins in ProAgility server</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public AddInCollection GetAddInCollection()
        {
            AddInCollection addInCollection = new AddInCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                addInCollection = RepositoryFactory.CreateServerRepository().GetAddInCollection();
                transactionScope.Complete();
            }

            return addInCollection;
        }

        /// <summary>
        /// This operator is used to get process system version from system table
        /// </summary>
        /// <returns>Returns process system version</returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "@Operator is valid for us")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public string GetSPPVersion()
        {
            string SPPVersion = string.Empty;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                SPPVersion = RepositoryFactory.CreateServerRepository().GetSPPVersion();

                transactionScope.Complete();
            }

            return SPPVersion;
        }

        /// <summary>
        /// This operator is used to get system session id from database
        /// </summary>
        /// <returns>Returns system session id</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public string GetSystemSessionId()
        {
            string systemSessionId = string.Empty;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                systemSessionId = RepositoryFactory.CreateServerRepository().GetSystemSessionId();
                transactionScope.Complete();
            }

            return systemSessionId;
        }

        /// <summary>
        /// This operator is used to get pool id from name
        /// </summary>
        /// <returns>Returns pool id</returns>
        /// <param name="poolName">Pool name to get its id</param>
        public short GetThreadPoolIdFromName(string poolName)
        {
            // The repository result replaces this starting value.
            short poolId = -1;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                poolId = RepositoryFactory.CreateServerRepository().GetThreadPoolIdFromName(poolName);
                transactionScope.Complete();
            }

            return poolId;
        }

        /// <summary>
        /// Gets the thread pools.
        /// </summary>
        /// <returns>Returns Thread Pools configuration</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ThreadPoolCollection GetThreadPools()
        {
            ThreadPoolCollection threadPoolsConfiguration = new ThreadPoolCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                threadPoolsConfiguration = RepositoryFactory.CreateServerRepository().GetThreadPools();
                transactionScope.Complete();
            }

            return threadPoolsConfiguration;
        }

        /// <summary>
        /// Gets the thread pools of type given
        /// </summary>
        /// <param name="threadPoolType">Represents the type of thread pool to be retrieved</param>
        /// <returns>Returns Thread Pools configuration</returns>
        public ThreadPoolCollection GetThreadPoolsOfType(ThreadPoolType threadPoolType)
        {
            ThreadPoolCollection threadPoolsConfiguration = new ThreadPoolCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                threadPoolsConfiguration = RepositoryFactory.CreateServerRepository().GetThreadPoolsOfType(threadPoolType);
                transactionScope.Complete();
            }

            return threadPoolsConfiguration;
        }

        /// <summary>
        /// Retrieves web service with settings from the repository
        /// </summary>
        /// <param name="webServiceIdentity">Represents web service identity</param>
        /// <param name="isDecryptPassword">true if need to decrypt password otherwise false</param>
        /// <returns>Returns WebService Entity</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "As required.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "OK")]
        public WebService GetWebServiceReference(WebServiceIdentity webServiceIdentity, Boolean isDecryptPassword = true)
        {
            WebService webService = new WebService();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                webService = RepositoryFactory.CreateServerRepository().GetWebServiceReference(webServiceIdentity);
                // Decryption runs only when the service was found, has a settings entity and the
                // caller asked for it. A null result from the repository is returned as is.
                if (webService is not null && webService.WebServiceSettingsEntity is not null && isDecryptPassword)
                {
                    // The stored password is replaced in place on the returned entity, so callers
                    // passing the default true receive the plain password in
                    // WebServiceSettingsEntity.
                    webService.WebServiceSettingsEntity.Password = webService.DecryptPassword(webService.WebServiceSettingsEntity, GlobalSettings.SecurityKey);
                }

                transactionScope.Complete();
            }

            return webService;
        }

        /// <summary>
        /// Retrieves web service from the repository
        /// </summary>
        /// <param name="webServiceIdentity">Represents web service identity</param>
        /// <returns>Returns WebService Entity</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "OK")]
        public WebService GetWebService(WebServiceIdentity webServiceIdentity)
        {
            WebService webService = new WebService();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The identity is dereferenced here for Id and Name, so a null argument throws
                // inside the scope.
                webService = RepositoryFactory.CreateServerRepository().GetWebService(webServiceIdentity.Id, webServiceIdentity.Name);

                transactionScope.Complete();
            }

            return webService;
        }

        /// <summary>
        /// This operation is used to get Web Service Identity
        /// </summary>
        /// <param name="webServiceIdentity">Represents the webservice identity </param>
        /// <returns>Returns WebServiceIdentity</returns>
        public WebServiceIdentity GetWebServiceIdentity(WebServiceIdentity webServiceIdentity)
        {
            WebServiceIdentity resultWebServiceIdentity = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The true flag is passed on to the repository unchanged.
                resultWebServiceIdentity = RepositoryFactory.CreateServerRepository().GetWebServiceIdentity(webServiceIdentity, true);

                transactionScope.Complete();
            }

            return resultWebServiceIdentity;
        }

        /// <summary>
        /// Gets all Web Services
        /// </summary>
        /// <returns>Collection of Web Service Entities</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public WebServiceCollection GetWebServices()
        {
            WebServiceCollection webService = new WebServiceCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                webService = RepositoryFactory.CreateServerRepository().GetWebServices();
                transactionScope.Complete();
            }

            return webService;
        }

        /// <summary>
        /// Gets the Web service references based on type of service and Guid.
        /// </summary>
        /// <param name="webServiceReferenceFilter">Web service reference filter type</param>       
        /// <returns> Collection of Web Services reference</returns>
        public WebServiceCollection GetWebServiceReferences(WebServiceReferenceFilter webServiceReferenceFilter)
        {
            WebServiceCollection webService = new WebServiceCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                webService = RepositoryFactory.CreateServerRepository().GetWebServiceReferences(webServiceReferenceFilter);

                transactionScope.Complete();
            }

            return webService;
        }

        /// <summary>
        /// Gets all web service references to be exported.
        /// </summary>
        /// <returns>Returns web service references collection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should not be a property")]
        public WebServiceCollection GetWebServiceReferencesToExport()
        {
            var webServiceReferences = new WebServiceCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                webServiceReferences = RepositoryFactory.CreateServerRepository().GetWebServiceReferencesToExport();
                transactionScope.Complete();
            }

            return webServiceReferences;
        }

        /// <summary>
        /// This method is used to get the associated work queue information for given case
        /// </summary>
        /// <param name="processIdentity">it contains case identity</param>
        /// <returns>returns work queue details</returns>
        public WorkQueueDefinitionIdentity GetWorkQueueForCase(ProcessIdentity processIdentity)
        {
            WorkQueueDefinitionIdentity workQueueIdentity = new WorkQueueDefinitionIdentity();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                workQueueIdentity = RepositoryFactory.CreateServerRepository().GetWorkQueueForCase(processIdentity);

                transactionScope.Complete();
            }

            return workQueueIdentity;
        }

        /// <summary>
        /// This method is used to get the work queue associated map version
        /// </summary>
        /// <param name="processSummary">this object is used to get case work queue</param>
        /// <param name="workQueueDefinitionIdentity">it contains work queue definition identity</param>
        /// <returns>returns work queue associated versions</returns>
        public ProcessDetailCollection GetWorkQueueAssociatedMapVersions(ProcessSummary processSummary, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            ProcessDetailCollection processes = new ProcessDetailCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                processes = RepositoryFactory.CreateServerRepository().GetWorkQueueAssociatedMapVersions(processSummary, workQueueDefinitionIdentity);
                transactionScope.Complete();
            }

            return processes;
        }

        /// <summary>
        /// This method is used to check whether the addin is in use or not.
        /// </summary>
        /// <param name="addInIdentity">Identifies the Addin</param>
        /// <returns>returns true if addin is in use else false</returns>
        public bool IsAddInInUse(AddInIdentity addInIdentity)
        {
            bool isInUse = false;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                isInUse = RepositoryFactory.CreateServerRepository().IsAddInInUse(addInIdentity);
                transactionScope.Complete();
            }

            return isInUse;
        }

        /// <summary>
        /// Determines whether [is business alert exists] [the specified alert definition].
        /// </summary>
        /// <param name="alertDefinition">The alert definition.</param>
        /// <returns>
        ///   <c>true</c> if [is business alert exists] [the specified alert definition]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsBusinessAlertExists(AlertDefinition alertDefinition)
        {
            bool isBusinessAlertExists = false;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                isBusinessAlertExists = RepositoryFactory.CreateServerRepository().IsBusinessAlertExists(alertDefinition);

                transactionScope.Complete();
            }

            return isBusinessAlertExists;
        }

        /// <summary>
        /// This Method determines whether a business rule is configured in server or distribution rule
        /// </summary>
        /// <param name="businessRuleIdentity">Represents the business rule identity</param>
        /// <returns>true if business rule is in use otherwise returns false</returns>
        public bool IsBusinessRuleInUse(BusinessRuleIdentity businessRuleIdentity)
        {
            // A null identity is rejected here, before any scope is opened, because
            // businessRuleIdentity.Id is read further down.
            ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
            bool isInUse = false;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                isInUse = RepositoryFactory.CreateServerRepository().IsBusinessRuleInUse(businessRuleIdentity);
                // The checks run in order and stop at the first hit. The process repository is
                // queried only when the server repository finds no use. The form repository is
                // queried only when both earlier checks find none.
                if (false == isInUse)
                {
                    // The business rule id is passed with the DotNetReference type number. The
                    // enum is cast to short because IsReferenceUsedInProcess takes the type as a
                    // short.
                    isInUse = RepositoryFactory.CreateProcessRepository().IsReferenceUsedInProcess(businessRuleIdentity.Id, (short)ReferenceTypesNumber.DotNetReference);
                }

                if (false == isInUse)
                {
                    isInUse = RepositoryFactory.CreateFormRepository().IsBusinessRuleInUse(businessRuleIdentity);
                }

                transactionScope.Complete();
            }

            return isInUse;
        }

        /// <summary>
        /// This operation is used to check AW database version
        /// </summary>
        /// <returns>Returns true if version matched else false</returns>
        public bool CheckAWDatabaseVersion()
        {
            // The result is whatever the repository reports for the version comparison. No
            // comparison happens in this method.
            bool isVersionMatch = false;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                isVersionMatch = RepositoryFactory.CreateServerRepository().CheckAWDatabaseVersion();

                transactionScope.Complete();
            }

            return isVersionMatch;
        }

        /// <summary>
        /// This operation is used to check whether an variable is configured with a server or not
        /// </summary>
        /// <param name="variableIdentity">Represents the variable identity</param>
        /// <returns>Returns true if variable exists otherwise false</returns>
        public bool IsServerVariableInUse(VariableIdentity variableIdentity)
        {
            bool isVariableExisting = false;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                isVariableExisting = RepositoryFactory.CreateServerRepository().IsServerVariableInUse(variableIdentity);

                transactionScope.Complete();
            }

            return isVariableExisting;
        }

        /// <summary>
        /// Determines whether given Web Service Reference is in use
        /// </summary>
        /// <param name="webService">WebService identity</param>
        /// <returns>True if Web Service is in use otherwise false</returns>
        public bool IsWebServiceReferenceInUse(WebServiceIdentity webService)
        {
            // A null identity is rejected up front because webService.Id is dereferenced for the
            // process check.
            ArgumentValidator.ValidateForNotNull("webService", webService);

            bool isInUse = false;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                isInUse = RepositoryFactory.CreateServerRepository().IsWebServiceReferenceInUse(webService);
                // Each check is tried only while no earlier one has found a use: server, then
                // forms, then processes.
                if (false == isInUse)
                {
                    isInUse = RepositoryFactory.CreateFormRepository().IsWebServiceReferenceInUse(webService);
                }

                if (false == isInUse)
                {
                    // The enum is cast to short to match the reference type parameter of
                    // IsReferenceUsedInProcess.
                    isInUse = RepositoryFactory.CreateProcessRepository().IsReferenceUsedInProcess(webService.Id, (short)ReferenceTypesNumber.WebService);
                }

                transactionScope.Complete();
            }

            return isInUse;
        }

        /// <summary>
        /// This operation is used to retrieve system siteId and site guid for integration 
        /// </summary>
        /// <returns>Returns SiteID and Guids</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public IntegrationSiteIdDetailsCollection RetrieveSiteIdAndGuids()
        {
            IntegrationSiteIdDetailsCollection integrationSiteIdDetailsCollection = new IntegrationSiteIdDetailsCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                integrationSiteIdDetailsCollection = RepositoryFactory.CreateServerRepository().RetrieveSiteIdAndGuids();

                transactionScope.Complete();
            }

            return integrationSiteIdDetailsCollection;
        }

        /// <summary>
        /// This operation is used to select unique guid for businessrule
        /// </summary>
        /// <param name="businessRuleId"> business rule  position Identity</param>
        /// <returns>Returns business rule guids</returns>
        public string SelectUniqueGuidFromId(int businessRuleId)
        {
            string businessRuleGuid = string.Empty;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                businessRuleGuid = RepositoryFactory.CreateServerRepository().SelectUniqueGuidFromId(businessRuleId);

                transactionScope.Complete();
            }

            return businessRuleGuid;
        }

        /// <summary>
        /// This operation provides a valid Lookup Name and also check whether if the name specified is already existing or not
        /// </summary>
        /// <param name="name">Represents a static list name</param>
        /// <param name="categoryId">Represents the category id</param>
        /// <param name="currentLookup">The current lookup</param>
        /// <returns>Returns System.String of valid lookup name</returns>
        public string GetStaticListName(string name, string categoryId, Lookup currentLookup)
        {
            string validName = string.Empty;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // One repository instance serves the first lookup and every copy-name probe. All
                // the probes run inside the same suppressed scope.
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                string existingLookupId = serverRepository.GetLookupId(name, categoryId);

                // The requested name is the default result and is replaced only when a clash is
                // found below.
                validName = name;
                bool isChangeName = false;
                // A null id from GetLookupId means the name is unused in this category, and the
                // requested name is returned unchanged.
                if (existingLookupId != null)
                {
                    if (currentLookup != null)
                    {
                        // Renaming an existing lookup to its own stored name is not a clash. Only
                        // an id different from the current lookup's id forces a copy name.
                        if (existingLookupId != currentLookup.Identity.Id)
                        {
                            isChangeName = true;
                        }
                    }
                    else
                    {
                        // With no current lookup the call is for a new list, so any existing
                        // lookup with this name in the category forces a copy name.
                        isChangeName = true;
                    }
                }

                if (isChangeName)
                {
                    bool isValidName = false;
                    int index = 1;
                    while (!isValidName)
                    {
                        // Each pass starts by treating the candidate as valid and clears that only
                        // when the candidate belongs to a different lookup. The loop therefore
                        // ends on the first free candidate or on one owned by currentLookup
                        // itself.
                        isValidName = true;
                        // Candidate names run Copy1Of_, Copy2Of_ and so on. For name "Rates", the
                        // first try is "Copy1Of_Rates". If that is taken by another lookup in the
                        // category, the next try is "Copy2Of_Rates". The invariant culture keeps
                        // the digits in the same form on every server locale.
                        validName = string.Format(CultureInfo.InvariantCulture, "Copy{0}Of_{1}", index, name);
                        existingLookupId = serverRepository.GetLookupId(validName, categoryId);
                        if (existingLookupId != null)
                        {
                            if (currentLookup != null)
                            {
                                if (existingLookupId != currentLookup.Identity.Id)
                                {
                                    // A clash with another lookup moves to the next index. The
                                    // loop has no upper bound and ends only when the repository
                                    // reports a free or self-owned name.
                                    isValidName = false;
                                    index++;
                                }
                            }
                            else
                            {
                                isValidName = false;
                                index++;
                            }
                        }
                    }
                }

                // Complete is reached only after a usable name has been found. An exception from
                // any probe leaves the scope uncompleted.
                transactionScope.Complete();
            }

            return validName;
        }
    }
}
