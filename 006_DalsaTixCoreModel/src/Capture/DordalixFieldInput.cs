/*
 * Carries one field as an id and value pair of strings. Initialize sets both to empty strings and
 * runs on construction and again before deserialization, so neither member starts null.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class DordalixFieldInput
    {
        #region C'tor(s)

        public DordalixFieldInput()
        {
            Initialize();
        }

        #endregion

        #region Properties
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Value { get; set; }
        #endregion

        // Note Bene: this must be the last method in this class (after all fields)!
        #region Initialization

        private void Initialize()
        {
            // Because this also runs in OnDeserializing, a payload that omits Id or Value leaves
            // it as an empty string rather than null.
            Id = string.Empty;
            Value = string.Empty;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
