namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides the strongly typed collection of DocumentSummary objects.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "DocumentSummaryCollection")]
    public class DocumentSummaryCollection : BaseCollection<DocumentSummary, DalsaTix.Core.Model.Capture.DocumentSummary>
    {
    }
}
