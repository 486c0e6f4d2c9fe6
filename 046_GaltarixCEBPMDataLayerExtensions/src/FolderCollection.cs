/*
 * A folder list that meets IFolderCollection; lookup by id always returns null and all three Move
 * overloads do nothing, so only inherited List operations take effect.
 */
namespace Galtarix.CEBPM.DataLayer.Extensions
{
    using System.Collections.Generic;

    using Api;

    internal class FolderCollection : List<IFolder>, IFolderCollection
    {
        public IFolder this[string id]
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
