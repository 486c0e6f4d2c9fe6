/*
 * Data contract for one row of a complex variable value, holding twenty column strings that are
 * copied into SDK rows by ComplexVariableValueRowCollection.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Rest.Variables
{
    /// <summary>
    /// Only the contract name is set, so the row takes the default data contract namespace derived
    /// from its CLR namespace, not the SDK namespace used by its collection contract.
    /// </summary>
    [DataContract(Name = "ComplexVariableValueRow")]
    public class ComplexVariableValueRow
    {
        /// <summary>
        /// No column sets an Order, so the serializer writes members in alphabetical order:
        /// Column10Value comes before Column1Value, and Column2Value follows Column19Value.
        /// </summary>
        [DataMember]
        public string Column1Value { get; set; }
        [DataMember]
        public string Column2Value { get; set; }
        [DataMember]
        public string Column3Value { get; set; }
        [DataMember]
        public string Column4Value { get; set; }
        [DataMember]
        public string Column5Value { get; set; }
        [DataMember]
        public string Column6Value { get; set; }
        [DataMember]
        public string Column7Value { get; set; }
        [DataMember]
        public string Column8Value { get; set; }
        [DataMember]
        public string Column9Value { get; set; }
        [DataMember]
        public string Column10Value { get; set; }
        [DataMember]
        public string Column11Value { get; set; }
        [DataMember]
        public string Column12Value { get; set; }
        [DataMember]
        public string Column13Value { get; set; }
        [DataMember]
        public string Column14Value { get; set; }
        [DataMember]
        public string Column15Value { get; set; }
        [DataMember]
        public string Column16Value { get; set; }
        [DataMember]
        public string Column17Value { get; set; }
        [DataMember]
        public string Column18Value { get; set; }
        [DataMember]
        public string Column19Value { get; set; }
        [DataMember]
        public string Column20Value { get; set; }
    }
}
