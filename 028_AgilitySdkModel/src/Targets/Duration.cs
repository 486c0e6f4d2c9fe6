namespace Agility.Sdk.Model.Targets
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Targets.Duration"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "Duration", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Duration : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Targets.Duration>
    {
        /// <summary>
        /// Initializes a new, zero duration.
        /// </summary>
        public Duration()
        {
        }

        /// <summary>
        /// Initializes a duration of the given seconds, split as the core Duration splits them: a
        /// negative input is stored as its magnitude plus the Negative flag.
        /// </summary>
        public Duration(int seconds)
        {
            if (seconds < 0)
            {
                this.Negative = true;
                seconds *= -1;
            }

            System.TimeSpan span = new System.TimeSpan(0, 0, seconds);
            this.Days = (short)span.Days;
            this.Hours = (short)span.Hours;
            this.Minutes = (short)span.Minutes;
            this.Seconds = (short)span.Seconds;
        }

        /// <summary>
        /// Gets or sets the days.
        /// </summary>
        [DataMember(Name = "Days", Order = 1, IsRequired = false)]
        public short Days { get; set; }

        /// <summary>
        /// Gets or sets the hours.
        /// </summary>
        [DataMember(Name = "Hours", Order = 2, IsRequired = false)]
        public short Hours { get; set; }

        /// <summary>
        /// Gets or sets the minutes.
        /// </summary>
        [DataMember(Name = "Minutes", Order = 3, IsRequired = false)]
        public short Minutes { get; set; }

        /// <summary>
        /// Gets or sets the seconds.
        /// </summary>
        [DataMember(Name = "Seconds", Order = 4, IsRequired = false)]
        public short Seconds { get; set; }

        /// <summary>
        /// Gets or sets the use negative.
        /// </summary>
        [DataMember(Name = "UseNegative", Order = 5, IsRequired = false)]
        public bool UseNegative { get; set; }

        /// <summary>
        /// Gets or sets the negative.
        /// </summary>
        [DataMember(Name = "Negative", Order = 6, IsRequired = false)]
        public bool Negative { get; set; }

        /// <summary>
        /// Gets or sets the show seconds.
        /// </summary>
        [DataMember(Name = "ShowSeconds", Order = 7, IsRequired = false)]
        public bool ShowSeconds { get; set; }

        /// <summary>
        /// Gets or sets the dynamic variable.
        /// </summary>
        [DataMember(Name = "DynamicVariable", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableIdentity DynamicVariable { get; set; }

        /// <summary>
        /// Gets or sets the milestone.
        /// </summary>
        [DataMember(Name = "Milestone", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.Milestones.MilestoneSummary Milestone { get; set; }

        /// <summary>
        /// Gets or sets the duration type.
        /// </summary>
        [DataMember(Name = "DurationType", Order = 10, IsRequired = false)]
        public Int16 DurationType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Targets.Duration ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Targets.Duration();
            coreModelObject.Days = this.Days;
            coreModelObject.Hours = this.Hours;
            coreModelObject.Minutes = this.Minutes;
            coreModelObject.Seconds = this.Seconds;
            coreModelObject.UseNegative = this.UseNegative;
            coreModelObject.Negative = this.Negative;
            coreModelObject.ShowSeconds = this.ShowSeconds;
            if (this.DynamicVariable != null)
            {
                coreModelObject.DynamicVariable = this.DynamicVariable.ConvertToCoreModel();
            }
            if (this.Milestone != null)
            {
                coreModelObject.Milestone = this.Milestone.ConvertToCoreModel();
            }
            coreModelObject.DurationType = (DalsaTix.Core.Model.Enumerations.DurationType)this.DurationType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Targets.Duration coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Days = coreModelObject.Days;
            this.Hours = coreModelObject.Hours;
            this.Minutes = coreModelObject.Minutes;
            this.Seconds = coreModelObject.Seconds;
            this.UseNegative = coreModelObject.UseNegative;
            this.Negative = coreModelObject.Negative;
            this.ShowSeconds = coreModelObject.ShowSeconds;
            if (coreModelObject.DynamicVariable != null)
            {
                this.DynamicVariable = new Agility.Sdk.Model.Variables.VariableIdentity();
                this.DynamicVariable.ConvertFromCoreModel(coreModelObject.DynamicVariable);
            }
            if (coreModelObject.Milestone != null)
            {
                this.Milestone = new Agility.Sdk.Model.Milestones.MilestoneSummary();
                this.Milestone.ConvertFromCoreModel(coreModelObject.Milestone);
            }
            this.DurationType = (Int16)coreModelObject.DurationType;
        }
    }
}
