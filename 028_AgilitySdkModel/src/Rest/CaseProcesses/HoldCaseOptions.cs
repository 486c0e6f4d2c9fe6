using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Agility.Common.Validation;
namespace Agility.Sdk.Model.Rest.CaseProcesses
{
    /// <summary>
    /// Hold settings for a case. Only ConvertToOnHoldOptions turns them into server-side options.
    /// </summary>
    public class HoldCaseOptions
    {
        /// <summary>
        /// Gets or sets on-hold timer type
        /// </summary>
        [DataMember]
        [Required]
        public Int16 OnHoldType { get; set; }

        /// <summary>
        /// Gets or sets The datetime to use for on-hold activation
        /// </summary>
        [DataMember]
        [Required]
        public CustomDateTime ActivationDateTime { get; set; }

        /// <summary>
        /// Gets or sets on-hold activation period represented by weeks
        /// </summary>
        [DataMember]
        [Required]
        public Int16 ActivationPeriodWeeks { get; set; }

        /// <summary>
        /// Gets or sets on-hold activation period represented by days
        /// </summary>
        [DataMember]
        [Required]
        public Int16 ActivationPeriodDays { get; set; }

        /// <summary>
        /// Gets or sets on-hold activation period represented by hours
        /// </summary>
        [DataMember]
        [Required]
        public Int16 ActivationPeriodHours { get; set; }

        /// <summary>
        /// Gets or sets the reason for hold
        /// </summary>
        [DataMember]
        [Required]
        public string ReasonForHold { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if all associated jobs to be on-hold
        /// </summary>
        [DataMember]
        public bool PlaceOnHoldAllAssociatedJobs { get; set; }

        /// <summary>
        /// convert to SDK hold options
        /// </summary>
        /// <returns></returns>
        public Agility.Sdk.Model.Jobs.OnHoldOptions ConvertToOnHoldOptions()
        {
            // ActivationDateTime is read without a null check, so a request that leaves it out
            // throws here even though it is marked Required.
            Agility.Sdk.Model.Jobs.OnHoldOptions holdOptions = new Agility.Sdk.Model.Jobs.OnHoldOptions();

            holdOptions.OnHoldType = this.OnHoldType;
            // Only the date, hour and minute are kept, and seconds and milliseconds are set to
            // zero. For example, a date of 2 March with Hours 14 and Minutes 5 becomes
            // 14:05:00.000. Hours and minutes are cast to int, and DateTime throws for an hour
            // outside 0–23 or a minute outside 0–59.
            holdOptions.ActivationDate = new DateTime(ActivationDateTime.Date.Year, ActivationDateTime.Date.Month, ActivationDateTime.Date.Day, (int)ActivationDateTime.Hours, (int)ActivationDateTime.Minutes, 0, 0);

            // Weeks, days and hours are copied exactly as given, with no range check and without
            // being combined into one period.
            holdOptions.ActivationPeriodWeeks = this.ActivationPeriodWeeks;
            holdOptions.ActivationPeriodDays = this.ActivationPeriodDays;
            holdOptions.ActivationPeriodHours = this.ActivationPeriodHours;
            holdOptions.ReasonForHold = this.ReasonForHold;
            holdOptions.PlaceOnHoldAllAssociatedJobs = this.PlaceOnHoldAllAssociatedJobs;

            return holdOptions;
        }

    }
}
