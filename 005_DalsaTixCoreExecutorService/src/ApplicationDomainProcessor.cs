/*
 * Builds and holds one partial-trust AppDomain used as a sandbox and creates an
 * AssemblyExecutorService object inside it. CreateChildDomainInstance first calls
 * CreatePartialTrustDomain, which runs Init to derive the sandbox paths, builds a restricted
 * permission set over those paths, and creates the domain once under a lock. The domain is kept in
 * existingAppDomain and reused by every later call until Dispose unloads it. A shared static
 * Instance exists, but the public constructor also allows separate processors, each with its own
 * domain.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;
using Agility.Common.Validation;
using DalsaTix.Common.Logging;
using DalsaTix.Common.ScriptSecurity;

#endregion

namespace DalsaTix.Core.Executor.Service
{
    /// <summary>
    /// Serializable, but the domain reference is marked NonSerialized, so a deserialized copy
    /// starts with no domain and would create its own.
    /// </summary>
    [Serializable]
    public class ApplicationDomainProcessor : IDisposable
    {
        #region Private variables
        private object mutex = new object();
        /// <summary>
        /// Process-wide shared processor; its domain and paths are shared by every caller that uses
        /// Instance.
        /// </summary>
        private static ApplicationDomainProcessor instance = new ApplicationDomainProcessor();
        private bool disposed = false;
        [NonSerialized]
        private AppDomain existingAppDomain = null;
        #endregion

        #region Properties
        public string ParentDomainPath
        {
            get;
            set;
        }

        /// <summary>
        /// Path to root folder of the compartments
        /// </summary>
        public string SandboxPath
        {
            get;
            set;
        }

        public string ScriptAssemblyPath { get; set; }

        public string DotNetAssemblyPath { get; set; }

        public bool IsLogEnabled { get; set; }
        #endregion

        public static ApplicationDomainProcessor Instance
        {
            get
            {
                return instance;
            }
        }

        public ApplicationDomainProcessor()
        {
        }

        #region Methods
        
        /// <summary>
        /// Creates partial trust appdomain
        /// </summary>
        /// <param name="outputFolderPath">Sandbox Path</param>
        /// <param name="trustedAssemblies">Trusted Assemblies </param>
        /// <returns>AssemblyExecutorService</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessageSafe(System.String,DalsaTix.Common.Logging.LogCategory,System.Boolean)", Justification = "log")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "CreatePartialTrustDomain")]
        public AssemblyExecutorService CreateChildDomainInstance(string tenantCode,string outputFolderPath, List<StrongName> trustedAssemblies)
        {
            // Only trustedAssemblies is checked; tenantCode and outputFolderPath pass through
            // unchecked.
            ArgumentValidator.ValidateForNotNull("trustedAssemblies", trustedAssemblies);
            Logger.LogMessageSafe("Invoked method CreatePartialTrustDomain()", LogCategory.Debug, Logger.IsLogConfigured);
            this.CreatePartialTrustDomain(tenantCode, outputFolderPath, trustedAssemblies);
            // Loads the assembly file that defines AssemblyExecutorService into the sandbox domain
            // by its file path and creates the type there by full name, so the object lives under
            // the sandbox's permission set.
            AssemblyExecutorService tmpInc = (AssemblyExecutorService)System.Activator.CreateInstanceFrom(this.existingAppDomain, typeof(AssemblyExecutorService).Assembly.ManifestModule.FullyQualifiedName, typeof(AssemblyExecutorService).FullName).Unwrap();
            // IsLogEnabled is only set once Init has run inside CreatePartialTrustDomain, so by
            // this line it reflects the logger configuration.
            Logger.LogMessageSafe("Completed method CreatePartialTrustDomain()", LogCategory.Debug, this.IsLogEnabled);
            return tmpInc;            
        }

        /// <summary>
        /// Initialization
        /// </summary>
        /// <param name="outputFolder">sandbox path</param>
        public void Init(string outputFolder)
        {
            // Keeps the entry assembly's folder by cutting at the last backslash, e.g.
            // "A\B\host.exe" becomes "A\B"; a location with no backslash gives -1 and Substring
            // throws ArgumentOutOfRangeException.
            string parentAppDomainPath = Assembly.GetEntryAssembly().Location.Substring(0, Assembly.GetEntryAssembly().Location.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase));
            this.ParentDomainPath = parentAppDomainPath;
            this.SandboxPath = outputFolder;
            // With SandboxPath "S" this gives "S\Generated Assemblies\Script Assemblies"; the .NET
            // path below follows the same pattern.
            this.ScriptAssemblyPath = Path.Combine(this.SandboxPath, "Generated Assemblies", "Script Assemblies");
            this.DotNetAssemblyPath = Path.Combine(this.SandboxPath, "Generated Assemblies", ".NET Assemblies");   
            this.IsLogEnabled = Logger.IsLogConfigured;            
        }

        /// <summary>
        /// Disposes resources
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Disposes resources
        /// </summary>
        /// <param name="disposing">If true, disposes the resources. If false, then resources cannot be disposed because this method is called by Finalizer.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Console.WriteLine(System.String)", Justification = "ok")]
        protected virtual void Dispose(bool disposing)
        {
            // disposed is set only on the disposing path, so a finalizer call leaves the object
            // unchanged.
            if (!this.disposed)
            {
                // If disposing equals yes, dispose all managed and unmanaged resources.
                if (disposing)
                {
                    //dispose each and every object. 
                    //It is optional to set object to null. Once object is set to null, GC cleans up memory for that object
                    this.mutex = null;                    
                    if (this.existingAppDomain != null)
                    {
                        // Unloading ends the sandbox domain; executor objects created in it can no
                        // longer be used after this, and a later CreateChildDomainInstance call
                        // would reach the lock with a null mutex.
                        AppDomain.Unload(this.existingAppDomain);
                        this.existingAppDomain = null;
                    }                    
                    this.disposed = true;
                }                
            }           
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Creates partial trust appdomain
        /// </summary>
        /// <param name="outputFolder">sandbox path</param>
        /// <param name="trustedAssemblies">trusted assemblies</param>
        /// <param name="tenantCode">tenantcode</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2103:ReviewImperativeSecurity", Justification = "ok")]
        private void CreatePartialTrustDomain(string tenantCode,string outputFolder, List<StrongName> trustedAssemblies)
        {
            // Double-checked creation: only the first call builds the domain, so later calls with
            // a different tenantCode or outputFolder reuse it and keep the paths set by the first
            // call.
            if (this.existingAppDomain == null)
            {
                lock (this.mutex)
                {
                    if (this.existingAppDomain == null)
                    {
                        // Init must run before CreatePermission because the permission set is
                        // built from the paths Init assigns.
                        this.Init(outputFolder);
                        PermissionSet permSet = this.CreatePermission();
                        string[] asemName = TrustedAssemblyProcessor.GetPartiallyTrustedAssemblies();
                        AppDomainSetup setup = new AppDomainSetup { ApplicationBase = this.SandboxPath, PartialTrustVisibleAssemblies = asemName };
                        // Adds the host's own strong name to the caller's list, so that list grows
                        // by one entry each time a domain is created, and code signed with that
                        // name runs fully trusted inside the sandbox.
                        trustedAssemblies.Add(Assembly.GetEntryAssembly().Evidence.GetHostEvidence<StrongName>());
                        // Domain name is tenant code, then "SandboxDomain", then an assembly name,
                        // e.g. tenant "T1" and assembly "Svc" give "T1SandboxDomainSvc"; evidence
                        // is null and the application base is the sandbox folder.
                        this.existingAppDomain = AppDomain.CreateDomain(tenantCode + "SandboxDomain" + this.GetAssemblyName(), null, setup, permSet, trustedAssemblies.ToArray());                                             
                    }
                }
            }
        }

        /// <summary>
        /// Creates partial trust policy
        /// </summary>
        /// <returns>PermissionSet</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2103:ReviewImperativeSecurity", Justification = "ok")]
        private PermissionSet CreatePermission()
        {
            // Starts from an empty set, so the sandbox gets only what is added here: execution,
            // restricted reflection, unrestricted web and SQL client access, and file access to
            // the three sandbox folders.
            PermissionSet permissionSet = new PermissionSet(PermissionState.None);
            permissionSet.AddPermission(new SecurityPermission(SecurityPermissionFlag.Execution));
            permissionSet.AddPermission(new ReflectionPermission(ReflectionPermissionFlag.RestrictedMemberAccess));
            permissionSet.AddPermission(new System.Net.WebPermission(PermissionState.Unrestricted));
            permissionSet.AddPermission(new System.Data.SqlClient.SqlClientPermission(PermissionState.Unrestricted));
            //Permission to read,access,discovery sandbox path
            this.AddFileIOPermission(this.SandboxPath, permissionSet);
            //Permission to read,access,discovery script assemblies path
            this.AddFileIOPermission(this.ScriptAssemblyPath, permissionSet);
            //Permission to read,access,discovery .NET assemblies path
            this.AddFileIOPermission(this.DotNetAssemblyPath, permissionSet);            
            return permissionSet;           
        }

        /// <summary>
        /// Adds the file permission.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="permSet">The perm set.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2103:ReviewImperativeSecurity", Justification = "ok")]
        private void AddFileIOPermission(string path,PermissionSet permSet)
        {         
            permSet.AddPermission(new FileIOPermission(FileIOPermissionAccess.Read, path));
            permSet.AddPermission(new FileIOPermission(FileIOPermissionAccess.PathDiscovery, path));
            // AllAccess grants read, write, append and path discovery on the path and everything
            // beneath it, which includes the two access kinds added above.
            permSet.AddPermission(new FileIOPermission(FileIOPermissionAccess.AllAccess, path));                    
        }

        /// <summary>
        /// Represents the current assembly name which is used as app domain name.
        /// </summary>
        /// <returns>Name of the assembly</returns>
        private string GetAssemblyName()
        {            
            // Uses the simple name of the calling assembly, with the executing assembly's name as
            // a fallback.
            return Assembly.GetCallingAssembly() != null ? Assembly.GetCallingAssembly().GetName().Name : Assembly.GetExecutingAssembly().GetName().Name;
        }        

        #endregion

        ~ApplicationDomainProcessor()
        {
            // Passing false means the disposing branch is skipped, so the finalizer neither
            // unloads the domain nor marks the object disposed.
            this.Dispose(false);
        }
    }
}
