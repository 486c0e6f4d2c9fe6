/*
 * Holds the result of validating one field, with its formatted value and per-cell results for a
 * table field, as a data contract whose FieldId defaults to empty when built without arguments or
 * deserialized.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
    [DataContract]
    public class FieldValidationResult2
    {
        public FieldValidationResult2()
        {
            Initialize();
        }

        /// <summary>
        /// Sets only FieldId; no path here creates TableCellValidationResults, so it stays null
        /// until a caller assigns it.
        /// </summary>
        public FieldValidationResult2(string fieldId)
        {
            FieldId = fieldId;
        }

        [DataMember]
        public string FieldId { get; set; }

        [DataMember]
        public string FieldName { get; set; }

        [DataMember]
        public string FormattedValue { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public bool IsValid { get; set; }

        [DataMember]
        public TableCellValidationResultCollection TableCellValidationResults { get; set; }

        private void Initialize()
        {
            FieldId = string.Empty;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
