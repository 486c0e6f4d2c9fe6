/*
 * Carries two remaining-count totals, a rollover id, a rollover remainder and an integer Challenge
 * value as a data contract. It copies them one to one to and from the core licensing model. There
 * are no nested members or change events, so each conversion is a direct member copy.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using CoreModel = DalsaTix.Core.Model.Licensing;

namespace Agility.Sdk.Model.License
{
    [DataContract(Name = "VolumeLicenseInfo",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VolumeLicenseInfo : ICoreModelConvertible<CoreModel.VolumeLicenseInfo>, IExtensibleDataObject
    {
        /// <summary>
        /// Order starts at 0, giving the wire sequence TotalRemaining, SpecificRemaining,
        /// RolloverId, RolloverRemaining, Challenge. None is required, so absent elements
        /// deserialize to 0.
        /// </summary>
        [DataMember(Name = "TotalRemaining", Order = 0, IsRequired = false)]
        public long TotalRemaining { get; set; }

        [DataMember(Name = "SpecificRemaining", Order = 1, IsRequired = false)]
        public long SpecificRemaining { get; set; }

        [DataMember(Name = "RolloverId", Order = 2, IsRequired = false)]
        public int RolloverId { get; set; }

        [DataMember(Name = "RolloverRemaining", Order = 3, IsRequired = false)]
        public long RolloverRemaining { get; set; }

        [DataMember(Name = "Challenge", Order = 4, IsRequired = false)]
        public int Challenge { get; set; }

        /// <summary>
        /// Keeps unknown contract elements for round-trip serialization. It is not passed through
        /// either conversion.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public VolumeLicenseInfo()
        {
        }

        #region Interface:ICoreModelConvertible
        /// <summary>
        /// Produces a new, independent core object from the five current values on every call.
        /// </summary>
        public virtual CoreModel.VolumeLicenseInfo ConvertToCoreModel()
        {
            return new CoreModel.VolumeLicenseInfo
            {
                TotalRemaining = this.TotalRemaining,
                SpecificRemaining = this.SpecificRemaining,
                RolloverId = this.RolloverId,
                RolloverRemaining = this.RolloverRemaining,
                Challenge = this.Challenge
            };
        }

        /// <summary>
        /// The argument is validated before any write, so no property changes ahead of the check.
        /// Afterwards all five values are replaced together.
        /// </summary>
        public virtual void ConvertFromCoreModel(CoreModel.VolumeLicenseInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            TotalRemaining = coreModelObject.TotalRemaining;
            SpecificRemaining = coreModelObject.SpecificRemaining;
            RolloverId = coreModelObject.RolloverId;
            RolloverRemaining = coreModelObject.RolloverRemaining;
            Challenge = coreModelObject.Challenge;
        }
        #endregion Interface:ICoreModelConvertible
    }
}
