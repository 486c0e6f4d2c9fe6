/*
 * Binds the dirty-checking bag collection type to TableRowEntity elements.
 */
using Galtarix.CEBPM.DataLayer.Domain;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.Collection
{
   internal class TableRowCollectionType : GenericDirtyCheckingBagType<TableRowEntity>
   {
   }
}
