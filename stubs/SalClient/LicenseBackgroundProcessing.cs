// Stands in for the licence client's background processing (Galtarix.SAL.Client), whose licence
// server can't be had here. It reaches no server and so grants nothing: every licence stays refused.
using System.Diagnostics;

namespace Galtarix.SAL.Client
{
    public static class LicenseBackgroundProcessing
    {
        public static void Start()
        {
            Trace.TraceWarning("Licence background processing started: no licence server is reachable, every licence is refused.");
        }

        public static void Stop()
        {
            Trace.TraceInformation("Licence background processing stopped.");
        }
    }
}
