/*
 * Fixes the generic dirty-checking bag type to RepositoryObjectFieldEntity elements.
 */
using Galtarix.CEBPM.DataLayer.Domain;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.Collection
{
    class RepositoryObjectFieldsDirtyCheckingBagType : GenericDirtyCheckingBagType<RepositoryObjectFieldEntity>
    {
    }
}
