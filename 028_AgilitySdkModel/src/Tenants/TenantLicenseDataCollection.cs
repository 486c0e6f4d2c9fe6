/*
 * Carries a tenant's license file as raw bytes and converts it to and from the core model's tenant
 * license data, one field in each direction; the collection type wraps a list of these items
 * through its base class so it serializes as a named collection contract.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ComponentModel;
using DalsaTix.Core.Model.Enumerations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// Tenant License Data Class
    /// </summary>
    public class TenantLicenseData : System.Runtime.Serialization.IExtensibleDataObject , Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Tenants.TenantLicenseData>
    {
        public TenantLicenseData()
        {
            
        }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps any members the serializer met but this type does not declare, so they can be
        /// written back unchanged.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The License file to be applied to the Tenant. Not applicable to Onebox Version
        /// </summary>
        [DataMember(Name = "LicenseData", Order = 0, IsRequired = false)]
        public byte[] LicenseData
        {
            get;
            set;
        }
       
        #endregion

        #region Conversion Methods


        public DalsaTix.Core.Model.Tenants.TenantLicenseData ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Tenants.TenantLicenseData
            {
            };

            // The array reference is handed over as it is, so both objects share one array and a
            // change to its bytes shows in both; null stays null.
            coreModelObject.LicenseData = this.LicenseData;

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.TenantLicenseData coreModelObject)
        {
            // The argument is validated before its field is read.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.LicenseData = coreModelObject.LicenseData;
        }





        #endregion


    }



    /// <summary>
    /// Tenant License Data Class Collection
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantLicenseDataCollection")]
    public class TenantLicenseDataCollection : BaseCollection<TenantLicenseData,DalsaTix.Core.Model.Tenants.TenantLicenseData>
    {
     }
}
