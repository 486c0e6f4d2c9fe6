/*
 * Carries the parts that identify one live activity (job id, node id, embedded process count) plus
 * its node name and associated file.
 */
namespace Galtarix.ApAgility.Kta
{
    public class LiveActivityInfo
    {
        /// <summary>
        /// Job ID
        /// </summary>
        public string JobId { get; set; }

        public short NodeId { get; set; }

        public string NodeName { get; set; }

        public short EmbeddedProcessCount { get; set; }

        public string AssociatedFile { get; set; }
    }
}
