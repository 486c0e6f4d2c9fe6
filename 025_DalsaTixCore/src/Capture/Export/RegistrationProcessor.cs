using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using ErrorCodes = DalsaTix.Common.ErrorHandling.ErrorCode;
using DalsaTix.Core.Model.Capture.Export;
using Microsoft.Win32;
using static DalsaTix.Core.Model.GlobalSettings;

namespace DalsaTix.Core.Capture.Export
{
    /// <summary>
    /// Handles the registration of export module to the registry.
    /// </summary>
    public static class RegistrationProcessor
    {
        /// <summary>
        /// Matches the shape of DllRegisterServer and DllUnregisterServer, which take no arguments
        /// and return an HRESULT; zero means success.
        /// </summary>
        private delegate uint REGCOMFUNC();

        #region Interop calls
        /// <summary>
        /// Loads the specified module into the address space of the calling process. The specified module may cause other modules to be loaded.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        [SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "ok")]
        private static extern IntPtr LoadLibrary(string fileName);
        /// <summary>
        /// Retrieves the address of an exported function or variable from the specified dynamic-link library.
        /// </summary>
        /// <param name="module">Module.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        [SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "1", Justification = "ok")]
        private static extern IntPtr GetProcAddress(IntPtr module, string fileName);
        /// <summary>
        /// Frees the loaded dynamic-link library (DLL) module and, if necessary, decrements its reference count. When the reference count reaches zero, the module is unloaded from the address space of the calling process and the handle is no longer valid.
        /// </summary>
        /// <param name="module">Module.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Interoperability", "CA1414:MarkBooleanPInvokeArgumentsWithMarshalAs", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "ok")]
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool FreeLibrary(IntPtr module);
        /// <summary>
        /// Uses ComHelper.dll to check if the ID script interface is valid. 
        /// </summary>
        /// <param name="programId">Program ID of the setup script to verify.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "0", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "1", Justification = "ok")]
        [DllImport(@"ComHelper.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern int ValidateSetupInterface(string programId);
        /// <summary>
        /// Uses ComHelper.dll to check if the release script interface is valid.
        /// </summary>
        /// <param name="programId">Program ID of the release script to verify.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "0", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "1", Justification = "ok")]
        [DllImport(@"ComHelper.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern int ValidateReleaseInterface(string programId);
        #endregion
        private static ExportConnector connectorInfo;
        /// <summary>
        /// Gets or sets the class id for last installed scripts.
        /// </summary>
        /// <value>The class id.</value>
        public static Guid LastInstalledSetupScriptId { get; private set; }
        /// <summary>
        /// Gets the class id for last installed release script.
        /// </summary>
        /// <value>The class id.</value>
        public static Guid LastInstalledReleaseScriptId { get; private set; }
        /// <summary>
        /// Registers the given connector with COM+.
        /// </summary>
        /// <param name="connector">The connector.</param>
        /// <param name="register"><c>true</c> to register, <c>false</c> to unregister.</param>
        public static void RegisterConnector(ExportConnector connector, bool register)
        {
            ArgumentValidator.ValidateForNotNull("connector", connector);

            // Stored so ValidateScriptInterface can read the ProgIds when the native helper checks
            // them. The field is static, so every caller shares it and the last connector passed
            // in wins.
            connectorInfo = connector;

            // The limit of 255 matches the value passed into the message in
            // ThrowRegistrationException. The check runs before any registry work, so a name that
            // is too long leaves nothing half registered.
            if (connector.Identity.Name.Length > 255)
            {
                ThrowRegistrationException((ErrorCode)ErrorCodes.CONNECTOR_NAME_EXCEEDS_MAX_SIZE, null);
            }

            try
            {
                RegisterModule(connector, register, true);
            }
            catch (System.Exception)
            {
                // When unregistering, a failure on one module is swallowed so that the other
                // module still gets unregistered. When registering, the first failure stops
                // everything.
                if (register)
                {
                    throw;
                }
            }

            // if setup module and release module are different...
            try
            {
                // A connector whose setup and release code sit in one file is registered only
                // once. The comparison ignores case, as Windows file names do.
                if (!connector.SetupModule.Equals(connector.ReleaseModule, StringComparison.OrdinalIgnoreCase))
                {
                    RegisterModule(connector, register, false);
                }
            }
            catch (System.Exception)
            {
                if (register)
                {
                    throw;
                }
            }

            // Fills ScriptId only on register, and only when it is empty. The release class id is
            // preferred and the setup id is the fallback. If neither script validated, this stores
            // the text form of Guid.Empty.
            if (register && string.IsNullOrEmpty(connector.ScriptId))
            {
                // default the Script ID to the release and fallback to setup if release is not defined
                if (RegistrationProcessor.LastInstalledReleaseScriptId != Guid.Empty)
                {
                    connector.ScriptId = RegistrationProcessor.LastInstalledReleaseScriptId.ToString();
                }
                else
                {
                    connector.ScriptId = RegistrationProcessor.LastInstalledSetupScriptId.ToString();
                }
            }
        }

        /// <summary>
        /// Installs the specified installer.
        /// </summary>
        /// <param name="installerPath">Full path to the MSI installer file.</param>
        /// <exception cref="DalsaTix.Common.ErrorHandling.ErrorException">in case of user friendly errors.</exception>
        /// <exception cref="System.Exception">In case of other errors.</exception> 
        public static void Install(string installerPath)
        {
            // Passing false writes only the values that are missing, so settings already on the
            // machine are kept. This runs before the installer starts so the installer can find
            // them.
            InstallFakeGaltarixCaptureRegistry(false);
            Process process = Process.Start(installerPath);
            if (process == null)
            {
                throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCodes.INSTALLER_NOT_FOUND, null, installerPath);
            }

            // Blocks with no timeout until the installer process exits.
            process.WaitForExit();
        }

        /// <summary>
        /// Registers/Unregisters the module.
        /// </summary>
        /// <param name="connector">The connector.</param>
        /// <param name="register">if set to <c>true</c> [register].</param>
        /// <param name="setupModule">if set to <c>true</c> [setup module].</param>
        /// <exception cref="ErrorException">In case of registration failure.</exception>
        /// <exception cref="UserFriendlyErrorException">In case of registration failure.</exception>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private static void RegisterModule(ExportConnector connector, bool register, bool setupModule)
        {
            bool dllModule = false;
            bool isDotNet = false;

            // The setup flag chooses which file and ProgId this call handles, so the same path
            // serves both modules.
            string module = setupModule ? connector.SetupModule : connector.ReleaseModule;
            string progId = setupModule ? connector.SetupProgId : connector.ReleaseProgId;

            // An empty module is skipped silently, so no validation runs and no class id is
            // recorded for it.
            if (!string.IsNullOrEmpty(module))
            {
                // The file extension alone decides the route. A .dll is called in-process through
                // its exports, and anything else is started as an executable with /regserver.
                dllModule = module.EndsWith(@".dll", StringComparison.OrdinalIgnoreCase);

                // Try register as COM
                try
                {
                    if (dllModule)
                    {
                        RegisterInProc(module, register);
                    }
                    else
                    {
                        RegisterOutOfProc(module, register);
                    }
                }
                catch (System.Exception)
                {
                    // COM registration failed, so the file is tried as a .NET assembly instead.
                    // isDotNet becomes true only after RegAsm returns. If RegAsm also fails, its
                    // exception propagates and the COM error is lost.
                    isDotNet = false;

                    // Try register as  .NET component
                    RegAsm(module, register);
                    isDotNet = true;
                }

                // Commits the keys just written so the ProgId and CLSID lookups in
                // ValidateInterface can see them.
                Registry.ClassesRoot.Flush();

                if (register)
                {
                    // Only registration is validated. Unregistering never checks the interface and
                    // never updates the last installed ids.
                    ValidateInterface(module, progId, dllModule, setupModule, isDotNet);
                }
            }
        }

        /// <summary>
        /// Registers the specified assembly (dll) as a .NET component.
        /// </summary>
        /// <param name="assemblyName">The 'assemblyName.dll' file.</param>
        /// <param name="register">if set to <c>true</c> [register].</param>
        /// <exception cref="ErrorException">In case of registration failure.</exception>
        /// <exception cref="UserFriendlyErrorException">In case of registration failure.</exception>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "ok")]
        private static void RegAsm(string assemblyName, bool register)
        {
            try
            {
                RegistrationServices regSvc = new RegistrationServices();

                // LoadFrom loads the assembly into this process, and it stays loaded after
                // registration.
                Assembly assembly = Assembly.LoadFrom(assemblyName);

                if (register)
                {
                    // SetCodeBase writes a CodeBase value under the CLSID key.
                    // ValidateModuleAssociation reads that value for .NET modules.
                    regSvc.RegisterAssembly(
                        assembly,
                        AssemblyRegistrationFlags.SetCodeBase);
                }
                else
                {
                    regSvc.UnregisterAssembly(assembly);
                }
            }
            catch (System.Exception ex)
            {
                // Any failure here, including a failed load, is reported as a RegAsm error that
                // carries the original exception.
                ThrowRegistrationException((ErrorCode)ErrorCodes.REGASM_SERVER_ERROR, ex);
            }
        }

        /// <summary>
        /// Registers the specified DLL to COM+ as a server.
        /// </summary>
        /// <param name="module">The DLL.</param>
        /// <param name="register">if set to <c>true</c> [register].</param>
        /// <exception cref="ErrorException">In case of registration failure.</exception>
        /// <exception cref="UserFriendlyErrorException">In case of registration failure.</exception>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFile", Justification = "ok")]
        private static void RegisterInProc(string module, bool register)
        {
            IntPtr library = IntPtr.Zero;
            try
            {
                library = LoadLibrary(module);

                // Could the module be loaded?
                if (library == IntPtr.Zero)
                {
                    ThrowRegistrationException((ErrorCode)ErrorCodes.CREATING_SERVER, null);
                }

                // The module is always unregistered first, so registering really means
                // unregistering and then registering again. Entries left by an earlier
                // registration are cleared before new ones are written.
                CallRegFunction(library, false);

                if (register)
                {
                    CallRegFunction(library, true);
                }
            }
            catch (System.Exception exc)
            {
                // This also catches the exceptions thrown inside this try, so their message ends
                // up nested inside the register or unregister error.
                if (register)
                {
                    ThrowRegistrationException((ErrorCode)ErrorCodes.DLLREGISTERSERVER_ERROR, exc);
                }
                else
                {
                    ThrowRegistrationException((ErrorCode)ErrorCodes.DLLUNREGISTERSERVER_ERROR, exc);
                }
            }
            finally
            {
                if (library != IntPtr.Zero)
                {
                    // Runs on success and on failure, so the module handle is never leaked. The
                    // handle is released only after the export has returned.
                    FreeLibrary(library);
                }
            }
        }

        /// <summary>
        /// Calls the in-proc register/unregister function in the specified library.
        /// </summary>
        /// <param name="library">handle to the loaded library.</param>
        /// <param name="register">if set to <c>true</c>, function to register is called. if set to <c>false</c>, function to unregister is called.</param>
        private static void CallRegFunction(IntPtr library, bool register)
        {
            string libAddr;

            libAddr = register ? @"DllRegisterServer" : @"DllUnregisterServer";

            IntPtr procAddr = GetProcAddress(library, libAddr);

            if (procAddr == IntPtr.Zero)
            {
                if (register)
                {
                    ThrowRegistrationException((ErrorCode)ErrorCodes.DLLREGISTERSERVER_ERROR, null);
                }
                else
                {
                    ThrowRegistrationException((ErrorCode)ErrorCodes.DLLUNREGISTERSERVER_ERROR, null);
                }
            }

            REGCOMFUNC regFunc;

            regFunc = (RegistrationProcessor.REGCOMFUNC)Marshal.GetDelegateForFunctionPointer(procAddr, typeof(RegistrationProcessor.REGCOMFUNC));

            // Any nonzero HRESULT counts as failure, whether or not its failure bit is set.
            uint result = regFunc();

            if (result != 0)
            {
                if (register)
                {
                    ThrowRegistrationException((ErrorCode)ErrorCodes.DLLREGISTERSERVER_FAILED, null);
                }
                else
                {
                    ThrowRegistrationException((ErrorCode)ErrorCodes.DLLUNREGISTERSERVER_FAILED, null);
                }
            }
        }

        /// <summary>
        /// Registers the specified EXE to COM+ as a server.
        /// </summary>
        /// <param name="server">The EXE.</param>
        /// <param name="register">if set to <c>true</c>, it will register the server. if set to <c>false</c>, it will unregister the server.</param>
        /// <exception cref="ErrorException">In case of registration failure.</exception>
        /// <exception cref="UserFriendlyErrorException">In case of registration failure.</exception>
        private static void RegisterOutOfProc(string server, bool register)
        {
            // As with in-process servers, the executable is always unregistered before it is
            // registered.
            LaunchExecutable(server, "/unregserver");

            if (register)
            {
                LaunchExecutable(server, "/regserver");
            }
        }

        /// <summary>
        /// Launches the specified executable.
        /// </summary>
        /// <param name="fileName">The executable file.</param>
        /// <param name="arguments">The command line arguments.</param>
        /// <exception cref="ErrorException">When Exe is failed to load.</exception>
        /// <exception cref="UserFriendlyErrorException">In case of other failures.</exception>
        private static void LaunchExecutable(string fileName, string arguments)
        {
            using (Process module = new Process())
            {
                module.StartInfo.FileName = fileName;
                module.StartInfo.Arguments = arguments;
                module.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;

                // If Start returns false, nothing is waited for and no error is raised.
                if (module.Start())
                {
                    // The wait is 20000 ms, that is 20 seconds. An exe that is still running after
                    // that is reported as a timeout but is not stopped.
                    if (!module.WaitForExit(20000))
                    {
                        ThrowRegistrationException((ErrorCode)ErrorCodes.READFILE_TIMEOUT, null);
                    }
                }
            }
        }

        /// <summary>
        /// Validates the interface method.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="programId">The prog id.</param>
        /// <param name="isDll">if set to <c>true</c> [is DLL].</param>
        /// <param name="setupModule">if set to <c>true</c> [setup module].</param>
        /// <param name="isDotNet">if set to <c>true</c> [is dot net].</param>
        private static void ValidateInterface(string module, string programId, bool isDll, bool setupModule, bool isDotNet)
        {
            // Returns null when the ProgId is not in the registry, which means registration did
            // not create it.
            Type cls = System.Type.GetTypeFromProgID(programId);

            if (cls == null)
            {
                if (setupModule)
                {
                    ThrowRegistrationException((ErrorCode)ErrorCodes.SETUPSCRIPT_NOT_FOUND, null);
                }
                else
                {
                    ThrowRegistrationException((ErrorCode)ErrorCodes.RELEASESCRIPT_NOT_FOUND, null);
                }
            }

            // cls.GUID is the CLSID that the ProgId resolves to. The check confirms that this
            // CLSID points back at the file just registered and not at another server with the
            // same ProgId.
            if (!ValidateModuleAssociation(module, cls.GUID, isDll, isDotNet))
            {
                if (setupModule)
                {
                    ThrowRegistrationException((ErrorCode)ErrorCodes.SETUPSCRIPT_NOT_FOUND, null);
                }
                else
                {
                    ThrowRegistrationException((ErrorCode)ErrorCodes.RELEASESCRIPT_NOT_FOUND, null);
                }
            }

            // The class ids are recorded only after the association and interface checks pass, so
            // a failed script never becomes the default ScriptId.
            ValidateScriptInterface(cls, setupModule, isDotNet);

            if (setupModule)
            {
                LastInstalledSetupScriptId = cls.GUID;
            }
            else
            {
                LastInstalledReleaseScriptId = cls.GUID;
            }
        }

        /// <summary>
        /// Validates the module's script association.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="classId">The class id.</param>
        /// <param name="isDll">if set to <c>true</c> [is DLL].</param>
        /// <param name="isDotNet">if set to <c>true</c> [is dot net].</param>
        /// <returns><c>true</c> if validation is success, <c>false</c> otherwise.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        private static bool ValidateModuleAssociation(string module, Guid classId, bool isDll, bool isDotNet)
        {
            RegistryKey regKey = null;
            try
            {
                // Guid.ToString gives the hyphenated form without braces, so the braces are added
                // to match the CLSID key name.
                regKey = OpenModuleKey(@"CLSID\{" + classId.ToString() + @"}", isDll);

                if (regKey == null)
                {
                    return false;
                }

                // A .NET module is matched by its CodeBase value. A native server is matched by
                // the key's default value, which has an empty name and holds the server path.
                string valName = isDotNet ? @"CodeBase" : string.Empty;
                string valValue = (string)regKey.GetValue(valName, null);

                string file = Path.GetFileName(module);

                // Only the file name is compared. For example, a stored path of C:\Scripts\Rel.dll
                // matches the module Rel.dll whatever folder it came from.
                return valValue.EndsWith(file, StringComparison.OrdinalIgnoreCase);
            }
            catch (System.Exception)
            {
                // Any failure here, such as a missing value, counts as "not associated" and
                // surfaces as a script-not-found error.
                return false;
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }
            }
        }

        /// <summary>
        /// Validates the script interface.
        /// </summary>
        /// <param name="cls">The CLSID of the script.</param>
        /// <param name="setupModule">if set to <c>true</c> [setup module].</param>
        /// <param name="isDotNet">if set to <c>true</c> [is dot net].</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private static void ValidateScriptInterface(Type cls, bool setupModule, bool isDotNet)
        {
            // Creating the script object can change the thread's UI culture, so the culture is put
            // back in the finally block.
            CultureInfo prevCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                if (isDotNet)
                {
                    object obj = null;
                    try
                    {
                        // A .NET script is actually instantiated, so a constructor that throws
                        // fails registration.
                        obj = Activator.CreateInstance(cls);
                    }
                    catch (System.Exception ex)
                    {
                        if (setupModule)
                        {
                            ThrowRegistrationException((ErrorCode)ErrorCodes.SETUPSCRIPT_CREATE_ERROR, ex);
                        }
                        else
                        {
                            ThrowRegistrationException((ErrorCode)ErrorCodes.RELEASESCRIPT_CREATE_ERROR, ex);
                        }
                    }

                    if (obj == null)
                    {
                        if (setupModule)
                        {
                            ThrowRegistrationException((ErrorCode)ErrorCodes.SETUPSCRIPT_CREATE_ERROR, null);
                        }
                        else
                        {
                            ThrowRegistrationException((ErrorCode)ErrorCodes.RELEASESCRIPT_CREATE_ERROR, null);
                        }
                    }

                    if (setupModule)
                    {
                        // Reflection checks only that members with these names exist. Their
                        // parameters and return types are not compared.
                        if ((cls.GetMethod("OpenScript") == null) ||
                            (cls.GetMethod("RunUI") == null) ||
                            (cls.GetMethod("ActionEvent") == null) ||
                            (cls.GetMethod("CloseScript") == null) ||
                            (cls.GetProperty("SetupData") == null)
                            )
                        {
                            ThrowRegistrationException((ErrorCode)ErrorCodes.INVALID_SETUP_INTERFACE, null);
                        }
                    }
                    else
                    {
                        if ((cls.GetMethod("OpenScript") == null) ||
                            (cls.GetMethod("CloseScript") == null) ||
                            (cls.GetMethod("ReleaseDoc") == null) ||
                            (cls.GetProperty("DocumentData") == null)
                          )
                        {
                            ThrowRegistrationException((ErrorCode)ErrorCodes.INVALID_RELEASE_INTERFACE, null);
                        }
                    }
                }
                else
                {
                    int res = 0;
                    if (setupModule)
                    {
                        // Native scripts are checked by the helper library using the ProgId from
                        // the connector stored by RegisterConnector, not the type resolved above.
                        res = RegistrationProcessor.ValidateSetupInterface(RegistrationProcessor.connectorInfo.SetupProgId);
                    }
                    else
                    {
                        res = RegistrationProcessor.ValidateReleaseInterface(RegistrationProcessor.connectorInfo.ReleaseProgId);
                    }

                    // Only -1 and 0 are treated as failures. Any other return value passes.
                    if (res == -1)
                    {
                        ThrowRegistrationException((ErrorCode)ErrorCodes.SETUPSCRIPT_CREATE_ERROR, null);
                    }
                    else if (res == 0)
                    {
                        ThrowRegistrationException((ErrorCode)ErrorCodes.RELEASESCRIPT_CREATE_ERROR, null);
                    }
                }
            }
            finally
            {
                // Reverting back to previous culture
                Thread.CurrentThread.CurrentUICulture = prevCulture;
            }
        }

        /// <summary>
        /// Opens the module key.
        /// </summary>
        /// <param name="strKey">The string key.</param>
        /// <param name="isDll">if set to <c>true</c> [is DLL].</param>
        /// <returns>registry key.</returns>
        private static RegistryKey OpenModuleKey(string strKey, bool isDll)
        {
            string key = strKey;
            if (isDll)
            {
                key += "\\InprocServer32";
            }
            else
            {
                key += "\\LocalServer32";
            }

            // Opened read-only. The caller closes the returned key.
            RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(key, false);

            if (regKey == null)
            {
                key = strKey;
                if (isDll)
                {
                    key += "\\InprocServer32";
                }
                else
                {
                    key += "\\LocalServer32";
                }

                regKey = Registry.ClassesRoot.OpenSubKey(key, false);
            }

            return regKey;
        }

        /// <summary>
        /// Throws the registration exception by logging it to event log.
        /// </summary>
        /// <param name="exceptionCode">The exception code.</param>
        /// <param name="innerException">The inner exception.</param>
        /// <exception cref="ErrorException"> always.</exception>
        /// <exception cref="UserFriendlyErrorException"> always.</exception> 
        private static void ThrowRegistrationException(ErrorCode exceptionCode, System.Exception innerException)
        {
            // Every path through this method ends in a throw, so code after a call to it is never
            // reached.
            UserException userException = null;
            if (exceptionCode == (ErrorCode)ErrorCodes.CONNECTOR_NAME_EXCEEDS_MAX_SIZE)
            {
                // The 255 fills the placeholder in the message for the name-length error.
                userException = (UserException)ExceptionHandler.CreateUserException(exceptionCode, innerException, 255);
            }
            else
            {
                userException = (UserException)ExceptionHandler.CreateUserException(exceptionCode, innerException);
            }

            string exceptionMessage = userException.Message;

            if ((innerException != null) && !string.IsNullOrEmpty(innerException.Message))
            {
                // Appends the inner exception's message, and one level of its own inner message,
                // so the user sees the underlying cause.
                exceptionMessage += "-" + string.Empty + innerException.Message;

                if ((innerException.InnerException != null) && !string.IsNullOrEmpty(innerException.InnerException.Message))
                {
                    exceptionMessage += string.Empty + innerException.InnerException.Message;
                }
            }

            throw ExceptionHandler.CreateUserException(exceptionMessage);
        }

        /// <summary>
        /// Writes compatibility settings under HKLM, which needs administrative rights. The version
        /// strings and station id are fixed values.
        /// </summary>
        private static void InstallFakeGaltarixCaptureRegistry(bool overwrite)
        {
            RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Galtarix Image Products\Ascent Capture\3.0");

            SetRegistryKeyValue(key, @"PreviousLanguage", "en", overwrite);
            SetRegistryKeyValue(key, @"LocalPath", AppDomain.CurrentDomain.BaseDirectory, overwrite);
            SetRegistryKeyValue(key, @"AppTitle", "TaldeRo", overwrite);
            SetRegistryKeyValue(key, @"ServerPath", ServerSettings.ServerName, overwrite);
            SetRegistryKeyValue(key, @"ExePath", AppDomain.CurrentDomain.BaseDirectory, overwrite);
            SetRegistryKeyValue(key, @"CurrentVersion", "10.0", overwrite);
            SetRegistryKeyValue(key, @"InstallType", "Server", overwrite);
            SetRegistryKeyValue(key, @"StationID", "STATION01", overwrite);
            SetRegistryKeyValue(key, @"Galtarix Express Installation", 1, overwrite);
        }

        /// <summary>
        /// Existing values are kept unless overwrite is true. Missing values are always written.
        /// </summary>
        private static void SetRegistryKeyValue(RegistryKey baseKey, string valueName, object value, bool overwrite)
        {
            // if the value exists 
            if (baseKey.GetValue(valueName) != null)
            {
                if (overwrite)
                {
                    baseKey.SetValue(valueName, value);
                }
            }
            else
            {
                baseKey.SetValue(valueName, value);
            }
        }
    }
}
