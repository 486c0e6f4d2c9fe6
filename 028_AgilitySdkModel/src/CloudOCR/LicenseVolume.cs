/*
 * Receives a licence's page volume from the core model so it can be returned to callers. It
 * converts only from the core model, with no method for the way back.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.CloudOCR
{
    /// <summary>
    /// The page volume of a cloud OCR licence: what was allocated and what remains.
    /// </summary>
    [DataContract(Name = "LicenseVolume", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LicenseVolume
    {
        [DataMember]
        public long VolumeRemaining { get; set; }

        [DataMember]
        public long VolumeAllocation { get; set; }

        [DataMember]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Nullable, and copied across as it is, null included.
        /// </summary>
        [DataMember]
        public DateTime? ExpiryDate { get; set; }

        [DataMember]
        public int ResetPeriodInMonths { get; set; }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.CloudOCR.LicenseVolume coreModelObject)
        {
            // The null check comes first; after it, every member is overwritten from the source.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            VolumeRemaining = coreModelObject.VolumeRemaining;
            VolumeAllocation = coreModelObject.VolumeAllocation;
            StartDate = coreModelObject.StartDate;
            ExpiryDate = coreModelObject.ExpiryDate;
            ResetPeriodInMonths = coreModelObject.ResetPeriodInMonths;
        }
    }
}
