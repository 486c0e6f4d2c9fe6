using System.Runtime.Serialization;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// Represents validation data created while processing Import requested.
    /// </summary>
    [DataContract]
    public class ProcessImportItemValidationData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessImportItemValidationData"/> class.
        /// </summary>
        public ProcessImportItemValidationData()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets List of old and new id and guid where process changed.
        /// </summary>
        [DataMember]
        public ProcessImportOldAndNewIdCollection ModifiedData { get; set; }

        /// <summary>
        /// Gets or sets List of Id and name where duplicate name found.
        /// </summary>
        [DataMember]
        public ProcessImportDuplicateItemCollection DuplicateData { get; set; }

        /// <summary>
        /// Gets or sets a Detailed list of errors processImportData.
        /// </summary>
        [DataMember]
        public ImportErrorDetailsCollection ImportErrorDetailsCollection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsUpdate.
        /// </summary>
        [DataMember]
        public bool IsUpdate { get; set; }

        /// <summary>
        /// Initializes data members.
        /// </summary>
        private void Initialize()
        {
            // Every collection starts empty rather than null so callers can add items without
            // checking. A collection sent in the payload replaces the empty one.
            this.ModifiedData = new ProcessImportOldAndNewIdCollection();
            this.DuplicateData = new ProcessImportDuplicateItemCollection();
            this.ImportErrorDetailsCollection = new ImportErrorDetailsCollection();
            this.IsUpdate = false;
        }

        /// <summary>
        /// This method will be called when this instance is deserialized.
        /// </summary>
        /// <param name="context">StreamingContext object.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are read because the serializer skips constructors. A payload
            // that omits a collection still leaves it empty, not null, and leaves IsUpdate false.
            this.Initialize();
        }
    }
}
