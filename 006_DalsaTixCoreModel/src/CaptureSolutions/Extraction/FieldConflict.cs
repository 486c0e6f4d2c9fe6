using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions.Extraction
{
    /// <summary>
    /// Respresents a field Conflict
    /// </summary>
    [DataContract(Namespace = SolutionData.Namespace)]
    public class FieldConflict
    {
        /// <summary>
        /// Create an intance of FieldConflict
        /// </summary>
        public FieldConflict()
        {
            Initialize();
        }

        /// <summary>
        /// Field Name in conflict
        /// </summary>
        [DataMember]
        public string FieldName { get; set; }
        /// <summary>
        /// List of conflicting documents
        /// </summary>
        [DataMember]
        public StringCollection ConflictingDocuments { get; set; }
        /// <summary>
        /// The list is created empty so conflicting documents can be added without a null check.
        /// </summary>
        private void Initialize()
        {
            FieldName = string.Empty;
            ConflictingDocuments = new StringCollection();
        }

        /// <summary>
        /// Needed because deserialization bypasses the constructor; an omitted list arrives empty
        /// rather than null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
