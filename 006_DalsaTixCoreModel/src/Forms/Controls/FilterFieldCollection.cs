/*
 * Serialized as a collection data contract; it holds FilterField items and gets all behaviour from
 * BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [CollectionDataContract()]
    public class FilterFieldCollection : BaseCollection<FilterField>
    {
        #region constructors
        public FilterFieldCollection()
            : base()
        {
        }
        #endregion
    }
}
