namespace Agility.Sdk.Model.Rules
{
    using System.Runtime.Serialization;
    using Core = DalsaTix.Core.Model.Variables;

    /// <summary>
    /// The rule validation result collection.
    /// </summary>
    [CollectionDataContract(
        Namespace = "http://www.agility-services.example/agility/services/sdk",
        Name = "RuleValidationResultCollection")]
    public class RuleValidationResultCollection : BaseCollection<RuleValidationResult, Core.ConditionValidationResult>
    {
    }
}
