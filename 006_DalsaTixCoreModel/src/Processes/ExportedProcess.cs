/*
 * Data contract for an exported process that holds its XML, file name, identity, type and asset
 * identities, with defaults applied both on construction and before deserialization.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ExportedProcess
    {
        public ExportedProcess()
        {
            Initialize();
        }

        [DataMember]
        public string Xml { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public ProcessIdentity Process { get; set; }

        [DataMember]
        public ProcessType ProcessType { get; set; }

        [DataMember]
        public AssetIdentityCollection Assets { get; set; }

        /// <summary>
        /// Gives every property a non-null default, so members missing from a serialized payload
        /// end up as empty values and BusinessProcess.
        /// </summary>
        void Initialize()
        {
            Process = new ProcessIdentity();
            Xml = string.Empty;
            FileName = string.Empty;
            ProcessType = ProcessType.BusinessProcess;
            Assets = new AssetIdentityCollection();
        }

        /// <summary>
        /// Data contract deserialization does not run the constructor, so this hook applies the
        /// defaults before any members are read.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
