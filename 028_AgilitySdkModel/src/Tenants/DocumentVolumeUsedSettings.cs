/*
 * Maps settings made of a TimePeriod interval and a retention period in seconds between the SDK
 * model and the core DocumentVolumeUsedSettings type. The nested interval goes through
 * TimePeriod's own ConvertToCoreModel and ConvertFromCoreModel. The retention value is copied as a
 * plain long in both directions.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    [DataContract(Name = "DocumentVolumeUsedSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentVolumeUsedSettings :
        IExtensibleDataObject,
        ICoreModelConvertible<DalsaTix.Core.Model.Tenants.DocumentVolumeUsedSettings>
    {
        #region Constructors

        public DocumentVolumeUsedSettings() { }

        #endregion

        #region Public properties

        [DataMember(Name = "Interval", Order = 0, IsRequired = false)]
        public TimePeriod Interval { get; set; }

        [DataMember(Name = "RetentionPeriodInSeconds", Order = 1, IsRequired = false)]
        public long RetentionPeriodInSeconds { get; set; }

        /// <summary>
        /// See <see cref="System.Runtime.Serialization.IExtensibleDataObject.ExtensionData" />
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible implementation

        public DalsaTix.Core.Model.Tenants.DocumentVolumeUsedSettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Tenants.DocumentVolumeUsedSettings coreModelObject =
                new DalsaTix.Core.Model.Tenants.DocumentVolumeUsedSettings();

            // When Interval is null, the core object's Interval is not assigned here and keeps
            // whatever its constructor gives it.
            if (this.Interval != null)
            {
                coreModelObject.Interval = new DalsaTix.Core.Model.TimePeriod();
                coreModelObject.Interval = this.Interval.ConvertToCoreModel();
            }
            // Copied unchanged, so 86400 stays 86400. No range check applies, so zero or negative
            // values pass through.
            coreModelObject.RetentionPeriodInSeconds = this.RetentionPeriodInSeconds;

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.DocumentVolumeUsedSettings coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", (object)coreModelObject);

            // When the core Interval is null, this instance's Interval is left as it was rather
            // than cleared, so a reused instance can keep an older interval.
            if (coreModelObject.Interval != null)
            {
                this.Interval = new TimePeriod();
                this.Interval.ConvertFromCoreModel(coreModelObject.Interval);
            }
            this.RetentionPeriodInSeconds = coreModelObject.RetentionPeriodInSeconds;
        }

        #endregion
    }
}
