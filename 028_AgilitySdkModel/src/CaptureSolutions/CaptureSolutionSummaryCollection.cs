namespace Agility.Sdk.Model.CaptureSolutions
{
    using System.Runtime.Serialization;
    using CaptureSolutionSummaryModel = global::DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionSummary;

    /// <summary>
    /// CaptureSolutionSummaryCollection
    /// </summary>
    [CollectionDataContract(Name = "CaptureSolutionSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureSolutionSummaryCollection : BaseCollection<CaptureSolutionSummary, CaptureSolutionSummaryModel>
    {
    }
}
