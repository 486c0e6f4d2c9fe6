/*
 * Holds the settings for an export connector: a document type and process identity, a field
 * mapping, component identifiers, versions, modules, a script id and capability flags. The
 * constructor and the deserialization hook both call Initialize. This keeps the three
 * object-valued properties non-null whether the object is built in code or read by the
 * DataContract serializer, which skips constructors.
 */
using System;
using DalsaTix.Core.Model.Processes;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Export
{
    [Serializable]
    [DataContract]
    public class ExportConnectorConfiguration
    {
        public ExportConnectorConfiguration()
        {
            Initialize();
        }

        [DataMember]
        public DocumentTypeIdentity DocumentTypeIdentity { get; set; }
        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }
        [DataMember]
        public ExportConnectorMapping ExportConnectorMapping { get; set; }
        [DataMember]
        public string ReleaseProgId { get; set; }
        [DataMember]
        public string ReleaseVersion { get; set; }
        [DataMember]
        public string SetupProgId { get; set; }
        [DataMember]
        public string SetupVersion { get; set; }
        [DataMember]
        public string SetupModule { get; set; }
        [DataMember]
        public string ReleaseModule { get; set; }
        [DataMember]
        public string ScriptId { get; set; }
        [DataMember]
        public bool RemainLoaded { get; set; }
        [DataMember]
        public bool SupportsMultipleInstances { get; set; }
        [DataMember]
        public bool SupportsNonImageFiles { get; set; }
        [DataMember]
        public bool SupportsOriginalFileName { get; set; }

        /// <summary>
        /// Replaces the three nested objects with new default instances, so calling it again
        /// discards any instances assigned earlier.
        /// </summary>
        private void Initialize()
        {
            DocumentTypeIdentity = new DocumentTypeIdentity();
            ExportConnectorMapping = new ExportConnectorMapping();
            ProcessIdentity = new ProcessIdentity();
        }

        /// <summary>
        /// Runs before members are read, so values present in the stream overwrite these defaults,
        /// while members missing from the stream keep them.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
