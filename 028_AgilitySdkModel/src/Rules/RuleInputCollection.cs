namespace Agility.Sdk.Model.Rules
{
    using System.Runtime.Serialization;
    using Core = DalsaTix.Core.Model.Rules;

    /// <summary>
    /// The business rule input collection.
    /// </summary>
    [CollectionDataContract(
        Namespace = "http://www.agility-services.example/agility/services/sdk",
        Name = "RuleInputCollection")]
    public class RuleInputCollection : BaseCollection<RuleInput, Core.RuleInput>
    {
    }
}
