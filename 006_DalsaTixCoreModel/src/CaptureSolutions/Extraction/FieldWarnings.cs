using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions.Extraction
{
    /// <summary>
    /// Represents collectionof field Warnings
    /// </summary>
    public class FieldWarnings
    {
        /// <summary>
        /// Create an instance of FieldWarnings
        /// </summary>
        public FieldWarnings()
        {
            Initialize();
        }
        /// <summary>
        /// Field Name
        /// </summary>
        [DataMember]
        public string FieldName { get; set; }
        /// <summary>
        /// List of warnings for a field.
        /// </summary>
        [DataMember]
        public StringCollection Warnings { get; set; }

        /// <summary>
        /// Warnings is created empty so callers can append without a null check. FieldName starts
        /// as an empty string, not null.
        /// </summary>
        private void Initialize()
        {
            FieldName = string.Empty;
            Warnings = new StringCollection();
        }

        /// <summary>
        /// Gives the same defaults when the object is built by deserialization instead of the
        /// constructor.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
