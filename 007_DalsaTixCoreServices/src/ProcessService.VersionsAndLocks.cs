namespace DalsaTix.Core.Services
{
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Roles;
    using DalsaTix.Core.Model.Scripting;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.WorkQueueDefinitions;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Users;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.ServiceModel;
    using System.ServiceModel.Activation;

    /// <summary>
    /// ProcessService Interface for exposing process services.
    /// </summary>
    public partial class ProcessService : DefaultServiceBehavior, IProcessService
    {
        /// <summary>
        /// This method is used to Get the output variables of specific activity
        /// </summary>
        /// <param name="sessionId">String datatype represents session ID</param>
        /// <param name="processActivityIdentity">ProcessActivityIdentity represents the identity information of the activity</param>
        /// <returns>Returns the output variables of specific activity</returns>
        /// <exception cref="System.ArgumentNullException">If input parameter is null</exception>
        /// <exception cref="System.InvalidOperationException">If exception occurs while processing request</exception>
        public VariableCollection GetOutputVariablesForActivity(string sessionId, ProcessActivityIdentity processActivityIdentity)
        {
            VariableCollection variableCollection = new VariableCollection();
            // Arguments are checked outside the try block, as in most methods here, so their
            // exceptions reach the caller directly and are not turned into faults. ProcessId must
            // be non-empty, while ProcessName and Version are copied without checks.
            ArgumentValidator.ValidateForNotNull("processActivityIdentity", processActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processActivityIdentity.ProcessId);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Delete);
                ProcessReader processReader = new ProcessReader();
                ProcessIdentity processIdentity = new ProcessIdentity();
                processIdentity.Id = processActivityIdentity.ProcessId;
                processIdentity.Name = processActivityIdentity.ProcessName;
                processIdentity.Version = processActivityIdentity.Version;
                // NodeId is passed to the reader without a range check.
                short nodeId = processActivityIdentity.NodeId;
                // The reader fills variableCollection in place. The collection created at the top
                // is the one returned, and it is empty if the reader adds nothing.
                processReader.GetOutputVariablesForActivity(processIdentity, nodeId, variableCollection);
            }
            catch (Exception ex)
            {
                // Every exception raised in the try, session failures included, is converted by
                // ProcessExceptionAsFault and thrown. The method never returns a value after a
                // failure.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return variableCollection;
        }

        /// <summary>
        /// This method is used to Get the latest process version
        /// </summary>
        /// <param name="sessionId">String datatype represents session ID</param>
        /// <param name="processIdentity">ProcessIdentity represents the identity information of the process</param>
        /// <param name="status">To get the Latest released Private,released Public or Publish.</param>
        /// <param name="includeVersionInfo">Indicates whether to include version info.</param>
        /// <returns>Returns the latest process version</returns>
        /// <exception cref="System.ArgumentNullException">If input parameter is null</exception>
        /// <exception cref="System.InvalidOperationException">If exception occurs while processing request</exception>
        public ProcessVersion GetLatestProcessVersion(string sessionId, ProcessIdentity processIdentity, ProcessStatusType status, bool includeVersionInfo)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ProcessVersion processVersion = new ProcessVersion();
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Delete);
                ProcessReader processReader = new ProcessReader();
                // The status selects which released or published version is wanted and goes to the
                // reader unchecked. The placeholder created above is replaced by the reader's
                // result.
                processVersion = processReader.GetLatestProcessVersion(processIdentity, status, includeVersionInfo);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return processVersion;
        }

        /// <summary>
        /// This method is used to Get the latest version of skin
        /// </summary>
        /// <param name="sessionId">String datatype represents session ID</param>
        /// <param name="skinIdentity">Process skin identity</param>
        /// <returns>Returns the latest version of skin</returns>
        /// <exception cref="System.ArgumentNullException">If input parameter is null</exception>
        /// <exception cref="System.InvalidOperationException">If exception occurs while processing request</exception>
        public double GetLatestVersionForSkin(string sessionId, SkinIdentity skinIdentity)
        {
            // The 0.00 initial value is never returned as a default: success overwrites it and any
            // failure throws.
            double skinVersion = 0.00;
            ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);
            // The skin id must be non-empty; the version value returned comes straight from the
            // reader.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("skinid", skinIdentity.Id);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Delete);
                ProcessReader processReader = new ProcessReader();
                skinVersion = processReader.GetLatestVersionForSkin(skinIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return skinVersion;
        }

        /// <summary>
        /// This method is used to get the process capture name and roles attached to BP
        /// </summary>
        /// <param name="sessionId">String datatype represents session ID</param>
        /// <param name="processIdentity">ProcessIdentity represents the identity information of the process</param>
        /// <returns>Returns the process capture settings</returns>
        /// <exception cref="System.ArgumentNullException">If input parameter is null</exception>
        /// <exception cref="System.InvalidOperationException">If exception occurs while processing request</exception>
        public ProcessCaptureSettings GetProcessCaptureSettings(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ProcessCaptureSettings processCaptureSettings = null;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Delete);
                ProcessReader processReader = new ProcessReader();
                // The reader's settings object is returned as it is. The initial null survives
                // only if the reader itself returns null.
                processCaptureSettings = processReader.GetProcessCaptureSettings(processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return processCaptureSettings;
        }
        /// <summary>
        /// Reads the business process settings for the given process. The Id must be non-empty, and
        /// both argument checks run outside the try. The session is checked with Validate3 and its
        /// result is not used. The reader's result is returned as it is.
        /// </summary>
        public BusinessProcessSettings GetProcessSettings(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            BusinessProcessSettings businessProcessSettings = null;
            try
            {
                SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.Delete);
                ProcessReader processReader = new ProcessReader();
                businessProcessSettings = processReader.GetProcessSettings(processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return businessProcessSettings;
        }

        /// <summary>
        /// Retrieve the last version of process name for given process id.
        /// </summary>
        /// <param name="sessionId">String datatype represents session ID</param>
        /// <param name="processIdentity">ProcessIdentity represents the id of the process</param>
        /// <returns>ProcessName represents the process name</returns>
        /// <exception cref="System.ArgumentNullException">If input parameter is null</exception>
        /// <exception cref="InvalidOperationException">If exception occurs while processing request</exception>
        public string GetLatestProcessNameForId(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            try
            {
                // Validate3's result is kept here, unlike in GetProcessSettings, because its
                // log-on protocol decides whether the name is localized below.
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.None, PermissionType.Delete);
                ProcessReader processReader = new ProcessReader();
                processIdentity.Name = processReader.GetLatestProcessNameForId(processIdentity);
                // Localization is skipped when validation returned no session data, and for Task
                // and SystemTask log-ons, so those callers get the name as stored. The caller's
                // processIdentity is changed in place: the reader's name overwrites Name, and the
                // value returned is whatever Name holds after localization.
                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.Task && sessionData.LogOnProtocol != LogOnProtocol.SystemTask)
                {
                    Localization.LocalizationHelper.LocalizeProcessIdentity(processIdentity);
                }
                return processIdentity.Name;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns true if a map exists for supplied process Identity
        /// </summary>
        /// <param name="sessionId">String datatype represents session ID</param>
        /// <param name="processIdentity">ProcessIdentity represents the of the process</param>
        /// <exception cref="System.ArgumentNullException">If input parameter is null</exception>
        /// <exception cref="InvalidOperationException">If exception occurs while processing request</exception>
        /// <returns>Returns true if a map exists for supplied master Identity</returns>
        public bool ProcessMapExists(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            bool flag = false;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Delete);
                ProcessReader processReader = new ProcessReader();
                // The flag stays false only if the reader returns false, because any failure
                // throws instead of returning.
                flag = processReader.ProcessMapExists(processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return flag;
        }

        /// <summary>
        /// Checks if a Process Map Exists.This method determines existence internal to the server, since the 
        /// DAC is not exposed to the SDK.
        /// </summary>
        /// <param name="sessionId">String datatype represents session ID</param>
        /// <param name="processIdentity">Refers to the Process Identity</param>
        /// <exception cref="System.ArgumentNullException">If input parameter is null</exception>
        /// <exception cref="InvalidOperationException">If exception occurs while processing request</exception>
        /// <returns>
        /// Returns a boolean indicating whether the Process Map exists or Not.Returns True if the maps exists.
        /// </returns>
        public bool ProcessMapNameExists(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            bool flag = false;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Delete);
                ProcessReader processReader = new ProcessReader();
                // The existence check runs inside the server through the reader. The flag is
                // whatever the reader returns.
                flag = processReader.ProcessMapNameExists(processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return flag;
        }

        /// <summary>
        /// This method is used to for obtaining the collection of activity nodes
        /// for the specified process.
        /// </summary>
        /// <param name="sessionId">String datatype represents session ID</param>
        /// <param name="processIdentity">Process identity represents the identity information of the master process.</param>
        /// <returns>Returns the collection of nodes for the specified process.</returns>
        /// <exception cref="System.ArgumentNullException">If input parameter is null</exception>
        /// <exception cref="InvalidOperationException">If exception occurs while processing request</exception>
        public NodeIdentityCollection RetrieveActivityMapNodes(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            NodeIdentityCollection nodeCollection = new NodeIdentityCollection();
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Delete);
                ProcessReader processReader = new ProcessReader();
                // The empty collection created above is replaced by the reader's result, so what
                // is returned is exactly what the reader gives.
                nodeCollection = processReader.RetrieveActivityMapNodes(processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return nodeCollection;
        }

        /// <summary>
        /// This method is used for obtaining the collection of activity nodes
        /// for the specified process in order to Activity to Process mapping.
        /// </summary>
        /// <param name="sessionId">String datatype represents session ID</param>
        /// <param name="processIdentity">Process identity represents the identity information of the master process.</param>
        /// <returns>Returns the collection of nodes for the specified process.</returns>
        /// <exception cref="System.ArgumentNullException">If input parameter is null</exception>
        /// <exception cref="InvalidOperationException">If exception occurs while processing request</exception>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public NodeCollection RetrieveMapNodesForActProbMap(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            NodeCollection nodeCollection = new NodeCollection();
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Delete);
                ProcessReader processReader = new ProcessReader();
                // The reader's collection replaces the empty one created above and is returned as
                // it is.
                nodeCollection = processReader.RetrieveMapNodesForActProbMap(processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return nodeCollection;
        }

        /// <summary>
        /// Releases the specified business process
        /// </summary>
        /// <param name="sessionId">String datatype represents session ID</param>
        /// <param name="processIdentity">Identity of the process to be released</param>
        /// <exception cref="System.ArgumentNullException">If input parameter is null</exception>
        /// <exception cref="InvalidOperationException">If exception occurs while processing request</exception>
        public void ReleaseBusinessProcess(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            try
            {
                // Release requires Change on the Process ACL. The map type is not looked up here,
                // so business rules are checked against the Process ACL as well.
                SessionValidator.Validate(ref sessionId, false, AclType.Process, PermissionType.Change);
                ProcessWriter processWriter = new ProcessWriter();
                processWriter.ReleaseBusinessProcess(processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method is to check if a process is currently locked by another resource.
        /// </summary>
        /// <param name="sessionId">String datatype represents session ID</param>
        /// <param name="processIdentity">Reference to process which needs to be locked.</param>
        /// <exception cref="InvalidOperationException">If exception occurs while processing request</exception>
        /// <returns>The resource Identity of the locked process.</returns>
        public ResourceIdentity IsProcessLocked(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ResourceIdentity processLock = null;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Delete);
                ProcessReader processReader = new ProcessReader();
                // The reader's result is returned unchanged; the value when no lock is held is
                // whatever the reader gives.
                processLock = processReader.IsProcessLocked(processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return processLock;
        }

        /// <summary>
        /// This method is used to detect if the scripting language defined by the specified language identity is in use.
        /// </summary>
        /// <param name="sessionId">Session identity</param>
        /// <param name="scriptLanguageIdentity">A language identity</param>
        /// <returns>True if the language referenced is currently in use, false otherwise.</returns>
        public bool IsScriptLanguageInUse(string sessionId, ScriptingLanguageIdentity scriptLanguageIdentity)
        {
            // Only null is checked; the language identity's members reach the reader unvalidated.
            ArgumentValidator.ValidateForNotNull("scriptLanguageIdentity", scriptLanguageIdentity);
            bool flag = false;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Delete);
                ProcessReader processReader = new ProcessReader();
                flag = processReader.IsScriptLanguageInUse(scriptLanguageIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return flag;
        }

        /// <summary>
        /// Verifies if a masterprocess is referenced by a child map.
        /// </summary>
        /// <param name="sessionId">String datatype represents session ID</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>
        /// Returns true if mapUsedAsChildMap is 1 in mapdefinition table
        /// Returns false if mapUsedAsChildMap is 0 in mapdefinition table
        /// </returns>
        public bool IsMapUsedAsChildMap(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            bool flag = false;
            try
            {
                // This check requires Read on the Process ACL, unlike the other lookups in this
                // class.
                SessionValidator.Validate(ref sessionId, false, AclType.Process, PermissionType.Read);
                ProcessReader processReader = new ProcessReader();
                flag = processReader.IsMapUsedAsChildMap(processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return flag;
        }

        /// <summary>
        /// This method is used to for obtaining the collection of activity nodes 
        /// for the specified process that use dynamic resource allocation.
        /// </summary>
        /// <param name="sessionId">String datatype represents session ID</param>
        /// <param name="processIdentity">Process identity represents the identity of a
        /// <see cref="ProcessIdentity">Process</see>.</param>
        /// <returns>
        /// Returns the collection of nodes for the specified process.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">If input parameter is null</exception>
        /// <exception cref="InvalidOperationException">If exception occurs while processing request</exception>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public NodeIdentityCollection RetrieveMapNodesUsingDynResAlloc(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            NodeIdentityCollection nodeIdentities = null;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Delete);
                ProcessReader processReader = new ProcessReader();
                // The null initial value is replaced by the reader's result, and a failure throws
                // before anything is returned.
                nodeIdentities = processReader.RetrieveMapNodesUsingDynResAlloc(processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return nodeIdentities;
        }

        /// <summary>
        /// This method is to lock the the process.
        /// </summary>
        /// <param name="sessionId">String datatype represents session ID</param>
        /// <param name="processIdentity">Reference to process which needs to be locked.</param>
        /// <exception cref="System.ArgumentNullException">If input parameter is null</exception>
        /// <exception cref="InvalidOperationException">If exception occurs while processing request</exception>
        public void LockProcess(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            // The map type is read before the session is validated because it decides which ACL
            // the validation uses. GetMapProcessType receives sessionId as the caller passed it,
            // before Validate can rewrite it through ref.
            try
            {
                // NOTE: To lock a business rule we needs to pass Business Rule Acl type  
                short type = GetMapProcessType(sessionId, processIdentity.Id);
                ResourceIdentity resourceIdentity = new ResourceIdentity();
                // Business rules are validated against the BusinessRule ACL and every other map
                // type against the Process ACL, both needing Change. The resource identity
                // returned here is the one used for the artifact check and handed to the writer.
                if (Enums.IsBusinessRule((ProcessType)type))
                {
                    resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.BusinessRule, PermissionType.Change);
                }
                else
                {
                    resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Process, PermissionType.Change);
                }
                // Artifact access is checked for this process id and version using the identity
                // returned by validation, so it must follow the Validate call. If it throws, the
                // writer is never reached and nothing is locked.
                SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.Update, PermissionType.Change, processIdentity.Id, processIdentity.Version);

                ProcessWriter processWriter = new ProcessWriter();
                processWriter.LockProcess(processIdentity, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method is to unlock the process.
        /// </summary>
        /// <param name="sessionId">String datatype represents session ID</param>
        /// <param name="processIdentity">Reference to process which needs to be locked.</param>
        /// <param name="lockResourceInfo">Reference to the resource which removes the lock.</param>
        /// <exception cref="System.ArgumentNullException">If input parameter is null</exception>
        /// <exception cref="InvalidOperationException">If exception occurs while processing request</exception>
        public void UnlockProcess(string sessionId, ProcessIdentity processIdentity, ResourceIdentity lockResourceInfo)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            // The lock resource must be non-null with a non-empty Id before any session or type
            // lookup takes place.
            ArgumentValidator.ValidateForNotNull("lockResourceInfo", lockResourceInfo);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", lockResourceInfo.Id);

            // As in LockProcess, the map type is looked up first to choose between the
            // BusinessRule and Process ACL. The lookup gets sessionId before Validate may rewrite
            // it.
            try
            {
                // NOTE: To lock a business rule we needs to pass Business Rule Acl type  
                short type = GetMapProcessType(sessionId, processIdentity.Id);
                ResourceIdentity resourceIdentity = new ResourceIdentity();
                if (Enums.IsBusinessRule((ProcessType)type))
                {
                    resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.BusinessRule, PermissionType.Change);
                }
                else
                {
                    resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Process, PermissionType.Change);
                }
                // Only Change or Delete lets the unlock continue. Any other value, None included,
                // ends the call with a user error whose code depends on whether the map is a
                // business rule. Access type 0 is passed as it stands. sessionId here is the value
                // left by Validate.
                PermissionType permission = (PermissionType)GetAccessPermission(sessionId, processIdentity, resourceIdentity.Id, (short)0);
                if (permission != PermissionType.Change && permission != PermissionType.Delete)
                {
                    if (Enums.IsBusinessRule((ProcessType)type))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.EUSH_BUSRULE_CHG_PERM_ERROR, null);
                    }
                    throw ExceptionHandler.CreateUserException(ErrorCode.EUSH_OBJ_CHG_PERM_ERROR, null);
                }
                // This check runs after the permission check and before the writer. A caller
                // lacking Change or Delete therefore gets the permission error first. The lock is
                // removed only if this call returns without throwing.
                checkIfProcessIsCheckedOut(processIdentity, (ProcessType)type, false);
                ProcessWriter processWriter = new ProcessWriter();
                processWriter.UnlockProcess(processIdentity, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method is used to update the scripting language program IDs.
        /// This method will be called when the user changes scripting language program ids.
        /// </summary>
        /// <param name="sessionId">Session identity</param>
        /// <param name="oldScriptProgId">The old script server program id.</param>
        /// <param name="newScriptProgId">The new script server program id.</param>
        public void UpdateScriptActivityProgIds(string sessionId, string oldScriptProgId, string newScriptProgId)
        {
            // Both prog ids must be non-empty. Equal old and new values are not rejected here.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("oldScriptProgId", oldScriptProgId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("newScriptProgId", newScriptProgId);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Delete);
                ProcessWriter processWriter = new ProcessWriter();
                processWriter.UpdateScriptActivityProgIds(oldScriptProgId, newScriptProgId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method checks whether the exception map is valid for the given process
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="processIdentity">process identity</param>
        /// <returns>true, if exception map is valid, else false</returns>
        public bool ValidExceptionMap(string sessionId, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            bool flag = false;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Delete);
                ProcessReader processReader = new ProcessReader();
                // The validity result comes only from the reader. The false initial value is never
                // returned after a failure, because failures throw.
                flag = processReader.ValidExceptionMap(processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return flag;
        }

        /// <summary>
        /// This method is used to update WQ object field as in Business process for the specified process.
        /// </summary>
        /// <param name="processIdentity">Process identity represents the identity of a <see cref="ProcessIdentity">Process</see>.</param>
        /// <param name="workQueueDefinitionIdentity">Work queue identity defines the identity of the work queue.</param>
        /// <param name="workQueueExist">Indicates whether a work queue with a particular name exists.</param>
        /// <exception cref="System.ArgumentNullException">If input parameter is null.</exception>
        /// <exception cref="InvalidOperationException">If exception occurs while processing request.</exception>
        public void UpdateBusinessProcessWorkQueueDefinition(string sessionId, ProcessIdentity processIdentity,
            WorkQueueDefinitionIdentity workQueueDefinitionIdentity, short workQueueExist)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Delete);
                ProcessWriter processWriter = new ProcessWriter();
                // workQueueExist is passed through unchecked, so any short value reaches the
                // writer. Only non-null is required of the work queue identity, not a non-empty
                // id.
                processWriter.UpdateBusinessProcessWorkQueueDefinition(processIdentity, workQueueDefinitionIdentity, workQueueExist);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Fetches the information of all the work queue locks as well as the number of work items currently locked
        /// for the given process queue
        /// </summary>
        /// <param name="sessionId">Session identifier.</param>
        /// <param name="processIdentity">Identity of the process.</param>
        /// <param name="nodeId">Node identifier.</param>
        public NodeSummaryCollection GetOrigins(string sessionId, ProcessIdentity processIdentity, short nodeId)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            NodeSummaryCollection nodeSummaries = null;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Delete);
                ProcessReader processReader = new ProcessReader();
                // nodeId is not checked here, so any short value, negative ones included, goes to
                // the reader.
                nodeSummaries = processReader.GetOrigins(processIdentity, nodeId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return nodeSummaries;
        }

        /// <summary>
        /// This method is used to Get the documentation for the Processes
        /// </summary>
        /// <param name="sessionId">String datatype represents session ID</param>
        /// <param name="processDocumentSettings">Process identity</param>
        /// <returns>Returns the Documentation for the Process</returns>
        /// <exception cref="System.ArgumentNullException">If input parameter is null</exception>
        /// <exception cref="System.InvalidOperationException">If exception occurs while processing request</exception>
        public ProcessDocument GetProcessDocument(string sessionId, ProcessDocumentSettings processDocumentSettings)
        {
            // Only the settings object itself is checked for null; its Processes, DocPath and
            // other members are not validated here.
            ArgumentValidator.ValidateForNotNull("processDocumentSettings", processDocumentSettings);

            // The empty document created here is returned only after both fields are set, because
            // any failure throws instead.
            ProcessDocument processDocument = new ProcessDocument();

            try
            {
                // Documentation requires Read on the Process ACL, unlike the lookups here that
                // pass AclType.None.
                SessionValidator.Validate(ref sessionId, false, AclType.Process, PermissionType.Read);
                // Group resource members, categories and resources are always exported, whatever
                // the settings say. Every other option is copied from processDocumentSettings
                // without checks, so null members pass through unchanged.
                ProcessDocumentExportOptions exportOptions = new ProcessDocumentExportOptions();
                exportOptions.ExportGroupResourceMembers = true;
                exportOptions.ExportCategories = true;
                exportOptions.ExportResources = true;
                exportOptions.ProcessesToExport = processDocumentSettings.Processes;
                exportOptions.AssociateData = processDocumentSettings.AssociatedDataToDocument;
                exportOptions.MapData = processDocumentSettings.DataToDocument;
                exportOptions.Format = processDocumentSettings.OutputFormat;
                exportOptions.Path = processDocumentSettings.DocPath;
                exportOptions.DocumentationMode = processDocumentSettings.DocumentationMode;
                exportOptions.ProcessToDocument = processDocumentSettings.ProcessToDocument;
                // The process list goes both as the first argument and in ProcessesToExport. The
                // result supplies the exported processes and the Xml output of the document.
                ExportedProcessDocument exportedProcessDocument = ExportProcessDocument(processDocumentSettings.Processes, exportOptions);
                processDocument.Processes = exportedProcessDocument.ExportedProcesses;
                processDocument.DocumentOutput = exportedProcessDocument.Xml;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return processDocument;
        }

        /// <summary>
        /// Get share level of resource
        /// </summary>
        /// <param name="sessionId">String datatype represents session ID</param>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="accessType">Type of share e.g. Update, Delete</param>
        /// <returns>Share Level</returns>
        public short GetProcessAccessPermission(string sessionId, ProcessIdentity processIdentity, short accessType)
        {
            short permission = (short)PermissionType.None;
            try
            {
                // Unlike most methods here, the null check sits inside the try, so a null
                // processIdentity comes back as a service fault. Only null is rejected; an empty
                // Id is passed on to the reader.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Delete);
                ProcessReader processReader = new ProcessReader();
                // The short accessType is cast to AccessType without a range check, and the
                // reader's result is narrowed back to short. The initial None is never returned,
                // because success overwrites it and failure throws.
                permission = (short)processReader.GetAccessPermission(processIdentity, resourceIdentity.Id, (AccessType)accessType);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return permission;
        }

        /// <summary>
        /// Method to get the role identify from role name
        /// </summary>
        /// <param name="sessionId">String datatype represents session ID</param>
        /// <param name="roleIdentity">RoleIdentity</param>
        /// <returns>Returns the role identity for the role</returns>
        /// <exception cref="System.ArgumentNullException">If input parameter is null.</exception>
        /// <exception cref="InvalidOperationException">If exception occurs while processing request.</exception>
        public RoleIdentity GetRoleIdentity(string sessionId, RoleIdentity roleIdentity)
        {
            try
            {
                // The null check is inside the try, so a null roleIdentity is reported as a fault
                // rather than as an ArgumentNullException.
                ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Delete);
                ProcessReader processReader = new ProcessReader();
                // The reader fills roleIdentity in place, and the same instance the caller passed
                // is returned.
                processReader.GetRoleIdentity(roleIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return roleIdentity;
        }

        /// <summary>
        /// Method to get the Skin identity from skin name.
        /// </summary>
        /// <param name="sessionId">String datatype represents session ID</param>
        /// <param name="skinIdentity">SkinIdentity</param>
        /// <returns>Returns the skin identity for the skin.</returns>
        /// <exception cref="System.ArgumentNullException">If input parameter is null</exception>
        /// <exception cref="InvalidOperationException">If exception occurs while processing request</exception>
        public SkinIdentity GetSkinIdentity(string sessionId, SkinIdentity skinIdentity)
        {
            try
            {
                // The null check is inside the try, so a null skinIdentity is reported as a fault
                // rather than as an ArgumentNullException.
                ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Delete);
                ProcessReader processReader = new ProcessReader();
                // The reader fills skinIdentity in place, and the caller's own instance is
                // returned.
                processReader.GetSkinIdentity(skinIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return skinIdentity;
        }
    }
}
