using System.Collections;
using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// List of Document objects.
    /// </summary>
    public interface IDocumentCollection : IList<IDocument>
    {
        /// <summary>
        /// Searches for document with given id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>IDocument object that represents the document with given id</returns>
        IDocument this[string id] { get; }

        /// <summary>
        /// Moves document from a source index to a target index.
        /// Target index is the document index after moving..
        /// </summary>
        /// <param name="sourceIndex"></param>
        /// <param name="targetIndex"></param>
        /// <remarks>
        /// There are two versions of MoveXXX methods, with different targetIndex parameter.
        /// For (sourceIndex, targetIndex) target index is the index of document after moving.
        /// For (indexes, targetIndex) target index is the index of first moved document.
        /// </remarks>
        void Move(int sourceIndex, int targetIndex);
        /// <summary>
        /// Moves document from a source index to a target index.
        /// Target index is the index of first moved document.
        /// </summary>
        /// <param name="indexes"></param>
        /// <param name="targetIndex"></param>
        /// <remarks>
        /// There are two versions of MoveXXX methods, with different targetIndex parameter.
        /// For (sourceIndex, targetIndex) target index is the index of document after moving.
        /// For (indexes, targetIndex) target index is the index of first moved document.
        /// </remarks>
        void Move(IEnumerable<int> indexes, int targetIndex);
        /// <summary>
        /// Moves document from a sourceContainer to a targetContainer.
        /// Target index is the index of first moved document.
        /// </summary>
        /// <param name="indexes"></param>
        /// <param name="targetContainer"></param>
        /// <param name="targetIndex"></param>
        /// <remarks>
        /// There are two versions of MoveXXX methods, with different targetIndex parameter.
        /// For (sourceIndex, targetIndex) target index is the index of document after moving.
        /// For (indexes, targetIndex) target index is the index of first moved document.
        /// </remarks>
        void Move(IEnumerable<int> indexes, IFolder targetContainer, int targetIndex);
    }
}
