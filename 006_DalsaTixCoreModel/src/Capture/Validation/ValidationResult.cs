/*
 * Holds one validation outcome. New instances start valid with an empty message and formatted
 * value, and IsExecuted stays false until a caller sets it.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
    [DataContract]
    public class ValidationResult
    {
        public ValidationResult()
        {
            ErrorMessage = string.Empty;
            IsValid = true;
            FormattedValue = string.Empty;
        }

        [DataMember]
        public bool IsExecuted { get; set; }
        [DataMember]
        public string ErrorMessage { get; set; }
        [DataMember]
        public bool IsValid { get; set; }
        [DataMember]
        public string FormattedValue { get; set; }
    }
}
