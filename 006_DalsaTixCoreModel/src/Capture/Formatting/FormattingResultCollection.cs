using System.Runtime.Serialization;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Capture.Formatting
{
    /// <summary>
    /// Represents a collection of Formatting Result.
    /// </summary>
    [CollectionDataContract]
    public class FormattingResultCollection : BaseCollection<FormattingResult>
    {
    }
}
