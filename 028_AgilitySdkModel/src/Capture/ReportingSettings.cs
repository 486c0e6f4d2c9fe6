/*
 * Maps reporting settings between the SDK data contract and the core model, in both directions.
 * ConvertToCoreModel builds a new core object. It copies Disabled directly and converts each
 * nested TimeOfDay, TimePeriod and escalation-settings member through that member's own
 * ConvertToCoreModel. ConvertFromCoreModel goes the other way: it creates a fresh SDK object for
 * each nested core member that is present and fills it with ConvertFromCoreModel. In both
 * directions a null nested member is skipped rather than converted, and the two methods share no
 * state.
 */
namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.ReportingSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ReportingSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ReportingSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.ReportingSettings>
    {
        /// <summary>
        /// Gets or sets the run daily from.
        /// </summary>
        [DataMember(Name = "RunDailyFrom", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.TimeOfDay RunDailyFrom { get; set; }

        /// <summary>
        /// Gets or sets the run daily to.
        /// </summary>
        [DataMember(Name = "RunDailyTo", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.TimeOfDay RunDailyTo { get; set; }

        /// <summary>
        /// Gets or sets the purge interval.
        /// </summary>
        [DataMember(Name = "PurgeInterval", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.TimePeriod PurgeInterval { get; set; }

        /// <summary>
        /// Gets or sets the document retention time.
        /// </summary>
        [DataMember(Name = "DocumentRetentionTime", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.TimePeriod DocumentRetentionTime { get; set; }

        /// <summary>
        /// Gets or sets the message retention time.
        /// </summary>
        [DataMember(Name = "MessageRetentionTime", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.TimePeriod MessageRetentionTime { get; set; }

        /// <summary>
        /// Gets or sets the disabled.
        /// </summary>
        [DataMember(Name = "Disabled", Order = 6, IsRequired = false)]
        public bool Disabled { get; set; }

        /// <summary>
        /// Gets or sets the reporting escalation settings.
        /// </summary>
        [DataMember(Name = "ReportingEscalationSettings", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Capture.ReportingEscalationSettings ReportingEscalationSettings { get; set; }

        /// <summary>
        /// Holds any serialized members this contract does not declare, so a round trip through
        /// this type keeps data from a newer sender.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.ReportingSettings ConvertToCoreModel()
        {
            // A fresh core object is built on each call. A nested member that is null here is left
            // as that new object has it.
            var coreModelObject = new DalsaTix.Core.Model.Capture.ReportingSettings();
            // The null check is needed because converting a missing time of day would mean calling
            // a method on null.
            if (this.RunDailyFrom != null)
            {
                coreModelObject.RunDailyFrom = this.RunDailyFrom.ConvertToCoreModel();
            }
            // The same skip-on-null rule is repeated for each of the five time values, so any
            // subset of them may be absent.
            if (this.RunDailyTo != null)
            {
                coreModelObject.RunDailyTo = this.RunDailyTo.ConvertToCoreModel();
            }
            if (this.PurgeInterval != null)
            {
                coreModelObject.PurgeInterval = this.PurgeInterval.ConvertToCoreModel();
            }
            if (this.DocumentRetentionTime != null)
            {
                coreModelObject.DocumentRetentionTime = this.DocumentRetentionTime.ConvertToCoreModel();
            }
            if (this.MessageRetentionTime != null)
            {
                coreModelObject.MessageRetentionTime = this.MessageRetentionTime.ConvertToCoreModel();
            }
            // Disabled is a plain bool with no null state, so it is copied on every call. It reads
            // false when never set.
            coreModelObject.Disabled = this.Disabled;
            // Escalation settings follow the same pattern and convert their own nested content.
            if (this.ReportingEscalationSettings != null)
            {
                coreModelObject.ReportingEscalationSettings = this.ReportingEscalationSettings.ConvertToCoreModel();
            }
            // The caller gets an object independent of this one, apart from whatever the nested
            // conversions share.
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.ReportingSettings coreModelObject)
        {
            // This runs before any assignment, so if it throws, this object is unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // When a core member is null, the matching member here keeps its earlier value instead
            // of being cleared. Filling an object that already holds data can therefore mix old
            // and new values.
            if (coreModelObject.RunDailyFrom != null)
            {
                // A new SDK object is created before filling, so this object never holds the core
                // instance itself.
                this.RunDailyFrom = new Agility.Sdk.Model.TimeOfDay();
                this.RunDailyFrom.ConvertFromCoreModel(coreModelObject.RunDailyFrom);
            }
            if (coreModelObject.RunDailyTo != null)
            {
                this.RunDailyTo = new Agility.Sdk.Model.TimeOfDay();
                this.RunDailyTo.ConvertFromCoreModel(coreModelObject.RunDailyTo);
            }
            // Purge interval and both retention times are TimePeriod values and go through the
            // same create-then-fill steps.
            if (coreModelObject.PurgeInterval != null)
            {
                this.PurgeInterval = new Agility.Sdk.Model.TimePeriod();
                this.PurgeInterval.ConvertFromCoreModel(coreModelObject.PurgeInterval);
            }
            if (coreModelObject.DocumentRetentionTime != null)
            {
                this.DocumentRetentionTime = new Agility.Sdk.Model.TimePeriod();
                this.DocumentRetentionTime.ConvertFromCoreModel(coreModelObject.DocumentRetentionTime);
            }
            if (coreModelObject.MessageRetentionTime != null)
            {
                this.MessageRetentionTime = new Agility.Sdk.Model.TimePeriod();
                this.MessageRetentionTime.ConvertFromCoreModel(coreModelObject.MessageRetentionTime);
            }
            // Copied unconditionally, exactly as in the opposite direction.
            this.Disabled = coreModelObject.Disabled;
            if (coreModelObject.ReportingEscalationSettings != null)
            {
                // The nested settings are filled by their own ConvertFromCoreModel, which converts
                // anything below them.
                this.ReportingEscalationSettings = new Agility.Sdk.Model.Capture.ReportingEscalationSettings();
                this.ReportingEscalationSettings.ConvertFromCoreModel(coreModelObject.ReportingEscalationSettings);
            }
        }
    }
}
