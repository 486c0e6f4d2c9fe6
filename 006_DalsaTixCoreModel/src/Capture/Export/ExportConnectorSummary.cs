/*
 * Data contract summarising an export connector by its identity and the version strings of its
 * setup and release parts.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Export
{
    [DataContract]
    public class ExportConnectorSummary
    {
        public ExportConnectorSummary()
        { }


        [DataMember]
        public ExportConnectorIdentity Identity { get; set; }

        [DataMember]
        public string SetupVersion { get; set; }

        [DataMember]
        public string ReleaseVersion { get; set; }
    }
}
