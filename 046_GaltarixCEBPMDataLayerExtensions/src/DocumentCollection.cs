/*
 * A plain list of documents that meets IDocumentCollection; lookup by id always returns null and
 * every Move overload does nothing, so only inherited List operations find or change items.
 */
namespace Galtarix.CEBPM.DataLayer.Extensions
{
    using System.Collections.Generic;

    using Api;

    internal class DocumentCollection : List<IDocument>, IDocumentCollection
    {
        public IDocument this[string id]
        {
            get { return null; }
        }

        public void Move(int sourceIndex, int targetIndex)
        {
        }

        public void Move(IEnumerable<int> indexes, int targetIndex)
        {
        }

        public void Move(IEnumerable<int> indexes, IFolder targetContainer, int targetIndex)
        {
        }
    }
}
