using System.Runtime.Serialization;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Capture.Formatting
{
    /// <summary>
    /// Represents a collection of Formatter Summary.
    /// </summary>
    [CollectionDataContract]
    public class FormatterSummaryCollection : BaseCollection<FormatterSummary>
    {
    }
}
