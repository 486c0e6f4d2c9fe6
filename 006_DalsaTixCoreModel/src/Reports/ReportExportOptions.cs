using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Reports
{
    /// <summary>
    /// Report Export Options
    /// </summary>
    [DataContract]
    public class ReportExportOptions
    {
        /// <summary>
        /// ExportLinkedReports
        /// </summary>
        [DataMember]
        public bool ExportLinkedReports { get; set; }

        /// <summary>
        /// ExportAssociatedProcess
        /// </summary>
        [DataMember]
        public bool ExportAssociatedProcess { get; set; }

        /// <summary>
        /// ProcessExportOptions
        /// </summary>
        [DataMember]
        public ProcessExportOptions ProcessExportOptions { get; set; }
    }
}
