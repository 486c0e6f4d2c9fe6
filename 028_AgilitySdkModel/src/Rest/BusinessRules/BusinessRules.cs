using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

using DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Rest.BusinessRules
{
    /// <summary>
    /// The body of a REST business rule execution: the rule, by id or name, and its inputs.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "BusinessRuleExecution")]
    public class BusinessRuleExecution
    {
        public BusinessRuleExecution()
        {
            RuleInputs = new BusinessRuleInputCollection();
        }

        [DataMember]
        public string RuleId { get; set; }

        [DataMember]
        public string RuleName { get; set; }

        [DataMember]
        public BusinessRuleInputCollection RuleInputs { get; set; }
    }

    /// <summary>
    /// An input value of a business rule, as text.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "BusinessRuleInput")]
    public class BusinessRuleInput
    {
        [Required]
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public short Type { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// An output value of a business rule, as text.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "BusinessRuleOutput")]
    public class BusinessRuleOutput
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public short Type { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "BusinessRuleInputCollection")]
    public class BusinessRuleInputCollection : BaseCollection<BusinessRuleInput>
    {
    }

    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "BusinessRuleOutputCollection")]
    public class BusinessRuleOutputCollection : BaseCollection<BusinessRuleOutput>
    {
    }
}
