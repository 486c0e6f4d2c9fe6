/*
 * Wraps a collection of per-tenant worker task counts and converts it to and from the core tenant
 * model. Going to core, a new core collection is created and filled with the items the contract
 * collection's own conversion yields. Coming back, a new contract collection is created and filled
 * from the core one. A null collection on either side produces no collection, so the target
 * property stays null or keeps its value.
 */
using System.Runtime.Serialization;
using CoreTenant = DalsaTix.Core.Model.Tenants;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using Agility.Common.Validation;
namespace Agility.Sdk.Model.Tenants
{
    [DataContract(Name = "TenantWorkerTaskOverview", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantWorkerTaskOverview : IExtensibleDataObject, ICoreModelConvertible<CoreTenant.TenantWorkerTaskOverview>
    {
        [DataMember(Name = "TenantWorkerTaskCounts", Order = 0, IsRequired = false)]
        public TenantWorkerTaskCountCollection TenantWorkerTaskCounts { get; set; }

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion


        #region ICoreModelConvertible<TenantWorkerTaskOverview> Members

        public CoreTenant.TenantWorkerTaskOverview ConvertToCoreModel()
        {
            var item = new CoreTenant.TenantWorkerTaskOverview();
            if (TenantWorkerTaskCounts != null)
            {
                item.TenantWorkerTaskCounts = new CoreTenant.TenantWorkerTaskCountCollection();
                foreach (var value in TenantWorkerTaskCounts.ConvertToCoreModel())
                    item.TenantWorkerTaskCounts.Add(value);
            }
            return item;
        }

        public void ConvertFromCoreModel(CoreTenant.TenantWorkerTaskOverview coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core collection leaves this instance's TenantWorkerTaskCounts as it was, not
            // emptied.
            if (coreModelObject.TenantWorkerTaskCounts != null)
            {
                this.TenantWorkerTaskCounts = new TenantWorkerTaskCountCollection();
                this.TenantWorkerTaskCounts.ConvertFromCoreModel(coreModelObject.TenantWorkerTaskCounts);
            }
        }

        #endregion
    }
}
