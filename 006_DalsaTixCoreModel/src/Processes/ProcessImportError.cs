/*
 * Reports the outcome of importing one file: its name, the process identity and numeric type,
 * collections of warnings and errors, and flags. Initialize creates empty Warnings and Errors and
 * a blank ProcessIdentity, on construction and before deserialization, so callers can append
 * entries without null checks.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ProcessImportError
    {
        public ProcessImportError()
        {
            Initialize();
        }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public ProcessIdentity Process { get; set; }

        [DataMember]
        public short ProcessType { get; set; }

        [DataMember]
        public ImportWarningsInfoCollection Warnings { get; set; }

        [DataMember]
        public ImportErrorsInfoCollection Errors { get; set; }

        [DataMember]
        public bool ThreadPoolsImported { get; set; }

        [DataMember]
        public bool IsProcessImported { get; set; }

        private void Initialize()
        {
            Warnings = new ImportWarningsInfoCollection();
            Errors = new ImportErrorsInfoCollection();
            Process = new ProcessIdentity();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
