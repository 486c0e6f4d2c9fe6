/*
 * Serializable collection of Row objects, with no added behavior.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    [CollectionDataContract]
    public class RowCollection : BaseCollection<Row>
    {
        public RowCollection()
        {      
        }
    }
}
