/*
 * Groups worker task history settings in a base collection marked as a collection data contract.
 */
namespace DalsaTix.Core.Model.Tenants
{
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class TenantWorkerTaskHistorySettingsCollection : BaseCollection<TenantWorkerTaskHistorySettings>
    {
        public TenantWorkerTaskHistorySettingsCollection()
            : base()
        {
        }
    }
}
