/*
 * Data contract describing an export connector: its identity, release script ID, setup and release
 * module details, capability flags and custom data substitution. ConnectorJob.SetJob reads
 * Identity.Name and parses ScriptId as a Guid, so both must be set before a job is built from a
 * connector.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Capture.Export
{
    [Serializable]
    [DataContract]
    public class ExportConnector
    {
        [DataMember]
        public ExportConnectorIdentity Identity { get; set; }
        /// <summary>
        /// Text form of a Guid. ConnectorJob.SetJob turns it into CurrentReleaseScriptId and fails
        /// on any string that is not a valid Guid.
        /// </summary>
        [DataMember]
        public string ScriptId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string DisplayName { get; set; }
        [DataMember]
        public string ReleaseModule { get; set; }
        [DataMember]
        public string ReleaseProgId { get; set; }
        [DataMember]
        public string ReleaseVersion { get; set; }
        [DataMember]
        public string SetupModule { get; set; }
        [DataMember]
        public string SetupProgId { get; set; }
        [DataMember]
        public string SetupVersion { get; set; }
        [DataMember]
        public bool RemainLoaded { get; set; }
        /// <summary>
        /// Capability flags; each stays false when a payload leaves it out.
        /// </summary>
        [DataMember]
        public bool SupportsPdf { get; set; }
        [DataMember]
        public bool SupportsNonImageFiles { get; set; }
        [DataMember]
        public bool SupportsOriginalFileName { get; set; }
        [DataMember]
        public bool SupportsMultipleInstances { get; set; }
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Galtarix", Justification = "ok")]
        public bool SupportsGaltarixPdf { get; set; }

        [DataMember]
        public CustomDataSubstitution CustomDataSubstitution { get; set;}

        public ExportConnector()
        { }
    }
}
