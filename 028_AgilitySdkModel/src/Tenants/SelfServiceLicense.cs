/*
 * Holds four license-identifying strings (product code, serial number, tenant code and company
 * name) and maps them to and from the core SelfServiceLicense type. SelfServiceLicenseCollection
 * groups these licenses for the data contract. The class does not implement IExtensibleDataObject,
 * so it has no ExtensionData to hold members it does not recognize.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    [DataContract(Name = "SelfServiceLicense", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SelfServiceLicense : ICoreModelConvertible<DalsaTix.Core.Model.Tenants.SelfServiceLicense>
    {
        [DataMember(Name = "ProductCode", Order = 0, IsRequired = false)]
        public string ProductCode { get; set; }


        [DataMember(Name = "SerialNumber", Order = 1, IsRequired = false)]
        public string SerialNumber { get; set; }


        [DataMember(Name = "TenantCode", Order = 2, IsRequired = false)]
        public string TenantCode { get; set; }


        [DataMember(Name = "CompanyName", Order = 3, IsRequired = false)]
        public string CompanyName { get; set; }


        /// <summary>
        /// All four strings are copied unchanged into a new core object, and nulls are not
        /// replaced.
        /// </summary>
        public DalsaTix.Core.Model.Tenants.SelfServiceLicense ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Tenants.SelfServiceLicense
            {
                ProductCode = this.ProductCode,
                SerialNumber = this.SerialNumber,
                TenantCode = this.TenantCode,
                CompanyName = this.CompanyName
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.SelfServiceLicense coreModelObject)
        {
            // The argument is validated before any of its four properties is read.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", (object)coreModelObject);

            this.ProductCode = coreModelObject.ProductCode;
            this.SerialNumber = coreModelObject.SerialNumber;
            this.TenantCode = coreModelObject.TenantCode;
            this.CompanyName = coreModelObject.CompanyName;
        }
    }

    /// <summary>
    /// Adds no members. BaseCollection pairs SDK SelfServiceLicense items with core
    /// SelfServiceLicense items.
    /// </summary>
    [CollectionDataContract(Name = "SelfServiceLicenseCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SelfServiceLicenseCollection : BaseCollection<SelfServiceLicense, DalsaTix.Core.Model.Tenants.SelfServiceLicense>
    {
    }
}
