namespace Agility.Sdk.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel.Activation;

    using Agility.Common.Validation;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.CaptureSolutions;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Milestones;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.States;
    using DalsaTix.Core.Model.Variables;

    using CoreModel = DalsaTix.Core.Model;
    using SdkModel = Sdk.Model;
    using SdkInterface = Sdk.Model.Interfaces.Services;

    /// <summary>
    /// Process service object that implements the interface IProcessService
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public partial class ProcessService : DefaultSdkServiceBehavior, SdkInterface.IProcessService
    {
        /// <summary>
        /// Copy a process definition based on an existing process definition
        /// </summary>
        /// <param name="sessionId">Guid identifying the user's current login session
        /// <param name="processIdentity">The Id or Name of the process we wish to copy.
        /// To distinguish between Id or Name of the to be copied process
        /// use the the Processs' ProcessIdentityType bool property
        /// Must reference an existing process.
        /// DataAnnotations are not enforcing the constraint that either a Id or
        /// a Name has to be specified. Either one is possible and required.
        /// </param>
        /// <returns>Process Identity of the newly created process</returns>
        public SdkModel.Processes.ProcessIdentity CopyProcess(string sessionId, SdkModel.Processes.ProcessIdentity processIdentity)
        {
            // This is created up front, so a successful call always returns a non-null identity,
            // filled in from the core result.
            SdkModel.Processes.ProcessIdentity resultProcessIdentity = new SdkModel.Processes.ProcessIdentity();
            ProcessIdentity coreProcessIdentity = null;
            
            try
            {
                // Only null is rejected here. Whether the Id or the Name is filled in is left to
                // the core service, because neither is checked for emptiness.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                // Each call opens its own core channel factory. The using block disposes it on
                // every exit path, including when the core call throws.
                using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory =
                           CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var processService = processServiceChannelFactory.CreateChannel();

                    // The conversion happens inside the try block, so any failure while converting
                    // is also turned into a fault.
                    coreProcessIdentity = processIdentity.ConvertToCoreModel();

                    ProcessIdentity coreNewProcessIdentity =
                        processService.CopyProcess(sessionId, coreProcessIdentity);

                    resultProcessIdentity.ConvertFromCoreModel(coreNewProcessIdentity);
                }
            }
            catch (Exception ex)
            {
                // Every failure, including a validation failure, is rethrown as a fault so the
                // client receives one consistent fault shape. Nothing is returned on error.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resultProcessIdentity;
        }

        /// <summary>
        /// Save a process
        /// </summary>
        /// <param name="sessionId">Guid identifying the user's current login session
        /// <param name="process">Process object to be saved</param>
        /// <param name="saveProcessOptions">Objects of this type specifies options that are applied
        /// against the process being saved.
        /// </param>
        /// Returns process identity of the newly saved process.
        /// <exception cref="InvalidArgumentException">Thrown if either argumenet is not set</exception>
        /// <exception cref="AuthorizationException">Thrown if user does not have permissions to save
        /// the process</exception>
        /// <exception cref="SaveException">Thrown if there was a problem saving the process</exception>
        /// <remarks>DataAnnotations are not enforcing the constraint that either a Id or
        /// a Name has to be specified. Either one is possible and required.
        /// </remarks>
        public SdkModel.Processes.ProcessIdentity SaveProcess(string sessionId, SdkModel.Processes.Process process, SdkModel.Processes.SaveProcessOptions saveProcessOptions)
        {
            SdkModel.Processes.ProcessIdentity resultProcessIdentity = new SdkModel.Processes.ProcessIdentity();
            CoreModel.Processes.Process coreProcess = null;
            CoreModel.Processes.SaveProcessOptions coreSaveProcessOptions = null;

            try
            {
                // validate if arguments passed are specified.
                // throw argument validation exception if any of them are not set.
                ArgumentValidator.ValidateForNotNull("process", process);
                // Both arguments must be non-null. The process identity itself is not checked
                // here, so an empty Id or Name reaches the core service.
                ArgumentValidator.ValidateForNotNull("saveProcessOptions", saveProcessOptions);

                using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory =
                           CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = processServiceChannelFactory.CreateChannel();

                    // convert to the type used by the Core service
                    coreProcess = process.ConvertToCoreModel();

                    // convert to the type used by the Core service
                    coreSaveProcessOptions = saveProcessOptions.ConvertToCoreModel();

                    // The last argument is always false from this entry point. The SDK caller
                    // cannot choose its value.
                    CoreModel.Processes.ProcessIdentity coreModelProcessIdentity = processService.SaveProcess(sessionId, coreProcess, coreSaveProcessOptions, false);

                    resultProcessIdentity.ConvertFromCoreModel(coreModelProcessIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resultProcessIdentity;
        }

        /// <summary>
        /// Save a process - along with exported resource references
        /// </summary>
        /// <param name="sessionId">Guid identifying the user's current login session
        /// <param name="process">Process object to be saved</param>
        /// <param name="saveProcessOptions">Objects of this type specifies options that are applied
        /// against the process being saved.
        /// </param>
        /// Returns process identity of the newly saved process.
        /// <exception cref="InvalidArgumentException">Thrown if either argumenet is not set</exception>
        /// <exception cref="AuthorizationException">Thrown if user does not have permissions to save
        /// the process</exception>
        /// <exception cref="SaveException">Thrown if there was a problem saving the process</exception>
        /// <remarks>DataAnnotations are not enforcing the constraint that either a Id or
        /// a Name has to be specified. Either one is possible and required.
        /// </remarks>
        public SdkModel.Processes.SavedProcess SaveProcess2(string sessionId, SdkModel.Processes.Process process, SdkModel.Processes.SaveProcessOptions saveProcessOptions)
        {
            SdkModel.Processes.SavedProcess resultSavedProcess = new();
            CoreModel.Processes.Process coreProcess = null;
            CoreModel.Processes.SaveProcessOptions coreSaveProcessOptions = null;

            try
            {
                // validate if arguments passed are specified.
                // throw argument validation exception if any of them are not set.
                ArgumentValidator.ValidateForNotNull("process", process);
                ArgumentValidator.ValidateForNotNull("saveProcessOptions", saveProcessOptions);

                using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = processServiceChannelFactory.CreateChannel();

                    // convert to the type used by the Core service
                    coreProcess = process.ConvertToCoreModel();

                    // convert to the type used by the Core service
                    coreSaveProcessOptions = saveProcessOptions.ConvertToCoreModel();

                    // Set the value for IntegrationServerMode property
                    coreSaveProcessOptions.IsIntegrationServerMode = ApplicationSettings.IntegrationServerMode;

                    // When the server is running in integration server mode, 
                    // validate the process activities
                    if (coreSaveProcessOptions.IsIntegrationServerMode == true)
                    {
                        // This check only runs when the server is configured for integration
                        // server mode. In other modes the process goes to the core service without
                        // it.
                        coreProcess.ValidateActivitiesInIntegrationServer(coreSaveProcessOptions);
                    }

                    // As in SaveProcess, the last argument is always false. This method differs in
                    // returning a SavedProcess rather than only an identity.
                    CoreModel.Processes.SavedProcess coreModelSavedProcess = processService.SaveProcess2(sessionId, coreProcess, coreSaveProcessOptions, false);

                    resultSavedProcess.ConvertFromCoreModel(coreModelSavedProcess);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resultSavedProcess;
        }

        /// <summary>
        /// Add a new node to existing process model
        /// </summary>
        /// <param name="sessionId">Guid identifying the user's current login session
        /// <param name="processIdentity">Process identity object that identifies the name of the capture process
        /// that is the parent of the Node to add. Expecting non-empty, non-null string for the Name
        /// property of the ProcessIdentity object.
        /// </param>
        /// <param name="newNodeInfo">Object that specifies the new node definition to be added
        ///  </param>
        /// <exception cref="InvalidArgumentException">Thrown if any argumenet is not set</exception>
        /// <exception cref="AuthorizationException">Thrown if user has no permission to add node to selected process</exception>
        /// <exception cref="InvalidArgumentException">Thrown if the argument passed is not valid</exception>
        /// <exception cref="AddFailureException">Thrown if unable to add node</exception>
        public void AddNode(string sessionId, SdkModel.Processes.ProcessIdentity processIdentity, SdkModel.Nodes.ProcessNode newNodeInfo)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("newNodeInfo", newNodeInfo);
                // The Name must be non-empty. The Id alone does not satisfy this check, unlike in
                // the methods that validate the Id.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity.Name", processIdentity.Name);

                // This factory is created and disposed, but it is never used to open a channel.
                // AddNodes opens its own factory.
                using (CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    // The single node is wrapped in a one-item collection so the add goes through
                    // the same path as a batch.
                    var newNodesCategory = new SdkModel.Nodes.ProcessNodeCollection { newNodeInfo };
                    // AddNodes repeats the validation and wraps its own failures as faults. Those
                    // faults then pass through the catch block below a second time.
                    AddNodes(sessionId, processIdentity, newNodesCategory);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Add new nodes to existing process model
        /// </summary>
        /// <param name="sessionId">Guid identifying the user's current login session
        /// <param name="processIdentity">Process identity object that identifies the name of the capture process
        /// that is the parent of the Node to add. Expecting non-empty, non-null string for the Name
        /// property of the ProcessIdentity object.
        /// </param>
        /// <param name="newNodesInfo">Obejct that specify the new node definitions 
        /// to be added
        ///  </param>
        /// <exception cref="InvalidArgumentException">Thrown if any argumenet is not set</exception>
        /// <exception cref="AuthorizationException">Thrown if user has no permission to add node to selected process</exception>
        /// <exception cref="InvalidArgumentException">Thrown if the argument passed is not valid</exception>
        /// <exception cref="AddFailureException">Thrown if unable to add node</exception>
        public void AddNodes(string sessionId, SdkModel.Processes.ProcessIdentity processIdentity, SdkModel.Nodes.ProcessNodeCollection newNodesInfo)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("newNodeInfo", newNodesInfo);
                // Only the Name is required. An empty collection passes validation and is sent to
                // the core service as it is.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity.Name", processIdentity.Name);

                using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory =
                           CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = processServiceChannelFactory.CreateChannel();

                    // convert to the type used by the Core service
                    var coreNewNodeInfo = new ActivityNodeCollection();
                    newNodesInfo.ConvertCollectionToCoreModel(coreNewNodeInfo);

                    var coreProcessIdentity = processIdentity.ConvertToCoreModel();

                    processService.AddNodes(sessionId, coreProcessIdentity, coreNewNodeInfo);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Delete a specified node in a specified capture process
        /// </summary>
        /// <param name="sessionId">Guid identifying the user's current login session
        /// <param name="processIdentity">Process identity object that identifies the name of the capture process
        /// which is the parent of the specified Node. Expecting non-empty, non-null string for the Name
        /// property of the ProcessIdentity object.
        /// </param>
        /// <param name="nodeIdentity">Node Identity of the node to be deleted.The sub process has to be closed - can't delete nodes
        /// whose sub process is open.
        ///  </param>
        /// <exception cref="InvalidArgumentException">Thrown if either argumenet is not set</exception>
        /// <exception cref="AuthorizationException">Thrown if user has no permission to delete node to selected process</exception>
        /// <exception cref="InvalidArgumentException">Thrown if the argument passed is not valid</exception>
        /// <exception cref="DeleteFailureException">Thrown if unable to delete node</exception>
        /// <exception cref="NotFoundException">Thrown if the Node couldn't be found</exception>
        public void DeleteNode(string sessionId, SdkModel.Processes.ProcessIdentity processIdentity, SdkModel.Nodes.NodeIdentity2 nodeIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity.Name", processIdentity.Name);
                // Only the node's Name is checked for emptiness, on top of the checks DeleteNodes
                // already makes.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("nodeIdentity.Name", nodeIdentity.Name);

                // A single delete is sent as a one-item batch through DeleteNodes, so single and
                // batch deletes follow the same core path.
                var nodeIdentityCollection = new SdkModel.Nodes.NodeIdentity2Collection { nodeIdentity };
                DeleteNodes(sessionId, processIdentity, nodeIdentityCollection);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns a list of display properties for the process/subprocess variables
        /// </summary>
        /// <param name="sessionId">Guid identifying the user's current login session
        /// <param name="processIdentity">Process identity object that identifies the name of the capture process
        /// which is the parent of the specified Node.
        /// </param>
        /// <param name="inputOutputVariables">Process Input/Output variables to evaluate</param>
        /// <param name="caseProcessIdentity">The parent case processidentity (if called for a case map)</param>
        public SdkModel.Variables.VariableDisplayPropertiesCollection GetProcessVariableDisplayProperties(string sessionId, SdkModel.Processes.ProcessIdentity processIdentity, SdkModel.Variables.InputOutputVariables inputOutputVariables, SdkModel.Processes.ProcessIdentity caseProcessIdentity)
        {
            SdkModel.Variables.VariableDisplayPropertiesCollection resultVariableDisplayPropertiesCollection = new();

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                // This method requires the Id, not the Name, so a process identified only by its
                // Name is rejected.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processID", processIdentity.Id);
                ArgumentValidator.ValidateForNotNull("inputOutputVariables", inputOutputVariables);

                using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory =
                           CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var processService = processServiceChannelFactory.CreateChannel();

                    // convert to the type used by the Core service
                    var coreProcessIdentity = new ProcessIdentity();
                    // This assignment replaces the identity constructed just above, so the value
                    // that reaches the core is always the converted one.
                    coreProcessIdentity = processIdentity.ConvertToCoreModel();

                    // When no case process is given, an empty core identity is sent instead of
                    // null, so the core service always receives an object.
                    var coreCaseProcessIdentity = new ProcessIdentity();
                    if(caseProcessIdentity != null)
                    {
                        coreCaseProcessIdentity = caseProcessIdentity.ConvertToCoreModel();
                    }

                    var coreVariableDisplayPropertiesCollection = new InputOutputVariables();

                    // Input values are cleared before conversion so that core data validation does
                    // not run on them. Only the display properties matter for this call.
                    foreach (var inputVariable in inputOutputVariables.InputVariables)
                    {
                        // to prevent Core data validation when being converted from SDK to Core
                        inputVariable.Value = null;
                    }

                    // Output values are cleared for the same reason as the inputs.
                    foreach (var outputVariable in inputOutputVariables.OutputVariables)
                    {
                        // to prevent Core data validation when being converted from SDK to Core
                        outputVariable.Value = null;
                    }

                    // The conversion must come after the values are nulled, otherwise the core
                    // validation would see the original values.
                    coreVariableDisplayPropertiesCollection = inputOutputVariables.ConvertToCoreModel();

                    VariableDisplayPropertiesCollection coreResultVariableDisplayPropertiesCollection =
                        processService.GetProcessVariableDisplayProperties(sessionId, coreProcessIdentity, coreVariableDisplayPropertiesCollection, coreCaseProcessIdentity);

                    resultVariableDisplayPropertiesCollection.ConvertFromCoreModel(coreResultVariableDisplayPropertiesCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resultVariableDisplayPropertiesCollection;
        }

        /// <summary>
        /// Delete specified nodes from a process model
        /// </summary>
        /// <param name="sessionId">Guid identifying the user's current login session
        /// <param name="processIdentity">Process identity object that identifies the name of the capture process
        /// which is the parent of the specified Node. Expecting non-empty, non-null string for the Name
        /// property of the ProcessIdentity object.
        /// </param>
        /// <param name="nodeNames">object that specifies list of nodes to be deleted.A specified sub process has to 
        /// be closed - can't delete nodes whose sub process is open.
        ///  </param>
        /// <exception cref="InvalidArgumentException">Thrown if any argumenet is not set</exception>
        /// <exception cref="AuthorizationException">Thrown if user has no permission to delete node to selected process</exception>
        /// <exception cref="InvalidArgumentException">Thrown if the argument passed is not valid</exception>
        /// <exception cref="DeleteFailureException">Thrown if unable to delete node</exception>
        /// <exception cref="NotFoundException">Thrown if the Node couldn't be found</exception>
        public void DeleteNodes(string sessionId, SdkModel.Processes.ProcessIdentity processIdentity, SdkModel.Nodes.NodeIdentity2Collection nodeNames)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                // The parameter name reported here is "processIdentity", not
                // "processIdentity.Name", so validation messages differ from the other methods.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processIdentity", processIdentity.Name);
                // A null collection is rejected, but an empty one is forwarded. The items are not
                // checked individually here.
                ArgumentValidator.ValidateForNotNull("nodeIdentityCollection", nodeNames);

                using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory =
                           CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var processService = processServiceChannelFactory.CreateChannel();

                    // convert to the type used by the Core service
                    var coreProcessIdentity = new CoreModel.Processes.ProcessIdentity();
                    coreProcessIdentity = processIdentity.ConvertToCoreModel();

                    var coreNodeNames = new NodeIdentityCollection();
                    nodeNames.ConvertCollectionToCoreModel(coreNodeNames);

                    processService.DeleteNodes(sessionId, coreProcessIdentity, coreNodeNames);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Create a new process
        /// </summary>
        /// <param name="sessionId">Guid identifying the user's current login session
        /// <param name="newMapInfo">Object that specifies the information about the new capture process</param>
        /// <exception cref="InvalidArgumentException">Thrown if either argumenet is not set</exception>
        /// <exception cref="AuthorizationException">Thrown if user does not have permissions to create new process</exception>
        /// <exception cref="SaveException">Thrown if unable to save the new process </exception>
        /// <exception cref="SaveFailureException">Thrown if a process with the same Name already exists</exception> 
        public void CreateProcess(string sessionId, SdkModel.Processes.CreateProcessInfo newMapInfo)
        {
            try
            {
                // Only null is checked. The content of the new process, such as its name, is
                // validated by the core service.
                ArgumentValidator.ValidateForNotNull("newMapInfo", newMapInfo);

                // convert to the type used by the Core service
                var coreNewMapInfo = new NewMapInfo();
                // The converted value replaces the empty NewMapInfo created on the line above.
                coreNewMapInfo = newMapInfo.ConvertToCoreModel();

                using CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory();
                var processService = processServiceChannelFactory.CreateChannel();

                processService.CreateProcess(sessionId, coreNewMapInfo);
            }

            // wrap any other possible exceptions
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Create a new process as a copy of an existing process definition
        /// </summary>
        /// <param name="sessionId">Guid identifying the user's current login session
        /// </param>
        /// <param name="baseProcessIdentity">identity of the vaptureprocess we copy from.</param>
        /// <param name="processName">the name of the new process to create</param>
        /// <exception cref="InvalidArgumentException">Thrown if either argumenet is not set</exception>
        /// <exception cref="AuthorizationException">Thrown if user does not have permissions to create new process</exception>
        /// <exception cref="SaveException">Thrown if unable to save the new process </exception>
        /// <exception cref="SaveFailureException">Thrown if a process with the same Name already exists</exception>
        public void CreateProcessBasedOnExisting(string sessionId, SdkModel.Processes.ProcessIdentity baseProcessIdentity, string processName)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("baseProcessIdentity", baseProcessIdentity);
                // The base process must be identified by Name, and the new name must be non-empty.
                // Whether the name is unique is decided by the core service.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("baseProcessIdentity.Name", baseProcessIdentity.Name);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processName);

                using CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory();
                var processService = processServiceChannelFactory.CreateChannel();

                // The identity is converted inline, so a conversion failure is also turned into a
                // fault.
                processService.CreateProcessBasedOnExisting(sessionId, baseProcessIdentity.ConvertToCoreModel(), processName);
            }

            // wrap any other possible exceptions
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns a list of input and output variables that are available for the specified process activity
        /// </summary>
        /// <param name="sessionId">Guid identifying the user's current login session.
        /// </param>
        /// <param name="processActivityIdentity">Process ActivityIdentity object that identifies the name of the capture process
        /// and the activity node under it that the ActivityIdentity refers to
        /// </param>
        public SdkModel.Variables.InputOutputVariables GetActivityInputsOutputs(string sessionId, SdkModel.Activities.ProcessActivityIdentity processActivityIdentity)
        {
            SdkModel.Variables.InputOutputVariables resultInOutCollection = new();
            ProcessActivityIdentity coreProcessActivityIdentity = null;

            try
            {
                // Only null is checked. The process and activity parts of the identity are left to
                // the core service.
                ArgumentValidator.ValidateForNotNull("processActivityIdentity", processActivityIdentity);

                using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory =
                           CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var processService = processServiceChannelFactory.CreateChannel();

                    // convert to the type used by the Core service
                    coreProcessActivityIdentity = processActivityIdentity.ConvertToCoreModel();

                    InputOutputVariables coreInOutVariableCollection = processService.GetInputAndOutputVariablesForActivity(sessionId, coreProcessActivityIdentity);

                    resultInOutCollection.ConvertFromCoreModel(coreInOutVariableCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resultInOutCollection;
        }

        /// <summary>
        /// Returns milestones and sub-milestones defined for the specified process
        /// </summary>
        /// <param name="sessionId">Guid identifying the user's current login session.
        /// </param>
        /// <param name="processIdentity">The capture process identifying object, the milestones used by the specified sub-process needs to be returned</param>
        /// <returns>collection of milestones and sub-milestones defined for the specified process</returns>
        public SdkModel.Milestones.MilestoneSummaryCollection GetProcessMilestones(string sessionId, SdkModel.Processes.ProcessIdentity processIdentity)
        {
            SdkModel.Milestones.MilestoneSummaryCollection resultMilestones = new();
            ProcessIdentity coreProcessIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                // Milestones are looked up by Id, so an identity given only by Name is rejected.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

                using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory =
                           CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var processService = processServiceChannelFactory.CreateChannel();

                    // convert to the type used by the Core service
                    coreProcessIdentity = processIdentity.ConvertToCoreModel();

                    MilestoneSummaryCollection coreMilestones = processService.GetProcessMilestones(sessionId, coreProcessIdentity);

                    // Convert set of milestones returned back to the SDK type
                    resultMilestones.ConvertFromCoreModel(coreMilestones);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resultMilestones;
        }

        /// <summary>
        /// Get the information associated with a specified process
        /// </summary>
        /// <param name="sessionId">Guid identifying the user's current login session
        /// </param>
        /// <param name="processIdentity">Process identity object that identifies the name of the capture process, use the the ProcessIdentityType
        /// flag that is contained in the ProcesIdentity object instance to indicate whether the Name of the Id of the process is specified.
        /// </param> 
        /// <returns>object that identifies the resulting process</returns>
        /// <exception cref="InvalidArgumentException">Thrown if either argumenet is not set</exception>
        /// <exception cref="AuthorizationException">Thrown if user has no permission to open process</exception> 
        /// <exception cref="InvalidArgumentException">Thrown if the argument passed is not valid</exception>
        /// <exception cref="OpenMapFailureException">Thrown if unable to open the specified process</exception> 
        public SdkModel.Processes.Process GetProcess(string sessionId, SdkModel.Processes.ProcessIdentity processIdentity)
        {
            var resultProcess = new SdkModel.Processes.Process();

            CoreModel.Processes.ProcessIdentity coreProcessIdentity = null;

            try
            {
                // Either the Id or the Name may identify the process. The core service resolves
                // which one is used.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory =
                           CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var processService = processServiceChannelFactory.CreateChannel();

                    // convert to the type used by the Core service
                    coreProcessIdentity = processIdentity.ConvertToCoreModel();

                    // The false argument is fixed here, so callers cannot change how the core
                    // loads the process.
                    CoreModel.Processes.Process coreResultProcess = processService.GetProcess(sessionId, coreProcessIdentity, false);

                    resultProcess.ConvertFromCoreModel(coreResultProcess);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resultProcess;
        }

        /// <summary>
        /// Returns all the states defined for a given process, The core model function it invokes
        /// uses the faster (lazy loading) 
        /// </summary>
        /// <param name="sessionId">Guid identifying the user's current login session
        /// </param>
        /// <param name="processIdentity">process identity object that includes process identity metadata and additional 
        /// filter information that allows you to make the call faster than regular GetProcess call.
        /// </param>
        /// <returns>Returns list of StateIdentity object or empty list</returns>
        public SdkModel.States.StateIdentityCollection GetProcessStatesSummary(string sessionId, SdkModel.Processes.ProcessIdentity processIdentity)
        {
            var resultStateIdentities = new SdkModel.States.StateIdentityCollection();

            ProcessIdentity coreProcessIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory =
                           CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var processService = processServiceChannelFactory.CreateChannel();

                    // convert to the type used by the Core service
                    coreProcessIdentity = processIdentity.ConvertToCoreModel();

                    // Returns an empty collection when the process has no states, according to the
                    // method documentation.
                    StateIdentityCollection coreResultStates = processService.GetProcessStatesSummary(sessionId, coreProcessIdentity);

                    // Transfer results from Core type to SDK type
                    resultStateIdentities.ConvertFromCoreModel(coreResultStates);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resultStateIdentities;
        }

        /// <summary>
        /// Retrieve the binary xml data which is responsible for rendering the diagram. 
        /// Using the options to control how omit animutation information.
        /// </summary>
        /// <param name="sessionId">Guid identifying the user's current login session
        /// <param name="processIdentity">Capture Process Identity
        /// <param name="dataFormat">Data format</param>
        /// <param name="testDebugMode">To which level of test/debug level fields are included in result</param>
        /// <returns>xml or json string</returns>
        public string GetEmbeddedProcessViewerData(string sessionId, SdkModel.Processes.ProcessIdentity processIdentity, short dataFormat, short testDebugMode)
        {
            // Starts as an empty string, but any failure throws, so a successful call returns
            // whatever the core service produced.
            var embeddedProcessViewerData = string.Empty;

            ProcessIdentity coreProcessIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory =
                           CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var processService = processServiceChannelFactory.CreateChannel();

                    // convert to the type used by the Core service
                    coreProcessIdentity = processIdentity.ConvertToCoreModel();

                    // The short is cast straight to the enum with no range check. An undefined
                    // number passes through as an unnamed enum value.
                    var coreDataFormat = (DataFormat)dataFormat;

                    // Unchecked cast, as with the data format above. The core service decides how
                    // to handle values outside the enum.
                    var coreTestDebugMode = (TestDebugMode)testDebugMode;

                    embeddedProcessViewerData = processService.GetEmbeddedXMLMapControlData(sessionId, coreProcessIdentity, coreDataFormat, coreTestDebugMode);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return embeddedProcessViewerData;
        }

        /// <summary>
        /// Retrieves customizable information related to the process.
        /// </summary>
        /// <param name="sessionId">Guid identifying the user's current login session.</param>
        /// <param name="processIdentity">The Id or Name of the process for which information is requested.
        /// To distinguish between Id or Name of the map to copy
        /// use the the map Processs' ProcessIdentityType bool property
        /// Must reference an existing process.
        /// </param>
        /// <param name="processInfoFilter">Enumeration flags that indicate which pieces of information that are to be returned
        /// by the call
        /// </param>
        /// <returns>Information about the process, based on the value processInfoFilter provided.</returns>
        /// <exception cref="InvalidArgumentException">Thrown if one of the arguments is not set</exception>
        /// <exception cref="NotFoundException">Thrown if there was no process existing for the specified process identifier</exception>
        /// <remarks>
        /// If a particular property is not demanded through the flag, it will not be populated in the returned
        /// ProcessInfo object. For example, if ProcessInfoFilter.LocalProcessContent is not specified, the
        /// LocalProcessContent property in the returning ProcessInfo object will be assigned null.
        /// 
        /// DataAnnotations are not enforcing the constraint that either a Id or
        /// a Name has to be specified. Either one is possible and required.
        /// </remarks>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public SdkModel.Processes.ProcessInfo GetProcessInfo(string sessionId, SdkModel.Processes.ProcessIdentity processIdentity, short processInfoFilter)
        {
            var resultProcessInfo = new SdkModel.Processes.ProcessInfo();

            ProcessIdentity coreProcessIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (var processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var processService = processServiceChannelFactory.CreateChannel();

                    // convert to the type used by the Core service
                    coreProcessIdentity = processIdentity.ConvertToCoreModel();
                    // The filter is a set of flags, so combined bits are passed through as they
                    // are. Information that is not requested comes back null in the result.
                    var coreProcessInfoFilter = (ProcessInfoFilters)processInfoFilter;

                    var coreProcessInfo = processService.GetProcessInfo(sessionId, coreProcessIdentity, coreProcessInfoFilter);

                    resultProcessInfo.ConvertFromCoreModel(coreProcessInfo);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resultProcessInfo;
        }

        /// <summary>
        /// Import an exported process
        /// </summary>
        /// <param name="sessionId">Guid identifying the user's current login session.</param>
        /// <param name="processToImport">Exported process we want to import</param>
        /// <param name="importOptions">Various import option bools</param>
        /// <returns>Result of the import as a ProcessImportError object.</returns>
        /// <exception cref="InvalidArgumentException">Thrown if either argumenet is not set</exception>
        /// <exception cref="AuthorizationException">Thrown if user does not have permissions to import process</exception>
        /// <exception cref="ImportException">Thrown if an unexpected error occured while importing the process</exception>
        /// <exception cref="ImportFailureException">Thrown if unable to import the process</exception>
        public SdkModel.Processes.ProcessImportError ImportProcess(string sessionId, SdkModel.Processes.ExportedProcess processToImport, SdkModel.Processes.ProcessImportOptions importOptions)
        {
            ExportedProcess coreProcessToImport = null;

            CoreModel.Processes.ProcessImportOptions coreImportOptions = null;

            // This is an error object, but it is also the normal return value. It carries the
            // import outcome, whether or not errors were found.
            SdkModel.Processes.ProcessImportError processImportError = new SdkModel.Processes.ProcessImportError();

            try
            {
                ArgumentValidator.ValidateForNotNull("processToImport", processToImport);
                ArgumentValidator.ValidateForNotNull("importOptions", importOptions);

                using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory =
                           CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = processServiceChannelFactory.CreateChannel();

                    // convert to the type used by the Core service
                    coreProcessToImport = processToImport.ConvertToCoreModel();

                    // convert to the type used by the Core service
                    coreImportOptions = importOptions.ConvertToCoreModel();

                    // The core call is the same as in ImportProcess2. The two methods differ only
                    // in the SDK result type built from the response.
                    ProcessImportError coreImportError = processService.ImportProcess(sessionId, coreProcessToImport, coreImportOptions);

                    processImportError.ConvertFromCoreModel(coreImportError);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return processImportError;
        }

        /// <summary>
        /// Import an exported process
        /// </summary>
        /// <param name="sessionId">Guid identifying the user's current login session.</param>
        /// <param name="processToImport">Exported process we want to import</param>
        /// <param name="importOptions">Various import option bools</param>
        /// <returns>Result of the import as a ProcessImportError object.</returns>
        /// <exception cref="InvalidArgumentException">Thrown if either argumenet is not set</exception>
        /// <exception cref="AuthorizationException">Thrown if user does not have permissions to import process</exception>
        /// <exception cref="ImportException">Thrown if an unexpected error occured while importing the process</exception>
        /// <exception cref="ImportFailureException">Thrown if unable to import the process</exception>
        public SdkModel.Processes.ProcessImportError2 ImportProcess2(string sessionId, SdkModel.Processes.ExportedProcess processToImport, SdkModel.Processes.ProcessImportOptions importOptions)
        {
            ExportedProcess coreProcessToImport = null;
            CoreModel.Processes.ProcessImportOptions coreImportOptions = null;
            // The ProcessImportError2 shape is filled from the same core ProcessImportError that
            // ImportProcess uses.
            var processImportError = new SdkModel.Processes.ProcessImportError2();

            try
            {
                ArgumentValidator.ValidateForNotNull("processToImport", processToImport);
                ArgumentValidator.ValidateForNotNull("importOptions", importOptions);

                using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory =
                           CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = processServiceChannelFactory.CreateChannel();

                    // convert to the type used by the Core service
                    coreProcessToImport = processToImport.ConvertToCoreModel();

                    // convert to the type used by the Core service
                    coreImportOptions = importOptions.ConvertToCoreModel();

                    // Same core import call as in ImportProcess. Only the conversion of the result
                    // back to the SDK type differs.
                    ProcessImportError coreImportError = processService.ImportProcess(sessionId, coreProcessToImport, coreImportOptions);

                    processImportError.ConvertFromCoreModel(coreImportError);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return processImportError;
        }

        /// <summary>
        /// Delete an existing process that is closed
        /// </summary>  
        /// <param name="sessionId">Guid identifying the user's current login session
        /// </param>
        /// <param name="processIdentity">Process identity object that identifies the name of the Process, use the the ProcessIdentityType
        /// flag that is contained in the ProcesIdentity object instance to indicate whether the Name of the Id of the process is specified.
        /// </param> 
        /// <exception cref="InvalidArgumentException">Thrown if any argumenet is not set</exception>
        /// <exception cref="AuthorizationException">Thrown if user has no permission to delete processes</exception>
        /// <exception cref="DeleteFailureException">Thrown if the process being deleted is open</exception>
        /// <exception cref="NotFoundException">Thrown if the process couldn't be found</exception>
        public void DeleteProcess(string sessionId, SdkModel.Processes.ProcessIdentity processIdentity)
        {
            ProcessIdentity coreProcessIdentity = null;

            try
            {
                // validate argument
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                // Deletion needs the Id. A Name-only identity fails here, before any channel is
                // opened.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

                using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory =
                           CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = processServiceChannelFactory.CreateChannel();

                    // convert to the type used by the Core service
                    coreProcessIdentity = processIdentity.ConvertToCoreModel();

                    // Default options together with the false argument keep the associated
                    // workflow, so this method never deletes workflows.
                    var defaultDeleteArtefactOptions = new DeleteArtefactOptions();

                    // delete without deleting workflow - to preserve backward compatibility
                    processService.DeleteMap(sessionId, coreProcessIdentity, false, defaultDeleteArtefactOptions);
                }
            }

            // wrap any other possible exceptions
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Delete an existing process that is closed, with option to delete the associated workflow(s) as well
        /// </summary> 
        /// <param name="sessionId">Guid identifying the user's current login session
        /// </param>
        /// <param name="processIdentity">Process identity object that identifies the name of the Process in question, use the the MapIdentityType
        /// flag that is contained in the newMapInfo object instance to indicate whether the Name of the Id of the map is specified.
        /// </param> 
        /// <param name="options">Options to specify deletion of asscoaited workflow(s)</param>
        /// <exception cref="InvalidArgumentException">Thrown if any argumenet is not set</exception>
        /// <exception cref="AuthorizationException">Thrown if user has no permission to delete </exception>
        /// <exception cref="DeleteFailureException">Thrown if the process being deleted is open</exception>
        /// <exception cref="NotFoundException">Thrown if the process couldn't be found</exception>
        public void DeleteProcess2(string sessionId, SdkModel.Processes.ProcessIdentity processIdentity, SdkModel.CaptureSolutions.DeleteProcessOptions options)
        {
            ProcessIdentity coreProcessIdentity = null;
            DeleteArtefactOptions coreOptions = null;

            try
            {
                // validate argument
                ArgumentValidator.ValidateForNotNull("options", options);
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                // As in DeleteProcess, the Id is required and the Name alone is not accepted.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

                using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory =
                           CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = processServiceChannelFactory.CreateChannel();

                    // convert to the type used by the Core service
                    coreProcessIdentity = processIdentity.ConvertToCoreModel();

                    // convert to the type used by the Core service
                    coreOptions = options.ConvertToCoreModel();

                    // delete with or without deleting workflow, decided by options
                    processService.DeleteMap(sessionId, coreProcessIdentity, false, coreOptions);
                }
            }

            // wrap any other possible exceptions
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    }
}
