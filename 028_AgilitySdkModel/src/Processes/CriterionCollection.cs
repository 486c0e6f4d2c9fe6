namespace Agility.Sdk.Model.Processes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.CriterionCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "CriterionCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CriterionCollection : BaseCollection<Agility.Sdk.Model.Processes.Criterion, DalsaTix.Core.Model.Processes.Criterion>
    {
    }
}
