namespace Agility.Sdk.Model.Capture.Formatting
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Formatting.FormatterSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "FormatterSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormatterSummaryCollection : BaseCollection<Agility.Sdk.Model.Capture.Formatting.FormatterSummary, DalsaTix.Core.Model.Capture.Formatting.FormatterSummary>
    {
    }
}
