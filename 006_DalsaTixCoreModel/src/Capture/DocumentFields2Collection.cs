/*
 * Data contract list of DocumentFields2 items, with no behaviour beyond its BaseCollection base.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Core.Model.Capture
{
    [CollectionDataContract]
    public class DocumentFields2Collection : BaseCollection<DocumentFields2>
    {
        #region CONSTRUCTORS

        public DocumentFields2Collection()
        {
        }

        #endregion
    }
}
