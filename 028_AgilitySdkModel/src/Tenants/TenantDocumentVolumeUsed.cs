/*
 * Carries a document-volume usage result, a collection of data values plus a latest count, and
 * converts it to and from the core tenant model. ConvertToCoreModel builds a fresh core object and
 * copies the values into it item by item. ConvertFromCoreModel fills this instance in place from a
 * core object. A null values collection on either side is left unset rather than replaced with an
 * empty one.
 */
using System.Runtime.Serialization;
using CoreTenant = DalsaTix.Core.Model.Tenants;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using Agility.Common.Validation;

namespace Agility.Sdk.Model.Tenants
{
    using Core = DalsaTix.Core.Model;
    [DataContract(Name = "TenantDocumentVolumeUsed", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantDocumentVolumeUsed : IExtensibleDataObject, ICoreModelConvertible<CoreTenant.TenantDocumentVolumeUsed>
    {
        [DataMember(Name = "Values", Order = 0, IsRequired = false)]
        public DataValueCollection Values { get; set; }

        [DataMember(Name = "LatestCount", Order = 1, IsRequired = false)]
        public int LatestCount { get; set; }


        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion


        #region ICoreModelConvertible<TenantDocumentVolumeUsed> Members

        public CoreTenant.TenantDocumentVolumeUsed ConvertToCoreModel()
        {
            var item = new CoreTenant.TenantDocumentVolumeUsed();
            if (Values != null)
            {
                item.Values = new CoreTenant.DataValueCollection();
                foreach (var value in Values.ConvertToCoreModel())
                    item.Values.Add(value);
            }

            item.LatestCount = LatestCount;
            return item;
        }

        public void ConvertFromCoreModel(CoreTenant.TenantDocumentVolumeUsed coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // When the core values are null, this instance keeps whatever Values it already held,
            // so a reused instance can carry old values forward.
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
