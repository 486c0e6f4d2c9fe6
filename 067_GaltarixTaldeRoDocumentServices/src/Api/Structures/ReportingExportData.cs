/*
 * Holds, for one exported document, its id, the connector's name, the id the export gave it, and
 * an integer time spent, as a Serializable record.
 */
using System;

namespace Galtarix.TaldeRo.DocumentServices.Api.Structures
{
    /// <summary>
    /// What an export connector reports about one exported document.
    /// </summary>
    [Serializable]
    public class ReportingExportData
    {
        /// <summary>
        /// Copies the arguments as given, without checks.
        /// </summary>
        public ReportingExportData(string documentId, string connectorName, string documentExportedId, int timeSpent)
        {
            DocumentId = documentId;
            ConnectorName = connectorName;
            DocumentExportedId = documentExportedId;
            TimeSpent = timeSpent;
        }

        public string DocumentId { get; set; }
        public string ConnectorName { get; set; }
        public string DocumentExportedId { get; set; }
        public int TimeSpent { get; set; }
    }
}
