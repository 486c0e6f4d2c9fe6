/*
 * Carries two remaining-count totals, a reserve id, a reserve remainder and an integer Challenge
 * value as a data contract. It copies them one to one to and from the core licensing model. There
 * are no nested objects and no change notification, so the conversions are straight member copies
 * in both directions.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using CoreModel = DalsaTix.Core.Model.Licensing;

namespace Agility.Sdk.Model.License
{
    [DataContract(Name = "StationLicenseInfo",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StationLicenseInfo : ICoreModelConvertible<CoreModel.StationLicenseInfo>, IExtensibleDataObject
    {
        /// <summary>
        /// Order starts at 0, so the wire sequence is TotalRemaining, SpecificRemaining, ReserveId,
        /// ReserveRemaining, Challenge. None is required, so a missing element deserializes to 0.
        /// </summary>
        [DataMember(Name = "TotalRemaining", Order = 0, IsRequired = false)]
        public long TotalRemaining { get; set; }

        [DataMember(Name = "SpecificRemaining", Order = 1, IsRequired = false)]
        public long SpecificRemaining { get; set; }

        [DataMember(Name = "ReserveId", Order = 2, IsRequired = false)]
        public int ReserveId { get; set; }

        [DataMember(Name = "ReserveRemaining", Order = 3, IsRequired = false)]
        public long ReserveRemaining { get; set; }

        [DataMember(Name = "Challenge", Order = 4, IsRequired = false)]
        public int Challenge { get; set; }

        /// <summary>
        /// Holds unknown contract elements for round-trip serialization. It is not carried through
        /// either conversion.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public StationLicenseInfo()
        {
        }

        #region Interface:ICoreModelConvertible
        /// <summary>
        /// Each call produces a new, independent core object holding the current five values.
        /// </summary>
        public virtual CoreModel.StationLicenseInfo ConvertToCoreModel()
        {
            return new CoreModel.StationLicenseInfo
            {
                TotalRemaining = this.TotalRemaining,
                SpecificRemaining = this.SpecificRemaining,
                ReserveId = this.ReserveId,
                ReserveRemaining = this.ReserveRemaining,
                Challenge = this.Challenge
            };
        }

        /// <summary>
        /// The argument is validated first, so no property is overwritten before the check runs.
        /// Then all five values are replaced, with no partial update.
        /// </summary>
        public virtual void ConvertFromCoreModel(CoreModel.StationLicenseInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            TotalRemaining = coreModelObject.TotalRemaining;
            SpecificRemaining = coreModelObject.SpecificRemaining;
            ReserveId = coreModelObject.ReserveId;
            ReserveRemaining = coreModelObject.ReserveRemaining;
            Challenge = coreModelObject.Challenge;
        }
        #endregion Interface:ICoreModelConvertible
    }
}
