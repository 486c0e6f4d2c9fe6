using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.Variant;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Class for collection of field regular expressions.
    /// </summary>
    [CollectionDataContract]
    public class FieldRegularExpressionCollection : BaseCollection<FieldRegularExpression>
    {
    }
}
