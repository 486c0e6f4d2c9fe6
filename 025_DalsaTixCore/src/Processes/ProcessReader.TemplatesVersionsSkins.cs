namespace DalsaTix.Core.Processes
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Transactions;
    
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Events;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Milestones;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.States;
    using DalsaTix.Core.Model.Variables;
    
    using Enumerations = DalsaTix.Core.Model.Enumerations;
    using Agility.Common;
    using Agility.Common.Validation;

    /// <summary>
    /// This class contains methods to get Process Information
    /// </summary>
    public partial class ProcessReader
    {
        #region Public Methods

        /// <summary>
        /// This method returns all associations of custom service.
        /// </summary>
        /// <param name="customServiceIdentity">custom service identity</param>        
        /// <param name="customServiceAssociations">custom service associations</param>
        /// <returns>CustomServiceAssociations</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public CustomServiceAssociations GetCustomServiceAssociations(CustomServiceIdentity customServiceIdentity,
                                                                     CustomServiceAssociations customServiceAssociations)
        {
            // Both arguments are checked before any transaction opens, so a null fails fast
            // without touching the database.
            ArgumentValidator.ValidateForNotNull("customServiceIdentity", customServiceIdentity);
            ArgumentValidator.ValidateForNotNull("customServiceAssociations", customServiceAssociations);
            
            // These initial collections are replaced by the repository results inside the scope.
            ProcessIdentityCollection allDepProcessClients = new ProcessIdentityCollection();
            ProcessIdentityCollection allDepMapClients = new ProcessIdentityCollection();
          
            // Both reference lookups run in one transaction scope, so they read in the same
            // transactional context.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {     
                IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
                // Processes that reference the service as an interceptor are fetched first, then
                // those that reference it as a map.
                allDepProcessClients = processRepository.GetProcessReferenceAssociations(customServiceIdentity.Id, Enumerations.ProcessReferenceType.CustomServiceInterceptor);
                allDepMapClients = processRepository.GetProcessReferenceAssociations(customServiceIdentity.Id, Enumerations.ProcessReferenceType.CustomServiceMap);
                // The map references are merged into the interceptor list with AddUniqueRange. A
                // process that references the service both ways therefore appears once and
                // produces one association, not two.
                allDepProcessClients.AddUniqueRange(allDepMapClients);
                // Complete is called only after both lookups and the merge succeed. If either
                // lookup throws, the scope is disposed without completing and the transaction does
                // not commit.
                transactionScope.Complete();

            }
            // The loop runs after the scope has closed, so building the associations does no
            // database work. An empty merged list leaves the caller's collection unchanged.
            foreach (ProcessIdentity processIdentity in allDepProcessClients)
            {
                ProcessAssociation customServiceAssociation = new ProcessAssociation();
                // This is a chained assignment, so AssociatedBy and AssociatedProcess both receive
                // the same processIdentity.
                customServiceAssociation.AssociatedBy = 
                customServiceAssociation.AssociatedProcess = processIdentity;                
                // Every entry is marked ToProcess, whichever reference type produced it.
                customServiceAssociation.AssociationType = DalsaTix.Core.Model.Enumerations.AssociatedType.ToProcess; 

                // Entries are appended to the collection the caller passed in. Any existing
                // entries are kept, and calling this twice with the same collection adds the
                // associations again.
                customServiceAssociations.AssociatedProcesses.Add(customServiceAssociation);
            }

            // The same instance the caller supplied is returned, now with the added associations.
            return customServiceAssociations;
        }

        /// <summary>
        ///  This method returns all associations which are tagged to a conversion profile
        /// </summary>       
        /// <param name="docConversionProfileIdentity">DocumentConversionProfileIdentity</param>       
        /// <returns>DocumentConversionProfileAssociations</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public DocumentConversionProfileAssociations GetDocumentConversionProfileAssociations(DocumentConversionProfileIdentity
                                                                                                docConversionProfileIdentity)
        {
            // The identity is validated before the scope opens, because its Id is read for the
            // lookup.
            ArgumentValidator.ValidateForNotNull("docConversionProfileIdentity", docConversionProfileIdentity);
            
            DocumentConversionProfileAssociations docConversionProfileAssociations = new DocumentConversionProfileAssociations();
            ProcessIdentityCollection allDepGeneratorClients = new ProcessIdentityCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // Only DocConversionDestination references are looked up, so processes using the
                // profile in any other way are not reported.
                allDepGeneratorClients = RepositoryFactory.CreateProcessRepository().GetProcessReferenceAssociations(docConversionProfileIdentity.Id, Enumerations.ProcessReferenceType.DocConversionDestination);
                // The repository collection is assigned directly, not copied, so the returned
                // object holds that same collection instance.
                docConversionProfileAssociations.AssociatedProcesses = allDepGeneratorClients;   
                transactionScope.Complete();
            }       
            return docConversionProfileAssociations;
        }

        /// <summary>
        /// This method returns the skin xml
        /// </summary>
        /// <param name="skinToExport">skin to export</param>
        /// <returns>XmlString</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public string ExportProcessSkin(Skin skinToExport)
        {
            // This initial empty string is returned only if the repository call never assigns a
            // value. In practice the call's result replaces it, or an exception propagates.
            string skinXml = string.Empty;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {

                // skinToExport is not validated here; null handling is left to the repository.
                skinXml = RepositoryFactory.CreateProcessRepository().ExportProcessSkin(skinToExport);
                transactionScope.Complete();
            }
            return skinXml;
        }

        /// <summary>
        /// This method gets the user access permission for a particular process.
        /// </summary>
        /// <param name="processIdentity">process identity</param>
        /// <param name="resourceId">resource Id</param>
        /// <param name="accessType">access type</param>
        /// <returns>PermissionType</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public Enumerations.PermissionType GetAccessPermission(ProcessIdentity processIdentity, string resourceId,
                                                               Enumerations.AccessType accessType)
        {
            // The default is None, but it is always overwritten by the repository result unless
            // the call throws.
            Enumerations.PermissionType permission = Enumerations.PermissionType.None;
            // This overload passes resourceId through unchecked; the ResourceIdentity overload
            // below validates its argument.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                permission = RepositoryFactory.CreateProcessRepository().GetAccessPermission(processIdentity, resourceId, accessType);
                transactionScope.Complete();
            }
            return permission;
        }


        /// <summary>
        /// This method gets the user access permission for a particular process.
        /// </summary>
        /// <param name="processIdentity">process identity</param>
        /// <param name="resourceIdentity">resource identity</param>
        /// <param name="accessType">access type</param>
        /// <returns>PermissionType</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public Enumerations.PermissionType GetAccessPermission(ProcessIdentity processIdentity,
                                                               ResourceIdentity resourceIdentity,
                                                               Enumerations.AccessType accessType)
        {
            // Only resourceIdentity is validated, because its Id is dereferenced here.
            // processIdentity is passed to the repository unchecked.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            // No default is needed: the compiler accepts the return because the assignment inside
            // the scope either completes or throws.
            Enumerations.PermissionType permission;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // This forwards to the same repository method as the string overload, using
                // resourceIdentity.Id.
                permission = RepositoryFactory.CreateProcessRepository().GetAccessPermission(processIdentity, 
                                                resourceIdentity.Id, accessType);
                transactionScope.Complete();
            }
            return permission;
        }

        /// <summary>
        /// This method returns all business rules associations of process type.
        /// </summary>
        /// <param name="businessRuleIdentity">business rule identity</param>        
        /// <returns>ProcessActivityIdentityCollection</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public ProcessActivityIdentityCollection GetBusinessRuleProcessAssociations(BusinessRuleIdentity businessRuleIdentity)
        {
            // The new collection is discarded once the repository result is assigned.
            ProcessActivityIdentityCollection processActivities = new ProcessActivityIdentityCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // businessRuleIdentity is not validated here; it goes straight to the repository.
                processActivities = RepositoryFactory.CreateProcessRepository().GetBusinessRuleProcessAssociations(
                                    businessRuleIdentity);
                transactionScope.Complete();
            }
            return processActivities;
        }

        /// <summary>
        /// This method returns all case event associations of process identity.
        /// </summary>
        /// <param name="processIdentity">process identity</param>        
        /// <returns>EventAssociationCollection</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public EventAssociationCollection GetCaseEventAssociations(ProcessIdentity processIdentity)
        {
            EventAssociationCollection caseEventAssociationCollection = new EventAssociationCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // The repository result replaces the empty collection, so whatever the repository
                // returns for no matches, including null, reaches the caller as is.
                caseEventAssociationCollection = RepositoryFactory.CreateProcessRepository().GetCaseEventAssociations(processIdentity);
                transactionScope.Complete();
            }
            return caseEventAssociationCollection;
        }

        /// <summary>
        /// This method returns all case milestone associations of process identity.
        /// </summary>
        /// <param name="processIdentity">process identity</param>        
        /// <returns>MilestoneAssociationCollection</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public MilestoneAssociationCollection GetCaseMilestoneAssociations(ProcessIdentity processIdentity)
        {
            MilestoneAssociationCollection caseMilestoneAssociationCollection = new MilestoneAssociationCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // This is a read-only lookup, but it still runs under a transaction scope that is
                // completed on success.
                caseMilestoneAssociationCollection = RepositoryFactory.CreateProcessRepository().GetCaseMilestoneAssociations(
                                                     processIdentity);
                transactionScope.Complete();
            }
            return caseMilestoneAssociationCollection;
        }

        /// <summary>
        /// This method gets external entities tagged to process map
        /// </summary>
        /// <param name="processSummary">process summary</param>
        /// <returns>SPPEntityDefinitionCollection</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public SPPEntityDefinitionCollection GetEntities(ProcessSummary processSummary)
        {
            SPPEntityDefinitionCollection sppEntityDefinitionCollection = new SPPEntityDefinitionCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // processSummary is passed to the repository without a null check.
                sppEntityDefinitionCollection = RepositoryFactory.CreateProcessRepository().GetEntities(processSummary);
                transactionScope.Complete();
            }
            return sppEntityDefinitionCollection;
        }

        /// <summary>
        /// This method gets events tagged to process map
        /// </summary>
        /// <param name="processIdentity">process identity</param>
        /// <returns>ProcessEventCollection</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public ProcessEventCollection GetProcessEvents(ProcessIdentity processIdentity)
        {            
            ProcessEventCollection processEventCollection = new ProcessEventCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // The false flag is always passed here; callers of this method cannot change it.
                processEventCollection = RepositoryFactory.CreateProcessRepository().GetProcessEvents(processIdentity, false);
                transactionScope.Complete();
            }
            return processEventCollection;
        }
        
        /// <summary>
        /// This method returns all process states from all process.
        /// </summary>        
        /// <returns>Returns StateIdentityCollection</returns>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        public StateIdentityCollection GetAllProcessStates()
        {
            // This lookup reads states from all process maps and takes no filter.
            StateIdentityCollection allProcessStates = new StateIdentityCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // This calls GetAllProcessMapStates, a name that differs from the public method.
                allProcessStates = RepositoryFactory.CreateProcessRepository().GetAllProcessMapStates();
                transactionScope.Complete();
            }
            return allProcessStates;

        }

        /// <summary>
        /// This method returns all dependencies of the map.
        /// </summary>
        /// <param name="processIdentity">process identity</param>
        /// <returns>ProcessDependencies</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public ProcessDependencies GetMapDependencies(ProcessIdentity processIdentity)
        {
            ProcessDependencies processDependencies = new ProcessDependencies();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // The repository result replaces the new ProcessDependencies instance created
                // above.
                processDependencies = RepositoryFactory.CreateProcessRepository().GetMapDependencies(processIdentity);
                transactionScope.Complete();
            }
            return processDependencies;
        }

        /// <summary>
        /// This method returns the Process Template that has a similar ID as the ID passed in
        /// </summary>
        /// <param name="processIdentity">processIdentity</param>
        /// <returns>ProcessTemplate</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public ProcessTemplate GetProcessTemplate(ProcessIdentity processIdentity)
        {
            // processIdentity must be non-null, because its Id and Version are read below to
            // choose the lookup.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            ProcessTemplate processTemplate = new ProcessTemplate();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();

                // The full template is loaded only when an Id is present and Version is zero or
                // negative. Any positive Version, or a null or empty Id, goes to GetTemplateInfo
                // instead. For example, Id "X" with Version 0 takes the first branch, while Id "X"
                // with Version 2 takes the second.
                if (!String.IsNullOrEmpty(processIdentity.Id) && processIdentity.Version <= 0)
                {
                    processTemplate = processRepository.GetProcessTemplate(processIdentity);
                }
                else
                {
                    // This branch also handles a null or empty Id, whatever the Version.
                    processTemplate = processRepository.GetTemplateInfo(processIdentity);
                }
                // The scope completes only after whichever branch ran has returned without
                // throwing.
                transactionScope.Complete();
            }
            return processTemplate;
        }

        /// <summary>
        /// This method will fetch all process templates from the database
        /// </summary>
        /// <param name="processTemplateFilter">processTemplateFilter</param>
        /// <returns>ProcessTemplateCollection</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public ProcessTemplateCollection GetProcessTemplates(ProcessTemplateFilter processTemplateFilter)
        {
            ProcessTemplateCollection processTemplateCollection = new ProcessTemplateCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // processTemplateFilter is forwarded without a null check.
                processTemplateCollection = RepositoryFactory.CreateProcessRepository().GetProcessTemplates(processTemplateFilter);
                transactionScope.Complete();
            }

            return processTemplateCollection;
        }
        

        /// <summary>
        /// This method gets process relation model rules.
        /// </summary>
        /// <param name="processIdentity">process identity</param>
        /// <returns>PredictiveModelEntity</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public PredictiveModelEntity GetPredictiveRules(ProcessIdentity processIdentity)
        {
            PredictiveModelEntity predictiveRuleCollection = new PredictiveModelEntity();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // The local is named as a collection, but it holds a single PredictiveModelEntity.
                predictiveRuleCollection = RepositoryFactory.CreateProcessRepository().GetPredictiveRules(processIdentity);
                transactionScope.Complete();
            }

            return predictiveRuleCollection;

        }

        /// <summary>
        /// this method will fetch the data summary of a process.
        /// </summary>
        /// <param name="processId">process Id</param>
        /// <returns>ProcessDataSummaryEntity</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public ProcessDataSummaryEntity GetProcessDataSummary(string processId)
        {
            ProcessDataSummaryEntity processDataCollection = new ProcessDataSummaryEntity();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // processId is forwarded as given; it is not checked for null or empty here.
                processDataCollection = RepositoryFactory.CreateProcessRepository().GetProcessDataSummary(processId);
                transactionScope.Complete();
            }

            return processDataCollection;
        }
        
        /// <summary>
        /// This method returns all process versions from a given resource Id        
        /// </summary>        
        /// <param name="resourceId">Resource Identity</param>
        /// <param name="processId">process identity</param>
        /// <param name="mapStatus">Process Map Status</param>
        /// <param name="accessType">Access Type</param>
        /// <param name="excludeLatestVersion">Exclude latest version</param>
        /// <returns>Returns ProcessDetailCollection</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public ProcessDetailCollection GetMapVersions(string resourceId, string processId, Enumerations.ProcessStatusType mapStatus,
                                                    Enumerations.AccessType accessType, bool excludeLatestVersion)
        {
            // Both identifiers must be non-null and non-empty, and both checks run before the
            // transaction opens.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);
           
            // This starts as null rather than empty, so an exception is the only path that skips
            // assignment, and in that case nothing is returned.
            ProcessDetailCollection processVersionCollection = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // All five filters are passed through unchanged, including excludeLatestVersion.
                processVersionCollection =
                    RepositoryFactory.CreateProcessRepository().GetMapVersions(resourceId, processId, mapStatus, accessType,
                                                                               excludeLatestVersion);
                transactionScope.Complete();
            }
            return processVersionCollection;
        }

        /// <summary>
        ///  this method will get the process details using map category and name.
        /// </summary>
        /// <param name="categoryId">category id</param>
        /// <param name="mapNames">map names</param>
        /// <returns>ProcessDataCollection</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public ProcessDataCollection GetProcessInfoUsingNameAndCategory(string categoryId, string mapNames)
        {
            ProcessDataCollection processCollection = new ProcessDataCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // mapNames is a single string, passed to the repository as is.
                processCollection = RepositoryFactory.CreateProcessRepository().GetProcessInfoUsingNameAndCategory(categoryId, mapNames);
                transactionScope.Complete();
            }
            return processCollection;
        }

        /// <summary>
        /// This method returns the latest version of the process
        /// </summary>
        /// <param name="processIdentity">process identity</param>
        /// <returns>ProcessVersion</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public ProcessVersion GetProcessLatestVersion(ProcessIdentity processIdentity)
        {
            ProcessVersion processInfo = new ProcessVersion();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // processIdentity is forwarded unchecked.
                processInfo = RepositoryFactory.CreateProcessRepository().GetProcessLatestVersion(processIdentity);
                transactionScope.Complete();
            }

            return processInfo;
        }

        /// <summary>
        /// This method gets the latest version of process/skin
        /// </summary>
        /// <param name="processIdentity">process identity</param>
        /// <param name="status">status</param>
        /// <param name="returnProcessName">return process name</param>
        /// <param name="isSkin">indicates is skin</param>
        /// <param name="processName">process Name</param>
        /// <returns>double</returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters",
                            Justification = "we need it here")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
                           Justification = "ProcessOr")]
        public double GetLatestVersionForProcessOrSkin(ProcessIdentity processIdentity,
                                                          Enumerations.ProcessStatusType status, 
                                                                bool returnProcessName,
                                                             out bool isSkin, out string processName)
        {
            // Zero is the initial value, but the repository result always overwrites it unless the
            // call throws.
            double latestVersion = 0;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // Both out parameters are assigned by the repository call. If that call throws,
                // the method exits by exception, so the out values are never observed.
                latestVersion =
                    RepositoryFactory.CreateProcessRepository().GetLatestVersionForProcessOrSkin(processIdentity, status,
                                                                                                 returnProcessName, out isSkin,
                                                                                                 out processName);
                transactionScope.Complete();
            }

            return latestVersion;
        }

        /// <summary>
        /// This method returns the latest active version of the skin.
        /// </summary>        
        /// <param name="skinId">skin Id</param>
        /// <returns>double</returns>
        public double GetLatestActiveVersionForSkin(string skinId)
        {
            double latestVersion = 0;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // skinId is passed as given, with no null or empty check.
                latestVersion = RepositoryFactory.CreateProcessRepository().GetLatestActiveVersionForSkin(skinId);
                transactionScope.Complete();
            }

            return latestVersion;
        }
                
        /// <summary>
        /// This method returns the process identity
        /// </summary>        
        /// <param name="processIdentity">process identity</param>
        /// <returns>ProcessIdentity</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public ProcessIdentity GetProcessIdentity(ProcessIdentity processIdentity)
        {
            // The method returns the same instance it received. The repository call's return value
            // is not used, so any result reaches the caller only through that object.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateProcessRepository().GetProcessIdentity(processIdentity);
                transactionScope.Complete();
            }
            return processIdentity;
        }

        /// <summary>
        /// This method returns the process max version
        /// </summary>
        /// <param name="processIdentity">process identity</param>       
        /// <param name="status">status</param>        
        /// <returns>double</returns>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public double GetProcessMaxVersion(ProcessIdentity processIdentity, Enumerations.ProcessStatusType status)
        {
            double maxVersion = 0;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // The false flag is fixed here, so callers always get the repository's behaviour
                // for false.
                maxVersion = RepositoryFactory.CreateProcessRepository().
                                                            GetProcessMaxVersion(processIdentity, status, false);
                transactionScope.Complete();
            }
            return maxVersion;
        }

        /// <summary>
        /// This method returns Skin Variable
        /// </summary>
        /// <param name="skinIdentity">SkinIdentity</param>
        /// <param name="dataFormat">DataFormat</param>
        /// <returns>SkinVariableCollection</returns>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public SkinVariableCollection GetSkinVariables(SkinIdentity skinIdentity, Enumerations.DataFormat dataFormat)
        {
            SkinVariableCollection skinVariableCollection = new SkinVariableCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // dataFormat is forwarded to select how the variables are returned.
                skinVariableCollection = RepositoryFactory.CreateProcessRepository().GetSkinVariables(skinIdentity, dataFormat);
                transactionScope.Complete();
            }
            return skinVariableCollection;
        }

        /// <summary>
        /// This method returns the process template version
        /// </summary>
        /// <param name="processTemplate">process template</param>       
        /// <returns>double</returns>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public double GetProcessTemplateVersion(ProcessTemplate processTemplate)
        {
            double templateVersion = 0;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // processTemplate is not validated here.
                templateVersion = RepositoryFactory.CreateProcessRepository().
                                                                    GetProcessTemplateVersion(processTemplate);
                transactionScope.Complete();
            }
            return templateVersion;
        }

        /// <summary>
        /// This method returns all process versions.
        /// </summary>
        /// <param name="resourceId">resource identity</param>
        /// <param name="processIdentity">process identity</param>
        /// <param name="accessType">access type</param>
        /// <returns>ProcessSummaryCollection</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public ProcessSummaryCollection GetProcessVersions(string resourceId, ProcessIdentity processIdentity, Enumerations.AccessType accessType)
        {
            ProcessSummaryCollection processSummaryCollection = new ProcessSummaryCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // resourceId and processIdentity are forwarded without checks, unlike
                // GetMapVersions.
                processSummaryCollection =
                    RepositoryFactory.CreateProcessRepository().GetProcessVersions(resourceId, processIdentity, accessType);
                transactionScope.Complete();
            }
            return processSummaryCollection;
        }

        /// <summary>
        /// This method returns Skin
        /// </summary>
        /// <param name="skinIdentity">Skin identity</param>
        /// <returns>Skin</returns>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public Skin GetSkin(SkinIdentity skinIdentity)
        {
            Skin skin = new Skin();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // Validation runs inside the scope, so a validation failure disposes the scope
                // without completing it.
                ValidationExecutor validationExecutor = new ValidationExecutor();
                // The skin is validated only when a name is specified, as the method name states,
                // before it is fetched.
                validationExecutor.ValidateSkinIfNameSpecified(skinIdentity);

                // The fetch happens only after validation has passed.
                skin = RepositoryFactory.CreateProcessRepository().GetSkin(skinIdentity);
                transactionScope.Complete();
            }
            return skin;
        }

        /// <summary>
        /// This method returns skin Template Id 
        /// </summary>
        /// <param name="skinIdentity">skin identity</param>       
        /// <returns>string</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public string GetSkinTemplateId(SkinIdentity skinIdentity)
        {
            string skinTemplateId = string.Empty;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                skinTemplateId = RepositoryFactory.CreateProcessRepository().GetSkinTemplateId(skinIdentity);
                transactionScope.Complete();
            }
            return skinTemplateId;
        }

        /// <summary>
        /// This method gets all skins by category.
        /// </summary>        
        /// <param name="skinFilter">SkinFilter object for filtering</param>        
        /// <returns>SkinSummary2Collection</returns>        
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>        
        public SkinSummary2Collection GetSkinsByCategory(SkinFilter skinFilter)
        {
            // The filter must be non-null, because its CategoryIdentity is read below.
            ArgumentValidator.ValidateForNotNull("skinFilter", skinFilter);
            SkinSummary2Collection skinCollection = new SkinSummary2Collection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // Category validation is skipped when no category is given, or when the category
                // Id equals this fixed value. Both cases go straight to the repository.
                if (skinFilter.CategoryIdentity != null && skinFilter.CategoryIdentity.Id != "DF6F07856D1D47BBB68F35901162EAD1")
                {
                    ValidationExecutor validationExecutor = new ValidationExecutor();
                    // The category is validated only when a name is specified.
                    validationExecutor.ValidateCategoryIfNameSpecified(skinFilter.CategoryIdentity);
                }

                // The repository receives the whole filter, including any category that was not
                // validated.
                skinCollection = RepositoryFactory.CreateProcessRepository().GetSkinsByCategory(skinFilter);
                transactionScope.Complete();
            }

            return skinCollection;
        }

        /// <summary>
        /// This method returns Skins by Template Id
        /// </summary>        
        /// <param name="templateId">template Id</param>
        /// <returns>SkinCollection</returns>        
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public SkinCollection GetSkinsByTemplate(string templateId)
        {
            SkinCollection skinCollection = new SkinCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // templateId is forwarded without a null or empty check.
                skinCollection = RepositoryFactory.CreateProcessRepository().GetSkinsByTemplate(templateId);
                transactionScope.Complete();
            }
            return skinCollection;
        }

        /// <summary>
        /// This method returns all skin versions        
        /// </summary>                
        /// <param name="skin">Current skin</param>        
        /// <returns>SkinCollection</returns>        
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public SkinCollection GetSkinVersions(Skin skin)
        {
            SkinCollection skinCollection = new SkinCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // The whole skin object is passed, and the repository decides which of its fields
                // identify the versions.
                skinCollection =RepositoryFactory.CreateProcessRepository().GetSkinVersions(skin);
                transactionScope.Complete();
            }

            return skinCollection;
        }

        /// <summary>
        /// This method checks whether the milestone(s) is being used by any process
        /// </summary>        
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="processType">ProcessType</param>
        /// <param name="milestoneIdentity">MilestoneIdentity</param>        
        /// <returns>Returns true if milestone is in use in any process otherwise false</returns>        
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public bool IsMilestoneInUseAssocProcesses(ProcessIdentity processIdentity, Enumerations.ProcessType processType,
                                                   MilestoneIdentity milestoneIdentity)
        {
            bool mileStoneInUse = false;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // This reports usage of the milestone across associated processes for the given
                // process type.
                mileStoneInUse = RepositoryFactory.CreateProcessRepository().IsMilestoneInUseAssocProcesses(
                                                processIdentity, processType, milestoneIdentity);

                transactionScope.Complete();
            }
            return mileStoneInUse;
        }

        /// <summary>
        /// This method checks whether the role(s) is being used by any process
        /// </summary>        
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="processType">ProcessType</param>
        /// <param name="resourceIdentity">ResourceIdentity</param>        
        /// <returns>Returns true if resource/role is in use in any process otherwise false</returns>        
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public bool IsRoleInUseAssocProcesses(ProcessIdentity processIdentity, Enumerations.ProcessType processType,
                                              ResourceIdentity resourceIdentity)
        {
            bool roleInUse = false;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // This works the same way as the milestone check, applied to a resource or role.
                roleInUse = RepositoryFactory.CreateProcessRepository().IsRoleInUseAssocProcesses(processIdentity,
                                                                                                    processType, resourceIdentity);

                transactionScope.Complete();
            }
            return roleInUse;
        }

        /// <summary>
        /// This method indicates whether skin is being locked or not
        /// </summary>
        /// <param name="skin">skin object</param>        
        /// <returns>string</returns>
        /// <exception cref="InvalidArgumentException">Thrown when the specified arguments is null</exception>
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public string IsSkinLocked(Skin skin)
        {
            // The result is a process Id string, not a bool, so callers test it for content rather
            // than truth.
            string processId = string.Empty;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // The repository's string is returned as is. What an empty or null value means is
                // decided there.
                processId = RepositoryFactory.CreateProcessRepository().IsSkinLocked(skin);
                transactionScope.Complete();
            }
            return processId;
        }

        /// <summary>
        /// This method checks whether the state(s) is being used by any process
        /// </summary>        
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="processType">ProcessType</param>
        /// <param name="stateIdentity">StateIdentity</param>        
        /// <returns>Returns true if state is in use in any process otherwise false</returns>             
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        public bool IsStateInUseAssocProcesses(ProcessIdentity processIdentity, Enumerations.ProcessType processType,
                                                                                StateIdentity stateIdentity)
        {
            bool stateInUse = false;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // This works the same way as the milestone and role checks, applied to a state.
                stateInUse = RepositoryFactory.CreateProcessRepository().IsStateInUseAssocProcesses(processIdentity,
                                                                                                         processType, stateIdentity);

                transactionScope.Complete();
            }
            return stateInUse;
        }

        /// <summary>
        /// This method will fetch all the Entities associated with the process. The entities are fetched based on the entity type like Case and Task.
        /// </summary>
        /// <param name="sppEntityDefinitionIdentity">SPP entity identity</param>
        /// <returns>EntityRelationshipData</returns>                
        /// <exception cref="ApplicationException">Thrown when the application encounters an error.</exception>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name",
            Justification = "For Now no change in method name")]
        public EntityRelationshipData GetSppEntityRelationshipData(SPPEntityDefinitionIdentity sppEntityDefinitionIdentity)
        {
            // Null remains only if the call throws, and in that case the method does not return.
            EntityRelationshipData entityRelationshipData = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // Unlike every other lookup here, this one uses the server repository rather than
                // the process repository.
                entityRelationshipData = RepositoryFactory.CreateServerRepository().GetSPPEntityRelationshipData(sppEntityDefinitionIdentity);
                transactionScope.Complete();
            }

            return entityRelationshipData;
        }
        
        #endregion
    }
}
