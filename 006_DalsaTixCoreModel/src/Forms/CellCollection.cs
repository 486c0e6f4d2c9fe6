/*
 * Serializable collection of Cell objects, with no added behavior.
 */
namespace DalsaTix.Core.Model.Forms
{
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class CellCollection : BaseCollection<Cell>
    {
        public CellCollection()
        {
        }

    }
}
