using System.Diagnostics;
using System.Security.Principal;

using Galtarix.CEBPM.CPUServer.Core.Model;

namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity
{
    /// <summary>
    /// Provides the user information of the configured tenants.
    /// </summary>
    public interface IConfiguredTenants
    {
        /// <summary>
        /// Gets the user information configured for the given tenant.
        /// </summary>
        TenantUserInfo GetTenantInfo(string tenant);
    }

    /// <summary>
    /// A sandbox in which tenant processes are run.
    /// </summary>
    public interface ISandbox : System.IDisposable
    {
        /// <summary>
        /// Gets the folder used by the given tenant.
        /// </summary>
        string GetTenantFolder(TenantInformation tenant);

        /// <summary>
        /// Runs an executable with the given arguments in the context of the given tenant.
        /// </summary>
        Process RunTenantProcess(TenantInformation tenant, string executable, string args);

        /// <summary>
        /// Gets a value indicating whether this sandbox has been disposed.
        /// </summary>
        bool Disposed { get; }
    }

    /// <summary>
    /// Manages the users of the tenants.
    /// </summary>
    public interface ITenantManagement : System.IDisposable
    {
        /// <summary>
        /// Gets the user information for the given tenant.
        /// </summary>
        TenantUserInfo GetTenantInfo(TenantInformation tenant);
    }

    /// <summary>
    /// A type of sandbox. Sandbox types are defined
    /// when the application is first run and remain constant
    /// for its life time.
    /// </summary>
    public enum SandboxType
    {
        /// <summary>
        /// A single sandbox is created for all tenants configured. Sandbox creation is fast (first thread). Less impersonation needed.
        ///
        /// </summary>
        OneUser,
        /// <summary>
        /// Each tenant is given a separate, dynamically generated, processes using a dynamic user. Sandbox creation speed is slower (second thread).
        /// </summary>
        DynamicUsers,
        /// <summary>
        /// Each tenant is given a separate, existing process using a preconfigured user. Sandbox creation speed is fast (first thread).
        /// </summary>
        PreconfiguredUsers,

        /// <summary>
        /// No isolation between tenants: the single sandbox of <see cref="OneUser"/>.
        /// </summary>
        Disabled = OneUser,

        /// <summary>
        /// Full isolation: each tenant in processes of its own dynamic user, as <see cref="DynamicUsers"/>.
        /// </summary>
        Full = DynamicUsers
    }
}
