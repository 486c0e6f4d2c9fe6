/*
 * COM-visible contract for one field value: its type codes, source and destination names, scalar
 * value, and table-style row access by key or index.
 */
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ReleaseAdapter
{
    [Guid("00050005-BEF2-11CF-9EB0-00AA0017B76B")]
    [ComVisible(true)]
    public interface IValueAdapter
    {
        short DataType { get; }

        string Destination { get; }

        string SourceName { get; }

        short SourceType { get; }

        string Value { get; }

        string TableName { get; }

        string RowValue(int lKey);

        object RowValues(ref object Key);

        int RowsCount { get; }
    }
}
