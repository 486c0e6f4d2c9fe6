namespace Agility.Sdk.Model
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.TimePeriod"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "TimePeriod", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TimePeriod : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.TimePeriod>
    {
        /// <summary>
        /// Initializes a new empty time period.
        /// </summary>
        public TimePeriod()
        {
        }

        /// <summary>
        /// Initializes a time period of the given number of seconds, split as the core model splits it.
        /// </summary>
        public TimePeriod(int timeInSeconds)
        {
            this.ConvertFromCoreModel(new DalsaTix.Core.Model.TimePeriod(timeInSeconds));
        }

        /// <summary>
        /// Gets or sets the days.
        /// </summary>
        [DataMember(Name = "Days", Order = 1, IsRequired = false)]
        public int Days { get; set; }

        /// <summary>
        /// Gets or sets the hours.
        /// </summary>
        [DataMember(Name = "Hours", Order = 2, IsRequired = false)]
        public int Hours { get; set; }

        /// <summary>
        /// Gets or sets the minutes.
        /// </summary>
        [DataMember(Name = "Minutes", Order = 3, IsRequired = false)]
        public int Minutes { get; set; }

        /// <summary>
        /// Gets or sets the seconds.
        /// </summary>
        [DataMember(Name = "Seconds", Order = 4, IsRequired = false)]
        public int Seconds { get; set; }

        /// <summary>
        /// Gets or sets the formatted as string.
        /// </summary>
        [DataMember(Name = "FormattedAsString", Order = 5, IsRequired = false)]
        public string FormattedAsString { get; set; }

        /// <summary>
        /// Gets or sets the period formatted as a short string.
        /// </summary>
        [DataMember(Name = "FormattedAsShortString", Order = 8, IsRequired = false)]
        public string FormattedAsShortString { get; set; }

        /// <summary>
        /// Gets or sets the total minutes.
        /// </summary>
        [DataMember(Name = "TotalMinutes", Order = 6, IsRequired = false)]
        public int TotalMinutes { get; set; }

        /// <summary>
        /// Gets or sets the total seconds.
        /// </summary>
        [DataMember(Name = "TotalSeconds", Order = 7, IsRequired = false)]
        public int TotalSeconds { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.TimePeriod ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.TimePeriod();
            coreModelObject.Days = this.Days;
            coreModelObject.Hours = this.Hours;
            coreModelObject.Minutes = this.Minutes;
            coreModelObject.Seconds = this.Seconds;
            coreModelObject.FormattedAsString = this.FormattedAsString;
            coreModelObject.TotalMinutes = this.TotalMinutes;
            coreModelObject.TotalSeconds = this.TotalSeconds;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.TimePeriod coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Days = coreModelObject.Days;
            this.Hours = coreModelObject.Hours;
            this.Minutes = coreModelObject.Minutes;
            this.Seconds = coreModelObject.Seconds;
            this.FormattedAsString = coreModelObject.FormattedAsString;
            this.TotalMinutes = coreModelObject.TotalMinutes;
            this.TotalSeconds = coreModelObject.TotalSeconds;
        }
    }
}
