using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Galtarix.CEBPM.CPUServer.Core.Licensing;
using Galtarix.CEBPM.CPUServer.Core.ScriptSecurity;
using Galtarix.CEBPM.CPUServer.Core.Settings;

namespace Galtarix.CEBPM.CPUServer.Core
{
    /// <summary>
    /// The settings of a transformation server instance. A host supplies them (from its
    /// configuration); the workflow server's server-scope settings update them at run time.
    /// </summary>
    public abstract class CPUServerOptions
    {
        /// <summary>
        /// The identifier of this server instance, by which it locks repository folders and
        /// documents and signs the notes it writes; it differs on every start.
        /// </summary>
        public static readonly string ThisInstanceOfTs = string.Format(CultureInfo.InvariantCulture, "TS_{0}_{1}",
            Environment.MachineName, Guid.NewGuid().ToString("N"));

        public abstract int PollingTimeout { get; }

        /// <summary>Days a cached project stays on disk unused.</summary>
        public abstract int CacheDiskTimeToLive { get; }

        public abstract string PoolName { get; }

        public abstract bool OnlineLearningExecutionEnabled { get; }

        public abstract int ReservedSlotsNumber { get; }

        public abstract int MaxProcessingSlotsNumber { get; }

        public abstract int ResourcesCleanupIntervalMin { get; }

        /// <summary>The folder of the local cache and working files; emptied on every start.</summary>
        public abstract string BaseDataDirectory { get; }

        public abstract bool SynchronousCallsEnabled { get; }

        public abstract int SystemTasksToTake { get; }

        public abstract int WaitForNewSystemTasksSec { get; }

        public abstract bool TraceDocumentTypes { get; }

        public abstract ActivityProcessingOrder TransformationServerActivityOrder { get; }

        public abstract SandboxType SandboxType { get; }

        public abstract bool WaitForDebugger { get; }

        public abstract bool SynchronousOnlyProcessing { get; }

        public abstract string ExternalServiceEndpointUrl { get; }

        public abstract string ExternalServiceMexEndpointUrl { get; }

        /// <summary>The processing service host (image processing worker), beside the server's assemblies.</summary>
        public virtual string ProcessingProcessExePath
        {
            get
            {
                return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty,
                    ResourceServer.ProcessPools.ProcessingServiceProcess.ProcessName + ".exe");
            }
        }

        public abstract void UpdateServerScopeSettings(ServerScopeSettings settings);

        /// <summary>Makes the page-volume licensing of an activity execution.</summary>
        public virtual IVolumeLicensingSupport CreateVolumeLicensingSupport()
        {
            return new VolumeLicensingSupport();
        }

        /// <summary>One "Name = value" line per setting; a setting that cannot be read shows its error.</summary>
        public override string ToString()
        {
            var text = new StringBuilder();
            foreach (var property in typeof(CPUServerOptions).GetProperties(BindingFlags.Public | BindingFlags.Instance).OrderBy(p => p.Name))
            {
                object value;
                try
                {
                    value = property.GetValue(this, null);
                }
                catch (TargetInvocationException ex)
                {
                    value = ex.InnerException == null ? ex.Message : ex.InnerException.Message;
                }

                text.AppendFormat(CultureInfo.InvariantCulture, "{0} = {1}\r\n", property.Name, value);
            }

            return text.ToString();
        }
    }
}
