using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Integration.Model;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Model for sending inpt to the scan component.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Inherit doc false positive.")]
    public class ScanCreateNewJobInputs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScanCreateNewJobInputs"/> class.
        /// </summary>
        public ScanCreateNewJobInputs()
        {
            // Uses the same Initialize as deserialization, so a request built in code and one read
            // off the wire get the same defaults.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the Batch id.
        /// </summary>
        [DataMember]
        public string BatchId { get; set; }

        /// <summary>
        /// Gets or sets the json data.
        /// </summary>
        /// <value>The CDQP jasondata.</value>
        [DataMember]
        public string JsonData { get; set; }

        /// <summary>
        /// Gets or sets the folder id.
        /// </summary>
        [DataMember]
        public string FolderId { get; set; }

        /// <summary>
        /// Gets or sets the binary document id.
        /// </summary>
        [DataMember]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets the folder type id.
        /// </summary>
        [DataMember]
        public string FolderTypeId { get; set; }

        /// <summary>
        /// Gets or sets the binary document type id.
        /// </summary>
        [DataMember]
        public string DocumentTypeId { get; set; }

        /// <summary>
        /// Gets or sets the classification group id.
        /// </summary>
        [DataMember]
        public string ClassificationGroupId { get; set; }

        /// <summary>
        /// Gets or sets the casereference.
        /// </summary>
        [DataMember]
        public string CaseReference { get; set; }

        /// <summary>
        /// Gets or sets the ProcessType.
        /// </summary>
        [DataMember]
        public DalsaTix.Core.Model.Enumerations.ProcessType ProcessType { get; set; }

        /// <summary>
        /// Initialize the message. 
        /// </summary>
        private void Initialize()
        {
            // The identifiers are reset to null, so any member absent from a request reads as
            // null.
            BatchId = null;
            FolderId = null;
            DocumentId = null;
            FolderTypeId = null;
            DocumentTypeId = null;
            ClassificationGroupId = null;
            CaseReference = null;
            // BusinessProcess is the default. Because the deserialization hook also runs this, a
            // payload that omits ProcessType still yields BusinessProcess.
            ProcessType = DalsaTix.Core.Model.Enumerations.ProcessType.BusinessProcess;
        }

        /// <summary>
        /// Called when deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors, so this hook applies the same defaults
            // before members are read.
            Initialize();
        }
    }
}
