/*
 * Carries a logged-on user count result, a collection of data values and the latest count, and
 * converts it to and from the core tenant model. Going to core, a new core object is built and the
 * converted values are added one by one to a freshly created core collection. Coming back, this
 * instance is filled in place, and a null core collection leaves Values unchanged.
 */
using System.Runtime.Serialization;
using CoreTenant = DalsaTix.Core.Model.Tenants;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using Agility.Common.Validation;
namespace Agility.Sdk.Model.Tenants
{
    using Core = DalsaTix.Core.Model;
    [DataContract(Name = "TenantLoggedOnUserCount", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantLoggedOnUserCount : IExtensibleDataObject, ICoreModelConvertible<CoreTenant.TenantLoggedOnUserCount>
    {
        #region Properties

        [DataMember(Name = "Values", Order = 0, IsRequired = false)]
        public DataValueCollection Values { get; set; }

        [DataMember(Name = "LatestCount", Order = 1, IsRequired = false)]
        public int LatestCount { get; set; }


        #endregion

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion


        #region ICoreModelConvertible<TenantLoggedOnUserCount> Members

        public CoreTenant.TenantLoggedOnUserCount ConvertToCoreModel()
        {
            var item = new CoreTenant.TenantLoggedOnUserCount();
            if (Values != null)
            {
                item.Values = new DalsaTix.Core.Model.Tenants.DataValueCollection();
                foreach (var value in Values.ConvertToCoreModel())
                    item.Values.Add(value);
            }

            // LatestCount is an int, so it is always copied, zero included, even when Values is
            // null.
            item.LatestCount = LatestCount;
            return item;
        }

        public void ConvertFromCoreModel(CoreTenant.TenantLoggedOnUserCount coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.Values != null)
            {
                this.Values = new DataValueCollection();
                this.Values.ConvertFromCoreModel(coreModelObject.Values);
            }

            LatestCount = coreModelObject.LatestCount;

        }

        #endregion
    }
}
