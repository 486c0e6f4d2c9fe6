using System.Runtime.Serialization;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Reports
{
    /// <summary>
    /// Report ImportError
    /// </summary>
    [DataContract]
    public class ReportImportError
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ReportImportError()
        {
            // Report is created up front so an error can name its report without a null check.
            Report = new ReportIdentity();
        }

        /// <summary>
        /// Error
        /// </summary>
        [DataMember]
        public string Error { get; set; }

        /// <summary>
        /// Report
        /// </summary>
        [DataMember]
        public ReportIdentity Report { get; set; }
    }
}
