#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.ServiceModel;
using System.Threading;

using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Constants;
using DalsaTix.Common.ErrorHandling;
using AssemblyCommon = DalsaTix.Common;
using DalsaTix.Common.Logging;
using DalsaTix.Common.ScriptSecurity;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Interfaces.ScriptSecurity;
using DalsaTix.Integration.Common.ErrorHandling;

#endregion

namespace DalsaTix.Core
{
    public class SafeAssemblyExecutor : IDisposable
    {
        #region Private Fields

        private List<RetryError> supportedExceptions;
        private EventWaitHandle notifyEvent;
        private string eventName = string.Empty;
        private string tenantCode = string.Empty;
        private string executableName = string.Empty;
        private string environmentName = string.Empty;

        // This was introduced for performance issues. Once we fail to open the event once, we don't even bother checking again.
        private bool eventDoesNotExist;
        /// <summary>
        /// This is updated by ProcessRuntimeException on every failed pipe call and is never reset
        /// here, so it accumulates across retries of this instance.
        /// </summary>
        private int currentThreadRetryCount;

        private Process process;

        // This serialized context contains the HttpContext, WorkflowContext and the CurrentIdentityTokenUser.
        private readonly string captureSerializedContext = AssemblyCommon.CaptureContext.CaptureContextData.Current.SerializeContext();

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes an instance of the SafeAssemblyExecutor class.
        /// </summary>
        public SafeAssemblyExecutor()
        {
            tenantCode = GlobalSettings.GetTenantCode();

            environmentName = ApplicationSettings.EnvironmentName;

            RetrieveAssemblyName();

            // executableName is part of the name, so RetrieveAssemblyName must run first.
            // Instances with the same entry assembly, tenant and environment share one helper, one
            // event and one pipe.
            eventName = "KTAProcessEventName" + executableName + tenantCode + environmentName;

            supportedExceptions = AssemblyErrorProcessor.RetrieveSupportedErrorTypes();            
        }
        #endregion

