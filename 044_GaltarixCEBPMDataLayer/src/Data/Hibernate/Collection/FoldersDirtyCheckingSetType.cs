/*
 * Fixes the generic dirty-checking set type to FolderEntity elements.
 */
using Galtarix.CEBPM.DataLayer.Domain;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.Collection
{
    class FoldersDirtyCheckingSetType : GenericDirtyCheckingSetType<FolderEntity>
    {
    }
}
