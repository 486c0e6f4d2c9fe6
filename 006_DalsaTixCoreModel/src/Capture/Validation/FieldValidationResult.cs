/*
 * Holds the result of validating one field value, optionally at a table row and column, as a data
 * contract that gets the same defaults whether it is constructed or deserialized.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
    [DataContract]
    public class FieldValidationResult
    {
        public FieldValidationResult()
        {
            Initialize();
        }

        public FieldValidationResult(string fieldId, int tableRow, int tableColumn)
        {
            FieldId = fieldId;
            TableRow = tableRow;
            TableColumn = tableColumn;
        }

        [DataMember]
        public string FieldId { get; set; }

        [DataMember]
        public int TableRow { get; set; }

        [DataMember]
        public int TableColumn { get; set; }

        [DataMember]
        public string FieldName { get; set; }

        [DataMember]
        public string FieldValue { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public bool IsValid { get; set; }

        private void Initialize()
        {
            FieldId = string.Empty;
            IsValid = false;
            // Row and column default to -1 rather than 0; the three-argument constructor skips
            // these defaults.
            TableColumn = TableRow = -1;
        }

        /// <summary>
        /// Deserialization does not run constructors, so defaults are set here before members are
        /// read.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
