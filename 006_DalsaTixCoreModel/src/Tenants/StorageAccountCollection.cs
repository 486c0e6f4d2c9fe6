/*
 * Holds storage accounts in a base collection marked as a collection data contract, and has only a
 * parameterless constructor.
 */
namespace DalsaTix.Core.Model.Tenants
{
    using System.Collections.ObjectModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Collection of storage accounts.
    /// </summary>
    [CollectionDataContract]
    public class StorageAccountCollection : BaseCollection<StorageAccount>
    {
        public StorageAccountCollection()
            : base()
        {
        }
    }
}