        #region Destructor
        /// <summary>
        /// Finalizes an instance of the SafeAssemblyExecutor class.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
        ~SafeAssemblyExecutor()
        {
            Dispose(false);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Executes the assembly
        /// </summary>
        /// <param name="methodParameters">method parameters</param>
        /// <param name="scriptAssembly">True if this is a script assembly, else false.</param>
        /// <param name="assemblyName">name of class.</param>
        /// <param name="dllName">dll name.</param>
        /// <returns>The result of the assembly execution.</returns>
        public object Execute(object methodParameters, bool scriptAssembly, string assemblyName, string dllName)
        {
            try
            {
                // A zero or negative wait interval is rejected before any helper is started.
                if (ApplicationSettings.ScriptExecutorWaitIntervalInSeconds <= 0)
                {
                    throw ExceptionHandler.CreateUserException(
                        ServerExceptions.AssemblyInvocationRequestTimeout,
                        null);
                }

                // The result comes back as a string and is turned into objects here, which needs
                // the caller's types to be resolvable in this domain.
                string serializedOutputParameters = CreateProcessAndExecute(methodParameters, scriptAssembly, assemblyName, dllName);
                object returnObject = null;
                try
                {
                    returnObject = CustomSerializer.DeserializeBinary(
                        serializedOutputParameters,
                        assemblyName,
                        dllName);
                }
                catch (Polenter.Serialization.Core.DeserializingException)
                {
                    // This is the fallback: the dll is loaded from the known folders and
                    // deserialization is retried with a resolver. Only if that also fails is the
                    // original DeserializingException rethrown.
                    returnObject = TryLoadAssembly(serializedOutputParameters, assemblyName, dllName);
                    if (returnObject == null)
                    {
                        throw;
                    }
                }

                return returnObject;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Disposes all resources used by this instance.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void CreateNewDotNetCoreProcess(string exeName)
        {
            // This starts a helper using the .NET Core path rules and the same tenant limit, then
            // throws if it already exited with a nonzero code other than -6.
            this.CreateNewExecutorProcess(exeName, true);
            ValidateProcessReturnCode(true);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Disposes all resources used by this instance.
        /// </summary>
        /// <param name="disposing">Determines if is safe to dispose managed resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeNotifyEvent();

                if (process != null)
                {
                    process.Dispose();
                    process = null;
                }
            }
        }

        /// <summary>
        /// Creates new exe process
        /// </summary>
        /// <param name="exeName">process to start</param>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ScriptSecurity")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        private EventWaitHandle CreateNewExecutorProcess(string exeName, bool isDotNetCoreCall)
        {
            // This counts helpers of all tenants. At the limit, a slot held by another tenant's
            // helper is reclaimed before a new helper starts.
            if (Model.ScriptSecurity.ExecutorProcesses.Count == ApplicationSettings.MaxNumberOfTenantProcesses)
            {
                Logger.LogMessage("ScriptSecurity: Trying to start new instance of executor process of tenant " + eventName, LogCategory.Information);

                // We exceeded the max allowed running executor processes, we need to revoke one.
                int maxRetryCount = ApplicationSettings.TenantExecutorProcessShutdownRetryCount;
                Model.ScriptSecurity.TenantProcessInfo tenantProcessInfo = null;
                int retryCount = 0;
                bool processHasExited = false;
                // Because this is a do-while, at least one pass runs. If the configured retry
                // count is zero or less, only that one pass runs.
                do
                {
                    // An entry is removed only after its process has exited, so a pass that times
                    // out picks from the same list again.
                    tenantProcessInfo = Model.ScriptSecurity.ExecutorProcesses.GetLastUsedTenantAndProcessId();
                    processHasExited = TimeboxedWaitForProcessToExit(tenantProcessInfo.ExecutorProcessId);

                    retryCount++;

                    if (processHasExited)
                    {
                        CleanupOldInstanceOfExecutorProcess(tenantProcessInfo.TenantId, false);
                        Logger.LogMessage("ScriptSecurity: found one slot to start executor process of tenant " + eventName, LogCategory.Information);
                        break;
                    }
                }
                while (retryCount < maxRetryCount);

                // processHasExited means the loop left through break after a slot
                // was freed.
                if (processHasExited)
                {
                    CreateExecutorProcessInstance(exeName, isDotNetCoreCall);
                }
                else
                {
                    Logger.LogMessage("ScriptSecurity: timeout, could not start executor process of tenant " + eventName, LogCategory.Information);
                    throw ExceptionHandler.CreateUserException(
                            ServerExceptions.ScriptSecurityExecutorFailedToStart,
                            null);
                }
            }
            else
            {
                CreateExecutorProcessInstance(exeName, isDotNetCoreCall);
            }

            return this.notifyEvent;
        }

        private Assembly AssemblyResolveEvent(object sender, ResolveEventArgs args)
        {
            // This matches by substring of FullName, so the first loaded assembly whose full name
            // contains the requested name is returned.
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(assembly => assembly.FullName.Contains(args.Name));
        }

        private object TryLoadAssembly(string serializedOutputParameters, string assemblyName, string dllName)
        {
            try
            {
                // Load assembly from path.
                var assemblyPath = GetAssemblyFullPath(dllName);
                // If the dll is in neither folder, the retry still runs, relying only on already
                // loaded assemblies through the resolver.
                if (!string.IsNullOrWhiteSpace(assemblyPath))
                {
                    LoadAssemblyFromPath(assemblyPath);
                }

                // The handler is attached only for this retry and always detached in finally, so
                // it does not stay on the AppDomain.
                AppDomain.CurrentDomain.AssemblyResolve += AssemblyResolveEvent;
                return CustomSerializer.DeserializeBinary(
                                serializedOutputParameters,
                                assemblyName,
                                dllName);
            }
            catch (Polenter.Serialization.Core.DeserializingException)
            {
                // null tells Execute to rethrow the first deserialization error.
                return null;
            }
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve -= AssemblyResolveEvent;
            }
        }

        /// <summary>
        /// Generates and returns the full path of an assembly (i.e) "C:\ProgramData\Agility Server2022\CoreShared\ServerAssemblies\BundleFramework.Wizard.v5.75.dll"
        /// </summary>
        /// <param name="assemblyName">Name of an assembly including version information</param>
        /// <returns>Full path of Assembly</returns>
        private string GetAssemblyFullPath(string assemblyName)
        {
            // Check for KSFramework assembly.
            string processWorkingDirectory = Path.Combine(FileAccessor.GetDotNetAssemblyPath, assemblyName + ".dll");
            if (File.Exists(processWorkingDirectory))
            {
                return processWorkingDirectory;
            }

            // Check for Wizard assembly
            processWorkingDirectory = Path.Combine(FileAccessor.GetScriptAssemblyPath, assemblyName + ".dll");
            // This is checked only when the dll is absent from the .NET assembly folder, so a file
            // present in both places loads from there.
            if (File.Exists(processWorkingDirectory))
            {
                return processWorkingDirectory;
            }

            // Cant find type in known locations.
            return null;
        }

        /// <summary>
        /// Load's assembly from a given path
        /// </summary>
        /// <param name="path">Path of an assembly</param>
        /// <returns>Assembly</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "The call to LoadFrom is required.")]
        private Assembly LoadAssemblyFromPath(string path)
        {
            if (File.Exists(path))
            {
                return Assembly.LoadFrom(path);
            }

            return null;
        }

        /// <summary>
        /// Creates a process and executes it.
        /// </summary>        
        /// <param name="methodParameters">method parameters</param>
        /// <param name="scriptAssembly">True if this is a script assembly, else false.</param>
        /// <param name="assemblyName">name of class.</param>
        /// <param name="dllName">dll name.</param>
        /// <returns>Returns the data of the object after being executed within the safe appdomain instance.</returns>
        private string CreateProcessAndExecute(object methodParameters, bool scriptAssembly, string assemblyName, string dllName)
        {
            // This is where we establish a communication event between the process here, and the one we create
            SetSystemEvents();

            // Get result object from the secured domain
            return ExecuteInSecuredDomain(methodParameters, scriptAssembly, assemblyName, dllName);
        }

        /// <summary>
        /// Sets the system events.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "Logs")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Logs")]
        private void SetSystemEvents()
        {
            try
            {
                try
                {
                    // After one failed open, later calls skip OpenExisting until
                    // DisposeNotifyEvent clears the flag.
                    if (!this.eventDoesNotExist)
                    {
                        // This opens with read and synchronize rights only, because this side only
                        // waits on the event.
                        this.notifyEvent = EventWaitHandle.OpenExisting(eventName, EventWaitHandleRights.ReadPermissions | EventWaitHandleRights.Synchronize);
                        Logger.LogMessage("ScriptSecurity: Connected to existing instance of executor process of tenant " + eventName, LogCategory.Information);
                    }
                }
                catch (WaitHandleCannotBeOpenedException)
                {
                    eventDoesNotExist = true;
                    Logger.LogMessage("ScriptSecurity: Failed to connect to existing instance of executor process of tenant " + eventName, LogCategory.Information);
                }

                if (eventDoesNotExist)
                {
                    notifyEvent = CreateNewExecutorProcess("DalsaTix.Core.Executor.exe", false);
                }

                Logger.LogMessage("ScriptSecurity: Waiting for executor process of tenant " + eventName, LogCategory.Information);
                // The WaitOne result is ignored. A timeout alone is no error; only the helper's
                // exit code, checked next, can fail the call.
                notifyEvent.WaitOne(ApplicationSettings.ExecutorProcessResponseTimeoutInMilliseconds);
                this.ValidateProcessReturnCode(true);
            }
            catch (System.Exception e)
            {
                Logger.LogMessage("ScriptSecurity: Critical error for tenant " + eventName, LogCategory.Information);
                // Releasing the handle clears eventDoesNotExist, so the next call tries to open
                // the event again.
                this.DisposeNotifyEvent();

                // Already-classified errors and WCF faults pass through unchanged. Anything else
                // is wrapped as ErrorWaitHandleWaitOneCallException with the original as inner
                // exception.
                if (!(e is AssemblyCommon.ErrorHandling.UserException || e is AssemblyCommon.ErrorHandling.SystemException || e is FaultException))
                {
                    throw ExceptionHandler.CreateSystemException(
                        ServerExceptions.ErrorWaitHandleWaitOneCallException,
                        e);
                }
                
                throw;
            }
        }

        /// <summary>
        /// Executes a given object within a processes domain restricted by the policy file
        /// </summary>
        /// <param name="methodParameters">method parameters</param>
        /// <param name="scriptAssembly">True if this is a script assembly, else false.</param>
        /// <param name="assemblyName">name of class.</param>
        /// <param name="dllName">dll name.</param>
        /// <returns>returns the value of the call.</returns>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "recreateProcess")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "reexecuteAssembly")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ScriptSecurity")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private string ExecuteInSecuredDomain(object methodParameters, bool scriptAssembly, string assemblyName, string dllName)
        {
            Logger.LogMessage("ScriptSecurity: Invoked method ExecuteInSecuredDomain()", LogCategory.Information);

            bool recreateProcess = false;
            bool reexecuteAssembly = false;
            string result = null;
            ChannelFactory<IAssemblyExecutorService> serverChannelFactory = null;
            // The pipe name is built from the same three parts as eventName with a different
            // prefix.
            string safeAssemblyExecutorPipeName = "KTAAssemblyExecutor" + executableName + tenantCode + environmentName;
            string assemblyExecutorServerEndpointUrl = "net.pipe://localhost/" + safeAssemblyExecutorPipeName + "/" + safeAssemblyExecutorPipeName;
            try
            {
                serverChannelFactory = CreateAssemblyExecutorServerChannelFactory(assemblyExecutorServerEndpointUrl);
                IAssemblyExecutorService assemblyExecutorService = serverChannelFactory.CreateChannel();

                // Update LastRequestTime of the tenant that is making call to this process
                Model.ScriptSecurity.ExecutorProcesses.Update(tenantCode);

                string serializedMethodParameters = CustomSerializer.SerializeBinary(
                    methodParameters,
                    assemblyName,
                    dllName);

                // Serializing the Output path in Executor process.
                var serverOutputPath = FileAccessor.GetOutputFolder;
                var trustedAssemblies = TrustedAssemblyCache.ReadTrustedAssemblies();

                result = assemblyExecutorService.ExecuteMethod(tenantCode, captureSerializedContext, serializedMethodParameters, environmentName, serverOutputPath, scriptAssembly, trustedAssemblies);
            }
            catch (System.Exception ex)
            {
                for (System.Exception e = ex; e != null; e = e.InnerException)
                {
                    Logger.LogMessage("ScriptSecurity: Exception during WCF call, " + e.Message, LogCategory.Error);
                }

                // This decides the retry. recreateProcess restarts the helper and
                // reexecuteAssembly repeats the call on the same helper. With neither set, the
                // null result is returned. The retry count is passed by ref, so it spans every
                // recursive attempt made by this instance.
                AssemblyErrorProcessor.ProcessRuntimeException(ex, supportedExceptions, ref recreateProcess, ref reexecuteAssembly, ref currentThreadRetryCount);

                Logger.LogMessage("ScriptSecurity: Exception during WCF call, recreateProcess flag is " + recreateProcess, LogCategory.Error);
                Logger.LogMessage("ScriptSecurity: Exception during WCF call, reexecuteAssembly flag is " + reexecuteAssembly, LogCategory.Error);
            }
            finally
            {
                try
                {
                    // Okay to dispose of proxies.
                    WcfExceptionHandler.CloseOrAbortServiceChannel(serverChannelFactory);
                    serverChannelFactory = null;
                }
                catch (System.Exception e)
                {
                    AssemblyErrorProcessor.LogConnectionError(e, assemblyExecutorServerEndpointUrl);
                }
            }

            // The order matters here. DisposeNotifyEvent clears eventDoesNotExist, and
            // CleanupOldInstanceOfExecutorProcess then sets it, so CreateProcessAndExecute skips
            // OpenExisting and starts a fresh helper instead of reconnecting to the old event.
            if (recreateProcess)
            {
                // Proper recreation of the process
                DisposeNotifyEvent();
                CleanupOldInstanceOfExecutorProcess(tenantCode, true);
                result = CreateProcessAndExecute(methodParameters, scriptAssembly, assemblyName, dllName);
            }
            else if (reexecuteAssembly)
            {
                // This recursion ends only when ProcessRuntimeException leaves both flags unset.
                result = ExecuteInSecuredDomain(methodParameters, scriptAssembly, assemblyName, dllName);
            }

            Logger.LogMessage("ScriptSecurity: Completed method ExecuteInSecuredDomain()", LogCategory.Information);
            return result;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", Justification = "Reviewed")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "Reviewed")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Reviewed")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed")]
        private void CleanupOldInstanceOfExecutorProcess(string tenantCode, bool forceTerminate)
        {
            if (forceTerminate)
            {
                // An id of 0 means no process is recorded for the tenant, so there is nothing to
                // kill.
                int oldProcessId = Model.ScriptSecurity.ExecutorProcesses.GetTenantProcessId(tenantCode);

                if (oldProcessId != 0)
                {
                    try
                    {
                        Process process = Process.GetProcessById(oldProcessId);
                        if (process != null)
                        {
                            // Any failure here is only logged; the tenant entry is removed
                            // regardless.
                            process.Kill();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Logger.LogMessage("ScriptSecurity: Could not clean up zombie instance of tenant executor,  " + ex.Message, LogCategory.Information);
                    }
                }
            }

            // Remove the tenant from running tenant process list
            Model.ScriptSecurity.ExecutorProcesses.Remove(tenantCode);
            // This forces the next SetSystemEvents to start a new helper instead of opening the
            // old event.
            eventDoesNotExist = true;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed, WaitForExit api throws system exceptions")]
        private bool TimeboxedWaitForProcessToExit(int processId)
        {
            bool result = false;

            try
            {
                // A non-positive id, or a process that no longer exists, counts as exited so its
                // slot can be reused at once.
                if (processId > 0)
                {
                    if (this.process != null)
                    {
                        this.process.Dispose();
                        this.process = null;
                    }

                    this.process = Process.GetProcessById(processId);
                }
                else
                {
                    result = true;
                }
            }
            catch (ArgumentException)
            {
                result = true;
                // The process specified by the processId parameter is not running. The identifier might be expired. result = true
            }
            catch (InvalidOperationException)
            {
                result = true;
                // The processId was not provided
            }

            if (result == false)
            {
                try
                {
                    // Any SystemException while waiting is also treated as exited.
                    result = this.process.WaitForExit(ApplicationSettings.TenantExecutorProcessWaitForShutdownIntervalInSeconds * 1000);
                }
                catch (System.SystemException)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Creates an instance of the safe assembly executor process.
        /// </summary>
        /// <param name="exeName"> executable to make calls into  </param>
        /// <param name="isDotNetCoreCall">Boolean value which specifies whether the call is from any workflow assembly or DotNetCore handlers</param>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ScriptSecurity")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        private void CreateExecutorProcessInstance(string exeName, bool isDotNetCoreCall)
        {
            // Create a new EventWaitHandle
            this.notifyEvent = new EventWaitHandle(false, EventResetMode.ManualReset, this.eventName);

            // This second, uniquely named handle goes to the helper as its last argument. Its wait
            // result is not checked; the process state below decides.
            string waitHandleName = ("Global\\" + BinaryConverter.GenerateGuid());
            using (EventWaitHandle creationHandle = new EventWaitHandle(false, EventResetMode.ManualReset, waitHandleName))
            {
                // Create the process in the current windows station and desktop.
                ProcessStartInfo startInfo = new ProcessStartInfo();

                // Don't show a graphical UI
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = false;
                
                string currentAssemblyPath = GetCurrentAssemblyPath();

                if (isDotNetCoreCall)
                {
                    // When running from the application path, the exe is taken from a subfolder;
                    // otherwise it is taken from next to this assembly.
                    if (currentAssemblyPath.EndsWith(GeneralConstants.ApplicationPath))
                    {                        
                        startInfo.FileName = Path.Combine(currentAssemblyPath, GeneralConstants.ApplicationFolderName, exeName);
                    }
                    else
                    {
                        startInfo.FileName = Path.Combine(currentAssemblyPath, exeName);
                    }
                }
                else
                {
                    startInfo.FileName = Path.Combine(currentAssemblyPath, exeName);
                }

                // Show don't activate
                startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

                // The arguments are space separated in the order tenant code, event name, entry
                // assembly name, environment name, creation handle name. A value containing a
                // space would shift every later argument.
                startInfo.Arguments = string.Intern(tenantCode + " " + this.eventName + " " + this.executableName + " " + this.environmentName + " ") + waitHandleName;
                if (this.process != null)
                {
                    this.process.Dispose();
                    this.process = null;
                }

                this.process = Process.Start(startInfo);

                // wait to gurantee that the process is open
                creationHandle.WaitOne(ApplicationSettings.ExecutorProcessResponseTimeoutInMilliseconds);

                // Only a helper still running after the wait is recorded, so a helper that exited
                // early takes no slot in the count.
                if (this.process != null && !this.process.HasExited)
                {
                    Model.ScriptSecurity.ExecutorProcesses.Add(tenantCode, this.process.Id);
                }

                // On the .NET Core path this particular exit code is reported as
                // SafeAssemblyExecutorFailed; other codes are left to ValidateProcessReturnCode.
                if (isDotNetCoreCall && this.process.HasExited && this.process.ExitCode == -2147450749)
                {
                    throw ExceptionHandler.CreateSystemException(
                        ServerExceptions.SafeAssemblyExecutorFailed,
                        null);
                }

                Logger.LogMessage("ScriptSecurity: Started executor process of tenant " + eventName, LogCategory.Information);
            }
        }

        /// <summary>
        /// Disposes the notify event.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed")]
        private void DisposeNotifyEvent()
        {
            try
            {
                if (notifyEvent != null)
                {
                    // This is cleared only when a handle was held, so the next SetSystemEvents
                    // tries OpenExisting again.
                    eventDoesNotExist = false;
                    notifyEvent.Dispose();
                    notifyEvent = null;
                }
            }
            catch (System.Exception ex)
            {
                Logger.LogMessage("ScriptSecurity: Exception while disposing notify event, " + ex.Message, LogCategory.Information);
            }
        }

        /// <summary>
        /// Validate's the process return code.
        /// </summary>
        /// <param name="raiseException">Boolean which indicates whether an exception is to be raised.</param>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "Logs")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Logs")]
        private bool ValidateProcessReturnCode(bool raiseException)
        {
            // A helper still running, or one that exited with 0, passes.
            if (this.process != null && this.process.HasExited && this.process.ExitCode != 0)
            {
                // Exit code -6 also counts as a pass.
                if (this.process.ExitCode == -6)
                {
                    return true;
                }
                else
                {
                    if (raiseException)
                    {   
                        Logger.LogMessage("ScriptSecurity: Instance of executor process of tenant" + this.eventName + " has exited, raising exception", LogCategory.Information);
                        
                        // If this call returns instead of throwing, the method returns true.
                        AssemblyErrorProcessor.ProcessExecutorProcessReturnCode(this.process.ExitCode, eventName);
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Get the path of the current assembly
        /// </summary>
        /// <returns>Returns the path of the current assembly.</returns>
        private string GetCurrentAssemblyPath()
        {
            // We need to dynamically determine the assembly path as this wont work on a web server.
            Uri uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            // LocalPath turns the CodeBase URI into a file path. The result is the folder of this
            // dll, not the working directory of the host.
            return Path.GetDirectoryName(uri.LocalPath);
        }

        /// <summary>
        /// Create channel factory for the safe assembly executor
        /// </summary>
        /// <param name="endpointUrl">Name pipe url for the safe assembly executor</param>
        /// <returns>Channel factory for the safe assembly executor</returns>
        private ChannelFactory<IAssemblyExecutorService> CreateAssemblyExecutorServerChannelFactory(string endpointUrl)
        {
            EndpointAddress serverEndpointAddress = new EndpointAddress(new Uri(endpointUrl));
            // Binding and behaviors come from the configured endpoint named
            // AssemblyExecutorServiceEndPoint; only the address is set here.
            ChannelFactory<IAssemblyExecutorService> serverChannelFactory = new ChannelFactory<IAssemblyExecutorService>("AssemblyExecutorServiceEndPoint", serverEndpointAddress);
            return serverChannelFactory;
        }

        /// <summary>
        /// Retrieves the assembly name.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private void RetrieveAssemblyName()
        {
            try
            {
                // GetEntryAssembly can return null in some hosts. The resulting exception falls
                // back to the executing assembly's name.
                this.executableName = System.Reflection.Assembly.GetEntryAssembly().GetName().Name;
            }
            catch (System.Exception)
            {
                if (string.IsNullOrEmpty(this.executableName))
                {
                    this.executableName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                }
            }
        }
        #endregion
    }
}
