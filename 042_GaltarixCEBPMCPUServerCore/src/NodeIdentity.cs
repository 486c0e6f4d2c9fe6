using System;
using System.Globalization;

namespace Galtarix.CEBPM.CPUServer.Core
{
    /// <summary>
    /// Names one activity node of a job: the job, the node and the count of embedded processes the
    /// node runs in. Two identities are equal when all three are.
    /// </summary>
    public sealed class NodeIdentity : IEquatable<NodeIdentity>
    {
        public NodeIdentity(string jobId, short nodeId, short embeddedProcessCount)
        {
            JobId = jobId;
            NodeId = nodeId;
            EmbeddedProcessCount = embeddedProcessCount;
        }

        public string JobId { get; private set; }

        public short NodeId { get; private set; }

        public short EmbeddedProcessCount { get; private set; }

        public bool Equals(NodeIdentity other)
        {
            return other != null && string.Equals(JobId, other.JobId, StringComparison.OrdinalIgnoreCase) &&
                   NodeId == other.NodeId && EmbeddedProcessCount == other.EmbeddedProcessCount;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as NodeIdentity);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(JobId ?? string.Empty) ^ (NodeId << 16) ^ EmbeddedProcessCount;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}", JobId, NodeId, EmbeddedProcessCount);
        }
    }
}
