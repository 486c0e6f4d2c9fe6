using DalsaTix.Core.Model.Client;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Capture.Export
{
    /// <summary>
    /// A class to store session details temporarly.
    /// </summary>
    public static class SessionDetails
    {
        /// <summary>
        /// The client session.
        /// </summary>
        public static ClientSession ClientSession
        {
            // Static and process-wide: one session shared by all callers and threads, last writer
            // wins.
            get;
            set;
        }
    }
}
