namespace Agility.Sdk.Model.WorkAllocation
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleImportErrorCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "WorkAllocationRuleImportErrorCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkAllocationRuleImportErrorCollection : BaseCollection<Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleImportError, DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleImportError>
    {
    }
}
