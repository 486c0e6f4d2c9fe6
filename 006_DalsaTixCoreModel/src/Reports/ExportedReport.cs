/*
 * Carries a report's XML text together with the ReportIdentity it belongs to as a WCF data
 * contract, and gives such reports a collection type through BaseCollection.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Server;
using System.Runtime.Serialization;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Model.Reports
{
    #region Class ExportedReport

    [DataContract]
    public class ExportedReport
    {
        #region Public Properties

        [DataMember]
        public string Xml
        {
            get { return xml; }
            set { xml = value; }
        }

        [DataMember]
        public ReportIdentity Report
        {
            get { return report; }
            set { report = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an empty ReportIdentity so that Report is non-null right after construction,
        /// while Xml stays null until it is set.
        /// </summary>
        public ExportedReport()
        {
            Report = new ReportIdentity();
        }


        private string xml;
        private ReportIdentity report;
        #endregion
	}

    #endregion

    #region Class ExportedReportCollection

    public class ExportedReportCollection : BaseCollection<ExportedReport>
    {
    }

    #endregion
}
