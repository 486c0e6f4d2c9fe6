/*
 * Adds an API key and its active flag to the base licence terms, and converts this to and from the
 * core licence record. ConvertToCoreModel lets the base build the core object from the shared
 * terms, then sets the two members of this class. ConvertFromCoreModel copies every member, the
 * inherited ones included, straight from the core object.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.CloudOCR
{
    /// <summary>
    /// The licence of a customer's API key, with the key and whether it is active.
    /// </summary>
    [DataContract(Name = "CustomerLicenseDetails", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CustomerLicenseDetails : CustomerLicenseDetailsBase, ICoreModelConvertible<DalsaTix.Core.Model.CloudOCR.CustomerLicenseDetails>
    {
        /// <summary>
        /// A bare DataMember uses the property name and the default order.
        /// </summary>
        [DataMember]
        public string APIKey { get; set; }

        [DataMember]
        public bool IsAPIKeyActive { get; set; }

        /// <summary>
        /// Because this overrides the base method, a caller holding this object as the base type
        /// still gets the key and the flag copied.
        /// </summary>
        public override DalsaTix.Core.Model.CloudOCR.CustomerLicenseDetails ConvertToCoreModel()
        {
            var coreModelObject = base.ConvertToCoreModel();
            coreModelObject.APIKey = APIKey;
            coreModelObject.IsAPIKeyActive = IsAPIKeyActive;
            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.CloudOCR.CustomerLicenseDetails coreModelObject)
        {
            // The null check runs before any member is written.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            APIKey = coreModelObject.APIKey;
            CustomerId = coreModelObject.CustomerId;
            IsAPIKeyActive = coreModelObject.IsAPIKeyActive;
            StartDate = coreModelObject.StartDate;
            ExpiryDate = coreModelObject.ExpiryDate;
            ResetPeriodInMonths = coreModelObject.ResetPeriodInMonths;
            PageVolumeAllocation = coreModelObject.PageVolumeAllocation;
            IsImagePerfectionLicensed = coreModelObject.IsImagePerfectionLicensed;
            IsCreatePDFLicensed = coreModelObject.IsCreatePDFLicensed;
            IsProduction = coreModelObject.IsProduction;
        }
    }
}
