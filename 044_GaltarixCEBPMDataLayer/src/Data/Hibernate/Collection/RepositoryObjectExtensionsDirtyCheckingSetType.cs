/*
 * Fixes the generic dirty-checking set type to RepositoryObjectExtensionEntity elements.
 */
using Galtarix.CEBPM.DataLayer.Domain;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.Collection
{
    class RepositoryObjectExtensionsDirtyCheckingSetType : GenericDirtyCheckingSetType<RepositoryObjectExtensionEntity>
    {
    }
}
