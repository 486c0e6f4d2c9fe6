/*
 * Compile-time constants for a script executor reached at a local named-pipe address: service and
 * executable names, a sandbox domain suffix, event name prefixes, assembly names, public key
 * tokens and a minimum wait. Being const, each value is copied into every referencing assembly at
 * build time, so changing one needs those assemblies rebuilt.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Constants
{
    public static class SecurityScriptConstants
    {
        public const string ExecutorUri                             = "net.pipe://localhost/";

        public const string ServiceAddressInitial                   = "KTAAssemblyExecutor";
        public const string ApplicationDomainNamePostfix            = "SandboxDomain";
        public const string EventNamePrefix                         = "KTAProcessEventName";
        /// <summary>
        /// A Windows object name starting with Global\ is placed in the namespace shared by all
        /// sessions.
        /// </summary>
        public const string GlobalEventNamePrefix                   = @"Global\";

        public const string AllowedDllFromParentDomain              = "taldero.sdk.dll";
        public const string AllowedDllNameFromParentDomain          = "taldero.sdk";
        /// <summary>
        /// Unlike the bare hex tokens below, this value carries the publickeytoken= prefix.
        /// </summary>
        public const string AllowedPublicKeyTokenFromParentDomain   = "publickeytoken=d86c87abe4a71948";

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CEBPM",
            Justification = "ok")]
        public const string CEBPMPublicToken                        = "cf95ca7471e897ff";
        public const string CoreExecutorName                        = @"DalsaTix.Core.Executor.exe";
        public const string MicrosoftUnityDllToken                  = "31bf3856ad364e35";
        public const string SystemExceptionDllToken                 = "b77a5c561934e089";

        public const short MinimumScriptExecutorWaitIntervalInSeconds = 0;
    }
}
