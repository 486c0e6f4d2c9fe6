/*
 * Carries the criteria for a logged-on user count query and maps them to and from the core tenant
 * filter: tenant code, deployment and environment names, an optional time interval and an optional
 * data center. Strings are copied as they are. The interval and data center are converted through
 * their own converters only when present. Converting from core fills this instance in place, so a
 * null interval or data center in the core filter leaves this instance's earlier value.
 */
using System.Runtime.Serialization;
using CoreTenant = DalsaTix.Core.Model.Tenants;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using Agility.Common.Validation;

namespace Agility.Sdk.Model.Tenants
{
    using Core = DalsaTix.Core.Model;
    [DataContract(Name = "TenantLoggedOnUserCountFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantLoggedOnUserCountFilter : IExtensibleDataObject, ICoreModelConvertible<CoreTenant.TenantLoggedOnUserCountFilter>
    {
        #region Properties

        [DataMember(Name = "TenantCode", Order = 0, IsRequired = false)]
        public string TenantCode { get; set; }

        [DataMember(Name = "DeploymentName", Order = 1, IsRequired = false)]
        public string DeploymentName { get; set; }

        [DataMember(Name = "EnvironmentName", Order = 2, IsRequired = false)]
        public string EnvironmentName { get; set; }

        [DataMember(Name = "Interval", Order = 3, IsRequired = false)]
        public TimePeriod Interval { get; set; }

        [DataMember(Name = "DataCenter", Order = 4, IsRequired = false)]
        public DataCenterIdentity DataCenter { get; set; }

        #endregion

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion


        #region ICoreModelConvertible<TenantLoggedOnUserCountFilter> Members

        public CoreTenant.TenantLoggedOnUserCountFilter ConvertToCoreModel()
        {
            var item = new CoreTenant.TenantLoggedOnUserCountFilter();
            item.TenantCode = TenantCode;
            item.DeploymentName = DeploymentName;
            item.EnvironmentName = EnvironmentName;

            // Only a present interval is converted; a null one leaves the core filter's Interval
            // as its constructor left it.
            if (Interval != null)
            {
                item.Interval = new Core.TimePeriod();
                item.Interval = Interval.ConvertToCoreModel();
            }                

            if (this.DataCenter != null)
            {
                item.DataCenter = new DalsaTix.Core.Model.Tenants.DataCenterIdentity();
                item.DataCenter = this.DataCenter.ConvertToCoreModel();
            }

            return item;
        }

        public void ConvertFromCoreModel(CoreTenant.TenantLoggedOnUserCountFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // String fields are copied directly, so a null tenant code, deployment or environment
            // name in the core filter clears the value here.
            this.TenantCode = coreModelObject.TenantCode;
            this.DeploymentName = coreModelObject.DeploymentName;
            this.EnvironmentName = coreModelObject.EnvironmentName;

            // A new TimePeriod is created on every call that has a core interval, so the previous
            // Interval object on this instance is replaced rather than updated.
            if (coreModelObject.Interval != null)
            {
                this.Interval = new TimePeriod();
                this.Interval.ConvertFromCoreModel(coreModelObject.Interval);
            }
                
            if (coreModelObject.DataCenter != null)
            {
                this.DataCenter = new DataCenterIdentity();
                this.DataCenter.ConvertFromCoreModel(coreModelObject.DataCenter);
            }
        }

        #endregion
    }
}
