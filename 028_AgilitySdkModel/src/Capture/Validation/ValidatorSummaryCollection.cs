namespace Agility.Sdk.Model.Capture.Validation
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a validator collection
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "ValidatorSummaryCollection")]
    public class ValidatorSummaryCollection : BaseCollection<ValidatorSummary, DalsaTix.Core.Model.Capture.Validation.ValidatorSummary>
    {
    }
}
