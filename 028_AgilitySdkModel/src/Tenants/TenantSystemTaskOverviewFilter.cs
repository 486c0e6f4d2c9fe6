/*
 * Carries the criteria for a system task overview query and maps them to and from the core tenant
 * filter: tenant code, deployment, environment and machine names, and an optional data center.
 * Strings are copied as they are in both directions. The data center is the only nested value and
 * is converted only when present. Converting from core creates a new DataCenterIdentity each time
 * rather than updating the existing one.
 */
using System.Runtime.Serialization;
using CoreTenant = DalsaTix.Core.Model.Tenants;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using Agility.Common.Validation;
namespace Agility.Sdk.Model.Tenants
{
    [DataContract(Name = "TenantSystemTaskOverviewFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantSystemTaskOverviewFilter : IExtensibleDataObject, ICoreModelConvertible<CoreTenant.TenantSystemTaskOverviewFilter>
    {
        [DataMember(Name = "TenantCode", Order = 0, IsRequired = false)]
        public string TenantCode { get; set; }

        [DataMember(Name = "DeploymentName", Order = 1, IsRequired = false)]
        public string DeploymentName { get; set; }

        [DataMember(Name = "EnvironmentName", Order = 2, IsRequired = false)]
        public string EnvironmentName { get; set; }

        [DataMember(Name = "DataCenter", Order = 3, IsRequired = false)]
        public DataCenterIdentity DataCenter { get; set; }

        [DataMember(Name = "MachineName", Order = 4, IsRequired = false)]
        public string MachineName { get; set; }

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion


        #region ICoreModelConvertible<TenantSystemTaskOverviewFilter> Members

        public CoreTenant.TenantSystemTaskOverviewFilter ConvertToCoreModel()
        {
            var item = new CoreTenant.TenantSystemTaskOverviewFilter();
            item.MachineName = MachineName;
            item.TenantCode = TenantCode;
            item.DeploymentName = DeploymentName;
            item.EnvironmentName = EnvironmentName;

            // A null DataCenter leaves the core filter's DataCenter as its constructor left it;
            // otherwise it holds what DataCenter.ConvertToCoreModel returns.
            if (this.DataCenter != null)
            {
                item.DataCenter = new CoreTenant.DataCenterIdentity();
                item.DataCenter = this.DataCenter.ConvertToCoreModel();
            }

            return item;
        }

        public void ConvertFromCoreModel(CoreTenant.TenantSystemTaskOverviewFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            MachineName = coreModelObject.MachineName;
            TenantCode = coreModelObject.TenantCode;
            DeploymentName = coreModelObject.DeploymentName;
            EnvironmentName = coreModelObject.EnvironmentName;

            // When the core filter has no data center, any DataCenter already on this instance is
            // kept, so the result can differ from converting into a fresh instance.
            if (coreModelObject.DataCenter != null)
            {
                this.DataCenter = new DataCenterIdentity();
                this.DataCenter.ConvertFromCoreModel(coreModelObject.DataCenter);
            }
        }

        #endregion
    }
}
