using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Galtarix.CEBPM.CPUServer.Core.Execution
{
    /// <summary>
    /// The activities (job node identities) that have already processed a document or page, as
    /// kept in its extension text: "jobId:nodeId:embeddedProcessCount" entries separated by ';'.
    /// </summary>
    public class ExecutionTrackingData
    {
        private readonly List<NodeIdentity> _history = new List<NodeIdentity>();

        /// <summary>Reads the history from its text; null or empty text is an empty history.</summary>
        public ExecutionTrackingData(string text)
        {
            if (string.IsNullOrEmpty(text))
                return;

            foreach (var entry in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = entry.Split(':');
                short nodeId, embeddedProcessCount;
                if (parts.Length == 3 && short.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out nodeId) &&
                    short.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out embeddedProcessCount))
                {
                    _history.Add(new NodeIdentity(parts[0], nodeId, embeddedProcessCount));
                }
            }
        }

        public bool IsActivityIncluded(NodeIdentity nodeIdentity)
        {
            return _history.Contains(nodeIdentity);
        }

        public void IncludeActivityInHistory(NodeIdentity nodeIdentity)
        {
            if (!IsActivityIncluded(nodeIdentity))
                _history.Add(nodeIdentity);
        }

        public string SerializeToText()
        {
            return string.Join(";", _history.Select(n => n.ToString()));
        }
    }
}
