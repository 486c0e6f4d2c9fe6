/*
 * Describes a tenant license nearing expiry and maps it to and from the core tenant model: data
 * center, tenant and environment identities, license name and expiration date. The constructor
 * gives every identity an empty instance, so a freshly built object converts with non-null
 * identities on the core side. ConvertFromCoreModel reuses an identity already present on this
 * instance and creates one only when it is null. It fills that identity in place rather than
 * replacing it.
 */
using System;
using System.Runtime.Serialization;
using CoreTenant = DalsaTix.Core.Model.Tenants;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using Agility.Common.Validation;

namespace Agility.Sdk.Model.Tenants
{
    using Core = DalsaTix.Core.Model;
    [DataContract(Name = "TenantLicenseExpiring", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantLicenseExpiring : IExtensibleDataObject, ICoreModelConvertible<CoreTenant.TenantLicenseExpiring>
    {
        /// <summary>
        /// With all three identities created here, ConvertToCoreModel converts each of them unless
        /// a caller has since set one to null.
        /// </summary>
        public TenantLicenseExpiring()
        {
            TenantIdentity = new TenantIdentity();
            EnvironmentIdentity = new EnvironmentIdentity();
            DataCenterIdentity = new DataCenterIdentity();
        }

        [DataMember(Name = "DataCenterIdentity", Order = 0, IsRequired = false)]
        public DataCenterIdentity DataCenterIdentity { get; set; }

        [DataMember(Name = "TenantIdentity", Order = 1, IsRequired = false)]
        public TenantIdentity TenantIdentity { get; set; }

        [DataMember(Name = "EnvironmentIdentity", Order = 2, IsRequired = false)]
        public EnvironmentIdentity EnvironmentIdentity { get; set; }

        [DataMember(Name = "LicenseName", Order = 3, IsRequired = false)]
        public string LicenseName { get; set; }

        [DataMember(Name = "ExpirationDate", Order = 4, IsRequired = false)]
        public DateTime ExpirationDate { get; set; }

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion


        #region ICoreModelConvertible<TenantLicenseExpiring> Members

        public CoreTenant.TenantLicenseExpiring ConvertToCoreModel()
        {
            var item = new CoreTenant.TenantLicenseExpiring();
            // Each identity is converted only when non-null; a null identity leaves the matching
            // core property at whatever the core constructor gives it.
            if (TenantIdentity != null)
                item.TenantIdentity = TenantIdentity.ConvertToCoreModel();
            if (DataCenterIdentity != null)
                item.DataCenterIdentity = DataCenterIdentity.ConvertToCoreModel();
            if (EnvironmentIdentity != null)
                item.EnvironmentIdentity = EnvironmentIdentity.ConvertToCoreModel();

            item.LicenseName = LicenseName;
            item.ExpirationDate = ExpirationDate;
            return item;
        }

        public void ConvertFromCoreModel(CoreTenant.TenantLicenseExpiring coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.TenantIdentity != null)
            {
                // The existing identity object is updated rather than replaced, so any other
                // reference to it sees the new values after conversion.
                if (TenantIdentity == null)
                    TenantIdentity = new TenantIdentity();

                TenantIdentity.ConvertFromCoreModel(coreModelObject.TenantIdentity);
            }

            if (coreModelObject.DataCenterIdentity != null)
            {
                if (DataCenterIdentity == null)
                    DataCenterIdentity = new DataCenterIdentity();

                DataCenterIdentity.ConvertFromCoreModel(coreModelObject.DataCenterIdentity);
            }

            if (coreModelObject.EnvironmentIdentity != null)
            {
                if (EnvironmentIdentity == null)
                    EnvironmentIdentity = new EnvironmentIdentity();

                EnvironmentIdentity.ConvertFromCoreModel(coreModelObject.EnvironmentIdentity);
            }
            // The name and date are copied unconditionally, a null name included; ExpirationDate
            // is a DateTime value, so its Kind travels with it.
            LicenseName = coreModelObject.LicenseName;
            ExpirationDate = coreModelObject.ExpirationDate;
        }

        #endregion
    }
}
