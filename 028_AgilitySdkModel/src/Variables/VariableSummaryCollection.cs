namespace Agility.Sdk.Model.Variables
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Variables.VariableSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "VariableSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VariableSummaryCollection : BaseCollection<Agility.Sdk.Model.Variables.VariableSummary, DalsaTix.Core.Model.Variables.VariableSummary>
    {
    }
}
