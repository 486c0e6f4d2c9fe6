/*
 * Data contract for a form calculation rule: a target, where the target's value comes from and its
 * data type, a list of calculations, and rule data.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Rules;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract]
    public class CalculationRule
    {
        /// <summary>
        /// DataContractSerializer does not run this constructor, so a deserialized rule's
        /// Calculations is whatever the stream holds, which may be null.
        /// </summary>
        public CalculationRule()
        {
            // A rule built in code starts with an empty list, so calculations can be added to it
            // straight away.
            this.Calculations = new CalculationCollection();
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Target { get; set; }

        [DataMember]
        public ValueSource TargetSource { get; set; }

        [DataMember]
        public SourceDataType TargetDataType { get; set; }

        [DataMember]
        public CalculationCollection Calculations { get; set; }

        [DataMember]
        public Rule RuleData { get; set; }
    }
}
