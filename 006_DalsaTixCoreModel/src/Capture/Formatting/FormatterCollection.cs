/*
 * Serializable collection of formatters, a data-contract list built on BaseCollection<Formatter>.
 */
namespace DalsaTix.Core.Model.Capture.Formatting
{
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class FormatterCollection : BaseCollection<Formatter>
    {
        public FormatterCollection()
            : base()
        {
        }
    }
}
