/*
 * Runs tenant script assemblies and .NET assemblies for WCF callers, handing the actual work to
 * lazily created child instances of this same class. A call to ExecuteMethod registers itself in
 * ReferenceCounter, picks the script or .NET path, creates and initializes the matching child once
 * through ApplicationDomainProcessor, then passes it the serialized inputs. The child deserializes
 * them under an asserted permission set and runs the code. It reports failures as an ErrorMessage
 * rather than throwing, and the caller turns that message, or any other error, into a
 * FaultException<AssemblyExecutionFault>. Init must run on a child before it executes anything,
 * because it sets the probing folders, the domain event handlers and the tenant settings.
 */
namespace DalsaTix.Core.Executor.Service
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Security;
    using System.Security.Permissions;
    using System.Security.Policy;
    using System.ServiceModel;
    using DalsaTix.Common;
    using DalsaTix.Common.Assemblies;
    using DalsaTix.Common.CaptureContext;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Interfaces.ScriptSecurity;
    using DalsaTix.Core.Model.ScriptSecurity;
    using DalsaTix.Integration.Common.ErrorHandling;
    using DalsaTix.Integration.Common.Utilities;
    using DalsaTix.Scripting;
    using DalsaTix.Scripting.DotNetAssembly;
    using DalsaTix.Scripting.ExpressionNode;
    using DalsaTix.Scripting.SafeError;
    using DalsaTix.Scripting.ScriptAssembly;
    using DalsaTix.Scripting.Utilities;

    /// <summary>
    /// One service object serves every call, and calls may run at the same time, so the lazily
    /// created children below are guarded by a lock.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class AssemblyExecutorService : MarshalByRefObject, IAssemblyExecutorService, IDisposable
    {
        /// <summary>
        /// Static, so it is shared by every instance; it serializes creation of both children.
        /// </summary>
        private static object mutex = new object();

        private bool disposed;

        /// <summary>
        /// Set by Init so that UnInitialize only unsubscribes handlers that were actually
        /// subscribed.
        /// </summary>
        private bool eventLoaded;

        private bool IsLogEnabled;

        /// <summary>
        /// Child used for every script-assembly call once created; it is never recreated, so only
        /// the first call's tenant, folder, trusted-assembly and capture-context arguments
        /// configure it.
        /// </summary>
        private AssemblyExecutorService newDomainInstanceForScriptAssembly;

        /// <summary>
        /// Child used for every .NET assembly call, created and configured once in the same way as
        /// the script child.
        /// </summary>
        private AssemblyExecutorService newDomainInstanceForNetAssembly;

        /// <summary>
        /// The three path fields are filled only by Init, so they are empty on an instance that was
        /// never initialized.
        /// </summary>
        private string scriptAssemblyPath = string.Empty;

        private string parentDomainPath = string.Empty;

        private string dotNetAssemblyPath = string.Empty;

        /// <summary>
        /// Folders probed in order by CurrentDomain_AssemblyResolve; Init replaces the list.
        /// </summary>
        private List<string> customPaths = new List<string>();

        public AssemblyExecutorService()
        {
        }

        /// <summary>
        /// Returning null gives this remoted object a lease that never expires, so it stays alive
        /// for as long as proxies to it are held.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public string ExecuteMethod(string tenantCode, string serializedCaptureContext, string serializedParameters, string environmentName, string outputFolderPath, bool scriptAssembly, List<StrongName> trustedAssemblies)
        {
            return this.InternalExecute(tenantCode, serializedCaptureContext, serializedParameters, environmentName, outputFolderPath, scriptAssembly, trustedAssemblies);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Each child is unsubscribed from its domain events before it is disposed; the children
        /// only exist if at least one call of that kind has run.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (this.newDomainInstanceForScriptAssembly != null)
                    {
                        this.newDomainInstanceForScriptAssembly.UnInitialize();
                        this.newDomainInstanceForScriptAssembly.Dispose();
                    }

                    if (this.newDomainInstanceForNetAssembly != null)
                    {
                        this.newDomainInstanceForNetAssembly.UnInitialize();
                        this.newDomainInstanceForNetAssembly.Dispose();
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "we need to igore all type of execeptions")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Conversion is required")]
        private string InternalExecute(string tenantCode, string serializedCaptureContext, string serializedInputs, string environmentName, string outputFolderPath, bool scriptAssembly, List<StrongName> trustedAssemblies)
        {
            Logger.LogMessage("Invoked method InternalExecute()", LogCategory.Information);
            string returnValue = string.Empty;
            // Sits outside the try, so if registration fails the finally block does not decrement
            // a count that was never raised.
            this.AddReferenceCounter();
            try
            {
                ScriptOutput output = new ScriptOutput();
                // The script path receives a ScriptMethodParameters object back from the child;
                // the .NET path receives either a serialized string or an AssemblyOutput.
                if (scriptAssembly)
                {
                    // Double-checked creation: the unlocked test skips the lock once the child
                    // exists, and the second test inside the lock stops two concurrent first calls
                    // from both creating a child.
                    if (this.newDomainInstanceForScriptAssembly == null)
                    {
                        lock (AssemblyExecutorService.mutex)
                        {
                            if (this.newDomainInstanceForScriptAssembly == null)
                            {
                                Logger.LogMessage("Invoked method CreateChildDomainInstance()", LogCategory.Information);
                                this.newDomainInstanceForScriptAssembly = ApplicationDomainProcessor.Instance.CreateChildDomainInstance(tenantCode, outputFolderPath, trustedAssemblies);
                                Logger.LogMessageSafe("Completed method CreateChildDomainInstance()", LogCategory.Information, ApplicationDomainProcessor.Instance.IsLogEnabled);
                                // The script child is always initialized with the JSON endpoint
                                // flag set to false; only the .NET child uses the value read from
                                // WebRequestHelper.
                                this.newDomainInstanceForScriptAssembly.Init(tenantCode, environmentName, outputFolderPath, false, ApplicationDomainProcessor.Instance.ParentDomainPath, ApplicationDomainProcessor.Instance.ScriptAssemblyPath, ApplicationDomainProcessor.Instance.DotNetAssemblyPath, serializedCaptureContext, ApplicationDomainProcessor.Instance.IsLogEnabled);
                            }
                        }
                    }

                    ScriptMethodParameters outputParameters = this.newDomainInstanceForScriptAssembly.ExecuteScriptAssembly(serializedInputs);
                    // CreateFaultException always throws, so a child-reported error ends the call
                    // here, before any output is copied.
                    if (outputParameters != null && !string.IsNullOrEmpty(outputParameters.ErrorMessage))
                    {
                        this.CreateFaultException(outputParameters.ErrorMessage);
                    }

                    this.SetOutputVariables(outputParameters.ScriptMethodVariables.ScriptParameters.OutputVariables, output);
                    returnValue = CustomSerializer.SerializeBinary(output, string.Empty, string.Empty);
                }
                else
                {
                    // Any exception while reading the JSON endpoint mode is ignored and leaves the
                    // flag false.
                    bool jsonFlag = false;
                    try
                    {
                        jsonFlag = WebRequestHelper.GetJsonEndpointMode();
                    }
                    catch (Exception)
                    {
                    }

                    if (this.newDomainInstanceForNetAssembly == null)
                    {
                        lock (AssemblyExecutorService.mutex)
                        {
                            if (this.newDomainInstanceForNetAssembly == null)
                            {
                                Logger.LogMessage("Invoked method CreateChildDomainInstance()", LogCategory.Information);
                                this.newDomainInstanceForNetAssembly = ApplicationDomainProcessor.Instance.CreateChildDomainInstance(tenantCode, outputFolderPath, trustedAssemblies);
                                Logger.LogMessageSafe("Completed method CreateChildDomainInstance()", LogCategory.Information, ApplicationDomainProcessor.Instance.IsLogEnabled);
                                Logger.LogMessageSafe("Invoked method Init()", LogCategory.Information, this.IsLogEnabled);
                                this.newDomainInstanceForNetAssembly.Init(tenantCode, environmentName, outputFolderPath, jsonFlag, ApplicationDomainProcessor.Instance.ParentDomainPath, ApplicationDomainProcessor.Instance.ScriptAssemblyPath, ApplicationDomainProcessor.Instance.DotNetAssemblyPath, serializedCaptureContext, ApplicationDomainProcessor.Instance.IsLogEnabled);
                                Logger.LogMessageSafe("Completed method Init()", LogCategory.Information, this.IsLogEnabled);
                            }
                        }
                    }

                    Logger.LogMessageSafe("Invoked method newDomainInstance.ExecuteDotnetAssembly()", LogCategory.Information, ApplicationDomainProcessor.Instance.IsLogEnabled);
                    object outObject = this.newDomainInstanceForNetAssembly.ExecuteDotnetAssembly(serializedInputs);
                    Logger.LogMessageSafe("Completed method newDomainInstance.ExecuteDotnetAssembly()", LogCategory.Information, ApplicationDomainProcessor.Instance.IsLogEnabled);
                    // On success the child returns its serialized AssemblyOutput, which is passed
                    // through unchanged. On failure it returns the AssemblyOutput object itself,
                    // whose ErrorMessage becomes a fault. A non-string result without an error
                    // message falls through and returns the empty returnValue.
                    if (outObject is string)
                    {
                        return outObject as string;
                    }
                    else
                    {
                        AssemblyOutput outputParams = outObject as AssemblyOutput;
                        if (outputParams != null && !string.IsNullOrEmpty(outputParams.ErrorMessage))
                        {
                            this.CreateFaultException(outputParams.ErrorMessage);
                        }
                    }
                }

                return returnValue;
            }
            catch (Exception ex)
            {
                // Faults raised above are already in their final form, so they are rethrown
                // untouched instead of being wrapped a second time.
                if (ex is FaultException<AssemblyExecutionFault>)
                {
                    throw;
                }

                string errorMessage = SafeExceptionProcessor.GetCompleteErrorString(ex, false);
                // Always throws, so the return after the try block is never reached at runtime:
                // every path inside try either returns or throws.
                this.CreateFaultException(errorMessage, ex);
            }
            finally
            {
                // Runs on success, on a fault and on any other error, keeping the count balanced
                // with the AddReference made before the try.
                ReferenceCounter.Decrement();
                Logger.LogMessage("Completed method InternalExecute()", LogCategory.Information);
            }

            return returnValue;
        }

        private void AddReferenceCounter()
        {
            try
            {
                ReferenceCounter.AddReference();
            }
            catch (DalsaTix.Common.ErrorHandling.UserException ex)
            {
                // Only UserException is turned into a fault here; any other exception from
                // AddReference propagates as it is.
                this.CreateFaultException(ex.Message, ex);
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "ok")]
        [SuppressMessage("Microsoft.Security", "CA2103:ReviewImperativeSecurity", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private object ExecuteDotnetAssembly(string serializedInputs)
        {
            DotNetAssemblyExecutor exec = new DotNetAssemblyExecutor();
            AssemblyMethodParameters parameters = null;
            AssemblyOutput outputParameters = null;
            try
            {
                parameters = (AssemblyMethodParameters)DeserializeWithPerPermissions(serializedInputs);
                // When ExpressionNode is false, the component is run through
                // DotNetAssemblyExecutor using the configured .NET assembly folder. Otherwise the
                // method is called directly by its component, type and method ids, with no
                // compilation results.
                if (!parameters.ExpressionNode)
                {
                    outputParameters = exec.InternalExecuteClrComponent(parameters, this.dotNetAssemblyPath);
                }
                else
                {
                    outputParameters = new AssemblyOutput();

                    // Processed variables start as an empty collection before the method runs.
                    parameters.ProcessedVariables = new AssemblyMethodVariables();

                    outputParameters.OutputVariables = AssemblyHelper.ExecuteMethod(
                        parameters.ClrCompId,
                        parameters.ClrTypeId,
                        parameters.ClrMethodId,
                        (ExpressionNodeVariableCollection)(object)parameters.ClrCompInputs,
                        (CompilationResults)null, // compilation results
                        false);
                }

                return SerializeWithPerPermissions(outputParameters);
            }
            catch (Exception ex)
            {
                outputParameters = new AssemblyOutput();
                // The assert lets the error text be built even when code with fewer permissions is
                // on the stack; RevertAssert in the finally block removes it again before the
                // method returns.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                try
                {
                    outputParameters.ErrorMessage = SafeExceptionProcessor.GetCompleteErrorString(ex, false);
                    // The generic "Request failed." text is swapped, case-insensitively, for the
                    // full message naming the SecurityPermission that was requested.
                    if (string.Compare(outputParameters.ErrorMessage, "Request failed.", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        outputParameters.ErrorMessage = "Request for the permission of type 'System.Security.Permissions.SecurityPermission, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089' failed.";
                    }

                    return outputParameters;
                }
                finally
                {
                    CodeAccessPermission.RevertAssert();
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "ok")]
        private ScriptMethodParameters ExecuteScriptAssembly(string serializedInputs)
        {
            ScriptMethodParameters outputParameters = null;
            try
            {
                ScriptExecutor exec = new ScriptExecutor();
                outputParameters = (ScriptMethodParameters)DeserializeWithPerPermissions(serializedInputs);

                // Only the file name of the supplied assembly is kept and joined to this child's
                // script folder, so "C:\a\Foo.dll" becomes scriptAssemblyPath\Foo.dll wherever it
                // was first located.
                string assemblyName = Path.GetFileName(outputParameters.ScriptAssemblyName);
                outputParameters.ScriptMethodVariables.AssemblyNameAndLocation = Path.Combine(this.scriptAssemblyPath, assemblyName);

                exec.ExecuteCompiledScript(outputParameters, true);
                // Reset runs after execution and before the object goes back to the caller, which
                // then reads OutputVariables from it.
                outputParameters.Reset();

                return outputParameters;
            }
            catch (Exception ex)
            {
                try
                {
                    new PermissionSet(PermissionState.Unrestricted).Assert();
                    outputParameters = new ScriptMethodParameters();
                    outputParameters.ErrorMessage = SafeExceptionProcessor.GetCompleteErrorString(ex, false);
                    if (string.Compare(outputParameters.ErrorMessage, "Request failed.", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        outputParameters.ErrorMessage = "Request for the permission of type 'System.Security.Permissions.SecurityPermission, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089' failed.";
                    }
                }
                finally
                {
                    CodeAccessPermission.RevertAssert();
                }
            }

            return outputParameters;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        private void SetOutputVariables(ParameterCollection scriptOutputVariables, ScriptOutput scriptOutput)
        {
            if (scriptOutputVariables != null && scriptOutput != null)
            {
                IDictionaryEnumerator enumerator = scriptOutputVariables.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    scriptOutput.OutputVariables.Add(enumerator.Key.ToString(), enumerator.Value);
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "more readable")]
        private void CreateFaultException(string completeErrorMessageForJobNotes, Exception ex = null)
        {
            AssemblyExecutionFault executionFault = new AssemblyExecutionFault(completeErrorMessageForJobNotes, (Exception)null);
            ErrorCode errorCode = ExceptionHandler.GetErrorCode(ex);
            if (errorCode == ErrorCode.NoError)
            {
                throw new FaultException<AssemblyExecutionFault>(executionFault, "execution Fault");
            }

            throw new FaultException<AssemblyExecutionFault>(executionFault, "execution Fault", new FaultCode(((int)errorCode).ToString(CultureInfo.InvariantCulture)));
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "outputFolderPath", Justification = "log")]
        private void Init(string tenantCode, string environmentName, string outputFolderPath, bool jsonEndpointHeader, string currentPath, string scriptPath, string dotnetAssemblyPath, string captureContextData, bool isLogEnabled)
        {
            this.parentDomainPath = currentPath;
            this.scriptAssemblyPath = scriptPath;
            this.dotNetAssemblyPath = dotnetAssemblyPath;
            this.IsLogEnabled = isLogEnabled;

            // The architecture-specific subfolder is chosen by process bitness, x64 or x86, under
            // the parent domain path.
            string ReferencedAssemblyFolderPath = Path.Combine(this.parentDomainPath, "Atalasoft", Environment.Is64BitProcess ? "x64" : "x86");

            string ReferencedNewtonSoftPath = Path.Combine(parentDomainPath, "Newtonsoft");

            // Probe order: parent folder, its x64 or x86 subfolder, its Newtonsoft folder, the
            // script folder, then the .NET assembly folder; the first match wins.
            this.customPaths = new List<string>() { this.parentDomainPath, ReferencedAssemblyFolderPath, ReferencedNewtonSoftPath, this.scriptAssemblyPath, this.dotNetAssemblyPath };

            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(this.CurrentDomain_AssemblyResolve);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            this.eventLoaded = true;
            // These tenant settings and the restored capture context are static values, so they
            // are shared by all code that runs under this child.
            TenantWorkerSettings.TenantCode = tenantCode;
            TenantWorkerSettings.EnvironmentName = environmentName;
            TenantWorkerSettings.JsonEndpointHeader = jsonEndpointHeader;
            CaptureContextData.RestoreFromSerialized(captureContextData);
        }

        private void UnInitialize()
        {
            if (this.eventLoaded)
            {
                // Removing a newly built delegate works because delegates compare equal by target
                // and method, so this matches the handler added in Init.
                AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(this.CurrentDomain_AssemblyResolve);

                AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            }
        }

        /// <summary>
        /// Deserializes under an unrestricted assert, so the binary serializer is not denied by
        /// less-trusted frames on the stack; the finally block always removes the assert.
        /// </summary>
        private object DeserializeWithPerPermissions(string serializedInputs)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                return CustomSerializer.DeserializeBinary(serializedInputs, string.Empty, string.Empty);
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        private string SerializeWithPerPermissions(object serializedInputs)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                return CustomSerializer.SerializeBinary(serializedInputs, string.Empty, string.Empty);
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "ok")]
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly result = null;

            string[] assemblyInfo = args.Name.Split(",".ToCharArray());

            foreach (string parentDomainPath in this.customPaths)
            {
                result = LoadAssemblyFromDifferentPath(assemblyInfo[0], parentDomainPath);
                if (result != null)
                {
                    break;
                }
            }

            // Null when no probed folder holds the file, so the runtime's normal resolution
            // failure follows.
            return result;
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // Rethrows the unhandled exception object from inside the handler while the
                // unrestricted assert is active.
                throw (Exception)args.ExceptionObject;
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Builds the candidate file path for a simple assembly name. "Foo" gives path\Foo.dll,
        /// "Foo.dll" gives path\Foo.dll, and a name containing ".dll.dll", or an empty or null
        /// name, gives an empty string. The ".dll" check is case-sensitive.
        /// </summary>
        public static string AppendPath(string token, string path)
        {
            string resultPath = string.Empty;

            if (!String.IsNullOrEmpty(token))
            {
                if (!token.Contains(".dll"))
                {
                    resultPath = Path.Combine(path, token + ".dll");
                }
                else if (!token.Contains(".dll.dll"))
                {
                    resultPath = Path.Combine(path, token);
                }
            }

            return resultPath;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "ok")]
        public static Assembly LoadAssemblyFromDifferentPath(string token, string newPath)
        {
            Assembly result = null;
            string assemblyPath = AssemblyExecutorService.AppendPath(token, newPath);

            if (String.IsNullOrEmpty(assemblyPath))
            {
                return result;
            }

            try
            {
                // The assert covers only read and path-discovery access to this one file, which is
                // enough for the existence check and the load; the finally block reverts it.
                new FileIOPermission(FileIOPermissionAccess.Read | FileIOPermissionAccess.PathDiscovery, assemblyPath).Assert();

                if (!File.Exists(assemblyPath))
                {
                    return result;
                }

                result = Assembly.LoadFrom(assemblyPath);
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }

            return result;
        }
    }
}
