using System.Diagnostics;
using System.Reflection;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;

namespace Galtarix.CEBPM.CPUServer.Common.Diagnostics
{
    /// <summary>
    /// The logger of the processes started by the CPU server: each assembly writes to a trace
    /// source named after it, configured in the configuration file of the process.
    /// </summary>
    public sealed class OldLogger : LoggerBase
    {
        private OldLogger(TraceSource trace) : base(trace)
        {
        }

        /// <summary>Gets the logger of the assembly that defines <typeparamref name="T"/>.</summary>
        public static OldLogger GetAssemblyLogger<T>()
        {
            return new OldLogger(new TraceSource(typeof(T).Assembly.GetName().Name));
        }

        /// <summary>Gets the logger of the calling assembly.</summary>
        public static OldLogger GetCurrentAssemblyLogger()
        {
            return new OldLogger(new TraceSource(Assembly.GetCallingAssembly().GetName().Name));
        }
    }
}
