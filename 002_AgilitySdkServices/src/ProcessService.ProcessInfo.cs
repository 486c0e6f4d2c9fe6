namespace Agility.Sdk.Services
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Activation;

    using Agility.Common.Validation;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Activities;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.DocumentContainer;
    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Nodes;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Server;
    using Agility.Sdk.Model.Variables;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;

    using CorActivities = DalsaTix.Core.Model.Activities;
    using CorCapture = DalsaTix.Core.Model.Capture;
    using CorDocumentContainer = DalsaTix.Core.Model.DocumentContainer;
    using CorIntegration = DalsaTix.Core.Model.Integration;
    using CorNode = DalsaTix.Core.Model.Nodes;
    using CorProcesses = DalsaTix.Core.Model.Processes;
    using CorServer = DalsaTix.Core.Model.Server;
    using CorVariables = DalsaTix.Core.Model.Variables;
    using SdkServices = Agility.Sdk.Model.Interfaces.Services;

    /// <summary>
    /// Defines Process Service functionality
    /// </summary>
    public partial class ProcessService : DefaultSdkServiceBehavior, SdkServices.IProcessService
    {
        /// <summary>
        /// Gets the processes list as a collection of Process Summary
        /// </summary>
        /// <param name="sessionId">The session Id</param>
        /// <param name="processFilter">The ProcessFilter will consists of all the process Filters that need to be applied while fetching data from database. OrganizationName, CategoryFilter, OwnerFilter,StartAfterOrEqual, NameFilter, IsTerminatedFilter and OrderBy.</param>
        /// <returns>Process Summary Collection</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public ProcessSummary2Collection GetProcesses2(string sessionId, ProcessFilter2 processFilter)
        {
            // Created before the try so that a successful call with no matches still returns a
            // collection rather than null.
            ProcessSummary2Collection processSummaryList = new ProcessSummary2Collection();
            CorProcesses.ProcessFilter filter = null;

            try
            {
                // A new channel factory is created for each call and disposed by the using block
                // when the call ends, so no channel is reused across requests.
                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = channelFactory.CreateChannel();

                    // A null filter is passed on to the core service as null, so the core server
                    // decides what an unfiltered request returns.
                    if (processFilter != null)
                    {
                        filter = processFilter.ConvertToCoreModel();
                        // Resource names are requested only when the caller supplied a filter.
                        // With a null filter this flag is never set.
                        filter.ReturnResourceNames = true;
                    }

                    CorProcesses.ProcessSummaryCollection summaryCollection = processService.GetProcesses(sessionId, filter);
                    processSummaryList.ConvertFromCoreModel(summaryCollection);
                }
            }
            catch (Exception ex)
            {
                // Every failure inside the try is rethrown as a service fault, including argument
                // validation errors, so callers never receive a raw exception from this service.
                // The second argument is passed as true in every method of this class.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return processSummaryList;
        }

        /// <summary>
        /// Gets the capture runtime settings of a process
        /// </summary>
        /// <param name="sessionId">The session Id</param>
        /// <param name="processIdentity">The process identity</param>
        /// <returns>The capture runtime settings of the process</returns>
        public ProcessCaptureRuntimeSettings GetProcessCaptureSettings(string sessionId, ProcessIdentity processIdentity)
        {
            // The result object exists before validation, but on any failure the fault is thrown
            // and this object is never returned.
            ProcessCaptureRuntimeSettings captureSettings = new ProcessCaptureRuntimeSettings();
            CorProcesses.ProcessIdentity corProcessIdentify = null;

            try
            {
                // A null identity fails validation inside the try and is therefore reported as a
                // service fault.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = channelFactory.CreateChannel();

                    corProcessIdentify = processIdentity.ConvertToCoreModel();
                    CorProcesses.ProcessCaptureRuntimeSettings corSettings = processService.GetProcessCaptureRuntimeSettings(sessionId, corProcessIdentify);
                    captureSettings.ConvertFromCoreModel(corSettings);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return captureSettings;
        }

        /// <summary>
        /// Gets the ratio of activities for a particular skill level and a given skill level type
        /// </summary>
        /// <param name="sessionId">The session Id</param>
        /// <param name="processIdentity">The process identity</param>
        /// <param name="skillLevel">The skill level id or name</param>
        /// <param name="ratioType">The ratio type</param>
        /// <returns>The skill level process ratio</returns>
        /// <exception cref="ArgumentValidationException"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentNotValidException"></exception>
        public SkillLevelProcessRatio GetSkillLevelProcessRatio(
            string sessionId, ProcessIdentity processIdentity, short skillLevel, short ratioType)
        {
            // A default-constructed ratio is returned whenever the core service has no ratio for
            // this level and type.
            SkillLevelProcessRatio processSkillLevelRatio = new SkillLevelProcessRatio();
            CorProcesses.ProcessIdentity corProcessIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                // Unlike the other lookups in this class, a name alone is not enough here. The
                // process Id must be non-empty, even if a name is given.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
                // The skill ratio comes from the core resource service rather than the process
                // service, so this method opens a different channel factory.
                using (CoreServiceChannelFactory<IResourceService> channelFactory = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    IResourceService resourceService = channelFactory.CreateChannel();

                    corProcessIdentity = processIdentity.ConvertToCoreModel();
                    CorProcesses.SkillLevelProcessRatio skillLevelRatio = resourceService.GetSkillLevelProcessRatioForLevelAndType(sessionId, corProcessIdentity, skillLevel, ratioType);
                    // A null result from the core service leaves the default-constructed ratio in
                    // place. Callers get an empty object, never null.
                    if (skillLevelRatio != null)
                    {
                        processSkillLevelRatio.ConvertFromCoreModel(skillLevelRatio);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return processSkillLevelRatio;
        }

        /// <summary>
        /// Gets the E-mail settings at an activity node
        /// </summary>
        /// <param name="sessionId">The session Id</param>
        /// <param name="processIdentity">The process identity</param>
        /// <param name="nodeIdentity">The node identity</param>
        /// <returns>The node E-mail settings</returns>
        /// <exception cref="ArgumentValidationException"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentNotValidException"></exception>
        public ActivityNotification GetActivityEmailSettings(
            string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            ActivityNotification notification = new ActivityNotification();
            CorProcesses.ProcessIdentity corProcessIdentity = null;
            CorNode.NodeIdentity corNodeIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                // Both identities must be non-null before the channel is opened, so bad input
                // fails without contacting the core server.
                ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = channelFactory.CreateChannel();

                    corProcessIdentity = processIdentity.ConvertToCoreModel();
                    corNodeIdentity = nodeIdentity.ConvertToCoreModel();
                    CorActivities.ActivityNotification corNotification = processService.GetActivityNotification(sessionId, corProcessIdentity, corNodeIdentity);
                    // When the node has no notification, the empty ActivityNotification created at
                    // the top is returned instead of null.
                    if (corNotification != null)
                    {
                        notification.ConvertFromCoreModel(corNotification);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return notification;
        }

        /// <summary>
        /// Gets the activity details at a particular activity node
        /// </summary>
        /// <param name="sessionId">The session Id</param>
        /// <param name="processIdentity">The process identity</param>
        /// <param name="nodeIdentity">The node identity</param>
        /// <returns>The activity details</returns>
        /// <exception cref="ArgumentValidationException"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentNotValidException"></exception>
        public ProcessActivity2 GetActivityDetails(
            string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            ProcessActivity2 activity = new ProcessActivity2();
            CorProcesses.ProcessIdentity corProcessIdentity = null;
            CorNode.NodeIdentity corNodeIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = channelFactory.CreateChannel();

                    corProcessIdentity = processIdentity.ConvertToCoreModel();
                    corNodeIdentity = nodeIdentity.ConvertToCoreModel();
                    CorActivities.ProcessActivity corActivity = processService.GetActivityDetails(sessionId, corProcessIdentity, corNodeIdentity);
                    // When the core service finds no activity, the empty ProcessActivity2 created
                    // at the top is returned instead of null.
                    if (corActivity != null)
                    {
                        activity.ConvertFromCoreModel(corActivity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return activity;
        }

        /// <summary>
        /// Gets a ProcessInfo2 object
        /// </summary>
        /// <param name="processIdentity">
        /// Id and Name of the map to get the process info for.
        /// If both Id and Name are specified then Id takes precedence
        /// </param>
        /// <param name="processInfoFilter">
        /// This filter contains a number which includes of one or more infoFilters. The following are supported:
        /// NodeInfo
        /// NodeAssignments
        /// ProcessFlags
        /// ProcessFlagsIncludingFlag
        /// ProcessFlagsExcludingFlag
        /// </param>
        /// <returns>ProcessInfo2 object</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public ProcessInfo2 GetProcessInfo2(string sessionId, ProcessIdentity processIdentity, short processInfoFilter)
        {
            ProcessInfo2 processInfo = new ProcessInfo2();
            CorProcesses.ProcessIdentity corProcessIdentity = null;

            try
            {
                // Only null is rejected here. Whether Id or Name is used is left to the core
                // service; the documentation says Id wins when both are set.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = channelFactory.CreateChannel();

                    corProcessIdentity = processIdentity.ConvertToCoreModel();
                    // The short is cast directly to the ProcessInfoFilters flags enum. Several
                    // info filters can be combined in one value, and the number is not
                    // range-checked here before it reaches the core service.
                    ProcessInfoFilters filter = (ProcessInfoFilters)processInfoFilter;
                    CorProcesses.ProcessInfo corProcessInfo = processService.GetProcessInfo(sessionId, corProcessIdentity, filter);
                    processInfo.ConvertFromCoreModel(corProcessInfo);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return processInfo;
        }

        /// <summary>
        /// This method is to determine whether the given process is being used as child process inside any other process in a system
        /// </summary>
        /// <param name="sessionId">Encrypted system string</param>
        /// <param name="processIdentity">Process Identity</param>
        /// <returns>True, if this process is used as child process else false</returns>
        public bool IsProcessInUseAsChildProcess(string sessionId, ProcessIdentity processIdentity)
        {
            CorProcesses.ProcessIdentity corProcessIdentity = null;
            bool isMapUsedAsChildMap = false;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = channelFactory.CreateChannel();

                    corProcessIdentity = processIdentity.ConvertToCoreModel();
                    // The core service name uses "map" for a process. The result is false unless
                    // the core server reports that another process uses this one as a child.
                    isMapUsedAsChildMap = processService.IsMapUsedAsChildMap(sessionId, corProcessIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return isMapUsedAsChildMap;
        }

        /// <summary>
        /// Gets the distinct document types available in a Process
        /// </summary>
        /// <param name="sessionId">Encrypted system string</param>
        /// <param name="processIdentity">Process identity</param>
        /// <returns>List of Document Types</returns>
        public DocumentTypeCollection GetDocumentTypesForProcess(string sessionId, ProcessIdentity processIdentity)
        {
            CorProcesses.ProcessIdentity corProcessIdentity = null;
            DocumentTypeCollection documentTypes = new DocumentTypeCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = channelFactory.CreateChannel();

                    corProcessIdentity = processIdentity.ConvertToCoreModel();
                    CorCapture.DocumentTypeCollection resultCollection = processService.GetDocumentTypesForProcess(sessionId, corProcessIdentity);
                    documentTypes.ConvertFromCoreModel(resultCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return documentTypes;
        }

        /// <summary>
        /// Gets the processes list as a collection of Process Summary
        /// </summary>
        /// <param name="sessionId">The session Id</param>
        /// <param name="processFilter">The ProcessFilter will consists of all the process Filters that need to be applied while fetching data from database. OrganizationName, CategoryFilter, OwnerFilter,StartAfterOrEqual, NameFilter, IsTerminatedFilter and OrderBy.</param>
        /// <returns>Process Summary Collection</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public ProcessSummary3Collection GetProcesses3(string sessionId, ProcessFilter4 processFilter)
        {
            // GetProcesses3 and GetProcesses4 share the same core call and filter handling as
            // GetProcesses2. They differ only in the SDK collection type used to convert the
            // results.
            ProcessSummary3Collection processSummaryList = new ProcessSummary3Collection();
            CorProcesses.ProcessFilter filter = null;

            try
            {
                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = channelFactory.CreateChannel();

                    if (processFilter != null)
                    {
                        // Resource names are turned on only when a filter is supplied, the same as
                        // in GetProcesses2.
                        filter = processFilter.ConvertToCoreModel();
                        filter.ReturnResourceNames = true;
                    }

                    CorProcesses.ProcessSummaryCollection summaryCollection = processService.GetProcesses(sessionId, filter);
                    processSummaryList.ConvertFromCoreModel(summaryCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return processSummaryList;
        }

        /// <summary>
        /// Gets the processes list as a collection of Process Summary
        /// </summary>
        /// <param name="sessionId">The session Id</param>
        /// <param name="processFilter">The ProcessFilter will consists of all the process Filters that need to be applied while fetching data from database. OrganizationName, CategoryFilter, OwnerFilter,StartAfterOrEqual, NameFilter, IsTerminatedFilter and OrderBy.</param>
        /// <returns>Process Summary Collection</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public ProcessSummary4Collection GetProcesses4(string sessionId, ProcessFilter4 processFilter)
        {
            ProcessSummary4Collection processSummaryList = new ProcessSummary4Collection();
            CorProcesses.ProcessFilter filter = null;

            try
            {
                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = channelFactory.CreateChannel();

                    if (processFilter != null)
                    {
                        // Resource names are turned on only when a filter is supplied, the same as
                        // in GetProcesses2.
                        filter = processFilter.ConvertToCoreModel();
                        filter.ReturnResourceNames = true;
                    }

                    CorProcesses.ProcessSummaryCollection summaryCollection = processService.GetProcesses(sessionId, filter);
                    processSummaryList.ConvertFromCoreModel(summaryCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return processSummaryList;
        }

        /// <summary>
        /// Gets the notes of the given process
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="processIdentity">Unique process identifier.</param>
        /// <returns>collection of process notes</returns>
        public ProcessNoteCollection GetProcessNotes(string sessionId, ProcessIdentity processIdentity)
        {
            ProcessNoteCollection processNoteCollection = new ProcessNoteCollection();

            try
            {
                // Only a null identity is rejected. Resolving the identity by Id or Name happens
                // on the core server.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = channelFactory.CreateChannel();
                    CorProcesses.ProcessIdentity processId = processIdentity.ConvertToCoreModel();

                    CorProcesses.ProcessNoteCollection noteCollection = processService.GetProcessNotes(sessionId, processId);
                    processNoteCollection.ConvertFromCoreModel(noteCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return processNoteCollection;
        }
        /// <summary>
        /// Adds a new note to a given process.
        /// </summary>
        /// <param name="sessionId">The session Id</param>
        /// <param name="processIdentity">The ID and name for the process to add a note to.</param>
        /// <param name="processNote">The process note being added.</param>
        /// <exception cref="ArgumentValidationException"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentNotValidException"></exception>
        /// <exception cref="InvalidItemIdentifierException"></exception>
        /// <exception cref="DalsaTix.Common.NotAuthorizedException"></exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public void AddProcessNote(string sessionId, ProcessIdentity processIdentity, ProcessNote processNote)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                // At least one of Name or Id must be present. If Name is blank, Id must be
                // non-empty. If Id is blank, Name must be non-empty. If both are given, neither
                // check fails.
                if (string.IsNullOrWhiteSpace(processIdentity.Name))
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("process id", processIdentity.Id);
                }

                if (string.IsNullOrWhiteSpace(processIdentity.Id))
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("process name", processIdentity.Name);
                }

                ArgumentValidator.ValidateForNotNull("processNote", processNote);
                // The note text must be non-empty. Identity and note are fully validated before
                // any channel is opened.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Note Text", processNote.Notes);

                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = channelFactory.CreateChannel();

                    CorProcesses.ProcessIdentity processId = processIdentity.ConvertToCoreModel();
                    CorProcesses.ProcessNote note = processNote.ConvertToCoreModel();

                    processService.AddProcessNote(sessionId, processId, note);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates an existing process note.
        /// </summary>
        /// <param name="sessionId">The session Id</param>
        /// <param name="processIdentity">The ID and name for the process whose notes are being modified.</param>
        /// <param name="processNote">The process note being modified.</param>
        /// <exception cref="ArgumentValidationException"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentNotValidException"></exception>
        /// <exception cref="InvalidItemIdentifierException"></exception>
        /// <exception cref="DalsaTix.Common.NotAuthorizedException"></exception>
        public void UpdateProcessNote(string sessionId, ProcessIdentity processIdentity, ProcessNote processNote)
        {
            try
            {
                // Unlike AddProcessNote, this method does not require a non-empty Id or Name. Only
                // null objects and empty note text are rejected here.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("processNote", processNote);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Note Text", processNote.Notes);

                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = channelFactory.CreateChannel();

                    CorProcesses.ProcessIdentity processId = processIdentity.ConvertToCoreModel();
                    CorProcesses.ProcessNote note = processNote.ConvertToCoreModel();

                    processService.UpdateProcessNote(sessionId, processId, note);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the document processing rules of a process
        /// </summary>
        /// <param name="sessionId">The session Id</param>
        /// <param name="processIdentity">The process identity</param>
        /// <returns>The document processing rules of the process</returns>
        public DocumentProcessRuleCollection GetDocumentProcessRules(string sessionId, ProcessIdentity processIdentity)
        {
            DocumentProcessRuleCollection docProcessRules = new DocumentProcessRuleCollection();

            try
            {
                // Only a null identity is rejected before the core call.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = channelFactory.CreateChannel();

                    CorProcesses.ProcessIdentity processId = processIdentity.ConvertToCoreModel();
                    CorDocumentContainer.DocumentProcessRuleCollection docProcessCollection = processService.GetDocumentProcessRules(sessionId, processId);
                    docProcessRules.ConvertFromCoreModel(docProcessCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return docProcessRules;
        }

        /// <summary>
        /// Precompiles the sync processes.
        /// </summary>
        /// <param name="sessionId">Encrypted system string</param>
        /// <param name="syncProcesses">Processes to precompile</param>
        /// <returns>PrecompileResult List</returns>
        public PrecompileResults PrecompileSyncProcesses(string sessionId, ProcessIdentityCollection syncProcesses)
        {
            PrecompileResults processResult = new PrecompileResults();

            try
            {
                // Only a null collection is rejected here. An empty collection is still sent to
                // the core server.
                ArgumentValidator.ValidateForNotNull("syncProcesses", syncProcesses);
                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = channelFactory.CreateChannel();

                    // The core collection is created first and then filled by
                    // ConvertCollectionToCoreModel, which writes into the collection passed to it.
                    CorProcesses.ProcessIdentityCollection processIdentities = new CorProcesses.ProcessIdentityCollection();
                    syncProcesses.ConvertCollectionToCoreModel(processIdentities);

                    CorProcesses.PrecompileResults precompileResults = processService.PrecompileSyncProcesses(sessionId, processIdentities);
                    processResult.ConvertFromCoreModel(precompileResults);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return processResult;
        }

        /// <summary>
        /// Gets the list of Processes from the database, the filtering is done based on the provided filter for this service.
        /// </summary>
        /// <param name="sessionId">The session Id</param>
        /// <param name="processesSummaryFilter">Processes Summary Filter related criteria</param>
        /// <returns>List of process Identities</returns>
        public ProcessIdentityCollection GetProcessesSummary(string sessionId, ProcessesSummaryFilter processesSummaryFilter)
        {
            ProcessIdentityCollection processIdentityCollection = new ProcessIdentityCollection();
            CorProcesses.ProcessesSummaryFilter processSummaryFilter = null;

            try
            {
                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = channelFactory.CreateChannel();

                    // A null summary filter is forwarded as null to the core service, the same as
                    // in the GetProcesses methods.
                    if (processesSummaryFilter != null)
                    {
                        processSummaryFilter = processesSummaryFilter.ConvertToCoreModel();
                    }

                    CorProcesses.ProcessIdentityCollection summaryCollection = processService.GetProcessesSummary(sessionId, processSummaryFilter);
                    processIdentityCollection.ConvertFromCoreModel(summaryCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return processIdentityCollection;
        }

        /// <summary>
        /// Gets the variables associated with the server, but exclusively at the process level.
        /// </summary>
        /// <param name="sessionId">An encrypted string that contains authentication information such as UID, AcquisitionTime, Domain, etc.</param>
        /// <param name="processIdentity">The process identity. ID or name.</param>
        /// <returns>VariableAssociationCollection that represents the server variables and their sources for the process</returns>
        public VariableAssociationCollection GetAssociatedServerVariables(string sessionId, ProcessIdentity processIdentity)
        {
            VariableAssociationCollection variableAssociationCollection = new VariableAssociationCollection();

            try
            {
                // The variables are limited to those associated at the process level, as the core
                // call name states. Only a null identity is rejected here.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = channelFactory.CreateChannel();

                    CorProcesses.ProcessIdentity pi = processIdentity.ConvertToCoreModel();
                    CorVariables.VariableAssociationCollection serverVarRefColl = processService.GetAssociatedServerVariables(sessionId, pi);
                    variableAssociationCollection.ConvertFromCoreModel(serverVarRefColl);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return variableAssociationCollection;
        }

        /// <summary>
        /// Gets a list of Integrations that are associated with a given Process.
        /// </summary>
        /// <param name="sessionId">An encrypted string that contains authentication information such as UID, AcquisitionTime, Domain, etc.</param>
        /// <param name="processIdentity">Unique process ID along with name (name is optional). If pid isn't provided, it will use the name to find the process.</param>
        /// <returns>Gets a list of Integrations of type IntegrationSiteIdentity2Collection.</returns>
        public IntegrationSiteIdentity2Collection GetAssociatedIntegrations(string sessionId, ProcessIdentity processIdentity)
        {
            IntegrationSiteIdentity2Collection integrationSiteIdentityList = new IntegrationSiteIdentity2Collection();

            try
            {
                // Only a null identity is rejected. Per the documentation, the name is used to
                // find the process when no Id is given.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = channelFactory.CreateChannel();

                    CorProcesses.ProcessIdentity pi = processIdentity.ConvertToCoreModel();
                    CorIntegration.IntegrationSiteIdentityCollection coreIntegrationSiteIdentityList = processService.GetAssociatedIntegrations(sessionId, pi);
                    integrationSiteIdentityList.ConvertFromCoreModel(coreIntegrationSiteIdentityList);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return integrationSiteIdentityList;
        }

        /// <summary>
        /// Compares the specified version of process with the latest available version
        /// </summary>
        /// <param name="sessionId">An encrypted string that contains authentication information such as UID, AcquisitionTime, Domain, etc.</param>
        /// <param name="process">The process identity. ID and name.</param>
        /// <param name="versionToCompareWith">The version to compare with.</param>
        /// <returns>The collection of comparison result</returns>        
        public CompareProcessOutput CompareProcess(string sessionId, ProcessIdentity process, double versionToCompareWith)
        {
            // Assigned only inside the try. The return statement still compiles because the catch
            // block always throws.
            CompareProcessOutput outputCollection;

            try
            {
                // Only a null identity is checked. versionToCompareWith is passed to the core
                // service unvalidated.
                ArgumentValidator.ValidateForNotNull("process", process);
                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = channelFactory.CreateChannel();

                    CorProcesses.ProcessIdentity cpi = process.ConvertToCoreModel();
                    CorProcesses.CompareProcessOutput coreOutput = processService.CompareProcess(sessionId, cpi, versionToCompareWith);
                    // The output object is created only after the core call returns, so a failing
                    // core call never yields a partially built result.
                    outputCollection = new CompareProcessOutput();
                    outputCollection.ConvertFromCoreModel(coreOutput);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return outputCollection;
        }

        /// <summary>
        /// Generates the SDK json payload.
        /// </summary>
        /// <param name="sessionId">The session Id</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="processIdentity">Process Identification</param>
        /// <returns>Processes details in json format</returns>
        public JsonPayload GenerateSdkJsonPayload(string sessionId, string methodName, ProcessIdentity processIdentity)
        {
            JsonPayload jsonPayload = new JsonPayload();

            try
            {
                // Only the identity is validated. methodName is passed to the core service without
                // any check.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<IProcessService> channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService command = channelFactory.CreateChannel();
                    // The identity is converted inline as an argument instead of being stored in a
                    // local as in the other methods.
                    CorServer.JsonPayload jsonPayload1 = command.GenerateSdkJsonPayload(
                        sessionId, methodName, processIdentity.ConvertToCoreModel());
                    jsonPayload.ConvertFromCoreModel(jsonPayload1);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jsonPayload;
        }
    }
}
