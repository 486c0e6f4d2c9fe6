/*
 * Holds the licence terms a caller supplies for a customer, and builds a core licence record from
 * them. ConvertToCoreModel is virtual and returns the core type of the derived details class. It
 * leaves the key members unset, so an override can fill them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CloudOCR
{
    /// <summary>
    /// The licence terms that a caller gives when an API key is generated or updated for a customer.
    /// </summary>
    [DataContract(Name = "CustomerLicenseDetailsBase", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CustomerLicenseDetailsBase
    {
        /// <summary>
        /// Required is a DataAnnotations rule, checked only where a validator runs; the data
        /// contract serializer does not enforce it.
        /// </summary>
        [Required]
        [DataMember]
        public string CustomerId { get; set; }

        [DataMember]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Nullable: null is passed through to the core object unchanged.
        /// </summary>
        [DataMember]
        public DateTime? ExpiryDate { get; set; }

        [DataMember]
        public int ResetPeriodInMonths { get; set; }

        [DataMember]
        public long PageVolumeAllocation { get; set; }

        [DataMember]
        public bool IsImagePerfectionLicensed { get; set; }

        [DataMember]
        public bool IsCreatePDFLicensed { get; set; }

        [DataMember]
        public bool IsProduction { get; set; }

        /// <summary>
        /// Each base term is copied into a new core object; APIKey and IsAPIKeyActive are not set
        /// by this method.
        /// </summary>
        public virtual DalsaTix.Core.Model.CloudOCR.CustomerLicenseDetails ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.CloudOCR.CustomerLicenseDetails
            {
                CustomerId = CustomerId,
                StartDate = StartDate,
                ExpiryDate = ExpiryDate,
                ResetPeriodInMonths = ResetPeriodInMonths,
                PageVolumeAllocation = PageVolumeAllocation,
                IsImagePerfectionLicensed = IsImagePerfectionLicensed,
                IsCreatePDFLicensed = IsCreatePDFLicensed,
                IsProduction = IsProduction
            };
        }
    }
}
