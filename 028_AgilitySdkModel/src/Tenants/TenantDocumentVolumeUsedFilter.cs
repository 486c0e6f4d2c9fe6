/*
 * Carries the criteria for a document-volume usage query and maps them to and from the core tenant
 * filter: tenant code, deployment and environment names, an optional time interval and an optional
 * data center. String fields are copied as they are, nulls included. Each nested object is
 * converted only when present, so an absent interval or data center stays null in the target.
 */
using System.Runtime.Serialization;
using CoreTenant = DalsaTix.Core.Model.Tenants;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using Agility.Common.Validation;

namespace Agility.Sdk.Model.Tenants
{
    using Core = DalsaTix.Core.Model;
    [DataContract(Name = "TenantLoggedOnUserCountFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantDocumentVolumeUsedFilter : IExtensibleDataObject, ICoreModelConvertible<CoreTenant.TenantDocumentVolumeUsedFilter>
    {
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

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion


        #region ICoreModelConvertible<TenantDocumentVolumeUsedFilter> Members

        public CoreTenant.TenantDocumentVolumeUsedFilter ConvertToCoreModel()
        {
            var item = new CoreTenant.TenantDocumentVolumeUsedFilter();
            item.TenantCode = TenantCode;
            item.DeploymentName = DeploymentName;
            item.EnvironmentName = EnvironmentName;

            // Nested values go through their own ConvertToCoreModel, so the core filter receives
            // core-model types rather than these contract objects.
            if (Interval != null)
                item.Interval = Interval.ConvertToCoreModel();

            if (this.DataCenter != null)
                item.DataCenter = this.DataCenter.ConvertToCoreModel();

            return item;
        }

        public void ConvertFromCoreModel(CoreTenant.TenantDocumentVolumeUsedFilter coreModelObject)
        {
            // The null check runs before any field of this instance is assigned.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.TenantCode = coreModelObject.TenantCode;
            this.DeploymentName = coreModelObject.DeploymentName;
            this.EnvironmentName = coreModelObject.EnvironmentName;

            // A fresh TimePeriod is created and then filled, so an earlier Interval on this
            // instance is replaced only when the core filter has one; a null core interval leaves
            // the existing value untouched.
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
