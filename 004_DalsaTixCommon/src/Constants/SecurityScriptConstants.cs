namespace DalsaTix.Common.Constants
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Contains security script related constants
    /// </summary>
    public static class SecurityScriptConstants
    {
        /// <summary>
        /// Executor URI
        /// </summary>
        public const string ExecutorUri = "net.pipe://localhost/";

        /// <summary>
        /// Service Address initial
        /// </summary>
        public const string ServiceAddressInitial = "KTAAssemblyExecutor";

        /// <summary>
        /// Postfix to be added to the DLL name for creating a New Application Domain
        /// </summary>
        public const string ApplicationDomainNamePostfix = "SandboxDomain";

        /// <summary>
        /// Prefix added to the Event Name
        /// </summary>
        public const string EventNamePrefix = "KTAProcessEventName";

        /// <summary>
        /// Global Event Name.
        /// </summary>
        public const string GlobalEventNamePrefix = "Global\\";

        /// <summary>
        /// Dll from allowed list of the parent domain.
        /// </summary>
        public const string AllowedDllFromParentDomain = "taldero.sdk.dll";

        /// <summary>
        /// Dll Name from the allowed list from the parent domain.
        /// </summary>
        public const string AllowedDllNameFromParentDomain = "taldero.sdk";

        /// <summary>
        /// Public Key token from the allowed list from the parent domain.
        /// </summary>
        public const string AllowedPublicKeyTokenFromParentDomain = "publickeytoken=d86c87abe4a71948";

        /// <summary>
        /// Public Key token for TA.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CEBPM", Justification = "ok")]
        public const string CEBPMPublicToken = "cf95ca7471e897ff";

        /// <summary>
        /// Core Executor Name.
        /// </summary>
        public const string CoreExecutorName = "DalsaTix.Core.Executor.exe";

        /// <summary>
        /// Public Key token for Microsoft Unity.
        /// </summary>
        public const string MicrosoftUnityDllToken = "31bf3856ad364e35";

        /// <summary>
        /// Public Key token for System.
        /// </summary>
        public const string SystemExceptionDllToken = "b77a5c561934e089";

        /// <summary>
        /// The minimum value SSDT deploy activity wait time can be set to.
        /// </summary>
        public const short MinimumScriptExecutorWaitIntervalInSeconds = 0;

        /// <summary>
        /// The assembly PublicKeyToken text.
        /// </summary>
        public const string PublicTokenText = "PublicKeyToken=";

        /// <summary>
        /// Represents the assemblies to exclude to. Backwards compatibility.
        /// </summary>
        public const string ExcludeExportAssemblies = "DalsaTix.Export";
    }
}
