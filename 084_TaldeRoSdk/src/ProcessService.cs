using System;
using System.Linq;
using System.Security;
using System.Security.Permissions;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.CaseProcesses;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.DocumentContainer;
using Agility.Sdk.Model.Events;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Milestones;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Roles;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Skins;
using Agility.Sdk.Model.States;
using Agility.Sdk.Model.Targets;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.WorkQueueDefinitions;
using DalsaTix.Common.Utilities;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// This is a thin client wrapper. Every public method repeats the same steps: assert full
    /// permission, open a process-service channel factory, forward the arguments unchanged, dispose
    /// the factory, then revert the assert. No argument is validated here, so null or empty values
    /// go to the server as given, and any fault the server raises reaches the caller unchanged.
    /// </summary>
    public class ProcessService
    {
        /// <summary>
        /// This field is set only by the binding constructor and is never reassigned, so every call
        /// on one instance uses the same binding. It stays null for instances built with the
        /// parameterless constructor.
        /// </summary>
        private System.ServiceModel.Channels.Binding binding;

        #region Constructors

        /// <summary>
        /// Constructor for ProcessService class.
        /// </summary>
        public ProcessService()
        {
            // The security protocol is set before any channel can be created, so that the first
            // call on this instance already uses it.
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// Constructor for ProcessService class that accepts a binding that should be used to communicate with the communication service.
        /// This is useful when there are a custom list of binding elements that should be used.
        /// </summary>
        /// <param name="binding"></param>
        public ProcessService(System.ServiceModel.Channels.Binding binding)
        {
            // This runs for both constructors, so the protocol setup does not depend on which
            // constructor a caller picks.
            WcfUtilities.SetSecurityProtocol();
            // The binding is stored by reference and is not copied or checked. A null binding
            // gives the same factory input as the parameterless constructor.
            this.binding = binding;
        }

        #endregion

        #region SaveProcess

        /// <summary>
        /// This function saves (creates/updates) a process along with the provided options.
        /// </summary>
        /// <param name="sessionId">session Id which can be fetched by client using LogIn method on AccessControlService</param>
        /// <param name="process">process object to save.
        /// If external_id is not provided then external _id will be assigned from process name and processIdentity will require processId parameter</param>
        /// <param name="saveProcessOptions">save options</param>
        /// <returns>processIdentity for saved process</returns>
        [SecuritySafeCritical]
        public ProcessIdentity SaveProcess(string sessionId, Process process, SaveProcessOptions saveProcessOptions)
        {
            try
            {
                // The assert lets the channel factory and the remote call run even when callers
                // higher on the stack lack those permissions. It is made inside the try so that
                // the finally block always reverts it, including when factory creation or the call
                // throws.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // A new channel factory is built and disposed on every call, so no channel state
                // is shared between calls or threads. The cost is a factory setup per request. The
                // binding field is passed as it stands, which is null when the parameterless
                // constructor was used.
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // The return value is read inside the using block, so the factory is disposed
                    // only after the server reply has arrived. The assert is reverted after that,
                    // in the finally block.
                    return sdkChannelFactory.CreateChannel().SaveProcess(sessionId, process, saveProcessOptions);
                }
            }
            finally
            {
                // RevertAssert must run on every exit path. Otherwise the unrestricted assert
                // would remain on this frame for any code that runs later in the same method.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// This function saves (creates/updates) a process along with the provided options. This returns the identities of the process, activity and events.
        /// </summary> 
        /// <param name="sessionId">Identifies the session.</param>
        /// <param name="process">process object to save.
        /// If external_id is not provided in process identity then external_id gets assigned from process name</param>
        /// <param name="saveProcessOptions">save process options.</param>
        /// <returns>Returns an object instance of type SavedProcess.</returns>
        [SecuritySafeCritical]
        public SavedProcess SaveProcess2(string sessionId, Process process, SaveProcessOptions saveProcessOptions)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // SaveProcess2 runs the same save as SaveProcess, but it returns a
                    // SavedProcess instead of only the process identity.
                    return sdkChannelFactory.CreateChannel().SaveProcess2(sessionId, process, saveProcessOptions);
                }

            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion SaveProcess

        #region GetProcess

        /// <summary>
        /// Gets the Process object for the specified business process.
        /// </summary>
        ///
        /// <param name="sessionId">sessionId returned from LogIn</param>
        /// <param name="processIdentity">specifies the key for the process/process folder.
        /// If version number is not provided in processIdentity then latest version is returned</param>
        ///
        /// <returns>Process object </returns>
        [SecuritySafeCritical]
        public Process GetProcess(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcess(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        #endregion

        #region ImportProcess

        /// <summary>
        /// Imports the selected ExportedProcess object into the server.
        /// </summary>
        ///
        /// <param name="sessionId">sessionId returned from LogIn</param>
        /// <param name="processToImport">ExportedProcess instance</param>
        /// <param name="importOptions"> Options for ImportProcess</param>  
        ///
        /// <returns>ProcessImportError object </returns>
        [SecuritySafeCritical]
        public ProcessImportError ImportProcess(string sessionId, ExportedProcess processToImport, ProcessImportOptions importOptions)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().ImportProcess(sessionId, processToImport, importOptions);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// This function is a replicate of ProcessService.ImportProcess, 
        /// except that this function returns ProcessImportError2, containing 
        /// details of the success or failure of importing an individual process.
        /// </summary>
        ///
        /// <param name="sessionId">sessionId returned from LogIn</param>
        /// <param name="processToImport">Instance of ExportedProcess</param>
        /// <param name="importOptions"> Options for ImportProcess</param>        
        ///
        /// <returns>ProcessImportError2 object </returns>
        [SecuritySafeCritical]
        public ProcessImportError2 ImportProcess2(string sessionId, ExportedProcess processToImport, ProcessImportOptions importOptions)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // This call has the same inputs as ImportProcess. Only the result type
                    // differs, because ProcessImportError2 carries per-process success or failure
                    // details.
                    return sdkChannelFactory.CreateChannel().ImportProcess2(sessionId, processToImport, importOptions);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessNodes

        /// <summary>
        /// Gets all business process nodes for the specified business process.
        /// </summary>
        ///
        /// <param name="sessionId">sessionId returned from LogIn</param>
        /// <param name="processIdentity">process identity instance.
        /// If version number is not provided in processIdentity then latest version is returned</param>
        ///
        /// <returns>NodeSummaryCollection object </returns>
        [SecuritySafeCritical]
        public NodeSummaryCollection GetProcessNodes(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessNodes(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        #endregion

        #region GetProcessStatesSummary

        /// <summary>
        /// Gets a summary of all states that are in use by a given business process.
        /// </summary>
        ///
        /// <param name="sessionId">sessionId returned from LogIn</param>
        /// <param name="processIdentity">process identity instance.
        /// If version number is not provided in processIdentity then latest version is returned</param>
        ///
        /// <returns>StateIdentityCollection object </returns>
        [SecuritySafeCritical]
        public StateIdentityCollection GetProcessStatesSummary(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessStatesSummary(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessInfo

        /// <summary>
        /// Gets an instance of the ProcessInfo class for the specified business process.
        /// </summary>
        ///
        /// <param name="sessionId">sessionId returned from LogIn</param>
        /// <param name="processIdentity">process identity instance.
        /// If version number is not provided in processIdentity then latest version is returned</param>
        /// <param name="processInfoFilter">specifies which information fields are to be populated. 
        /// The enumeration ProcessInfoFilter contains a value for each specific field, as well as an 'All' value that is the default,
        /// and a 'None' value to optimize initially populating the ProcessInfo class with only Unmapped Roles/Data Fields</param>
        ///
        /// <returns>ProcessInfo object </returns>
        [SecuritySafeCritical]
        public ProcessInfo GetProcessInfo(string sessionId, ProcessIdentity processIdentity, short processInfoFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessInfo(sessionId, processIdentity, processInfoFilter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetRecentProcessInfo 

        /// <summary>
        /// Gets minimal information on recently used processes, along with their associated Process Definition file (XML).
        /// </summary>
        ///
        /// <param name="sessionId">sessionId returned from LogIn</param>
        /// <param name="filter">process filter instance</param>
        ///
        /// <returns>ProcessSummaryCollection object </returns>
        [SecuritySafeCritical]
        public ProcessSummaryCollection GetRecentProcesses(string sessionId, RecentProcessFilter filter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetRecentProcesses(sessionId, filter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        #endregion

        #region GetEmbeddedProcessViewerData

        /// <summary>
        /// Gets the process viewer data for the specified process to present the results in a custom-built client.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        /// <param name="dataFormat">format of the data - 0 for CSV and 1 for XML</param>
        /// <param name="testDebugMode">specifies whether the operation is for Test Processes, Debug Processes or Normal Processes (this feature is reserved; always 0)</param>
        ///
        /// <returns>the process viewer data in the requested format</returns>
        [SecuritySafeCritical]
        public string GetEmbeddedProcessViewerData(string sessionId, ProcessIdentity processIdentity, short dataFormat, short testDebugMode)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // Both short arguments are passed through without a range check. The allowed
                    // values for dataFormat and testDebugMode are set by the server.
                    return sdkChannelFactory.CreateChannel().GetEmbeddedProcessViewerData(sessionId, processIdentity, dataFormat, testDebugMode);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        #endregion

        #region GetProcessMilestones

        /// <summary>
        /// Gets an instance of the MilestoneSummaryCollection.
        /// </summary>
        ///
        /// <param name="sessionId">sessionId returned from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        ///
        /// <returns> MilestoneSummaryCollection object </returns>
        [SecuritySafeCritical]
        public MilestoneSummaryCollection GetProcessMilestones(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessMilestones(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        #endregion

        #region GetProcesses

        /// <summary>
        /// Gets an array of process summaries for all processes that match the specified process filter.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="filter">the process filter specifying which processes to return.
        /// To get all processes in a process folder, a ProcessFilter object is instantiated with identity.ProcessId=@"ProcessName\" </param>
        ///
        /// <returns>ProcessSummaryCollection object </returns>
        [SecuritySafeCritical]
        public ProcessSummaryCollection GetProcesses(string sessionId, ProcessFilter filter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcesses(sessionId, filter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        #endregion

        #region GetAllProcessStates

        /// <summary>
        /// Gets a summary of all states that are in use by all business processes.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        ///
        /// <returns> StateIdentityCollection object </returns>
        [SecuritySafeCritical]
        public StateIdentityCollection GetAllProcessStates(string sessionId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetAllProcessStates(sessionId);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        #endregion

        #region DeleteSkin

        /// <summary>
        /// Deletes the specified skin.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="skinIdentity">identifies the skin</param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void DeleteSkin(string sessionId, SkinIdentity skinIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // A void call reports failure only by throwing. The finally block still
                    // reverts the assert when it does.
                    sdkChannelFactory.CreateChannel().DeleteSkin(sessionId, skinIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetSkinRuleVariables

        /// <summary>
        /// Gets an instance of the VariableSummaryCollection class for business process template.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        ///
        /// <returns> VariableSummaryCollection object </returns>
        [SecuritySafeCritical]
        public VariableSummaryCollection GetSkinRuleVariables(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetSkinRuleVariables(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetSkinsSummaryByTemplate
        /// <summary>
        /// Gets an array of summaries of all skins defined for the specified business process template.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        /// 
        /// <returns>SkinSummary2Collection object </returns>
        [SecuritySafeCritical]
        public SkinSummary2Collection GetSkinsSummaryByTemplate(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetSkinsSummaryByTemplate(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetSkinNodes

        /// <summary>
        /// Gets the collection of SkinNode instances in the specified skin.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="skinIdentity">identifies the skin</param>
        /// <param name="processIdentity">the process identity</param>
        ///
        /// <returns>SkinNodeCollection object </returns>
        [SecuritySafeCritical]
        public SkinNodeCollection GetSkinNodes(string sessionId, ProcessIdentity processIdentity, SkinIdentity skinIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetSkinNodes(sessionId, processIdentity, skinIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetSkinVariables

        /// <summary>
        /// Gets all variables associated with the specified skin.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="skinIdentity">identifies the skin</param>
        ///
        /// <returns>SkinVariableCollection object </returns>
        [SecuritySafeCritical]
        public SkinVariableCollection GetSkinVariables(string sessionId, SkinIdentity skinIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetSkinVariables(sessionId, skinIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessSummary

        /// <summary>
        /// Gets a summary of the specified business process.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        ///
        /// <returns>ProcessSummary object </returns>
        [SecuritySafeCritical]
        public ProcessSummary GetProcessSummary(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessSummary(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessSummary2

        /// <summary>
        /// Gets a summary of the specified business process.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        ///
        /// <returns>ProcessSummary4 object </returns>
        [SecuritySafeCritical]
        public ProcessSummary4 GetProcessSummary2(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessSummary2(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessSummaryForSkillLevel

        /// <summary>
        /// Gets a summary of the specified business process for skill based routing.
        /// Provides Set Tuning Ratio even if the process is set to Round Robin tuning type.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">identifies the process</param>
        /// 
        /// <returns>ProcessSummary object </returns>
        [SecuritySafeCritical]
        public ProcessSummary GetProcessSummaryForSkillLevel(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessSummaryForSkillLevel(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessTemplate

        /// <summary>
        /// Gets the ProcessTemplate for the specified business process.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        ///
        /// <returns>ProcessTemplate object </returns>
        [SecuritySafeCritical]
        public ProcessTemplate GetProcessTemplate(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessTemplate(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessVariables

        /// <summary>
        /// Gets all variables for the specified process template.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        ///
        /// <returns>VariableCollection object </returns>
        [SecuritySafeCritical]
        public VariableCollection GetProcessVariables(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessVariables(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region AddSkin

        /// <summary>
        /// Adds a skin to the database. 
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="skin">The skin to be added.</param>
        ///
        /// <returns>SkinIdentity object</returns>
        [SecuritySafeCritical]
        public SkinIdentity AddSkin(string sessionId, Skin skin)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().AddSkin(sessionId, skin);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetSkin

        /// <summary>
        /// Retrieves a skin instance from the underlying server.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="skinIdentity">The skinIdentity which contains details of the skin to be retrieved.</param>
        ///
        /// <returns>Skin object</returns>
        [SecuritySafeCritical]
        public Skin GetSkin(string sessionId, SkinIdentity skinIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetSkin(sessionId, skinIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessInitialization

        /// <summary>
        /// Gets the ProcessInitialization class required to launch the detailed view for a process.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        ///
        /// <returns>ProcessInitialization object</returns>
        [SecuritySafeCritical]
        public ProcessInitialization GetProcessInitialization(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessInitialization(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessViewerData

        /// <summary>
        /// Gets the execute the process and get the process viewer data in csv format.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        ///
        /// <returns>Process viewer data in csv format.</returns>
        [SecuritySafeCritical]
        public ProcessViewerData GetProcessViewerData(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessViewerData(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetLatestProcessVersion

        /// <summary>
        /// Gets the latest version of a business process.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">identifies the process; Version not required</param>
        /// <param name="status">the runtime status of the process,
        /// which determines whether pending, test, debug or live (released) version is required</param>
        ///
        /// <returns> version </returns>
        [SecuritySafeCritical]
        public double GetLatestProcessVersion(string sessionId, ProcessIdentity processIdentity, short status)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // The version comes back as a double and is returned as is, so callers
                    // comparing versions should not expect integer values.
                    return sdkChannelFactory.CreateChannel().GetLatestProcessVersion(sessionId, processIdentity, status);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region AddNode

        /// <summary>
        /// Adds a new node to a business process instance.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">process details</param>
        /// <param name="newNodeInfo">The properties of the node to insert.</param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void AddNode(string sessionId, ProcessIdentity processIdentity, ProcessNode newNodeInfo)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().AddNode(sessionId, processIdentity, newNodeInfo);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region AddNodes

        /// <summary>
        /// Adds multiple new nodes to a business process instance.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">The business process identity</param>
        /// <param name="newNodesInfo">The nodes to be added.</param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void AddNodes(string sessionId, ProcessIdentity processIdentity, ProcessNodeCollection newNodesInfo)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().AddNodes(sessionId, processIdentity, newNodesInfo);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region DeleteNode

        /// <summary>
        /// Deletes the specified node from the specified process and version.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">The business process identity</param>
        /// <param name="nodeIdentity">Node identity</param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void DeleteNode(string sessionId, ProcessIdentity processIdentity, NodeIdentity2 nodeIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().DeleteNode(sessionId, processIdentity, nodeIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region DeleteNodes

        /// <summary>
        /// Deletes the specified nodes from the specified process and version.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">The business process identity</param>
        /// <param name="nodeNames">Collection of node identities</param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void DeleteNodes(string sessionId, ProcessIdentity processIdentity, NodeIdentity2Collection nodeNames)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().DeleteNodes(sessionId, processIdentity, nodeNames);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region CreateProcess

        /// <summary>
        /// Creates a new business process.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="newMapInfo">info about the process to be created</param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void CreateProcess(string sessionId, CreateProcessInfo newMapInfo)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // This call returns nothing, so the new process identity has to be looked up
                    // afterwards, for example by its name.
                    sdkChannelFactory.CreateChannel().CreateProcess(sessionId, newMapInfo);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region CreateProcessBasedOnExisting

        /// <summary>
        /// Creates a new process based on existing process
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="baseProcessIdentity">the process identity</param>
        /// <param name="processName">new process name</param>
        ///
        /// <returns></returns> 
        [SecuritySafeCritical]
        public void CreateProcessBasedOnExisting(string sessionId, ProcessIdentity baseProcessIdentity, string processName)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().CreateProcessBasedOnExisting(sessionId, baseProcessIdentity, processName);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region AddAlertProcess

        /// <summary>
        /// Add new process in Alerts
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="category">Category object where process is to be added</param>
        /// <param name="processName">name of the process</param>
        /// 
        /// <returns></returns>
        [SecuritySafeCritical]
        public ProcessIdentity AddAlertProcess(string sessionId, CategoryIdentity category, string processName)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().AddAlertProcess(sessionId, category, processName);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessRoles

        /// <summary>
        /// Gets all roles associated with a given business process
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="roleFilter">filter to specify roles to return</param>
        ///
        /// <returns>Collection of roles.</returns> 
        [SecuritySafeCritical]
        public RoleCollection GetProcessRoles(string sessionId, ProcessIdentity processIdentity, RoleFilter roleFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessRoles(sessionId, processIdentity, roleFilter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        #endregion

        #region GetActivitiesForProcess

        /// <summary>
        /// Gets a collection of ProcessActivitySummary objects for a given business process.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="processActivityFilter">filter to specify activities to return</param>
        ///
        /// <returns>ProcessActivitySummaryCollection object </returns>
        [SecuritySafeCritical]
        public ProcessActivitySummaryCollection GetActivitiesForProcess(string sessionId, ProcessIdentity processIdentity, ProcessActivityFilter processActivityFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetActivitiesForProcess(sessionId, processIdentity, processActivityFilter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region DeleteProcess

        /// <summary>
        /// Deletes the specified business process.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity"></param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void DeleteProcess(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // The delete is sent as a single call. Whether a missing process raises an
                    // error depends on the server.
                    sdkChannelFactory.CreateChannel().DeleteProcess(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessSkillLevelRatios

        /// <summary>
        /// Gets an instance of the ProcessSkillLevelRatioCollection class for business process
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">The Process Identity</param>
        /// <param name="ratioType">defines the SpecificSkillRatios of process are requested or the SpecificPersonRatios</param>
        ///
        /// <returns>SkillLevelProcessRatioCollection object </returns>
        [SecuritySafeCritical]
        public SkillLevelProcessRatioCollection GetProcessSkillLevelRatios(string sessionId, ProcessIdentity processIdentity, short ratioType)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessSkillLevelRatios(sessionId, processIdentity, ratioType);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region UpdateProcessSkillLevelRatios

        /// <summary>
        /// Updates process skill level ratios for Process
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">The Process Identity</param>
        /// <param name="skillLevelProcessRatioCollection">Ratios to be saved in the server</param>
        /// <param name="overwrite">defines if the existing process skill level ratios to be overwritten</param>
        ///
        /// <returns>DateTime object </returns> 
        [SecuritySafeCritical]
        public DateTime UpdateProcessSkillLevelRatios(string sessionId, ProcessIdentity processIdentity, SkillLevelProcessRatioCollection skillLevelProcessRatioCollection, bool overwrite)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // When overwrite is false, the server decides how the new ratios merge with
                    // the existing ones. The returned DateTime comes from the server, not from the
                    // local clock.
                    return sdkChannelFactory.CreateChannel().UpdateProcessSkillLevelRatios(sessionId, processIdentity, skillLevelProcessRatioCollection, overwrite);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessVersions

        /// <summary>
        /// Gets the available versions of a business process based on the filter
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">The Process Identity</param>
        /// <param name="processVersionFilter">filter to specify processes to return</param>
        ///
        /// <returns>ProcessVersionCollection object </returns> 
        [SecuritySafeCritical]
        public ProcessVersionCollection GetProcessVersions(string sessionId, ProcessIdentity processIdentity, ProcessVersionFilter processVersionFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessVersions(sessionId, processIdentity, processVersionFilter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessVersions2

        /// <summary>
        /// Gets the available versions of a business process based on the filter
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">The Process Identity</param>
        /// <param name="processVersionFilter">filter to specify processes to return</param>
        ///
        /// <returns>ProcessVersion2Collection object </returns>
        [SecuritySafeCritical]
        public ProcessVersion2Collection GetProcessVersions2(string sessionId, ProcessIdentity processIdentity, ProcessVersionFilter processVersionFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessVersions2(sessionId, processIdentity, processVersionFilter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        #endregion

        #region GetActivitiesSummary

        /// <summary>
        /// Returns the summary of all the activities contained in a given business process instance.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processActivityIdentityCollection">collection for processactivityidentity </param>
        ///
        /// <returns>ActivitiesSummary object </returns>
        [SecuritySafeCritical]
        public ActivitiesSummary GetActivitiesSummary(string sessionId, ProcessActivityIdentityCollection processActivityIdentityCollection)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetActivitiesSummary(sessionId, processActivityIdentityCollection);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessDependencies

        /// <summary>
        /// Retrieves all the dependencies of a given business process.
        /// </summary>
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">The Process Identity</param>
        ///
        /// <returns>ProcessDependencies object</returns>
        [SecuritySafeCritical]
        public ProcessDependencies GetProcessDependencies(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessDependencies(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessHelpText

        /// <summary>
        /// Retrieves the underlying help text for a specific business process.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">The Process Identity</param>
        ///
        /// <returns>string object</returns>
        [SecuritySafeCritical]
        public string GetProcessHelpText(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessHelpText(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        #endregion

        #region GetProcessType

        /// <summary>
        /// Gets the ProcessType of a business process.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processId">identifies the process</param>
        ///
        /// <returns>ProcessType object </returns>
        [SecuritySafeCritical]
        public ProcessType GetProcessType(string sessionId, string processId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessType(sessionId, processId);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessPriority

        /// <summary>
        /// Retrieves the current process priority for the specified process
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        ///
        /// <returns>Process Priority</returns>
        [SecuritySafeCritical]
        public short GetProcessPriority(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessPriority(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessIdentityForProcessName

        /// <summary>
        /// Gets the ProcessId for a process name.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processName">name of process</param>
        ///
        /// <returns>ProcessIdentity object </returns>
        [SecuritySafeCritical]
        public ProcessIdentity GetProcessIdentityForProcessName(string sessionId, string processName)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessIdentityForProcessName(sessionId, processName);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessNameForProcessIdentity

        /// <summary>
        /// Gets the ProcessName for a process id.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">identifies the process</param>
        ///
        /// <returns>string object</returns>
        [SecuritySafeCritical]
        public string GetProcessNameForProcessIdentity(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessNameForProcessIdentity(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessVariableAssociations

        /// <summary>
        /// Returns a ProcessVariableAssociations object which contains a list of VariableAssociation objects, for a given business process instance.
        /// Each VariableAssociation object refers to an input association for an activity within the business process instance,
        /// where the target is the variable id of a given process event or activity id of a given business process instance.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">The Process Identity</param>
        /// <param name="varId">variable identifier</param>
        /// <param name="isProcessEvent">true for a event else false</param>
        ///
        /// <returns>ProcessVariableAssociations object</returns>
        [SecuritySafeCritical]
        public ProcessVariableAssociations GetProcessVariableAssociations(string sessionId, ProcessIdentity processIdentity, string varId, bool isProcessEvent)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessVariableAssociations(sessionId, processIdentity, varId, isProcessEvent);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region IsProcessLocked

        /// <summary>
        /// Determines whether the specified process instance is currently locked.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">The Process Identity</param>
        ///
        /// <returns>ResourceIdentity object</returns>
        [SecuritySafeCritical]
        public ResourceIdentity IsProcessLocked(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().IsProcessLocked(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region LockProcess

        /// <summary>
        /// Locks a business process instance for modifying the process definition.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">identifies the process</param>
        /// 
        /// <returns></returns>
        [SecuritySafeCritical]
        public void LockProcess(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // A lock taken here is held by the server, not by this object. Disposing the
                    // factory does not release it, so ReleaseProcess or UnlockProcess has to be
                    // called.
                    sdkChannelFactory.CreateChannel().LockProcess(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        #endregion

        #region ReleaseProcess

        /// <summary>
        /// Releases a process that had been locked by the Server.LockProcess method. 
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">identifies the process</param>
        /// 
        /// <returns></returns>
        [SecuritySafeCritical]
        public void ReleaseProcess(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // This call releases the lock taken by LockProcess. It uses a new factory, so
                    // it does not need the instance that took the lock.
                    sdkChannelFactory.CreateChannel().ReleaseProcess(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        #endregion

        #region DoesProcessUseDynamicServiceStandards

        /// <summary>
        /// Determines whether a business process uses the dynamic service standards for SLAs.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">identifies the process</param>
        /// 
        /// <returns>bool object</returns>
        [SecuritySafeCritical]
        public bool DoesProcessUseDynamicServiceStandards(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().DoesProcessUseDynamicServiceStandards(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        #endregion

        #region GetProcessAccessPermission

        /// <summary>
        /// Determines whether a business process can be made live based on licensing.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">identifies the process</param>
        /// <param name="accessType">0 for live, 1 for test</param>
        /// 
        /// <returns>short</returns>
        [SecuritySafeCritical]
        public short GetProcessAccessPermission(string sessionId, ProcessIdentity processIdentity, short accessType)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // accessType is forwarded without a range check. The meaning of the short
                    // value returned is set by the server.
                    return sdkChannelFactory.CreateChannel().GetProcessAccessPermission(sessionId, processIdentity, accessType);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        #endregion

        #region GetProcessTemplateSkinVariables

        /// <summary>
        /// Retrieves a collection of all skin variables defined for the process template.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="skin">identifies the skin</param>
        ///
        /// <returns>SkinVariableCollection object</returns>
        [SecuritySafeCritical]
        public SkinVariableCollection GetProcessTemplateSkinVariables(string sessionId, SkinIdentity skin)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessTemplateSkinVariables(sessionId, skin);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetLatestProcessTemplateVersion

        /// <summary>
        /// Returns just the version for a given process template identity.
        /// Unlike the Server.GetLatestProcessVersion method, a runtime status is not specified, 
        /// as process templates do not have an associated runtime status in the same way business processes do.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processTemplate">identifies the process template</param>
        ///
        /// <returns>Process Template Version</returns>
        [SecuritySafeCritical]
        public double GetLatestProcessTemplateVersion(string sessionId, ProcessIdentity processTemplate)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetLatestProcessTemplateVersion(sessionId, processTemplate);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetSkinVersions

        /// <summary>
        /// Retrieves a collection of all versions for a specified skin.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="skinSummary">identifies the skin</param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public SkinIdentityCollection GetSkinVersions(string sessionId, SkinSummary skinSummary)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetSkinVersions(sessionId, skinSummary);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetSkinVersions2

        /// <summary>
        /// Retrieves a collection of all versions for a specified skin.
        /// </summary>
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="skinSummary">indentifies the skin</param>
        /// <returns>SkinSummary2Collection object</returns>
        [SecuritySafeCritical]
        public SkinSummary2Collection GetSkinVersions2(string sessionId, SkinSummary skinSummary)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetSkinVersions2(sessionId, skinSummary);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetSkins

        /// <summary>
        /// Method to retrieve collection of all versions for a specified skin.
        /// </summary>
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="skinFilter">specifies which skins are to be populated</param>
        /// <returns></returns>
        [SecuritySafeCritical]
        public SkinSummary2Collection GetSkins(string sessionId, SkinFilter skinFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetSkins(sessionId, skinFilter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region ExportSkin

        /// <summary>
        /// This method exports a skin to an XML format.
        /// </summary>
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="skinToExport">identifies the skin</param>
        /// <returns>Xml as string</returns>
        [SecuritySafeCritical]
        public string ExportSkin(string sessionId, SkinIdentity skinToExport)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().ExportSkin(sessionId, skinToExport);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region DeleteSkins

        /// <summary>
        /// This method deletes all skins for the specified process template.
        /// </summary>
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processTemplate">identifies the process template</param>
        [SecuritySafeCritical]
        public void DeleteSkins(string sessionId, ProcessTemplate processTemplate)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().DeleteSkins(sessionId, processTemplate);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region UpdateProcessPriority

        /// <summary>
        /// Updates the business process priority against the database.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">Business process identity.</param>
        /// <param name="priority">Business process priority.</param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void UpdateProcessPriority(string sessionId, ProcessIdentity processIdentity, short priority)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().UpdateProcessPriority(sessionId, processIdentity, priority);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region UpdateProcessExpectedDuration

        /// <summary>
        /// Updates the Expected Duration, which is the Average All Time in the Measure tab.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">identifies the process</param>
        /// <param name="duration">The Duration object contains key-value pairs for a unit of time and the number of time units.</param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void UpdateProcessExpectedDuration(string sessionId, ProcessIdentity processIdentity, Duration duration)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().UpdateProcessExpectedDuration(sessionId, processIdentity, duration);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region UpdateProcessBudget

        /// <summary>
        /// Updates the Expected Budget, which is the Expected Cost in the Measure tab.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">identifies the process</param>
        /// <param name="budget">a budget object containing key-value pairs for currency and expense</param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void UpdateProcessBudget(string sessionId, ProcessIdentity processIdentity, Budget budget)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().UpdateProcessBudget(sessionId, processIdentity, budget);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region UpdateProcessExpectedCost

        /// <summary>
        /// Updates the Expected Cost for a business process.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">identifies the process</param>
        /// <param name="expectedCost">Expected Cost for the process</param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void UpdateProcessExpectedCost(string sessionId, ProcessIdentity processIdentity, double expectedCost)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().UpdateProcessExpectedCost(sessionId, processIdentity, expectedCost);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region UpdateActivityExpectedDueDate

        /// <summary>
        /// Updates the expected due date of the specified activity.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processActivityIdentity">identifies the process activity</param>
        /// <param name="duration">the amount of time before the activity’s due date</param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void UpdateActivityExpectedDueDate(string sessionId, ProcessActivityIdentity processActivityIdentity, Duration duration)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().UpdateActivityExpectedDueDate(sessionId, processActivityIdentity, duration);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region UpdateActivityPriority

        /// <summary>
        /// Updates the priority of a business process activity in the Server database.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="activityIdentity">identifies the activity</param>
        /// <param name="priority">new priority of the activity</param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void UpdateActivityPriority(string sessionId, ProcessActivityIdentity activityIdentity, short priority)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().UpdateActivityPriority(sessionId, activityIdentity, priority);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region UpdateActivityExpectedDuration

        /// <summary>
        /// Updates the expected duration of a business process activity in the Server database.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="activityIdentity">identifies the activity</param>
        /// <param name="duration">contains key-value pairs for a unit of time and the number of time units</param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void UpdateActivityExpectedDuration(string sessionId, ProcessActivityIdentity activityIdentity, Duration duration)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().UpdateActivityExpectedDuration(sessionId, activityIdentity, duration);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region UpdateProcessActivityResources

        /// <summary>
        /// Updates resources for activities included in a given business process instance.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="businessProcess">identifies the process</param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void UpdateProcessActivityResources(string sessionId, Process businessProcess)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().UpdateProcessActivityResources(sessionId, businessProcess);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region UpdateActivityResources

        /// <summary>
        /// Updates resources for activities and baackup activities included in a given business process instance.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processActivityIdentity">identifies the process activity</param>
        /// <param name="activityResources">Resources defined in the process</param>
        ///
        /// <returns></returns>  
        [SecuritySafeCritical]
        public void UpdateActivityResources(string sessionId, ProcessActivityIdentity processActivityIdentity, ActivityResources activityResources)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().UpdateActivityResources(sessionId, processActivityIdentity, activityResources);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region AddProcessRoles

        /// <summary>
        /// Adds one or more roles to a business process instance.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">identifies the process</param>
        /// <param name="roles">list of rules to be added to process</param>
        ///
        /// <returns></returns>   
        [SecuritySafeCritical]
        public void AddProcessRoles(string sessionId, ProcessIdentity processIdentity, RoleCollection roles)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().AddProcessRoles(sessionId, processIdentity, roles);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessPerformanceStats

        /// <summary>
        /// Returns a ProcessPerformanceStats object which contains a list of ParamaterValueExpression objects in the specified log (and/or) date range.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processPerformanceStatsFilter">filter to specify stats to return</param>
        ///
        /// <returns>ProcessPerformanceStats object</returns>
        [SecuritySafeCritical]
        public ProcessPerformanceStats GetProcessPerformanceStats(string sessionId, ProcessPerformanceStatsFilter processPerformanceStatsFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessPerformanceStats(sessionId, processPerformanceStatsFilter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region ReplaceProcessRoleMembers

        /// <summary>
        /// Removes all of the role members from a role instance in a business process instance, and replaces them with the specified list of role members.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="roleIdentity">identifies the role</param>
        /// <param name="processIdentity">identifies the process</param>
        /// <param name="resources">list to be added</param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void ReplaceProcessRoleMembers(string sessionId, ProcessIdentity processIdentity, RoleIdentity roleIdentity, ResourceIdentityCollection resources)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().ReplaceProcessRoleMembers(sessionId, processIdentity, roleIdentity, resources);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessEvents

        /// <summary>
        /// Gets an instance of the ProcessEventCollection class for a business process.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">identifies the process</param>
        ///
        /// <returns>ProcessEventCollection object</returns>
        [SecuritySafeCritical]
        public ProcessEventCollection GetProcessEvents(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessEvents(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessTemplates

        /// <summary>
        /// Gets an array of process identities for all processes that match the specified process filter.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="filter">filter for processes</param>
        ///
        /// <returns>ProcessIdentityCollection object</returns>
        [SecuritySafeCritical]
        public ProcessIdentityCollection GetProcessTemplates(string sessionId, ProcessTemplateFilter filter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessTemplates(sessionId, filter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetCaseDefinitionAssociatedProcesses

        /// <summary>
        /// Gets an array of process identities for all business processes that reference a specific Case Definition.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the identity for the case process</param>
        ///
        /// <returns>ProcessIdentityCollection</returns>
        [SecuritySafeCritical]
        public ProcessIdentityCollection GetCaseDefinitionAssociatedProcesses(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetCaseDefinitionAssociatedProcesses(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region CanCaseDefinitionBeCopied

        /// <summary>
        /// Determines whether or not a Case Process can be copied.
        /// Returns a boolean value true if the Case Process can be copied and false if it can not be copied.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the identity of the case process</param>
        ///
        /// <returns>true if the Case Process can be copied and false if it can not be copied</returns>
        [SecuritySafeCritical]
        public bool CanCaseDefinitionBeCopied(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().CanCaseDefinitionBeCopied(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetCaseProcessEventAssociations

        /// <summary>
        /// Gets an array of process event associations for the referable case process and case steps.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">identifies the referable process</param>
        ///
        /// <returns>EventAssociationCollection</returns>
        [SecuritySafeCritical]
        public EventAssociationCollection GetCaseProcessEventAssociations(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetCaseProcessEventAssociations(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetCaseProcessMilestoneAssociations

        /// <summary>
        /// Gets an array of milestone associations for the referable case process and case steps.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">identifies the referable process</param>
        ///
        /// <returns>MilestoneAssociationCollection</returns>
        [SecuritySafeCritical]
        public MilestoneAssociationCollection GetCaseProcessMilestoneAssociations(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetCaseProcessMilestoneAssociations(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region UpdateRagForProcess

        /// <summary>
        /// Updates the RAG (red amber green) status, which is the Process Alert in the Measure tab.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">identifies the process</param>
        /// <param name="ragStatus">RAG (redAmberGreen) status 0 to -1 for Red, 0 for Amber, and +1 to 100 for Green</param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void UpdateRagForProcess(string sessionId, ProcessIdentity processIdentity, RagStatus ragStatus)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().UpdateRagForProcess(sessionId, processIdentity, ragStatus);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region IsSkinLocked

        /// <summary>
        /// Determines whether a skin is locked for editing.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="skinIdentity">identifies the skin</param>
        ///
        /// <returns>string</returns>
        [SecuritySafeCritical]
        public string IsSkinLocked(string sessionId, SkinIdentity skinIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().IsSkinLocked(sessionId, skinIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region LockSkin

        /// <summary>
        /// Locks a skin so that the definition of the skin cannot be edited. 
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="skinIdentity">identifies the skin</param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void LockSkin(string sessionId, SkinIdentity skinIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // A skin lock also stays on the server after this call returns. UnlockSkin or
                    // RevertSkin has to be called to clear it.
                    sdkChannelFactory.CreateChannel().LockSkin(sessionId, skinIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region UnlockSkin

        /// <summary>
        /// This method removes the lock on resource associated with the specified skin.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="skinIdentity">identifies the skin</param>
        /// <param name="force">True/False</param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void UnlockSkin(string sessionId, SkinIdentity skinIdentity, bool force)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().UnlockSkin(sessionId, skinIdentity, force);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region UnlockProcess

        /// <summary>
        /// This method removes the lock on resource associated with the nodes in a business process.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">identifies the process</param>
        /// <param name="lockResourceInfo">identifies the resource</param>
        /// <param name="force">True/False</param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void UnlockProcess(string sessionId, ProcessIdentity processIdentity, ResourceIdentity lockResourceInfo, bool force)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // When force is true, the server is asked to drop the lock even if
                    // lockResourceInfo did not take it. This wrapper does not check who holds the
                    // lock.
                    sdkChannelFactory.CreateChannel().UnlockProcess(sessionId, processIdentity, lockResourceInfo, force);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region IsSkinVariableInUse

        /// <summary>
        /// Determines whether or not the variable is in use in the specified process, or any skins associated  with that process.
        /// </summary>
        /// 
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="variable">identifies the variable</param>
        /// <param name="processIdentity">identifies the process</param>
        ///
        /// <returns>boolean</returns>
        [SecuritySafeCritical]
        public bool IsSkinVariableInUse(string sessionId, VariableIdentity variable, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().IsSkinVariableInUse(sessionId, variable, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region ResetQualityCounts

        /// <summary>
        /// This method resets all of the QualityCount values in all Data records in the Server database (using the CaptureService.ResetQualityCount method).
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        ///<returns></returns>
        [SecuritySafeCritical]
        public void ResetQualityCounts(string sessionId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().ResetQualityCounts(sessionId);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region RevertProcess

        /// <summary>
        /// Reverts a modified business process to the original LIVE/PENDING version in the database.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">identifies the process</param>
        ///<param name="revertProcessOptions">options nessesary to perform reverting process operation</param>
        ///<returns>ProcessVersion2 object</returns>
        [SecuritySafeCritical]
        public ProcessVersion2 RevertProcess(string sessionId, ProcessIdentity processIdentity, RevertProcessOptions revertProcessOptions)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().RevertProcess(sessionId, processIdentity, revertProcessOptions);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region RevertSkin

        /// <summary>
        /// Reverts a skin previously locked for editing.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="skinIdentity">identifies the skin</param>
        ///<returns></returns>
        [SecuritySafeCritical]
        public SkinIdentity RevertSkin(string sessionId, SkinIdentity skinIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().RevertSkin(sessionId, skinIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetImportProcessData

        /// <summary>
        /// Gets information on how a current process will be imported.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processToImport"></param>
        ///<returns>ImportProcessData object</returns>
        [SecuritySafeCritical]
        public ImportProcessData GetImportProcessData(string sessionId, ExportedProcess processToImport)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetImportProcessData(sessionId, processToImport);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region ImportSkin

        /// <summary>
        /// Imports a skin from an XML skin definition into the database.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="skinXml">xml as string vefor a skin</param>
        [SecuritySafeCritical]
        public void ImportSkin(string sessionId, string skinXml)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().ImportSkin(sessionId, skinXml);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region DeleteProcesses

        /// <summary>
        /// Deletes the specified collection of processes.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processes"></param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public DeleteProcessErrorCollection DeleteProcesses(string sessionId, ProcessIdentityCollection processes)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // Per-process failures come back in the returned collection rather than as an
                    // exception, so an empty collection is the only sign of full success.
                    return sdkChannelFactory.CreateChannel().DeleteProcesses(sessionId, processes);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetLatestProcessName

        /// <summary>
        /// Returns the latest process name for a specified business process ID.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity"></param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public string GetLatestProcessName(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetLatestProcessName(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region ExportProcess

        /// <summary>
        /// Exports an instance of a given process (containing the process definition and all dependencies) to an ExportedProcess object.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processToExport"></param>
        /// <param name="exportOptions"></param>
        /// 
        ///<returns></returns>
        [SecuritySafeCritical]
        public ExportedProcessCollection ExportProcess(string sessionId, ProcessIdentity processToExport, ProcessExportOptions exportOptions)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().ExportProcess(sessionId, processToExport, exportOptions);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region ExportProcesses

        /// <summary>
        /// Exports multiple instances of a given process (containing the process definition and all dependencies) to an ExportedProcessCollection object.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processesToExport"></param>
        /// <param name="exportOptions"></param>
        ///
        ///<returns></returns>
        [SecuritySafeCritical]
        public ExportedProcessCollection ExportProcesses(string sessionId, ProcessIdentityCollection processesToExport, ProcessExportOptions exportOptions)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {

                    // Every identity in the collection is sent in one request, so one channel
                    // covers the whole batch.
                    return sdkChannelFactory.CreateChannel().ExportProcesses(sessionId, processesToExport, exportOptions);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        #endregion

        #region ImportProcesses

        /// <summary>
        /// Takes in multiple ExportedProcess objects and imports multiple processes into the server.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processesToImport"></param>
        /// <param name="importOptions"></param>
        ///
        ///<returns></returns>
        [SecuritySafeCritical]
        public ProcessImportErrorCollection ImportProcesses(string sessionId, ExportedProcessCollection processesToImport, ProcessImportOptions importOptions)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // Import errors for each process are returned as data. A transport or server
                    // fault still throws.
                    return sdkChannelFactory.CreateChannel().ImportProcesses(sessionId, processesToImport, importOptions);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region UpdateActivitiesAssociatedFile

        /// <summary>
        /// This method updates the associated file value for a business process activity in the Server database.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processActivityAssociatedFiles"></param>
        ///
        ///
        [SecuritySafeCritical]
        public void UpdateActivitiesAssociatedFile(string sessionId, ProcessActivityAssociatedFileCollection processActivityAssociatedFiles)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().UpdateActivitiesAssociatedFile(sessionId, processActivityAssociatedFiles);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region UpdateAssociatedFileForProcess

        /// <summary>
        /// This method updates the associated file for the entire business process.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processAssociatedForm"></param>
        ///
        ///
        [SecuritySafeCritical]
        public void UpdateAssociatedFileForProcess(string sessionId, ProcessAssociatedForm processAssociatedForm)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().UpdateAssociatedFileForProcess(sessionId, processAssociatedForm);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region ExportProcessDocument

        /// <summary>
        /// This method exports process documentation to main document and supporting documents.
        /// </summary>
        ///
        /// <param name="processesToExport"></param>
        /// <param name="options"></param>
        ///
        [SecuritySafeCritical]
        public ExportedProcessDocument ExportProcessDocument(ProcessIdentityCollection processesToExport, ProcessDocumentExportOptions options)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // This is the only method that sends no session id. The request carries only
                    // the identities and the options.
                    return sdkChannelFactory.CreateChannel().ExportProcessDocument(processesToExport, options);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        #endregion

        #region GetProcessDocument

        /// <summary>
        /// This method creates documentation for a single process.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processDocumentSettings"></param>
        /// 
        /// <returns></returns>
        [SecuritySafeCritical]
        public ProcessDocument GetProcessDocument(string sessionId, ProcessDocumentSettings processDocumentSettings)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessDocument(sessionId, processDocumentSettings);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region RemoveProcessSkillLevelRatio

        /// <summary>
        /// This method deletes a Ratio/Percentage defined for a Skill for a defined business process.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity"></param>
        /// <param name="skillLevel"></param>
        /// <param name="ratioType"></param>
        ///
        /// <returns></returns>
        [SecuritySafeCritical]
        public void RemoveProcessSkillLevelRatio(string sessionId, ProcessIdentity processIdentity, short skillLevel, short ratioType)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().RemoveProcessSkillLevelRatio(sessionId, processIdentity, skillLevel, ratioType);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetImportProcessesData

        /// <summary>
        /// This method gets the data, which indicates how an import would proceed.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processesToImport"></param>
        /// 
        /// <returns></returns>
        [SecuritySafeCritical]
        public ImportProcessDataCollection GetImportProcessesData(string sessionId, ExportedProcessCollection processesToImport)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {

                    // This request only previews how an import would proceed and does not import
                    // anything. It takes the same collection that ImportProcesses accepts.
                    return sdkChannelFactory.CreateChannel().GetImportProcessesData(sessionId, processesToImport);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region IsMilestoneInUse

        /// <summary>
        /// Determines whether or not the milestone is in use in the specified process or any processes associated with that process.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity"></param>
        /// <param name="processType"></param>
        /// <param name="milestoneIdentity"></param>
        /// 
        /// <returns></returns>
        [SecuritySafeCritical]
        public bool IsMilestoneInUse(string sessionId, ProcessIdentity processIdentity, short processType, MilestoneIdentity milestoneIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().IsMilestoneInUse(sessionId, processIdentity, processType, milestoneIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region IsVariableInUse

        /// <summary>
        /// Determines whether or not the variable is in use in the specified process or any processes associated with that process.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">identities of a business process or a referenceable business process</param>
        /// <param name="processType"> 0 is Business Process and 11 is Case Process</param>
        /// <param name="variableIdentity"></param>
        /// 
        /// <returns></returns>
        [SecuritySafeCritical]
        public bool IsVariableInUse(string sessionId, ProcessIdentity processIdentity, short processType, VariableIdentity variableIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // processType is a raw short with no range check. The existing parameter note
                    // lists the values the server accepts.
                    return sdkChannelFactory.CreateChannel().IsVariableInUse(sessionId, processIdentity, processType, variableIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        #endregion

        #region IsStateInUseAssociatedProcesses

        /// <summary>
        /// Determines whether or not the state is in use in the specified process or any processes associated with that process.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity"></param>
        /// <param name="processType"></param>
        /// <param name="stateIdentity"></param>
        /// 
        /// <returns></returns>
        [SecuritySafeCritical]
        public bool IsStateInUseAssociatedProcesses(string sessionId, ProcessIdentity processIdentity, short processType, StateIdentity stateIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().IsStateInUseAssociatedProcesses(sessionId, processIdentity, processType, stateIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessWorkQueueDefinition

        /// <summary>
        /// Gets the WorkQueueDefinitionIdentity containing the key values for the WorkQueueDefinition loaded.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        /// <returns>WorkQueueDefinitionIdentity</returns>
        [SecuritySafeCritical]
        public WorkQueueDefinitionIdentity GetProcessWorkQueueDefinition(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessWorkQueueDefinition(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region IsRoleInUse

        /// <summary>
        /// Determines whether or not the role is in use in the specified process or any processes associated with that process.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity"></param>
        /// <param name="processType"></param>
        /// <param name="roleIdentity"></param>
        /// 
        /// <returns></returns>
        [SecuritySafeCritical]
        public bool IsRoleInUse(string sessionId, ProcessIdentity processIdentity, short processType, RoleIdentity roleIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().IsRoleInUse(sessionId, processIdentity, processType, roleIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessInitialization2

        /// <summary>
        /// Gets the information required to launch the detailed view for a process.
        /// Before calling, the application calls LogIn to retrieve the SessionId.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">process identifier</param>
        /// <param name="initializationOptions">options for the detailed view</param>
        /// <returns>The ProcessInitialization object containing this information</returns>
        [SecuritySafeCritical]
        public ProcessInitialization GetProcessInitialization2(string sessionId, ProcessIdentity processIdentity, ProcessInitializationOptions initializationOptions)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessInitialization2(sessionId, processIdentity, initializationOptions);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetActivityInputsOutputs

        /// <summary>
        /// Gets input and output variables for a process activity.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processActivityIdentity">the process activity identity</param>
        /// <returns>InputOutputVariables object</returns>
        [SecuritySafeCritical]
        public InputOutputVariables GetActivityInputsOutputs(string sessionId, ProcessActivityIdentity processActivityIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetActivityInputsOutputs(sessionId, processActivityIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region ImportXpdl

        /// <summary>
        /// Imports a business process definition in the Standard Process Format specified in WfMC XPDL (Workflow Management Coalition (XML for Process Definition Language))
        /// and converts the XPDL file into business processes supported in TaldeRo Administration screens.
        /// The XPDL file can be created in TaldeRo Designer from the we’ve include File > Export > Standard Process Format. 
        /// This XPDL conversion option is also useful because users can bring business process definitions into TaldeRo such as:
        /// BPM in Capture and Process Management server specifications
        /// Business processes modeled in third-party software significantly minimizing the amount of time it takes to get processes up and running in TaldeRo
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="xpdlToImport">the XPDL to import</param>
        /// <returns>XpdlImportErrorCollection object</returns>
        [SecuritySafeCritical]
        public XpdlImportErrorCollection ImportXpdl(string sessionId, string xpdlToImport)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().ImportXpdl(sessionId, xpdlToImport);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcesses2

        /// <summary>
        /// Gets an array of process summaries for all processes that match the specified process filter.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processFilter">the process filter specifying which processes to return.
        /// To get all processes in a process folder, a ProcessFilter object is instantiated with identity.ProcessId=@"ProcessName\"</param>
        /// <returns>ProcessSummary2Collection object</returns>
        [SecuritySafeCritical]
        public ProcessSummary2Collection GetProcesses2(string sessionId, ProcessFilter2 processFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcesses2(sessionId, processFilter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion GetProcesses2

        #region GetProcessCaptureSettings

        /// <summary>
        /// Gets default capture settings for a business process.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        /// <returns>ProcessCaptureRuntimeSettings object</returns>
        [SecuritySafeCritical]
        public ProcessCaptureRuntimeSettings GetProcessCaptureSettings(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessCaptureSettings(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetSkillLevelProcessRatio

        /// <summary>
        /// Gets the specific SkillLevelProcessRatio class for business process.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        /// <param name="skillLevel">name of the skill</param>
        /// <param name="ratioType">defines the SpecificSkillRatios of process are requested or the SpecificPersonRatios</param>
        /// <returns>SkillLevelProcessRatio object</returns>
        [SecuritySafeCritical]
        public SkillLevelProcessRatio GetSkillLevelProcessRatio(string sessionId, ProcessIdentity processIdentity, short skillLevel, short ratioType)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetSkillLevelProcessRatio(sessionId, processIdentity, skillLevel, ratioType);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region ImportProcesses2

        /// <summary>
        /// Takes in multiple XML ExportedProcess objects and imports multiple processes into the server.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="exportedProcessData">ExportedProcessData instance</param>
        /// <param name="importOptions">process import options</param>
        /// <returns>ProcessImportErrorCollection object</returns>
        [SecuritySafeCritical]
        public ProcessImportErrorCollection ImportProcesses2(string sessionId, ExportedProcessData exportedProcessData, ProcessImportOptions2 importOptions)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // This import variant takes ExportedProcessData with ProcessImportOptions2
                    // rather than an ExportedProcessCollection. Errors are returned in the same
                    // collection type as ImportProcesses.
                    return sdkChannelFactory.CreateChannel().ImportProcesses2(sessionId, exportedProcessData, importOptions);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetActivityEmailSettings

        /// <summary>
        /// Gets activity notification details against an activity in a business process.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        /// <param name="nodeIdentity">identity for node where activity exists</param>
        /// <returns>ActivityNotification object</returns>
        [SecuritySafeCritical]
        public ActivityNotification GetActivityEmailSettings(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetActivityEmailSettings(sessionId, processIdentity, nodeIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetActivityDetails

        /// <summary>
        /// Retrieves single activity business process object.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        /// <param name="nodeIdentity">identity for node where activity exists</param>
        /// <returns>ProcessActivity2 object</returns>
        [SecuritySafeCritical]
        public ProcessActivity2 GetActivityDetails(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetActivityDetails(sessionId, processIdentity, nodeIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessInfo2

        /// <summary>
        /// Gets an instance of the ProcessInfo2 class for the specified business process.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">specifies the key for the Process/ProcessFolder.
        /// If version number is not provided in process identity then latest version is returned</param>
        /// <param name="processInfoFilter">specifies which information fields are to be populated.
        /// The enumeration ProcessInfoFilter contains a value for each specific field, as well as an 'All' value that is the default,
        /// and a 'None' value to optimize initially populating the ProcessInfo class with only Unmapped Roles/Data Fields</param>
        /// <returns>ProcessInfo2 object</returns>
        [SecuritySafeCritical]
        public ProcessInfo2 GetProcessInfo2(string sessionId, ProcessIdentity processIdentity, short processInfoFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessInfo2(sessionId, processIdentity, processInfoFilter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region IsProcessInUseAsChildProcess

        /// <summary>
        /// Determines whether the process specified is in use as a child process of any other process.
        /// Returns true if it is, false if it is not.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        /// <returns>true/false</returns>
        [SecuritySafeCritical]
        public bool IsProcessInUseAsChildProcess(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().IsProcessInUseAsChildProcess(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetDocumentTypesForProcess

        /// <summary>
        /// Returns a collection of Document Type Definitions for a Process
        /// </summary>
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        /// <returns>DocumentTypeCollection object</returns>
        [SecuritySafeCritical]
        public DocumentTypeCollection GetDocumentTypesForProcess(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetDocumentTypesForProcess(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcesses3

        /// <summary>
        /// Gets an array of process summaries for all processes that match the specified process filter.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processFilter">the process filter specifying which processes to return.
        /// To get all processes in a process folder, a ProcessFilter object is instantiated with identity.ProcessId=@"ProcessName\"</param>
        /// <returns>ProcessSummary3Collection object</returns>
        [SecuritySafeCritical]
        public ProcessSummary3Collection GetProcesses3(string sessionId, ProcessFilter4 processFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcesses3(sessionId, processFilter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion GetProcess3

        #region GetProcesses4

        /// <summary>
        /// Gets an array of process summaries for all processes that match the specified process filter.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processFilter">the process filter specifying which processes to return.
        /// To get all processes in a process folder, a ProcessFilter object is instantiated with identity.ProcessId=@"ProcessName\"</param>
        /// <returns>ProcessSummary4Collection object</returns>
        [SecuritySafeCritical]
        public ProcessSummary4Collection GetProcesses4(string sessionId, ProcessFilter4 processFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcesses4(sessionId, processFilter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion GetProcesses4

        #region GetProcessNotes

        /// <summary>
        /// Retrieves process development notes for the specified business process
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">identity of process</param>
        /// <returns>ProcessNoteCollection object</returns>
        [SecuritySafeCritical]
        public ProcessNoteCollection GetProcessNotes(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessNotes(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region AddProcessNote

        /// <summary>
        /// Adds a process development note to the Server database.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        /// <param name="processNote">process note to be added to process</param>
        [SecuritySafeCritical]
        public void AddProcessNote(string sessionId, ProcessIdentity processIdentity, ProcessNote processNote)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().AddProcessNote(sessionId, processIdentity, processNote);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region UpdateProcessNote

        /// <summary>
        /// Updates a process development note in the Server database.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        /// <param name="processNote">updated process note</param>
        [SecuritySafeCritical]
        public void UpdateProcessNote(string sessionId, ProcessIdentity processIdentity, ProcessNote processNote)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    sdkChannelFactory.CreateChannel().UpdateProcessNote(sessionId, processIdentity, processNote);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetDocumentProcessRules

        /// <summary>
        /// Gets the Capture process rules defined for the specified business process.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        /// <returns>DocumentProcessRuleCollection object</returns>
        [SecuritySafeCritical]
        public DocumentProcessRuleCollection GetDocumentProcessRules(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetDocumentProcessRules(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region PrecompileSyncProcesses

        /// <summary>
        /// Precompiles multiple synchronization processes
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="syncProcesses">syncProcess identity collection</param>
        /// <returns>PrecompileResults object</returns>
        [SecuritySafeCritical]
        public PrecompileResults PrecompileSyncProcesses(string sessionId, ProcessIdentityCollection syncProcesses)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().PrecompileSyncProcesses(sessionId, syncProcesses);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetActivitiesForProcesses

        /// <summary>
        /// Gets a collection of ProcessActivitySummary objects for given business process.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="identities">collection of process identities for which activities are needed</param>
        /// <returns>ProcessActivitiesCollection object</returns>
        [SecuritySafeCritical]
        public ProcessActivitiesCollection GetActivitiesForProcesses(string sessionId, ProcessIdentityCollection identities)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetActivitiesForProcesses(sessionId, identities);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessesSummary

        /// <summary>
        /// Gets an array of process identities for all processes that match the specified process summary filter.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processesSummaryFilter">has properties process name and runtime states</param>
        /// <returns>ProcessIdentityCollection object</returns>
        [SecuritySafeCritical]
        public ProcessIdentityCollection GetProcessesSummary(string sessionId, ProcessesSummaryFilter processesSummaryFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessesSummary(sessionId, processesSummaryFilter);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetAssociatedServerVariables

        /// <summary>
        /// Gets server variables associated to a business process definition.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">process identity</param>
        /// <returns>VariableAssociationCollection object</returns>
        [SecuritySafeCritical]
        public VariableAssociationCollection GetAssociatedServerVariables(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetAssociatedServerVariables(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetAssociatedIntegrations

        /// <summary>
        /// Gets integrations associated to a business process definition.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">process Identity</param>
        /// <returns>IntegrationSiteIdentity2Collection object</returns>
        [SecuritySafeCritical]
        public IntegrationSiteIdentity2Collection GetAssociatedIntegrations(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetAssociatedIntegrations(sessionId, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }


        #endregion

        #region CompareProcess

        /// <summary>
        /// Compare 2 versions of same process.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="process">identifies the process with the version for comparison</param>
        /// <param name="versionToCompareWith">the version number to compare the process with</param>
        /// <returns>CompareProcessOutput object</returns>
        [SecuritySafeCritical]
        public CompareProcessOutput CompareProcess(string sessionId, ProcessIdentity process, double versionToCompareWith)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // versionToCompareWith is a double, matching the version type returned by
                    // GetLatestProcessVersion.
                    return sdkChannelFactory.CreateChannel().CompareProcess(sessionId, process, versionToCompareWith);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GenerateSdkJsonPayload

        /// <summary>
        /// Generates the sample JSON-RPC v1.1 service method payload to invoke the selected TaldeRo service.
        /// For example: GenerateSdkJsonPayload (“ProcessService.SaveProcess”).
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="methodName">the name of the Service with the name of the method</param>
        /// <param name="processIdentity">the process identity</param>
        /// <returns>JsonPayload object</returns>
        [SecuritySafeCritical]
        public JsonPayload GenerateSdkJsonPayload(string sessionId, string methodName, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // methodName is forwarded as free text. The example in the summary shows the
                    // expected Service.Method form.
                    return sdkChannelFactory.CreateChannel().GenerateSdkJsonPayload(sessionId, methodName, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GenerateRestSdkJsonPayload

        /// <summary>
        /// Generates the sample JSON-RPC v1.1 service method payload to invoke the selected TaldeRo service.
        /// For example: GenerateRestSdkJsonPayload (“services/rest/sdk/SubmitBatch”).
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="serviceUrl">the url of the Service</param>
        /// <param name="processIdentity">the process identity</param>
        /// <returns>JsonPayload object</returns>
        [SecuritySafeCritical]
        public JsonPayload GenerateRestSdkJsonPayload(string sessionId, string serviceUrl, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GenerateRestSdkJsonPayload(sessionId, serviceUrl, processIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetProcessUnusedItems

        /// <summary>
        /// Returns a collection of unused items among the one provided in the processItems collection. An item is considered unused if it has no association
        /// at all in the business process (no nodes, no integrations references) or associated skins.
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        /// <param name="processItems">the process items</param>
        /// <returns>ProcessItemCollection object</returns>
        [SecuritySafeCritical]
        public ProcessItemCollection GetProcessUnusedItems(string sessionId, ProcessIdentity processIdentity, ProcessItemCollection processItems)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetProcessUnusedItems(sessionId, processIdentity, processItems);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region GetSkinUnusedItems

        /// <summary>
        /// Returns a collection of unused items among the one provided in the processItems collection. An item is considered unused if it has no association
        /// with the business process (no nodes, no integrations or server variable references).
        /// </summary>
        ///
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="processIdentity">the process identity</param>
        /// <param name="processItems">the process items</param>
        /// <returns>ProcessItemCollection object</returns>
        [SecuritySafeCritical]
        public ProcessItemCollection GetSkinUnusedItems(string sessionId, ProcessIdentity processIdentity, ProcessItemCollection processItems)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    return sdkChannelFactory.CreateChannel().GetSkinUnusedItems(sessionId, processIdentity, processItems);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion

        #region IsEventInUseInCaseOrFragments

        /// <summary>
        /// Gets a value indicating if the given event can be deleted in the case or any of its child fragments
        /// </summary>
        /// <param name="sessionId">the session id starting from LogIn</param>
        /// <param name="caseIdentity">the case identity in question</param>
        /// <param name="eventName">name of the event in question</param>
        /// <returns>true if event can be deleted otherwise returns false</returns>
        [SecuritySafeCritical]
        public bool IsEventInUseInCaseOrFragments(string sessionId, CaseIdentity caseIdentity, string eventName)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<IProcessService> sdkChannelFactory = SdkServicesCommunicator.CreateSdkProcessServiceChannelFactory(binding))
                {
                    // The summary describes the result as whether the event can be deleted, while
                    // the name asks whether it is in use. Check the server's meaning before
                    // inverting the result.
                    return sdkChannelFactory.CreateChannel().IsEventInUseInCaseOrFragments(sessionId, caseIdentity, eventName);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
        #endregion
    }
}
