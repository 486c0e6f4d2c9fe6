using System.Collections;
using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// List of page objects.
    /// </summary>
    public interface IPageCollection : IList<IPage>
    {
        /// <summary>
        /// Deletes pages with given indexes.
        /// </summary>
        /// <param name="pageIndexes"></param>
        void RemoveAt(IEnumerable<int> pageIndexes);

        /// <summary>
        /// Moves page from a source index to a target index.
        /// Target index is the page index after moving..
        /// </summary>
        /// <param name="index"></param>
        /// <param name="targetIndex"></param>
        /// <remarks>
        /// There are two versions of MoveXXX methods, with different targetIndex parameter.
        /// For (sourceIndex, targetIndex) target index is the index of page after moving.
        /// For (indexes, targetIndex) target index is the index of first moved page.
        /// </remarks>
        void Move(int index, int targetIndex);
        /// <summary>
        /// Moves page from a source index to a target index.
        /// Target index is the index of first moved page.
        /// </summary>
        /// <param name="indexes"></param>
        /// <param name="targetIndex"></param>
        /// <remarks>
        /// There are two versions of MoveXXX methods, with different targetIndex parameter.
        /// For (sourceIndex, targetIndex) target index is the index of page after moving.
        /// For (indexes, targetIndex) target index is the index of first moved page.
        /// </remarks>
        void Move(IEnumerable<int> indexes, int targetIndex);
        /// <summary>
        /// Moves page from a sourceContainer to a targetContainer.
        /// Target index is the index of first moved page.
        /// </summary>
        /// <param name="indexes"></param>
        /// <param name="targetContainer"></param>
        /// <param name="targetIndex"></param>
        /// <remarks>
        /// There are two versions of MoveXXX methods, with different targetIndex parameter.
        /// For (sourceIndex, targetIndex) target index is the index of page after moving.
        /// For (indexes, targetIndex) target index is the index of first moved page.
        /// </remarks>
        void Move(IEnumerable<int> indexes, IDocument targetContainer, int targetIndex);
    }
}
