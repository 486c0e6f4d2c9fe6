using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Reports
{
    /// <summary>
    /// Report ImportOptions
    /// </summary>
    [DataContract]
    public class ReportImportOptions
    {
        /// <summary>
        /// ImportLinkedReports
        /// </summary>
        [DataMember]
        public bool ImportLinkedReports { get; set; }

        /// <summary>
        /// ImportAssociatedProcesses
        /// </summary>
        [DataMember]
        public bool ImportAssociatedProcesses { get; set; }

        /// <summary>
        /// ProcessImportOptions
        /// </summary>
        [DataMember]
        public ProcessImportOptions ProcessImportOptions { get; set; }
    }
}
