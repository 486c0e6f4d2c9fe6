using System.Collections;
using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// List of folder objects.
    /// </summary>
    public interface IFolderCollection :IList<IFolder>
    {
        /// <summary>
        /// Searches for folder with given id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>IFolder object that represents folder with given id</returns>
        IFolder this[string id] { get; }

        /// <summary>
        /// Moves folder from a source index to a target index.
        /// Target index is the folder index after moving..
        /// </summary>
        /// <param name="sourceIndex"></param>
        /// <param name="targetIndex"></param>
        /// <remarks>
        /// There are two versions of MoveXXX methods, with different targetIndex parameter.
        /// For (sourceIndex, targetIndex) target index is the index of folder after moving.
        /// For (indexes, targetIndex) target index is the index of first moved folder.
        /// </remarks>
        void Move(int sourceIndex, int targetIndex);
        /// <summary>
        /// Moves folder from a source index to a target index.
        /// Target index is the index of first moved folder.
        /// </summary>
        /// <param name="indexes"></param>
        /// <param name="targetIndex"></param>
        /// <remarks>
        /// There are two versions of MoveXXX methods, with different targetIndex parameter.
        /// For (sourceIndex, targetIndex) target index is the index of folder after moving.
        /// For (indexes, targetIndex) target index is the index of first moved folder.
        /// </remarks>
        void Move(IEnumerable<int> indexes, int targetIndex);
        /// <summary>
        /// Moves folder from a sourceContainer to a targetContainer.
        /// Target index is the index of first moved folder.
        /// </summary>
        /// <param name="indexes"></param>
        /// <param name="targetContainer"></param>
        /// <param name="targetIndex"></param>
        /// <remarks>
        /// There are two versions of MoveXXX methods, with different targetIndex parameter.
        /// For (sourceIndex, targetIndex) target index is the index of folder after moving.
        /// For (indexes, targetIndex) target index is the index of first moved folder.
        /// </remarks>
        void Move(IEnumerable<int> indexes, IFolder targetContainer, int targetIndex);
    }
}
